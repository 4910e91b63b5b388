/*
 * Launches a GUI executable once an update lock file is gone, then exits, with only one copy
 * running per user and machine. Startup takes a named mutex, retrying briefly, and exits quietly
 * if it cannot. It then checks the application folder once a second for up to ten minutes. If an
 * uninstall marker appears, it stops without launching; if the lock file disappears, it starts the
 * GUI. In every case it then shuts down, and OnExit releases the mutex if this process holds it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace Start {
    /// <summary>
    /// Interaktionslogik für "App.xaml"
    /// </summary>
    public partial class App : Application {
        #region Vars
        // fields
        private System.Threading.Mutex _instanceMutex = null;

        // file and folder paths
        private readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;
        private string Program;
        private string Lockfile;
        private string Uninstallfile;
        #endregion


        // execution content
        private void Application_Startup(object sender, StartupEventArgs e) {
            // try to start the mutex
            try {
                bool createdNew;
                // Hashing machine name, user name and a fixed tag gives a fixed-length name that
                // is the same for each user on a given machine.
                string mutexName = Helper.GetSHA256Hash(string.Format("{0}_{1}_{2}", Environment.MachineName, Environment.UserName, "Alvotec-Konzepte-snapUpdateStart"));

                // Ten attempts with 200 ms pauses between them, so about 1.8 seconds of waiting
                // before giving up.
                for (int i = 0; i < 10; i++) {
                    _instanceMutex = new System.Threading.Mutex(true, mutexName, out createdNew);
                    if (createdNew) {
                        break;
                    }
                    else {
                        // A mutex that was not created new belongs to another instance, so the
                        // handle is closed and nulled so that OnExit does not try to release it.
                        _instanceMutex.Close();
                        _instanceMutex = null;

                        if (i < 9) {
                            // wait 200 milliseconds
                            System.Threading.Thread.CurrentThread.Join(200);
                        }
                        else {
                            // after 10 tries abort silently
                            SafeShutdown();
                            return;
                        }
                    }
                }
            }
            catch {
                // something went wrong -> abort silently
                SafeShutdown();
                return;
            }


            // variable setup
            #region build file paths

            Program = Path.Combine(BaseDir, "snapUpdateGUI.exe");
            Lockfile = Path.Combine(BaseDir, "GUINeedsUpdate");
            Uninstallfile = Path.Combine(BaseDir, "UninstallPending");

            #endregion

            // Not awaited, so Startup returns at once and the dispatcher keeps running while the
            // polling continues on later ticks.
            WaitForDeletedFileAsync();
        }

        private async void WaitForDeletedFileAsync() {
            // 600 one-second ticks give about ten minutes; if the lock file is still present at
            // the end, the loop ends without launching anything.
            int seconds = 600;
            while(seconds>0) {
                await Task.Delay(1000);
                seconds = seconds - 1;

                // The uninstall marker is checked first, so it wins when both files exist.
                if (File.Exists(Uninstallfile)) {
                    // uninstall pending -> do not start
                    break;
                }
                else if (!File.Exists(Lockfile)) {
                    StartProgram();
                    break;
                }
            }

            // Reached on all three outcomes: launched, uninstall pending or timed out.
            WaitAndShutdownAsync();
        }

        private async void WaitAndShutdownAsync() {
            await Task.Delay(1000);

            // Shutdown is called directly on the dispatcher thread and marshalled through Invoke
            // from any other thread.
            if (this.Dispatcher.CheckAccess()) {
                Current.Shutdown();
            }
            else {
                // Make a non-UI process call:  
                this.Dispatcher.Invoke(() =>
                {
                    Current.Shutdown();
                });
            }
        }

        private void StartProgram() {
            // start the GUI
            if (File.Exists(Program)) {
                // Disposing the Process object frees only this side's handle; the started GUI
                // keeps running.
                using (Process process = new Process()) {
                    ProcessStartInfo startInfo = new ProcessStartInfo(Program) {
                        WindowStyle = ProcessWindowStyle.Normal
                    };
                    process.StartInfo = startInfo;
                    // A failed start is ignored, and the app still shuts down afterwards.
                    try {
                        process.Start();
                    }
                    catch { }
                }
            }
        }

        private void SafeShutdown() {
            if (this.Dispatcher.CheckAccess()) {
                Current.Shutdown();
            }
            else {
                // Make a non-UI process call:  
                this.Dispatcher.Invoke(() =>
                {
                    Current.Shutdown();
                });
            }
        }


        // release mutex on exit
        protected override void OnExit(ExitEventArgs e) {
            if(_instanceMutex != null) {
                try {
                    // ReleaseMutex throws if the calling thread does not own the mutex; the empty
                    // catch lets the exit continue.
                    _instanceMutex.ReleaseMutex();
                    _instanceMutex.Close();
                    _instanceMutex = null;
                }
                catch { }
            }
            base.OnExit(e);
        }
    }

    public class Helper {
        #region convert

        public static string GetSHA256Hash(string text) {
            byte[] hash = null;
            // Null or whitespace input returns null without hashing.
            if (!string.IsNullOrWhiteSpace(text)) {
                using (var sha = new System.Security.Cryptography.SHA256Cng()) {
                    hash = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text));
                }

                return ByteArrayToString(hash);
            }

            return null;
        }

        public static string ByteArrayToString(byte[] bytes) {
            // Each byte becomes two lowercase hex digits, for example 10 gives "0a", so a 32-byte
            // SHA-256 hash gives 64 characters.
            var builder = new System.Text.StringBuilder(bytes.Length * 2);

            foreach (byte b in bytes) {
                builder.AppendFormat("{0:x2}", b);
            }

            return builder.ToString();
        }
        #endregion
    }
}
