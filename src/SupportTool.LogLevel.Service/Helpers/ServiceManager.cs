/*
 * Queries the Windows service controller by service name. Reading Status makes the controller look
 * the service up, so an unknown name shows up as an exception at that point.
 */
using System;
using System.ServiceProcess;
using Common.Logging;
using SupportTool.LogLevel.Configuration;

namespace SupportTool.LogLevel.Service.Helpers
{
    internal static class ServiceManager
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ApplicationManager));

        /// <summary>
        /// Pending start and continue states count as running, so a service that is still starting
        /// does not satisfy STOPPED.
        /// </summary>
        public static bool IsServiceInState(string name, ProcessStates status)
        {
            if (status == ProcessStates.STOPPED)
            {
                return !IsServiceRunning(name);
            }

            return IsServiceRunning(name);
        }

        public static bool IsServiceRunning(string serviceName)
        {
            ServiceControllerStatus status;
            try
            {
                var serviceController = new ServiceController(serviceName);
                status = serviceController.Status;
                serviceController.Dispose();
            }
            catch (Exception)
            {
                Logger.Debug("service " + serviceName + " is not running");
                return false;
            }

            // Running, StartPending and ContinuePending count as running. Stopped, StopPending,
            // Paused and PausePending count as not running.
            return
                status.Equals(ServiceControllerStatus.Running) ||
                status.Equals(ServiceControllerStatus.StartPending) ||
                status.Equals(ServiceControllerStatus.ContinuePending);
        }

        public static bool ServiceExists(string serviceName)
        {
            try
            {
                var serviceController = new ServiceController(serviceName);
                // Status is read only to trigger the lookup. InvalidOperationException means the
                // service is not installed, and other exceptions pass to the caller.
                var kind = serviceController.Status;
                serviceController.Dispose();
                Logger.Debug("service " + serviceName + " exists");
                return true;
            }
            catch (InvalidOperationException)
            {
                Logger.Debug("service " + serviceName + " does not exists");
                return false;
            }
        }
    }
}
