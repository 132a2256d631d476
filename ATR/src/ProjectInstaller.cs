using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.ServiceProcess;

namespace ATR
{
    /// <summary>
    /// Registers ATR.exe as a Windows service named like the exe (what ServiceConfig.Install
    /// runs through AssemblyInstaller).
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            Installers.Add(new ServiceProcessInstaller { Account = ServiceAccount.LocalSystem });
            Installers.Add(new ServiceInstaller
            {
                ServiceName = Path.GetFileNameWithoutExtension(typeof(ProjectInstaller).Assembly.Location),
                StartType = ServiceStartMode.Automatic
            });
        }
    }
}
