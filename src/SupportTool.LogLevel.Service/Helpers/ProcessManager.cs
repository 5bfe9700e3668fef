/*
 * Static helpers that look up processes by name and start binaries. STOPPED means no process with
 * that name exists. Any other state means at least one process with that name exists.
 */
using System.Diagnostics;
using Common.Logging;
using SupportTool.LogLevel.Configuration;
using Process = System.Diagnostics.Process;

namespace SupportTool.LogLevel.Service.Helpers
{
    internal static class ProcessManager
    {
        /// <summary>
        /// Entries are logged under ApplicationManager's logger name.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ApplicationManager));

        public static bool IsProcessInState(string processName, ProcessStates state)
        {
            if (state == ProcessStates.STOPPED)
            {
                return !ProcessExists(processName);
            }

            // ProcessExists and IsProcessRunning(string) do the same name lookup, so this is true
            // when any process of that name is found.
            return ProcessExists(processName) && IsProcessRunning(processName);
        }

        public static bool IsProcessRunning(string processName)
        {
            return Process.GetProcessesByName(processName).Length != 0;
        }

        /// <summary>
        /// GetProcessById throws ArgumentException when no process with that id is running any
        /// more.
        /// </summary>
        public static bool IsProcessRunning(Process process)
        {
            if (process == null)
            {
                return false;
            }

            try
            {
                Process.GetProcessById(process.Id);
            }
            catch (System.ArgumentException)
            {
                return false;
            }

            return true;
        }

        public static bool ProcessExists(string processName)
        {
            return Process.GetProcessesByName(processName).Length != 0;
        }

        /// <summary>
        /// Starts the binary through the shell with no window. With waitForExit it blocks until the
        /// process ends. It returns whatever Process.Start returned, which can be null.
        /// </summary>
        public static Process Run(string binary, string parameter, bool waitForExit = false)
        {
            Logger.Info("Starting process " + binary + ", " + parameter + ", wait for exit: " + waitForExit);
            var processInfo = new ProcessStartInfo(binary, parameter)
            {
                CreateNoWindow = true,
                UseShellExecute = true
            };
            var proc = Process.Start(processInfo);
            if (waitForExit && proc != null)
                proc.WaitForExit();

            return proc;
        }
    }
}
