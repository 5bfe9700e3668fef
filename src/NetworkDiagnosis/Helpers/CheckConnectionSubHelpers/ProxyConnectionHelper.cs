/*
 * Reads the system-configured web proxy and, when it has an address, pings that proxy's host once.
 * It records the host as ProxyAddress, plus either the reply's properties or Reachable=False, on a
 * proxy element. Without a configured address the proxy element is appended empty. Listed
 * exceptions, including those raised by the reflection used to reach the proxy settings, are
 * wrapped in DetectConfigurationException, and nothing is appended then.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Xml;
using NetworkDiagnosis.Exceptions;

namespace NetworkDiagnosis.Helpers.CheckConnectionSubHelpers
{
    /// <summary>
    /// Helper class for everything that is necessary for the proxy connection detection.
    /// </summary>
    internal static class ProxyConnectionHelper
    {
        private const string ProxyAddressAttributeIdentifier = "ProxyAddress";
        private const string ProxyElementIdentifier = "proxy";
        private const string ReachableAttributeIdentifier = "Reachable";

        /// <summary>
        /// Tries to detect the proxy connection check and handles the requested exceptions. 
        /// </summary>
        /// <param name="resultDocument">Xml document storing the detection results.</param>
        /// <param name="configurationsElement">Xml element storing the detection results.</param>
        internal static void TryToDetectProxyConnection(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            try
            {
                DetectProxyConnection(resultDocument, configurationsElement);
            }
            catch (Exception exception) when (IsExceptionDocumented(exception))
            {
                throw new DetectConfigurationException("An exception occured on proxy connection check.", exception);
            }
        }

        private static void DetectProxyConnection(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            XmlElement proxyCheckElement = resultDocument.CreateElement(ProxyElementIdentifier);
            IWebProxy configuredWebProxy = WebRequest.GetSystemWebProxy();
            // GetSystemWebProxy returns an IWebProxy that does not expose these settings publicly,
            // so the concrete WebProxy is read by reflection from a non-public instance field
            // named webProxy; this depends on the runtime's proxy type having that field.
            WebProxy webProxy = (WebProxy)configuredWebProxy.GetType().GetField("webProxy", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(configuredWebProxy);

            if (webProxy.Address != null)
            {
                // Only the host part of the proxy URI is recorded and pinged, and the port is not
                // tested, so this checks that the machine is reachable, not that the proxy service
                // answers.
                proxyCheckElement.SetAttribute(ProxyAddressAttributeIdentifier, webProxy.Address.Host);

                try
                {
                    using var ping = new Ping();
                    XmlCreationHelper.AddAttributesFromObjectToXmlElement(ping.Send(webProxy.Address.Host), proxyCheckElement);
                }
                catch (PingException)
                {
                    proxyCheckElement.SetAttribute(ReachableAttributeIdentifier, false.ToString());
                }
            }

            configurationsElement.AppendChild(proxyCheckElement);
        }

        private static bool IsExceptionDocumented(Exception exception)
        {
            return exception is TargetException ||
                   exception is ArgumentException ||
                   exception is NotSupportedException ||
                   exception is FieldAccessException ||
                   exception is XmlException ||
                   exception is InvalidOperationException ||
                   exception is ObjectDisposedException;
        }
    }
}
