/*
 * Runs the backend server availability diagnosis for the diagnosis platform and turns its result
 * into files and events. TestPrecondition checks online connectivity first. StartDiagnosis then
 * clears old outputs and has BackendserverCheckHelper probe every configured URL. It writes an
 * HTML report through HtmlHelper and a text file with the overall status, and raises status,
 * result, error and finished events through the base class.
 */
using Common.Logging;
using System;
using SupportTool.Helper.CommonSelfDiagnosis;
using SupportTool.Helper.Services;
using BackendserverAvailabilityDiagnosis.Properties;
using System.IO;
using Evlelix.DiagnosisPlatform;
using ErrorEventArgs = SupportTool.Helper.CommonSelfDiagnosis.ErrorEventArgs;

namespace BackendserverAvailabilityDiagnosis
{
    public class BackendserverAvailability : AbstractDiagnosis, IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(BackendserverAvailability));
        private const string ReportHtmlName = "BackendserverAvailability.html";

        public override bool CheckInputArgs(string inputArgs)
        {
            //not needed for This SelfDiagnosis
            return true;
        }

        public override bool NeedInputArgs()
        {
            //not needed for This SelfDiagnosis
            return false;
        }

        /// <summary>
        /// Returns null to signal that the precondition passed, or error arguments when the network
        /// check reports no connectivity. A check that throws is logged and counted as connected,
        /// because hasConnectivity keeps its initial true.
        /// </summary>
        public override ErrorEventArgs TestPrecondition()
        {
            DiagnosisLanguageService.InitializeThread();

            bool hasConnectivity = true;

            try
            {
                Logger.Info("Checking if device is connected to WWW...");
                hasConnectivity = (new Network()).GetNetworkConnectivityStatusIndicator();
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                Logger.Info("TestPrecondition will return null (= passed) and will go on with diagnosis although it could be the device is not connect to WWW.");
            }

            return hasConnectivity ? null : new ErrorEventArgs(Resource.BackendserverAvailabilityDiagnosisName, Resource.DeviceHasNoOnlineConnection, Resource.Status_Diagnosis_PreconditionFailed);

        }

        /// <summary>
        /// Because of FxCop rule CA1056, ReportPath as string will not wrapped with uri""
        /// </summary>
        private string ReportPath { get; set; }

        public void Dispose()
        {
        }

        public override void StartDiagnosis(string reportPath, string inputArgs)
        {
            DiagnosisLanguageService.InitializeThread();

            //Diagnosis Started
            UpdateStatus(Resource.Status_Diagnosis_Started);
            Logger.Debug("Updating status to STARTED");

            ReportPath = reportPath;
            var reportHtml = Path.Combine(ReportPath, ReportHtmlName);

            var backendserverCheckHelper = new BackendserverCheckHelper();
            // Old outputs are removed before the run, so a report or status file found later comes
            // from this run unless the delete failed. Each delete failure is only logged,
            // including one caused by a null status path left by a failed config read.
            DeleteOldResultDocuments(reportHtml, backendserverCheckHelper.OverallStatusFilePath);
            // Blocks until every URL check has finished; the returned groups carry each URL's
            // ServerStatus.
            BackendServerGroup[] result = backendserverCheckHelper.RunDiagnosis();

            WriteResultFile(result, reportHtml);
            // OverallStatus is read after RunDiagnosis returns, so it reflects the finished run:
            // NotAvailable if any URL was unreachable, otherwise Available.
            WriteOverallStatusFile(backendserverCheckHelper.OverallStatus, backendserverCheckHelper.OverallStatusFilePath);

            //Diagnosis Finished
            UpdateStatus(Resource.Status_Diagnosis_Finished);
            Logger.Debug("Updating status to FINISHED");

            UpdateStatus(Resource.Status_Diagnosis_ResultFileCreated);
            Logger.Debug("Updating status to RESULT FILE CREATED");

            // Raised last, after the result event from WriteResultFile and the three status
            // updates.
            FireOnFinished();
        }

        public override void StopDiagnosis()
        {
        }

        private void DeleteOldResultDocuments(string resultFilePath, string overallStatusFilePath)
        {
            try
            {
                File.Delete(resultFilePath);
            }
            catch (Exception e)
            {
                Logger.Warn("Could not delete old result file at: " + resultFilePath);
                Logger.Error(e.Message);
            }

            try
            {
                File.Delete(overallStatusFilePath);
            }
            catch (Exception e)
            {
                Logger.Warn("Could not delete old overall status file at: " + overallStatusFilePath);
                Logger.Error(e.Message);
            }
        }

        private void UpdateStatus(string statusMessage)
        {
            var status = new StatusEventArgs(statusMessage);
            FireOnStatus(status);
        }

        private void WriteOverallStatusFile(BackendServerStatus overallStatus, string path)
        {
            try
            {
                // Writes only the enum name, such as "Available" or "NotAvailable", as ASCII text;
                // a failure is logged and does not raise an error event.
                File.WriteAllText(path, overallStatus.ToString(), System.Text.Encoding.ASCII);
                Logger.Info($"{path} created.");
            }
            catch (Exception e)
            {
                Logger.Warn("Could not create overall status file.");
                Logger.Error(e.Message);
            }
        }

        private void WriteResultFile(BackendServerGroup[] result, string fileName)
        {
            var htmlCreator = new HtmlHelper();
            // With no server groups the content is an empty string, so an empty file is written.
            var content = htmlCreator.GenerateHtmlPageFromResult(result);

            try
            {
                File.WriteAllText(fileName, content);
            }
            catch (Exception e)
            {
                Logger.Error("Report with path: " + fileName + " couldn't be created. Reason: " + e.Message);
                var error = new ErrorEventArgs(Resource.BackendserverAvailabilityDiagnosisName, Resource.Error_ResultFileExport, string.Empty);
                FireOnError(error);
            }

            // The existence check, not the write call, decides between a result event and an error
            // event.
            if (File.Exists(fileName))
            {
                Logger.Info("Backendserver Availability Diagnosis report is done.");

                var resultEventArgs = new ResultEventArgs(fileName, FileTypeEnum.Html, true, false, true);
                FireOnResult(resultEventArgs);
            }
            else
            {
                Logger.Error("Report with path: " + fileName + " doesn't exist");
                var error = new ErrorEventArgs(Resource.BackendserverAvailabilityDiagnosisName, Resource.Error_ResultFileExport, string.Empty);
                FireOnError(error);
            }
        }
    }
}
