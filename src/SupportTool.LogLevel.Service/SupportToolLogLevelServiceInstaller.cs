/*
 * Registers the service for installation, which installer tools find through RunInstaller(true).
 * The service runs as LocalSystem and starts automatically.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace SupportTool.LogLevel.Service
{
    [RunInstaller(true)]
    public class SupportToolLogLevelServiceInstaller : Installer
    {
        public SupportToolLogLevelServiceInstaller()
        {
            var processInstaller = new ServiceProcessInstaller();
            var serviceInstaller = new System.ServiceProcess.ServiceInstaller();

            processInstaller.Account = ServiceAccount.LocalSystem;
            // LocalSystem needs no credentials, so both are left null.
            processInstaller.Password = null;
            processInstaller.Username = null;
            serviceInstaller.Description = "System service to handle loglevel modification.";
            serviceInstaller.DisplayName = "SupportTool.LogLevel.Service";
            // Must equal the ServiceName set in Program's constructor.
            serviceInstaller.ServiceName = "SupportTool.LogLevel.Service";
            serviceInstaller.StartType = ServiceStartMode.Automatic;
            Installers.AddRange(new Installer[] { processInstaller, serviceInstaller });
        }
    }
}
