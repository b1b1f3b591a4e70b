using System.ServiceProcess;

namespace ValneLio
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
            {
                new EosYazarKasaService()
            };
            // Blocks until the service control manager stops every listed service; launched
            // outside the SCM, this call does not run the service.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
