/*
 * Traces the hop-by-hop route to the backend host by sending ICMP echo requests whose time-to-live
 * starts at 1 and grows by one per probe. Each answering address and its round-trip time become a
 * node element under a tracert element. TryToDetectEvlelixBackendTracert creates that element,
 * lets DetectEvlelixBackendTracert resolve the host and run the probe loop, and then appends the
 * element to the configurations element. Socket and ping failures are recorded as Reachable=False.
 * Other exceptions listed in IsExceptionDocumented are wrapped in DetectConfigurationException,
 * and unlisted exceptions pass through unchanged.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Xml;
using Common.Logging;
using NetworkDiagnosis.Exceptions;

namespace NetworkDiagnosis.Helpers.CheckConnectionSubHelpers
{
    /// <summary>
    /// Helper class for everything that is necessary for the tracert of the evlelix backend.
    /// </summary>
    internal static class EvlelixBackendTracertHelper
    {
        private const string EvlelixBackendUrl = "backend.service.example";
        private const string ElapsedTimeInMillisecondsAttributeIdentifier = "ElapsedTimeInMilliseconds";
        private const string IpAddressAttributeIdentifier = "IpAddress";
        /// <summary>
        /// Upper bound on probes, so a trace holds at most 30 node elements; the loop stops earlier
        /// on a reply without an address, a repeated address or a successful reply.
        /// </summary>
        private const int MaximalNumberOfTraceSteps = 30;
        private const string NodeElementIdentifier = "node";
        private const string ReachableAttributeIdentifier = "Reachable";
        private const int RequestTimeoutInMilliseconds = 5000;
        private const string TracertElementIdentifier = "tracert";

        /// <summary>
        /// Tries to detect the evlelix backend tracert check and handles the requested exceptions. 
        /// </summary>
        /// <param name="resultDocument">Xml document storing the detection results.</param>
        /// <param name="configurationsElement">Xml element storing the detection results.</param>
        internal static void TryToDetectEvlelixBackendTracert(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            XmlElement tracertCheckElement = resultDocument.CreateElement(TracertElementIdentifier);
            try
            {
                DetectEvlelixBackendTracert(resultDocument, tracertCheckElement);
            }
            catch (Exception exception) when (IsExceptionDocumented(exception))
            {
                // Only exceptions matched by IsExceptionDocumented are wrapped here; the tracert
                // element is then never appended, so the document gets no partial tracert entry.
                throw new DetectConfigurationException("An exception occured on evlelix backend tracert check.", exception);
            }

            configurationsElement.AppendChild(tracertCheckElement);
        }

        private static readonly ILog Logger = LogManager.GetLogger(typeof(EvlelixBackendTracertHelper));

        private static void BuildEvlelixBackendTracert(XmlDocument resultDocument, XmlElement tracertCheckElement, IPAddress ipAddress)
        {
            using (Ping ping = new Ping())
            {
                // Ttl is the hop limit: with Ttl 1 the first router answers with TtlExpired and so
                // reveals its address, and each later step raises it by one to reach one hop
                // further; DontFragment keeps the 32-byte probe unsplit.
                PingOptions pingOptions = new PingOptions
                {
                    DontFragment = true,
                    Ttl = 1
                };

                Stopwatch stopwatch = new Stopwatch();
                string lastReceivedAddress = string.Empty;

                for (int i = 0; i < MaximalNumberOfTraceSteps; i++)
                {
                    stopwatch.Restart();
                    PingReply pingReply = ping.Send(ipAddress, RequestTimeoutInMilliseconds, new byte[32], pingOptions);
                    stopwatch.Stop();

                    if (pingReply.Address == null)
                    {
                        return;
                    }

                    string receivedAddress = pingReply.Address.ToString();

                    // Stops when a step answers from the same address as the step before, so that
                    // address is recorded only once.
                    if (lastReceivedAddress.Equals(receivedAddress))
                    {
                        return;
                    }

                    XmlElement nodeElement = resultDocument.CreateElement(NodeElementIdentifier);
                    nodeElement.SetAttribute(IpAddressAttributeIdentifier, receivedAddress);
                    // The stopwatch is restarted for each step, so this is the time of that single
                    // probe in whole milliseconds, not a running total.
                    nodeElement.SetAttribute(ElapsedTimeInMillisecondsAttributeIdentifier, stopwatch.ElapsedMilliseconds.ToString());
                    tracertCheckElement.AppendChild(nodeElement);

                    // Success means the destination itself replied; its node has already been
                    // appended above, so it is the last node of the trace.
                    if (pingReply.Status == IPStatus.Success)
                    {
                        return;
                    }

                    lastReceivedAddress = receivedAddress;
                    pingOptions.Ttl = pingOptions.Ttl + 1;
                }
            }
        }

        private static void DetectEvlelixBackendTracert(XmlDocument resultDocument, XmlElement tracertCheckElement)
        {
            try
            {
                // Only the first address DNS returns for the host is traced.
                IPAddress ipAddress = Dns.GetHostEntry(EvlelixBackendUrl).AddressList[0];
                BuildEvlelixBackendTracert(resultDocument, tracertCheckElement, ipAddress);
            }
            catch (Exception exception) when (exception is SocketException || exception is PingException)
            {
                Logger.Info("Evlelix backend tracert failed because ip address was not reachable.", exception);
                // Nodes appended before the failure stay in the element, so a partial trace can
                // sit beside Reachable=False.
                tracertCheckElement.SetAttribute(ReachableAttributeIdentifier, false.ToString());
            }
        }

        private static bool IsExceptionDocumented(Exception exception)
        {
            return exception is ArgumentException ||
                   exception is SocketException ||
                   exception is InvalidOperationException ||
                   exception is NotSupportedException ||
                   exception is ObjectDisposedException;
        }
    }
}
