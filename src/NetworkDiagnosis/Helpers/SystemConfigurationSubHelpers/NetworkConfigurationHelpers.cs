/*
 * Provides two helpers, and each appends one section to the caller's configurations element.
 * IpConfiguration lists every address that DNS resolution of the local host name returns.
 * ProxyConfiguration describes the system's default proxy. Both follow the same pattern: a TryTo
 * method runs the private Detect method, and a when filter turns only the listed exception types
 * into DetectConfigurationException while letting others propagate. Each section element is built
 * fully before it is appended to the configurations element, so a throw midway leaves that element
 * as it was.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using NetworkDiagnosis.Exceptions;

namespace NetworkDiagnosis.Helpers.SystemConfigurationSubHelpers
{
    /// <summary>
    /// Static class to handle SupportTool <see cref="DiagnosticID"/>.IpConfiguration related operations.
    /// </summary>
    internal static class IpConfigurationHelper
    {
        private const string ConfigurationElementIdentifier = "Configuration";
        private const string IpConfigurationElementIdentifier = "IpConfiguration";

        /// <summary>
        /// Adds an XmlElement named IpConfiguration to the configurations element of the ip configuration data.
        /// </summary>
        /// <param name="resultDocument"></param>
        /// <param name="configurationsElement"></param>
        internal static void TryToDetectIpConfiguration(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            try
            {
                DetectIpConfiguration(resultDocument, configurationsElement);
            }
            catch (Exception exception) when (IsExceptionDocumented(exception))
            {
                throw new DetectConfigurationException("An exception occured on ip configuration detection.", exception);
            }
        }

        private static void DetectIpConfiguration(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            XmlElement ipConfigurationElement = resultDocument.CreateElement(IpConfigurationElementIdentifier);

            // Resolves the machine's own host name, so the list can hold IPv4 and IPv6 addresses
            // alike. If the list is empty, an IpConfiguration element with no children is still
            // added.
            foreach (IPAddress ipAddress in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                // One Configuration child is created per address, in the order the resolver
                // returns them.
                XmlElement configurationElement = resultDocument.CreateElement(ConfigurationElementIdentifier);
                ipConfigurationElement.AppendChild(configurationElement);
                configurationElement.SetAttribute("ipAddress", ipAddress.ToString());
                XmlCreationHelper.AddAttributesFromObjectToXmlElement(ipAddress, configurationElement);
            }

            // Attached only after the loop, so a SocketException from the lookup leaves the
            // configurations element unchanged.
            configurationsElement.AppendChild(ipConfigurationElement);
        }

        private static bool IsExceptionDocumented(Exception exception)
        {
            // These are the types the DNS lookup is expected to raise; any others pass through
            // unwrapped.
            return exception is SocketException
                || exception is ArgumentOutOfRangeException
                || exception is ArgumentException;
        }
    }

    /// <summary>
    /// Static class to handle SupportTool <see cref="DiagnosticID"/>.ProxyConfiguration related operations.
    /// </summary>
    internal static class ProxyConfigurationHelper
    {
        private const string ConfigurationElementIdentifier = "Configuration";
        private const string ProxyConfigurationElementIdentifier = "ProxyConfiguration";

        /// <summary>
        /// Adds an XmlElement named ProxyConfiguration to the configurations element of the proxy configuration data.
        /// </summary>
        /// <param name="resultDocument"></param>
        /// <param name="configurationsElement"></param>
        internal static void TryToDetectProxyConfiguration(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            try
            {
                DetectProxyConfiguration(resultDocument, configurationsElement);
            }
            catch (Exception exception) when (IsExceptionDocumented(exception))
            {
                throw new DetectConfigurationException("An exception occured on proxy configuration detection.", exception);
            }
        }

        private static void DetectProxyConfiguration(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            XmlElement proxyConfigurationElement = resultDocument.CreateElement(ProxyConfigurationElementIdentifier);
            // Unlike the IP section, this section always contains exactly one Configuration child.
            XmlElement configurationElement = resultDocument.CreateElement(ConfigurationElementIdentifier);

            // The proxy built from the system's proxy settings is read here and then inspected
            // through the wrapper's inner WebProxy below.
            IWebProxy systemProxySettings = WebRequest.GetSystemWebProxy();

            /* webProxy is a private field of the system proxy wrapper, so it is read using reflection. */
            WebProxy webProxy = (WebProxy)systemProxySettings.GetType().GetField("webProxy",
                                                                System.Reflection.BindingFlags.Instance |
                                                                System.Reflection.BindingFlags.NonPublic)
                                                                .GetValue(systemProxySettings);

            // The attributes come from the inner WebProxy rather than from the IWebProxy wrapper
            // returned above.
            XmlCreationHelper.AddAttributesFromObjectToXmlElement(webProxy, configurationElement);

            proxyConfigurationElement.AppendChild(configurationElement);
            // Both elements are attached only after the helper call succeeds, so a reflection
            // failure adds nothing to the configurations element.
            configurationsElement.AppendChild(proxyConfigurationElement);
        }

        private static bool IsExceptionDocumented(Exception exception)
        {
            // Lists the exceptions that the reflection read and the attribute copy can raise. Only
            // these are wrapped in DetectConfigurationException, and any other type reaches the
            // caller as thrown.
            return exception is NotSupportedException
                || exception is System.Reflection.TargetException
                || exception is ArgumentException
                || exception is System.InvalidOperationException
                || exception is System.FieldAccessException;
        }
    }
}
