using Common.Logging;
using SupportTool.Helper.CommonSelfDiagnosis;
using SupportTool.Helper.Services.Xml;
using System.Reflection;
using System.Timers;
using TooltipHistoryDiagnosis.Properties;

namespace TooltipHistoryDiagnosis
{
    public class TooltipHistoryDiagnosis : AbstractDiagnosis
    {
        /// <summary>
        /// Logger Instance
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(
            MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Configuration Property
        /// </summary>
        private static XmlConfigReader _configSettings;
        private static XmlConfigReader ConfigSettings
        {
            get
            {
                if (_configSettings == null)
                {
                    // The config file is this plug-in's own assembly path plus ".config", so a
                    // plug-in DLL reads its adjacent "<dll>.config" rather than the host's
                    // configuration. It is loaded once, on first use.
                    _configSettings = new XmlConfigReader(Assembly.GetAssembly(typeof(TooltipHistoryDiagnosis)).Location + ".config");
                }
                return _configSettings;
            }
        }


        /// <summary>
        /// Checks input arguments
        /// </summary>
        /// <param name="inputArgs">Input arguments</param>
        /// <returns>True correct input, false incorrect input</returns>
        public override bool CheckInputArgs(string inputArgs)
        {
            Logger.Info("CheckInputArgs is true");
            // Any input is accepted, null included, since none is requested.
            return true;
        }

        /// <summary>
        /// Checks if input arguments are needed
        /// </summary>
        /// <returns>True need input, false no input possibility</returns>
        public override bool NeedInputArgs()
        {
            Logger.Info("NeedInputArgs is false");
            return false;
        }

        /// <summary>
        /// Starts diagnosis
        /// </summary>
        /// <param name="reportPath">Path to report folder</param>
        /// <param name="inputArgs">Input value (password)</param>
        public override void StartDiagnosis(string reportPath, string inputArgs)
        {
            // The result names the history file itself, so reportPath is not used.
            string reportFileName = ConfigSettings.GetValueFromKey("ToolTipHistoryPathLocal").ToString();
            Logger.Debug($"Result path set to {reportFileName}");
            // All delete and move flags are false, so the host leaves the referenced history file
            // and its folder where they are.
            var result = new ResultEventArgs(reportFileName, FileTypeEnum.FILE_TYPE_XML, isDeleteFile: false, isDeleteFolder: false, isMoveFile: false);
            Logger.Debug($"FireOnResult");
            FireOnResult(result);
        }

        /// <summary>
        /// Stops diagnosis
        /// </summary>
        public override void StopDiagnosis()
        {
        }

        /// <summary>
        /// Tests preconditions
        /// </summary>
        /// <returns>Null if no precondition existing, ErrorEventArgs with failure description</returns>
        public override ErrorEventArgs TestPrecondition()
        {
            Logger.Info("TestPrecondition will return success");
            // Null means there is no failing precondition.
            return null;
        }
    }
}
