/*
 * Lists the wireless networks seen by each WLAN interface as XML. TryToDetectWlanConfiguration
 * calls DetectWlanConfiguration, which opens a WlanClient and walks its interfaces; DetectNetworks
 * takes each interface's BSS list, and HandleNetwork turns every BSS entry into a Network element.
 * All Network elements go under one WlanNetworks element, which is added to the caller's
 * configurations element. Selected exception types are wrapped in DetectConfigurationException.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using NetworkDiagnosis.Exceptions;
using NetworkDiagnosis.Helpers.ManagedWifi.Interop.Wlan;
using NetworkDiagnosis.Helpers.ManagedWifi.WlanApi;

namespace NetworkDiagnosis.Helpers.SystemConfigurationSubHelpers
{
	internal static class WlanConfigurationHelper
	{
		private const string NetworkElementIdentifier = "Network";

		private const string WlanBssTypeAttributeIdentifier = "BssType";

		private const string WlanNetworksElementIdentifier = "WlanNetworks";

		private const string WlanRssidAttributeIdentifier = "Rssid";

		private const string WlanSignalStrengthAttributeIdentifier = "SignalStrength";

		private const string WlanSsidAttributeIdentifier = "Ssid";

		public static string RemoveInvalidXmlCharacters(string text)
		{
			// Every character outside the XML character ranges is removed; the rest is kept.
			return Regex.Replace(text, XmlCreationHelper.InvalidXmlCharacterPattern, string.Empty);
		}

		/// <summary>
		/// Wraps only the exception types accepted by IsExceptionDocumented. Any other exception
		/// reaches the caller unchanged.
		/// </summary>
		internal static void TryToDetectWlanConfiguration(XmlDocument resultDocument, XmlElement configurationsElement)
		{
			try
			{
				DetectWlanConfiguration(resultDocument, configurationsElement);
			}
			catch (Exception exception) when (IsExceptionDocumented(exception))
			{
				throw new DetectConfigurationException("An exception occured on wlan configuration detection.", exception);
			}
		}

		private static void DetectNetworks(XmlDocument resultDocument, XmlElement wlanConfigurationElement, WlanClient.WlanInterface wlanInterface)
		{
			foreach (WlanBssEntry networkBssEntry in wlanInterface.GetNetworkBssList())
			{
				HandleNetwork(resultDocument, wlanConfigurationElement, networkBssEntry);
			}
		}

		private static void DetectWlanConfiguration(XmlDocument resultDocument, XmlElement configurationsElement)
		{
			// The container is appended only after every interface is scanned. If any interface
			// fails, the configurations element gets no WlanNetworks child at all.
			XmlElement xmlElement = resultDocument.CreateElement(WlanNetworksElementIdentifier);
			WlanClient wlanClient = new WlanClient();
			foreach (WlanClient.WlanInterface @interface in wlanClient.Interfaces)
			{
				DetectNetworks(resultDocument, xmlElement, @interface);
			}
			configurationsElement.AppendChild(xmlElement);
		}

		private static void HandleNetwork(XmlDocument resultDocument, XmlElement wlanConfigurationElement, WlanBssEntry network)
		{
			XmlElement xmlElement = resultDocument.CreateElement(NetworkElementIdentifier);
			// The raw SSID bytes are decoded as ASCII and trimmed before invalid XML characters
			// are stripped, so SetAttribute receives text it can write.
			string ssid = RemoveInvalidXmlCharacters(Encoding.ASCII.GetString(network.dot11Ssid.SSID).Trim());
			xmlElement.SetAttribute(WlanSsidAttributeIdentifier, ssid);
			// The SignalStrength attribute holds the entry's link quality, not its RSSI.
			xmlElement.SetAttribute(WlanSignalStrengthAttributeIdentifier, network.linkQuality.ToString());
			xmlElement.SetAttribute(WlanBssTypeAttributeIdentifier, network.dot11BssType.ToString());
			xmlElement.SetAttribute(WlanRssidAttributeIdentifier, network.rssi.ToString());
			wlanConfigurationElement.AppendChild(xmlElement);
		}

		private static bool IsExceptionDocumented(Exception exception)
		{
			// The is checks also match subclasses, such as ArgumentNullException.
			return exception is ArgumentException || exception is DecoderFallbackException || exception is XmlException || exception is InvalidOperationException;
		}
	}
}
