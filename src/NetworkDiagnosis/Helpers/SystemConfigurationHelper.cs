/*
 * Builds the SystemConfiguration section by handing one new element to the IP, firewall, proxy and
 * WLAN configuration helpers in that order. The element is then attached to the root.
 */
using NetworkDiagnosis.Helpers.SystemConfigurationSubHelpers;
using System.Xml;

namespace NetworkDiagnosis.Helpers
{
    static class SystemConfigurationHelper
    {
        private const string SystemConfigurationSectionIdentifier = "SystemConfiguration";

        internal static void DetectSystemConfiguration(XmlDocument resultDocument, XmlElement rootElement)
        {
            var systemConfigurationXmlElement = resultDocument.CreateElement(SystemConfigurationSectionIdentifier);

            IpConfigurationHelper.TryToDetectIpConfiguration(resultDocument, systemConfigurationXmlElement);
            FirewallRulesHelper.TryToDetectFirewallRules(resultDocument, systemConfigurationXmlElement);
            ProxyConfigurationHelper.TryToDetectProxyConfiguration(resultDocument, systemConfigurationXmlElement);
            WlanConfigurationHelper.TryToDetectWlanConfiguration(resultDocument, systemConfigurationXmlElement);

            // This line is skipped if any helper throws, so the caller's catch never sees a
            // partial section in the document.
            rootElement.AppendChild(systemConfigurationXmlElement);
        }
    }
}
