/*
 * Checks whether DNS resolves the backend host name to an expected address and records the answer
 * as an IsDnsWorking attribute on a dns element appended to the configurations element. The result
 * is True only when one of the resolved addresses, in string form, equals the expected constant. A
 * SocketException from the lookup is logged and recorded as False. Exceptions listed in
 * IsExceptionDocumented are wrapped in DetectConfigurationException, and the dns element is then
 * not appended.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using Common.Logging;
using NetworkDiagnosis.Exceptions;

namespace NetworkDiagnosis.Helpers.CheckConnectionSubHelpers
{
    /// <summary>
    /// Helper class for everything that is necessary for the name resolution detection check.
    /// </summary>
    internal static class NameResolutionHelper
    {
        /// <summary>
        /// Compared by exact string match against IPAddress.ToString(), so it has to be written in
        /// that method's canonical form.
        /// </summary>
        private const string EvlelixBackendIpAddress = "203.0.113.10";
        private const string EvlelixBackendUrlAddress = "backend.service.example";
        private const string DnsElementIdentifier = "dns";
        private const string IsDnsWorkingAttributeIdentifier = "IsDnsWorking";

        /// <summary>
        /// Tries to detect the name resolution check and handles the requested exceptions. 
        /// </summary>
        /// <param name="resultDocument">Xml document storing the detection results.</param>
        /// <param name="configurationsElement">Xml element storing the detection results.</param>
        internal static void TryToDetectNameResolution(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            try
            {
                DetectNameResolution(resultDocument, configurationsElement);
            }
            catch (Exception exception) when (IsExceptionDocumented(exception))
            {
                throw new DetectConfigurationException("An exception occured on name resolution check.", exception);
            }
        }

        private static readonly ILog Logger = LogManager.GetLogger(typeof(NameResolutionHelper));

        private static void DetectNameResolution(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            XmlElement dnsCheckElement = resultDocument.CreateElement(DnsElementIdentifier);
            bool ipAddressFound = false;

            try
            {
                // If the name resolves but none of its addresses match, Any yields false and the
                // check reports False, the same as a failed lookup.
                ipAddressFound = Dns.GetHostAddresses(EvlelixBackendUrlAddress).Any(ipAddress => EvlelixBackendIpAddress.Equals(ipAddress.ToString()));
                dnsCheckElement.SetAttribute(IsDnsWorkingAttributeIdentifier, ipAddressFound.ToString());
            }
            catch (SocketException)
            {
                Logger.Info("DNS could not resolve web address.");
            }
            finally
            {
                // Runs on both paths and overwrites any earlier value; after a SocketException the
                // flag still holds its initial false, so the attribute is written even when the
                // lookup throws.
                dnsCheckElement.SetAttribute(IsDnsWorkingAttributeIdentifier, ipAddressFound.ToString());
            }

            configurationsElement.AppendChild(dnsCheckElement);
        }

        private static bool IsExceptionDocumented(Exception exception)
        {
            return exception is ArgumentOutOfRangeException ||
                   exception is ArgumentException ||
                   exception is XmlException ||
                   exception is InvalidOperationException;
        }
    }
}
