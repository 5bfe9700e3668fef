/*
 * Carries out the configured steps for one application. The caller decides the order, which is
 * pre-conditions, then tasks, then post-conditions. An "execute" starts an external binary at
 * once. A copy is only enqueued as a CopyFileOperation on the caller's TransactionManager, so the
 * caller's later commit or rollback decides its outcome. Each failed check or failed start
 * surfaces as a plain Exception. That lets the caller record which phase failed for this
 * application.
 */
using System;
using System.Collections.Generic;
using Common.Logging;
using SupportTool.LogLevel.Configuration;
using SupportTool.LogLevel.Transaction;
using SupportTool.LogLevel.Transaction.Operations;

namespace SupportTool.LogLevel.Service.Helpers
{
    internal class ApplicationManager
    {
        private readonly Application _application;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ApplicationManager));

        public ApplicationManager(Application application)
        {
            Logger.Info("handling application: " + application.Name);
            _application = application;
        }

        public void ProcessConfiguredTasks(TransactionManager transactionManager)
        {
            // A null Executes list skips this step. Executes run before any copy is queued, so a
            // copy is queued only if every binary started.
            if (_application.Tasks.Executes != null)
            {
                Logger.Debug("executing task executions");
                ExecuteProcesses(_application.Tasks.Executes);
            }

            if (_application.Tasks.Copies != null)
            {
                Logger.Debug("doing copy operations");
                foreach (var serviceConfigurationCopy in _application.Tasks.Copies)
                {
                    // The copy is not performed here; it joins the transaction the caller began
                    // for this application.
                    var operation = new CopyFileOperation(serviceConfigurationCopy.Source, serviceConfigurationCopy.Target);
                    transactionManager.Enqueue(operation);
                }
            }
        }

        public void ProcessPostConditions()
        {
            Logger.Debug("processing post-conditions");
            if (_application.PostConditions == null)
            {
                Logger.Info("no post-conditions found, go on");
                return;
            }

            // Post-conditions only run binaries. Process and service states are checked solely
            // among the pre-conditions.
            if (_application.PostConditions.Executes.Count > 0)
            {
                Logger.Debug("executing post-condition executions");
                ExecuteProcesses(_application.PostConditions.Executes);
            }
        }

        public void ProcessPreConditions()
        {
            Logger.Debug("processing pre-conditions");
            if (_application.PreConditions == null)
            {
                Logger.Info("no pre-conditions found, go on");
                return;
            }

            if (_application.PreConditions.Executes.Count > 0)
            {
                Logger.Debug("executing pre-condition executions");
                ExecuteProcesses(_application.PreConditions.Executes);
            }

            // States are checked after the pre-condition binaries have run, so those binaries can
            // bring a service or process into the required state first.
            if (_application.PreConditions.Processes.Count > 0)
            {
                CheckProcessesStates(_application.PreConditions.Processes);
            }
        }

        /// <summary>
        /// Stops at the first entry that is not in its required state. Entries after it are not
        /// checked. A name that resolves as an installed service is judged by the service
        /// controller; any other name is judged as a process name.
        /// </summary>
        private void CheckProcessesStates(IEnumerable<Process> processes)
        {
            foreach (var process in processes)
            {
                Logger.Debug("watching process state: " + process.Name + ", " + process.Status);

                if (ServiceManager.ServiceExists(process.Name))
                {
                    if (ServiceManager.IsServiceInState(process.Name, process.Status))
                    {
                        Logger.Info("service has correct state");
                    }
                    else
                    {
                        throw new Exception("Service " + process.Name + " has not the correct state");
                    }
                }
                else
                {
                    if (ProcessManager.IsProcessInState(process.Name, process.Status))
                    {
                        Logger.Info("process has correct state");
                    }
                    else
                    {
                        throw new Exception("Process " + process.Name + " has not the correct state");
                    }
                }
            }
        }

        /// <summary>
        /// Starts each binary in list order. Only a failure to start or to wait throws, because
        /// ProcessManager.Run does not look at exit codes. The first failure ends the loop, so the
        /// binaries after it do not run.
        /// </summary>
        private void ExecuteProcesses(IEnumerable<Execute> executes)
        {
            foreach (var execute in executes)
            {
                Logger.Debug("executing: " + execute.Binary + " " + execute.Parameter + ", wait for exit: "+ execute.WaitForExit);
                try
                {
                    ProcessManager.Run(execute.Binary, execute.Parameter, execute.WaitForExit);
                }
                catch
                {
                    // The thrown message names the binary only; the caught exception is not
                    // attached.
                    throw new Exception("Execution of binary " + execute.Binary + " fails");
                }
            }
        }
    }
}
