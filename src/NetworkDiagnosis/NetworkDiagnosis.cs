/*
 * Runs the network diagnosis through the AbstractDiagnosis overrides. StartDiagnosis builds one
 * XmlDocument with a stylesheet instruction and a NetworkDiagnosisResult root, then fills it with
 * adapter, system configuration and connection sections. It writes the document to networkinfo.xml
 * in the report path and copies NetworkDiagnosis.xsl beside it. Each step catches any exception,
 * logs it and raises an error event with a localized message, so the next step still runs. Status
 * events come before and after each step, and a result event follows a successful write.
 */
using NetworkDiagnosis.Exceptions;
using NetworkDiagnosis.Helpers;
using NetworkDiagnosis.Helpers.CheckConnectionSubHelpers;
using NetworkDiagnosis.Localization;
using SupportTool.Helper.CommonSelfDiagnosis;
using SupportTool.Helper.Services;
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using static Common.Logging.LogManager;
using ErrorEventArgs = SupportTool.Helper.CommonSelfDiagnosis.ErrorEventArgs;

namespace NetworkDiagnosis
{
    public class NetworkDiagnosis : AbstractDiagnosis
    {
        private const string ReportXmlName = "networkinfo.xml";
        private const string XmlResultDocumentRootElementIdentifier = "NetworkDiagnosisResult";

        private static readonly Common.Logging.ILog Logger = GetLogger(typeof(NetworkDiagnosis));

        public override bool CheckInputArgs(string inputArgs)
        {
            return true;
        }

        public override bool NeedInputArgs()
        {
            return false;
        }

        public override void StartDiagnosis(string reportPath, string inputArgs)
        {
            Logger.Info($"StartDiagnosis triggered: reportPath={reportPath}, inputArgs={inputArgs}");
            // This is called before the first UpdateStatus, since every step below reads
            // LocalizedStrings.
            DiagnosisLanguageService.InitializeThread();
            XmlDocument resultDocument = new XmlDocument();
            resultDocument.PreserveWhitespace = true;
            // The instruction is appended before the root element, so it precedes the root in the
            // output. Its relative href resolves next to the report, which is where
            // TryToWriteResultFile copies the stylesheet.
            resultDocument.AppendChild(resultDocument.CreateProcessingInstruction("xml-stylesheet", "type='text/xsl' href='NetworkDiagnosis.xsl'"));
            XmlElement rootElement = resultDocument.CreateElement(XmlResultDocumentRootElementIdentifier);
            resultDocument.AppendChild(rootElement);
            // The steps share one document and run in this order. A failed step only leaves its
            // own section out, and the file is still written with whatever the other steps added.
            TryToDetectNetworkAdapters(resultDocument, rootElement);
            TryToDetectSystemConfiguration(resultDocument, rootElement);
            TryToCheckConnections(resultDocument, rootElement);
            // Finished is raised after the file is written, so a write error or the result event
            // reaches the host before it sees the diagnosis finish.
            TryToWriteResultFile(resultDocument, reportPath);
            FireOnFinished();
        }

        public override void StopDiagnosis()
        {
        }

        public override ErrorEventArgs TestPrecondition()
        {
            return null;
        }

        private void TryToCheckConnections(XmlDocument resultDocument, XmlElement rootElement)
        {
            try
            {
                // The Finished status is sent only when the helper returns. On any exception, an
                // error event carries the exception message instead.
                UpdateStatus(LocalizedStrings.Status_CheckConnections_Started);
                ConnectionCheckHelper.CheckConnections(resultDocument, rootElement);
                UpdateStatus(LocalizedStrings.Status_CheckConnections_Finished);
            }
            catch (Exception exception)
            {
                Logger.Error("Could not check connections. ", exception);
                // The arguments are the diagnosis name, the localized error text for this step and
                // the exception message.
                ErrorEventArgs errorEventArgs = new ErrorEventArgs(LocalizedStrings.NetworkDiagnosisName, LocalizedStrings.Error_ConnectionCheck, exception.Message);
                FireOnError(errorEventArgs);
            }
        }

