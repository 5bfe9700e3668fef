/*
 * Pings localhost once and records the outcome on a ping element: PingAddress names the target,
 * and the other attributes come from the reply through XmlCreationHelper. A PingException is
 * recorded as Reachable=False instead. The element is appended to the configurations element in
 * both cases, while exceptions listed in IsExceptionDocumented are wrapped in
 * DetectConfigurationException and leave nothing appended.
 */
using System;
using System.Net.NetworkInformation;
using System.Xml;
using NetworkDiagnosis.Exceptions;

namespace NetworkDiagnosis.Helpers.CheckConnectionSubHelpers
{
    /// <summary>
    /// Helper class for everything that is necessary for the local host detection.
    /// </summary>
    internal static class LocalHostHelper
    {
        private const string LocalHostPingAddress = "localhost";
        private const string PingAddressAttributeIdentifier = "PingAddress";
        private const string PingElementIdentifier = "ping";
        private const string ReachableAttributeIdentifier = "Reachable";

        /// <summary>
        /// Tries to detect the local host check and handles the requested exceptions. 
        /// </summary>
        /// <param name="resultDocument">Xml document storing the detection results.</param>
        /// <param name="configurationsElement">Xml element storing the detection results.</param>
        internal static void TryToDetectLocalHost(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            try
            {
                DetectLocalHost(resultDocument, configurationsElement);
            }
            catch (Exception exception) when (IsExceptionDocumented(exception))
            {
                throw new DetectConfigurationException("An exception occured on localhost connection check.", exception);
            }
        }

        private static void DetectLocalHost(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            XmlElement localHostCheckElement = resultDocument.CreateElement(PingElementIdentifier);
            localHostCheckElement.SetAttribute(PingAddressAttributeIdentifier, LocalHostPingAddress);

            try
            {
                using var ping = new Ping();
                // Ping.Send with only a host name uses the library's default timeout and buffer;
                // the reply object is passed straight to XmlCreationHelper, which fills the
                // element's attributes from it.
                XmlCreationHelper.AddAttributesFromObjectToXmlElement(ping.Send(LocalHostPingAddress), localHostCheckElement);
            }
            catch (PingException)
            {
                // A PingException means the request could not be made at all; a reply with a
                // failure status is not an exception and reaches the element through the reply
                // attributes instead.
                localHostCheckElement.SetAttribute(ReachableAttributeIdentifier, false.ToString());
            }

            configurationsElement.AppendChild(localHostCheckElement);
        }

        private static bool IsExceptionDocumented(Exception exception)
        {
            return exception is ArgumentNullException ||
                   exception is InvalidOperationException ||
                   exception is NotSupportedException ||
                   exception is ObjectDisposedException;
        }
    }
}
