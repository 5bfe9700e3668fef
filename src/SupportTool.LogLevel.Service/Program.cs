/*
 * Hosts the Windows service. The constructor sets the service name and logs every unhandled
 * exception in the process. OnStart first makes sure the folder of the change-file path exists and
 * registers the file-system watch task. It then queues each registered task on the thread pool
 * with its own ManualResetEvent. It blocks until every event is set, so OnStart returns only after
 * each task's setup has finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using Common.Logging;
using SupportTool.LogLevel.Service.Properties;
using SupportTool.LogLevel.Service.Tasks;

namespace SupportTool.LogLevel.Service
{
    internal class Program : ServiceBase
    {
        /// <summary>
        /// Static and keyed by task name. Dictionary.Add throws on a key that is already present.
        /// </summary>
        private static readonly Dictionary<string, ITask> Tasks = new();
        private static readonly ILog Logger = LogManager.GetLogger(typeof(Program));

        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.ControlAppDomain)]
        public Program()
        {
            ServiceName = "SupportTool.LogLevel.Service";
            AppDomain.CurrentDomain.UnhandledException += MyUnhandledExceptionHandler;

            var version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            Logger.Info("SupportTool.LogLevel.Service " + version + " starts");
        }

        /// <summary>
        /// Check for existence of logLevelChangePath and create if not
        /// </summary>
        /// <returns>Success of creation</returns>
        private bool CheckWatchFolderExistence(Settings settings)
        {
            // GetDirectoryName yields null for a null path or a root path, which leaves no folder
            // to watch.
            var path = Path.GetDirectoryName(settings.LogLevelChangePath);
            if (path == null)
            {
                Logger.Error("Setting value for LogLevelChangeFile is not a valid path. Please check configuration settings!");
                Logger.Error("Fatal error, service stops now!");
                // Stops the service and returns false, so OnStart skips registering tasks.
                Stop();
                return false;
            }
            if (Directory.Exists(path)) return true;

            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception e)
            {
                Logger.Error("Could not create directory with path '" + path + "'" + Environment.NewLine + "Exception: " + e);
                Logger.Error("Fatal error, service stops now!");
                Stop();
                return false;
            }
        }

        public static void Main()
        {
            Run(new Program());
        }

        /// <summary>
        /// Log all exceptions that were not handled before, including their inner exception
        /// </summary>
        private static void MyUnhandledExceptionHandler(
            object sender,
            UnhandledExceptionEventArgs args)
        {
            var e = (Exception)args.ExceptionObject;
            Logger.Error("Unhandled Exception thrown: " + e.Message);
            Logger.Error(e.ToString());

            var innerEx = e.InnerException;
            // ToString above already includes inner exceptions; this logs the first inner one
            // again on its own.
            if (innerEx == null) return;
            Logger.Error("Inner Exception: " + innerEx.Message);
            Logger.Error(innerEx.ToString());
        }

        protected override void OnStart(string[] args)
        {
            base.OnStart(args);

            if (!CheckWatchFolderExistence(Settings.Default)) return;

            Tasks.Add("filesystemwatch", new FileSystemWatchTask(Settings.Default));

            // One event per task. doneIndex keeps each task's event at the matching array slot.
            var doneEvents = new ManualResetEvent[Tasks.Count];

            Logger.Debug($"starting {Tasks.Count} tasks...");
            var taskNum = 1;
            var doneIndex = 0;

            foreach (var taskKvp in Tasks)
            {
                doneEvents[doneIndex] = new ManualResetEvent(false);
                var task = taskKvp.Value;
                task.SetDoneEvent(doneEvents[doneIndex]);
                Logger.Debug($"queue task {taskKvp.Key} to thread pool [{taskNum} of {Tasks.Count}]");
                // doneIndex is passed as the callback state.
                ThreadPool.QueueUserWorkItem(task.ThreadPoolCallback, doneIndex);

                taskNum++;
                doneIndex++;
            }

            Logger.Debug("waiting for all threads to be done");

            // Blocks the start call until every task has signalled its event.
            WaitHandle.WaitAll(doneEvents);

            Logger.Info($"{Tasks.Count} tasks done");
            Logger.Debug("service started");
        }

        protected override void OnStop()
        {
            base.OnStop();
            Logger.Info("Service stopped");
        }
    }
}
