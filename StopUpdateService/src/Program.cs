/*
 * Stops a named Windows service and returns the result as the exit code: 0 once the service
 * reports Stopped, -1 after about two minutes of waiting or on any exception.
 */
using System.ServiceProcess;

namespace StopUpdateService
{
    class Program
    {
        //Beendet den Update-Dienst (wenn vorhanden).
        static int Main(string[] args)
        {
            return StopService();
        }

        static int StopService()
        {
            try
            {
                int timeoutCount = 0;
                ServiceController sc = new ServiceController("Alvotec Konzepte snapUpdate");

                if (sc != null)
                {
                    while(sc.Status != ServiceControllerStatus.Stopped)
                    {
                        // more than 2 minutes: escape
                        if (timeoutCount > (2 * 60))
                            return -1; 

                        // Stop is requested only while no stop is already pending, so a service
                        // that is shutting down is not asked again.
                        if (sc.Status != ServiceControllerStatus.StopPending)
                            sc.Stop();
                        System.Threading.Thread.Sleep(1000);
                        // ServiceController caches Status, so without Refresh the loop would keep
                        // reading the old value.
                        sc.Refresh();

                        timeoutCount = timeoutCount + 1;
                    }
                }
                return 0;
            }
            catch
            {
                return -1;
            }
        }
    }
}
