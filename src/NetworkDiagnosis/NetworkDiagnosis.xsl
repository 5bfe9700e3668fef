<?xml version="1.0" encoding="utf-8"?>
<!-- Shows networkinfo.xml as HTML: one section per child of the root, each element as a row with
     its attributes, its text and its children nested. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" />
  <xsl:template match="/NetworkDiagnosisResult">
    <html>
      <head>
        <title>Network diagnosis</title>
        <style>table { border-collapse: collapse; } td, th { border: 1px solid #999; padding: 2px 6px; text-align: left; vertical-align: top; }</style>
      </head>
      <body>
        <h1>Network diagnosis</h1>
        <xsl:for-each select="*">
          <h2><xsl:value-of select="name()" /></h2>
          <table><xsl:apply-templates select="*" /></table>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>
  <xsl:template match="*">
    <tr>
      <th><xsl:value-of select="name()" /></th>
      <td>
        <xsl:for-each select="@*"><xsl:value-of select="name()" />=<xsl:value-of select="." /><br /></xsl:for-each>
        <xsl:value-of select="text()" />
        <xsl:if test="*"><table><xsl:apply-templates select="*" /></table></xsl:if>
      </td>
    </tr>
  </xsl:template>
</xsl:stylesheet>
