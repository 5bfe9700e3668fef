/*
 * Runs the route print command in a hidden child process and collects its standard output line by
 * line through an asynchronous handler. The whole text is stored in a CDATA section of a route
 * element appended to the configurations element. DetectRoute owns an AutoResetEvent that the
 * handler in DetectRouteViaCmd sets when the output stream ends, and afterwards waits on it for at
 * most ExecutionTimeout. Each line is re-decoded with the OEM code page of the system default
 * locale, obtained through a kernel32 call. Listed exceptions are wrapped in
 * DetectConfigurationException.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;
using NetworkDiagnosis.Exceptions;

namespace NetworkDiagnosis.Helpers.CheckConnectionSubHelpers
{
    /// <summary>
    /// Helper class for everything that is necessary for the route detection.
    /// </summary>
    internal static class RouteHelper
    {
        /// <summary>
        /// Upper bound in milliseconds on waiting for the end-of-output signal; WaitForExit itself
        /// is called without a limit.
        /// </summary>
        private const int ExecutionTimeout = 30000;
        private const string RouteApplicationExecutableFileName = "route";
        private const string RouteElementIdentifier = "route";
        private const string RoutePrintCommand = "print";
        private const int StandardCmdPageId = 850;

        /// <summary>
        /// Tries to detect the route and handles the requested exceptions. 
        /// </summary>
        /// <param name="resultDocument">Xml document storing the detection results.</param>
        /// <param name="configurationsElement">Xml element storing the detection results.</param>
        internal static void TryToDetectRoute(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            try
            {
                DetectRoute(resultDocument, configurationsElement);
            }
            catch (Exception exception) when (IsExceptionDocumented(exception))
            {
                throw new DetectConfigurationException("An exception occured on routing check.", exception);
            }
        }

        private static void DetectRoute(XmlDocument resultDocument, XmlElement configurationsElement)
        {
            XmlElement routeCheckElement = resultDocument.CreateElement(RouteElementIdentifier);
            string routeOutput = string.Empty;

            using (AutoResetEvent outputWaitHandle = new AutoResetEvent(false))
            {
                try
                {
                    // On failure routeOutput stays empty, and the handle is set so that the wait in
                    // finally does not hold the exception back.
                    routeOutput = DetectRouteViaCmd(outputWaitHandle);
                }
                catch
                {
                    outputWaitHandle.Set();
                    throw;
                }
                finally
                {
                    // The WaitOne result is ignored, so if the signal does not arrive within 30000
                    // ms the method simply continues with the text DetectRouteViaCmd returned.
                    outputWaitHandle.WaitOne(ExecutionTimeout);
                }
            }

            // CDATA keeps the command text, line breaks included, as character data rather than
            // markup.
            routeCheckElement.AppendChild(resultDocument.CreateCDataSection(routeOutput));
            configurationsElement.AppendChild(routeCheckElement);
        }

        private static string DetectRouteViaCmd(AutoResetEvent outputWaitHandle)
        {
            StringBuilder outputBuilder = new StringBuilder();

            using (Process routeCommandProcess = new Process())
            {
                routeCommandProcess.StartInfo.FileName = RouteApplicationExecutableFileName;
                routeCommandProcess.StartInfo.Arguments = RoutePrintCommand;
                routeCommandProcess.StartInfo.RedirectStandardInput = true;
                routeCommandProcess.StartInfo.RedirectStandardOutput = true;
                routeCommandProcess.StartInfo.CreateNoWindow = true;
                // Shell execution has to be off for output redirection to work.
                routeCommandProcess.StartInfo.UseShellExecute = false;

                routeCommandProcess.OutputDataReceived += (sender, eventArgs) =>
                {
                    // A null line marks the end of the redirected stream; setting the handle
                    // releases the wait in DetectRoute.
                    if (eventArgs.Data == null)
                    {
                        outputWaitHandle.Set();
                        return;
                    }

                    // Turns the line back into bytes with Encoding.Default and decodes those bytes
                    // with the OEM code page, so that console text written in that code page is
                    // read with the matching character set.
                    byte[] bytes = Encoding.Default.GetBytes(eventArgs.Data);
                    string line = Encoding.GetEncoding(GetOemCodePage()).GetString(bytes);
                    outputBuilder.AppendLine(line);
                };

                routeCommandProcess.Start();
                // Asynchronous reading can only begin after Start; the handler runs on another
                // thread while this one blocks in WaitForExit.
                routeCommandProcess.BeginOutputReadLine();
                routeCommandProcess.WaitForExit();
            }

            return outputBuilder.ToString();
        }

        [DllImport("kernel32.dll")]
        private static extern int GetSystemDefaultLCID();

        private static int GetOemCodePage()
        {
            // Maps the locale identifier to its culture and takes that culture's OEM code page;
            // for example, an en-US system default yields 437.
            int systemDefaultLanguageIdentifier = GetSystemDefaultLCID();
            CultureInfo systemDefaultInfo = CultureInfo.GetCultureInfo(systemDefaultLanguageIdentifier);
            return systemDefaultInfo.TextInfo.OEMCodePage;
        }

        private static bool IsExceptionDocumented(Exception exception)
        {
            return exception is ArgumentException ||
                   exception is NotSupportedException ||
                   exception is InvalidOperationException ||
                   exception is System.ComponentModel.Win32Exception ||
                   exception is ObjectDisposedException ||
                   exception is OutOfMemoryException ||
                   exception is IOException;
        }
    }
}