        private void TryToDetectNetworkAdapters(XmlDocument resultDocument, XmlElement rootElement)
        {
            try
            {
                UpdateStatus(LocalizedStrings.Status_DetectNetworkAdapters_Started);
                NetworkAdapterHelper.TryToDetectNetworkAdapters(resultDocument, rootElement);
                UpdateStatus(LocalizedStrings.Status_DetectNetworkAdapters_Finished);
            }
            catch (Exception exception)
            {
                Logger.Error("Could not detect network adapters. ", exception);
                ErrorEventArgs errorEventArgs = new ErrorEventArgs(LocalizedStrings.NetworkDiagnosisName, LocalizedStrings.Error_NetworkAdapterDetection, exception.Message);
                FireOnError(errorEventArgs);
            }
        }

        private void TryToDetectSystemConfiguration(XmlDocument resultDocument, XmlElement rootElement)
        {
            try
            {
                UpdateStatus(LocalizedStrings.Status_DetectSystemConfiguration_Started);
                SystemConfigurationHelper.DetectSystemConfiguration(resultDocument, rootElement);
                UpdateStatus(LocalizedStrings.Status_DetectSystemConfiguration_Finished);
            }
            catch (Exception exception)
            {
                Logger.Error("Could not detect system configuration. ", exception);
                ErrorEventArgs errorEventArgs = new ErrorEventArgs(LocalizedStrings.NetworkDiagnosisName, LocalizedStrings.Error_SystemConfigDetection, exception.Message);
                FireOnError(errorEventArgs);
            }
        }

        /// <summary>
        /// A failure to write the report raises one error event that names the report path. A
        /// failure to copy the stylesheet is only logged, and the Finished status is still sent.
        /// </summary>
        private void TryToWriteResultFile(XmlDocument resultDocument, string reportPath)
        {
            try
            {
                UpdateStatus(LocalizedStrings.Status_WriteResultFile_Started);
                string resultFilePath = Path.Combine(reportPath, ReportXmlName);
                WriteResultFile(resultDocument, resultFilePath);
                try
                {
                    string assemblyDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    // GetDirectoryName returns null for a root path, and in that case the copy is
                    // skipped.
                    if (assemblyDirectory != null)
                    {
                        // Overwrite is true, so a stylesheet already in the report folder does not
                        // make the copy fail.
                        File.Copy(Path.Combine(assemblyDirectory, "NetworkDiagnosis.xsl"), Path.Combine(reportPath, "NetworkDiagnosis.xsl"), true);
                    }
                }
                catch (Exception copyException)
                {
                    Logger.Warn($"Could not copy stylesheet to ReportPath {reportPath}");
                    Logger.Error(copyException.Message);
                }
                UpdateStatus(LocalizedStrings.Status_WriteResultFile_Finished);
            }
            catch (Exception exception)
            {
                Logger.Error($"Could not write result file. ReportPath='{reportPath}' ", exception);
                ErrorEventArgs errorEventArgs = new ErrorEventArgs(LocalizedStrings.NetworkDiagnosisName, string.Format(LocalizedStrings.Error_ResultFileExport + " ReportPath='{0}'", reportPath), exception.Message);
                FireOnError(errorEventArgs);
            }
        }

        private void UpdateStatus(string statusMessage)
        {
            StatusEventArgs args = new StatusEventArgs(statusMessage);
            FireOnStatus(args);
        }

        private void WriteResultFile(XmlDocument resultDocument, string fileName)
        {
            string beautifyResultDocument = resultDocument.Beautify(); // XmlCreationHelper
            // Opening a StreamWriter on a path creates the file or overwrites an existing one.
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                writer.Write(beautifyResultDocument);
            }
            // Existence is checked after the writer is disposed. The result event carries the full
            // path with FileTypeEnum.Html, and the error branch passes an empty detail string.
            if (System.IO.File.Exists(fileName))
            {
                Logger.Info("Network diagnosis report is done.");
                ResultEventArgs args = new ResultEventArgs(fileName, FileTypeEnum.Html, true, true, true);
                FireOnResult(args);
            }
            else
            {
                Logger.Error($"Report with path: {fileName} doesn't exist");
                ErrorEventArgs errorArgs = new ErrorEventArgs(LocalizedStrings.NetworkDiagnosisName, LocalizedStrings.Error_ResultFileExport, string.Empty);
                FireOnError(errorArgs);
            }
        }
    }
}
