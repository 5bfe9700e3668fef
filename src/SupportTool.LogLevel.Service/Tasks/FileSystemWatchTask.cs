/*
 * Watches the configured change-file path and applies the log level it requests. The constructor
 * creates the folder if needed and sets up a watcher filtered to the file name; ExecuteTask then
 * points the watcher at the folder. Each last-write event pauses the watcher and runs one change.
 * The change is skipped if it is running or done, and marked done without work if the level
 * already matches or has no configuration. Otherwise every configured application runs
 * pre-conditions, tasks and post-conditions inside its own transaction. The info file gets the new
 * level only if no application failed, while the change file is saved with its status and
 * messages.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Common.Logging;
using SupportTool.Helper.Services;
using SupportTool.Helper.Services.Xml.Exceptions;
using SupportTool.LogLevel.Change;
using SupportTool.LogLevel.Configuration;
using SupportTool.LogLevel.Info;
using SupportTool.LogLevel.Service.Helpers;
using SupportTool.LogLevel.Service.Properties;
using SupportTool.LogLevel.Transaction;

namespace SupportTool.LogLevel.Service.Tasks
{
    internal class FileSystemWatchTask : ITask
    {
        /// <summary>
        /// Static, so it is shared by every instance; the most recently constructed instance's
        /// watcher is the one kept.
        /// </summary>
        private static FileSystemWatcher _watcher;
        private readonly Settings _settings;
        /// <summary>
        /// One transaction manager serves all applications in turn, with a Begin at the start of
        /// each.
        /// </summary>
        private readonly TransactionManager _transactionManager = new();
        private ManualResetEvent _doneEvent;

        private static readonly ILog Logger = LogManager.GetLogger(typeof(FileSystemWatchTask));


        public FileSystemWatchTask(Settings propertySettings)
        {
            _settings = propertySettings;
            var folder = Path.GetDirectoryName(_settings.LogLevelChangePath);
            if (folder == null) throw new Exception("Watch folder not defined");
            
            if (!Directory.Exists(folder))
            {
                Logger.Warn("watch folder " + folder + " does not exist, try to create");
                try
                {
                    Directory.CreateDirectory(folder);
                    // A folder created here gets full-control permissions for everyone; an
                    // existing folder keeps its permissions.
                    DirectoryPermissionService.SetFullControlPermissionsToEveryone(folder);
                }
                catch (Exception)
                {
                    Logger.Error("watch folder " + folder + " does not exist, no watching done");
                    // When the folder cannot be created, no watcher is set up by this instance.
                    return;
                }
            }
            
            _watcher = new FileSystemWatcher();
            _watcher.BeginInit();
            _watcher.EnableRaisingEvents = true;
            _watcher.IncludeSubdirectories = false;
            _watcher.Filter = Path.GetFileName(_settings.LogLevelChangePath);
            // Only last-write changes raise events.
            _watcher.NotifyFilter = NotifyFilters.LastWrite;
            _watcher.Changed += OnFileEventFetched;
            _watcher.EndInit();

        }

        /// <summary>
        /// Sets the watcher's folder, completing the setup begun in the constructor.
        /// </summary>
        public void ExecuteTask()
        {
            try
            {
                var folder = Path.GetDirectoryName(_settings.LogLevelChangePath);
                _watcher.Path = folder;
            }
            catch (NullReferenceException e)
            {
                Logger.Error(e.ToString());
                Logger.Error("Watch folder does not exist...service stops");
            }

            Logger.Info("Running in watch mode, watching " + _watcher.Filter + " on " + _watcher.Path);
        }

        public void SetDoneEvent(ManualResetEvent doneEvent)
        {
            _doneEvent = doneEvent;
        }

        /// <summary>
        /// threadContext is not used. The done event is set after ExecuteTask so OnStart's WaitAll
        /// can return.
        /// </summary>
        public void ThreadPoolCallback(object threadContext)
        {
            ExecuteTask();
            _doneEvent.Set();
        }

        /// <summary>
        /// Cleanup and disable the FS watch
        /// </summary>
        ~FileSystemWatchTask()
        {
            if (_watcher == null) return;
            _watcher.EnableRaisingEvents = false;
            _watcher.Dispose();
        }

        /// <summary>
        /// Synchronized locks on this instance, so events for this task are handled one at a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void OnFileEventFetched(object sender, FileSystemEventArgs e)
        {
            Logger.Debug(e.Name + ": " + e.FullPath);
            try
            {
                // Failing to read the content for the log does not stop the change from running.
                Logger.Info("received file with content: " + Environment.NewLine + File.ReadAllText(e.FullPath));
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            try
            {
                // Events are off while the change runs because Run itself rewrites the watched
                // file. The finally block turns them back on even when Run throws.
                _watcher.EnableRaisingEvents = false;
                Run(e.FullPath);
            }
            catch (Exception ex)
            {
                Logger.Debug(ex);
                Logger.Error(ex.Message);
            }
            finally
            {
                _watcher.EnableRaisingEvents = true;
            }
        }

        private void Run(string file)
        {
            // A new Manager per event means both files are read fresh from disk.
            var manager = new Manager(_settings.LogLevelInfoPath, file);
            var cf = manager.ChangeFile;
            // Skipping running and done changes also stops the Done status this method saves from
            // being processed again.
            if (cf.InProgress() || cf.IsDone()) return;

            Logger.Debug("changefile loglevel: " + cf.LogLevel + "; infofile loglevel: " + manager.InfoFile.LogLevel );
            
            // The requested level equals the active one, so the change is closed without touching
            // any application.
            if (cf.LogLevel.Equals(manager.InfoFile.LogLevel))
            {
                Logger.Debug("loglevel already set");
                manager.SetChangeIsDone();
                manager.SaveChangeFile();
                return;
            }

            // Only the cached status changes here; the change file is written at the end of the
            // run.
            manager.SetChangeIsInProgress();

            Configuration.LogLevel configuration = null;
            try
            {
                // A DeserializingException is logged and handled like a missing configuration.
                // Other exceptions reach OnFileEventFetched, which logs them without saving the
                // change file.
                configuration = Manager.LoadConfiguration(_settings.LogLevelConfigurationPath)
                    .GetLogLevelConfiguration(cf.LogLevel);
            }
            catch (DeserializingException e)
            {
                Logger.Error(e);
            }

            // Without configuration the change is marked done and the info file is left unchanged.
            if (configuration == null)
            {
                Logger.Debug("no loglevel configuration for loglevel " + cf.LogLevel + " found");
                manager.SetChangeIsDone();
                manager.SaveChangeFile();
                return;
            }

            // One failed application does not stop later ones. Example: with applications A and B,
            // where B's task fails, A is committed, B is rolled back, and the status ends as
            // Failed with one message.
            var changeFailed = false;
            
            foreach (var application in configuration.Applications)
            {
                // Each application has its own transaction, so a rollback undoes only this
                // application's queued copies; earlier commits stay.
                _transactionManager.Begin();
                var applicationManager = new ApplicationManager(application);

                // pre-conditions
                try
                {
                    applicationManager.ProcessPreConditions();
                }
                catch (Exception e)
                {
                    Logger.Debug(e);
                    Logger.Error(e.Message);
                    // The message records the application name and a code for the phase that
                    // failed.
                    manager.SetChangeFailed(application.Name, e.Message, Message.PreconditionFailed);
                    _transactionManager.Rollback();
                    changeFailed = true;
                    continue;
                }

                // configured tasks
                try
                {
                    applicationManager.ProcessConfiguredTasks(_transactionManager);
                }
                catch (Exception e)
                {
                    Logger.Debug(e);
                    Logger.Error(e.Message);
                    manager.SetChangeFailed(application.Name, e.Message, Message.TaskRunFailed);
                    _transactionManager.Rollback();
                    changeFailed = true;
                    continue;
                }

                // post-conditions
                try
                {
                    applicationManager.ProcessPostConditions();
                }
                catch (Exception e)
                {
                    Logger.Debug(e);
                    Logger.Error(e.Message);
                    manager.SetChangeFailed(application.Name, e.Message, Message.PostconditionFailed);
                    _transactionManager.Rollback();
                    changeFailed = true;
                    continue;
                }
                
                _transactionManager.Commit();
            }

            // After a failure the status stays Failed, as set by SetChangeFailed.
            if (!changeFailed)
            {
                manager.SetChangeIsDone();
            }

            // A failed change leaves the info file at the level that is still active.
            if (!changeFailed) manager.SaveInfoFile(new InfoFile(cf.LogLevel));
            // Saved in every case, with either Done or Failed plus any messages.
            manager.SaveChangeFile();
            Logger.Debug("new loglevel set");
        }
    }
}
