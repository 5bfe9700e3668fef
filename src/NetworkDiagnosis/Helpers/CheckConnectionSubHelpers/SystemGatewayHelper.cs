using System;
using System.Net.NetworkInformation;
using System.Xml;
using NetworkDiagnosis.Exceptions;

namespace NetworkDiagnosis.Helpers.CheckConnectionSubHelpers
{
    /// <summary>
    /// Helper class for everything that is necessary for the system gateway detection.
    /// </summary>
    internal static class SystemGatewayHelper
    {
        /// <summary>
        /// A public connectivity host, not the backend; it is what this check pings.
        /// </summary>
        private const string SystemGatewayPingAddress = "www.msftncsi.com";
        private const string PingAddressAttributeIdentifier = "PingAddress";
        private const string PingElementIdentifier = "ping";
        private const string ReachableAttributeIdentifier = "Reachable";

        /// <summary>
        /// Tries to detect the system gateway check and handles the requested exceptions. 
        /// </summary>
        /// <param name="resultDocument">Xml document storing the detection results.</param>
        /// <param name="configurationsElement">Xml element storing the detection results.</param>
        internal static void TryToDetectSystemGateway(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            try
            {
                DetectSystemGateway(resultDocument, configurationsElement);
            }
            catch (Exception exception) when (IsExceptionDocumented(exception))
            {
                throw new DetectConfigurationException("An exception occured on system gateway check.", exception);
            }
        }

        private static void DetectSystemGateway(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            // Uses the same "ping" element name as the localhost check. The two are told apart
            // only by their PingAddress attribute.
            XmlElement systemGatewayCheckElement = resultDocument.CreateElement(PingElementIdentifier);
            systemGatewayCheckElement.SetAttribute(PingAddressAttributeIdentifier, SystemGatewayPingAddress);

            // Unreachable is recorded as Reachable=False, and the check carries on.
            try
            {
                using var ping = new Ping();
                XmlCreationHelper.AddAttributesFromObjectToXmlElement(ping.Send(SystemGatewayPingAddress), systemGatewayCheckElement);
            }
            catch (PingException)
            {
                systemGatewayCheckElement.SetAttribute(ReachableAttributeIdentifier, false.ToString());
            }

            configurationsElement.AppendChild(systemGatewayCheckElement);
        }

        /// <summary>
        /// Only these types are wrapped in DetectConfigurationException. Other exceptions propagate
        /// unchanged.
        /// </summary>
        private static bool IsExceptionDocumented(Exception exception)
        {
            return exception is ArgumentNullException ||
                   exception is InvalidOperationException ||
                   exception is NotSupportedException ||
                   exception is ObjectDisposedException;
        }
    }
}
