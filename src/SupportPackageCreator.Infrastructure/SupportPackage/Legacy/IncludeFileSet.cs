/*
 * XML-serializable legacy include rule. Limit, maximum file size, pattern and range are read from
 * lowercase attributes and kept as unparsed strings.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace SupportPackageCreator.Infrastructure.SupportPackage.Legacy;

[Serializable]
[ExcludeFromCodeCoverage]
public class IncludeFileSet
{
    [XmlAttribute("limit")] public string Limit { get; set; }

    [XmlAttribute("maxfilesize")] public string MaxFileSize { get; set; }

    [XmlAttribute("pattern")] public string Pattern { get; set; }

    [XmlAttribute("range")] public string Range { get; set; }
}
