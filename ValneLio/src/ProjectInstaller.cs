/*
 * Installs the Windows service. The constructor builds a process installer that runs the service
 * under the LocalSystem account, and a service installer that sets the service's name, description
 * and automatic start type.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace ValneLio
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        private ServiceProcessInstaller ValneLioProcessInstaller;
        private ServiceInstaller WelvotroYazarKasaServiceInstaller;

        /// <summary>
        /// Never assigned, so it stays null and Dispose skips it, leaving only the base installer's
        /// cleanup to run.
        /// </summary>
        private readonly IContainer components = null;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ValneLioProcessInstaller = new System.ServiceProcess.ServiceProcessInstaller();
            this.WelvotroYazarKasaServiceInstaller = new System.ServiceProcess.ServiceInstaller();


            this.ValneLioProcessInstaller.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.ValneLioProcessInstaller.Password = null;
            this.ValneLioProcessInstaller.Username = null;

            this.WelvotroYazarKasaServiceInstaller.Description = "Welvotro İle YazarKasa Arasında Bağlantı Kurar Versiyon No:1.0.0.2";
            this.WelvotroYazarKasaServiceInstaller.ServiceName = "EosYazarKasaService";
            this.WelvotroYazarKasaServiceInstaller.StartType = ServiceStartMode.Automatic;
            this.Installers.AddRange(new Installer[] {
            this.ValneLioProcessInstaller,
            this.WelvotroYazarKasaServiceInstaller});

        }

        #endregion Component Designer generated code
    }
}
