using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
namespace MonitorsU
{
    class Program
    {
        readonly static string MyOwnMutexName = Helper.GetSHA256Hash($"{Environment.MachineName}_{Environment.UserName}_SyteVik-MonitorsU");
        readonly static string snapUpdateGUIMutexName = Helper.GetSHA256Hash($"{Environment.MachineName}_{Environment.UserName}_Example-Vendor-snapUpdateGUI");

        readonly static string BaseDir = AppDomain.CurrentDomain.BaseDirectory;
        readonly static string snapUpdateGUIexe = Path.Combine(BaseDir, "snapUpdateGUI.exe");

        readonly static string Lockfile = Path.Combine(BaseDir, "GUINeedsUpdate");
        readonly static string Uninstallfile = Path.Combine(BaseDir, "UninstallPending");
        
        private static Mutex MyOwnMutex = null;
        private static Mutex snapUpdateGUIMutex = null;

        static void Main(string[] args)
        {
            // only start main process if invoked with valid auth data as the only parameter
            if (args != null && args.Length == 1 && Helper.CheckAuthData(args[0]) && !File.Exists(Lockfile) && !File.Exists(Uninstallfile))
            {
                try
                {
                    bool onlyInstance = false;
                    MyOwnMutex = new Mutex(true, MyOwnMutexName, out onlyInstance);

                    if (onlyInstance)
                    {
                        while (true)
                        {
                            // exit main process if lockfile or uninstall file exists
                            if (File.Exists(Lockfile) || File.Exists(Uninstallfile))
                            {
                                // release own mutex
                                MyOwnMutex.ReleaseMutex();

                                // exit main process
                                break;
                            }

                            try
                            {
                                bool snapUpdateGUIInstance = false;
                                snapUpdateGUIMutex = new Mutex(true, snapUpdateGUIMutexName, out snapUpdateGUIInstance);

                                if (snapUpdateGUIInstance)
                                {
                                    // release snapUpdateGUI mutex before starting it
                                    snapUpdateGUIMutex.ReleaseMutex();

                                    using (Process process = new Process())
                                    {
                                        ProcessStartInfo startInfo = new ProcessStartInfo(snapUpdateGUIexe);
                                        startInfo.WindowStyle = ProcessWindowStyle.Normal;
                                        process.StartInfo = startInfo;

                                        try
                                        {
                                            process.Start();
                                        }
                                        catch { }
                                    }
                                }

                                snapUpdateGUIMutex.Close();
                                snapUpdateGUIMutex = null;
                            }
                            catch { }

                            Thread.CurrentThread.Join(1000);
                        }
                    }

                    MyOwnMutex.Close();
                    MyOwnMutex = null;
                }
                catch { }
            }
        }
    }
}
