/*
 * Entry point that hands one MKsnapUpdate instance to the Windows service control manager through
 * ServiceBase.Run, which blocks until the service stops.
 */
using System.ServiceProcess;

namespace snapUpdateService {
    static class Program {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        static void Main() {
            ServiceBase[] ServicesToRun;

            ServicesToRun = new ServiceBase[] { new MKsnapUpdate() };

            ServiceBase.Run(ServicesToRun);
        }
    }
}
