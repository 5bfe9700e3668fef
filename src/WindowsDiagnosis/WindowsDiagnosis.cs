namespace WindowsDiagnosis
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using Common.Logging;
    using SupportTool.Helper;
    using SupportTool.Helper.CommonSelfDiagnosis;
    using SupportTool.Helper.Services;
    using global::WindowsDiagnosis.Localization;
    using ErrorEventArgs = SupportTool.Helper.CommonSelfDiagnosis.ErrorEventArgs;

    /// <summary>
    /// Class WindowsDiagnosis
    /// </summary>
    /// <seealso cref="SupportTool.Helper.CommonSelfDiagnosis.AbstractDiagnosis" />
    public class WindowsDiagnosis : AbstractDiagnosis
    {
        /// <summary>
        /// The report file name here must equal ReportTxtName, because the exit handler looks for
        /// exactly that file in ReportPath.
        /// </summary>
        private const string ExeArguments = "/report msinfo.txt";
        private const string ExeCommand = "msinfo32.exe";
        private const string ReportTxtName = "msinfo.txt";
        private static readonly ILog Logger = LogManager.GetLogger(typeof(WindowsDiagnosis));

        /// <summary>
        /// Checks the input arguments.
        /// </summary>
        /// <param name="inputArgs">The input arguments.</param>
        /// <returns><c>true</c> if [inputArgs contains valid arguments] [the specified input arguments]; otherwise, <c>false</c>.</returns>
        public override bool CheckInputArgs(string inputArgs)
        {
            return true;
        }

        /// <summary>
        /// Indicates whether [need input arguments]. If return true, it means that this diagnosis needs input argument like UID or Json path. Called by Handler.
        /// </summary>
        /// <returns><c>true</c> if [need input arguments] [the specified logger]; otherwise, <c>false</c>.</returns>
        public override bool NeedInputArgs()
        {
            return false;
        }

        /// <summary>
        /// Indicates whether this instance can start. If yes return null. If no return what's blocking it. Called by Handler.
        /// </summary>
        /// <returns>SupportTool.Helper.CommonSelfDiagnosis.ErrorEventArgs.</returns>
        public override ErrorEventArgs TestPrecondition()
        {
            return null;
        }

        /// <summary>
        /// Set only by StartDiagnosis; both the process start and the exit handler rely on it being
        /// assigned first.
        /// </summary>
        private string ReportPath { get; set; }

        /// <summary>
        /// Starts the diagnosis. Called by Handler.
        /// </summary>
        /// <param name="reportPath">The report path.</param>
        /// <param name="inputArgs">The input arguments.</param>
        public override void StartDiagnosis(string reportPath, string inputArgs)
        {
            this.ReportPath = reportPath;

            this.RunWindowsDiagnosis();
        }

        /// <summary>
        /// Stops the diagnosis. Called by Handler.
        /// </summary>
        public override void StopDiagnosis()
        {
            // do nothing
        }

        private void OnWindowsDiagnosisExit(object sender, EventArgs eventArgs)
        {
            // Exited is raised on a thread-pool thread, so the language setup from
            // RunWindowsDiagnosis does not carry over and must be repeated before localized
            // strings are read.
            DiagnosisLanguageService.InitializeThread();

            try
            {
                Logger.Info("Windows diagnosis finished.");

                // The tool writes its report relative to WorkingDirectory, so this path must match
                // ExeArguments and the directory set in RunWindowsDiagnosis; changing
                // ReportTxtName alone breaks the lookup.
                var reportFile = Path.Combine(this.ReportPath, ReportTxtName);
                if (File.Exists(reportFile))
                {
                    Logger.Info("Windows diagnosis report is done.");
                    var resultEvent = new ResultEventArgs(reportFile, FileTypeEnum.TxtFile, true, false, true);
                    this.FireOnResult(resultEvent);
                }
                else
                {
                    Logger.Error("Report with path: " + reportFile + " doesn't exist");

                    var errorEvent =
                        new ErrorEventArgs(
                            LocalizedStrings.WindowsDiagnosisName, LocalizedStrings.WindowsDiagnosisCancelled, string.Empty);
                    this.FireOnError(errorEvent);
                }

                // Finished is raised after the result or error, so listeners see either one
                // result or one error before the finish.
                this.FireOnFinished();
            }
            catch (Exception e)
            {
                Logger.Error("Exception in OnWindowsDiagnosisExit.", e);
                var errorEvent =
                           new ErrorEventArgs(
                               LocalizedStrings.WindowsDiagnosisName, LocalizedStrings.WindowsDiagnosisExitException, e.Message);
                this.FireOnError(errorEvent);
            }
        }

        private void RunWindowsDiagnosis()
        {
            try
            {
                Logger.Info("Windows diagnosis started.");
                DiagnosisLanguageService.InitializeThread();

                var statusEvent = new StatusEventArgs(LocalizedStrings.WindowsDiagnosisStartedText);
                this.FireOnStatus(statusEvent);

                // UseShellExecute is false so WorkingDirectory is the new process's current
                // directory, which is where the relative report path resolves.
                using var exeProcess = new Process
                {
                    EnableRaisingEvents = true,
                    StartInfo =
                        {
                            UseShellExecute = false,
                            FileName = ExeCommand,
                            CreateNoWindow = true,
                            WorkingDirectory = this.ReportPath,
                            Arguments = ExeArguments
                        }
                };
                exeProcess.Exited += this.OnWindowsDiagnosisExit;

                exeProcess.Start();
                // Blocks the caller until msinfo32 exits, so StartDiagnosis does not return until
                // the report step is over; the Exited handler fires on another thread around this
                // point.
                exeProcess.WaitForExit();

                exeProcess.Close();
            }
            catch (Exception e)
            {
                Logger.Error("Exception in RunWindowsDiagnosis: " + e.Message);

                var errorEvent =
                    new ErrorEventArgs(
                        LocalizedStrings.WindowsDiagnosisName, LocalizedStrings.WindowsDiagnosisRunException, e.Message);
                this.FireOnError(errorEvent);
            }
        }
    }
}
