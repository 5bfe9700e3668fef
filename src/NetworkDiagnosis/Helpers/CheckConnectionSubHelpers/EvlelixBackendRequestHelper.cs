/*
 * Probes a fixed HTTP endpoint and records the result as a request element with a Reachable
 * attribute, appended under the caller's configurations element. The entry point calls the probe
 * and wraps exceptions of the listed kinds in DetectConfigurationException. WebException is
 * handled inside the probe by logging it and recording False.
 */
using Common.Logging;
using NetworkDiagnosis.Exceptions;
using System;
using System.Net;
using System.Xml;

namespace NetworkDiagnosis.Helpers.CheckConnectionSubHelpers
{
    internal static class EvlelixBackendRequestHelper
    {
        private const string EvlelixBackendUrl = "https://aftersales.backend.example/";
        private const string ReachableAttributeIdentifier = "Reachable";
        private const string RequestElementIdentifier = "request";
        private static readonly ILog Logger = LogManager.GetLogger(typeof(EvlelixBackendRequestHelper));

        /// <summary>
        /// Listed exceptions are rethrown wrapped, with the original as the inner exception; any
        /// other exception propagates unchanged.
        /// </summary>
        internal static void TryToDetectEvlelixBackendRequest(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            try
            {
                DetectEvlelixBackendRequest(resultDocument, configurationsElement);
            }
            catch (Exception ex) when (IsExceptionDocumented(ex))
            {
                throw new DetectConfigurationException("An exception occured on evlelix backend request check.", ex);
            }
        }

        private static void DetectEvlelixBackendRequest(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            var requestElement = resultDocument.CreateElement(RequestElementIdentifier);
            // Starts false so the WebException path records "False"; bool.ToString gives "True" or
            // "False".
            var reachable = false;

            try
            {
                using var result = (HttpWebResponse)WebRequest.Create(EvlelixBackendUrl).GetResponse();

                // Only a 200 status counts as reachable.
                reachable = result != null && result.StatusCode == HttpStatusCode.OK;
                requestElement.SetAttribute(ReachableAttributeIdentifier, reachable.ToString());
            }
            catch (WebException ex)
            {
                Logger.Error("Could not detect evlelix backend via http request.", ex);
                requestElement.SetAttribute(ReachableAttributeIdentifier, reachable.ToString());
            }

            // Reached on success or WebException; any other exception skips the append, so no
            // element is added.
            configurationsElement.AppendChild(requestElement);
        }

        private static bool IsExceptionDocumented(Exception exception)
        {
            // Used as an exception filter, so a non-matching exception is never caught.
            return exception is ArgumentException
                || exception is NotSupportedException
                || exception is System.Security.SecurityException
                || exception is UriFormatException
                || exception is NotImplementedException
                || exception is ObjectDisposedException
                || exception is XmlException
                || exception is InvalidOperationException;
        }
    }
}
