/*
 * Writes a NetworkInterfaces section holding one NetworkInterface element per interface that
 * NetworkInterface.GetAllNetworkInterfaces reports. Every readable public property of each
 * interface object becomes an attribute through XmlCreationHelper. The public entry point rethrows
 * the three exception types it filters for as DetectConfigurationException, with the original as
 * the inner exception. Any other exception passes through unchanged to the caller.
 */
using System;
using System.Net.NetworkInformation;
using System.Xml;
using NetworkDiagnosis.Exceptions;
using NetworkDiagnosis.Helpers;

namespace NetworkDiagnosis.Helpers
{
    static class NetworkAdapterHelper
    {
        private const string NetworkInterfaceElementIdentifier = "NetworkInterface";
        private const string NetworkInterfacesSectionIdentifier = "NetworkInterfaces";

        internal static void TryToDetectNetworkAdapters(XmlDocument resultDocument, XmlElement rootElement)
        {
            try
            {
                DetectNetworkAdapters(resultDocument, rootElement);
            }
            catch (Exception exception) when (IsExceptionDocumented(exception))
            {
                throw new DetectConfigurationException("An exception occured on network adapters detection.", exception);
            }
        }

        private static void DetectNetworkAdapters(XmlDocument resultDocument, XmlElement rootElement)
        {
            var networkInterfacesXmlElement = resultDocument.CreateElement(NetworkInterfacesSectionIdentifier);
            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                var networkInterfaceXmlElement = resultDocument.CreateElement(NetworkInterfaceElementIdentifier);
                networkInterfacesXmlElement.AppendChild(networkInterfaceXmlElement);
                XmlCreationHelper.AddAttributesFromObjectToXmlElement(networkInterface, networkInterfaceXmlElement);
            }
            // The section is appended only after the loop, so a failure part way leaves no
            // half-filled section in the result. With no interfaces, an empty section is still
            // added.
            rootElement.AppendChild(networkInterfacesXmlElement);
        }

        /// <summary>
        /// The filter runs before the catch body, so only these exception types are wrapped.
        /// </summary>
        private static bool IsExceptionDocumented(Exception exception) => exception is NetworkInformationException
                                                                          || exception is InvalidOperationException
                                                                          || exception is ArgumentException;
    }
}
