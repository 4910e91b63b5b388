using System;
using System.Threading;
using System.Windows;
using System.Windows.Forms;

namespace snapUpdateGUI
{
    /// <summary>
    /// Interaktionslogik für "App.xaml"
    /// </summary>
    public partial class App : System.Windows.Application
    {
        private Mutex _instanceMutex;
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                // Ein eindeutiger Mutex-Name basierend auf einem Hash aus Maschine, Benutzer und App-Identität
                string mutexName = Helper.GetSHA256Hash(string.Format("{0}_{1}_{2}", Environment.MachineName, Environment.UserName, "Example-Vendor-snapUpdateGUI"));

                // Mehrere Versuche, um Race-Conditions zu vermeiden
                for (int attempt = 0; attempt < 10; attempt++)
                {
                    bool createdNew;
                    // The mutex is requested already owned; if createdNew is false we do not own
                    // it and must not release it.
                    _instanceMutex = new Mutex(true, mutexName, out createdNew);

                    if (createdNew)
                    {
                        // Wir haben den Mutex erfolgreich erstellt
                        break;
                    }
                    else
                    {
                        // Mutex existiert bereits, kurz warten (möglicherweise läuft der Shutdown noch)
                        _instanceMutex.Close();
                        _instanceMutex = null;

                        // Up to ten tries with 200 ms waits give a closing instance about 1.8 s to
                        // let go before this one quits.
                        if (attempt < 9)
                        {
                            Thread.CurrentThread.Join(200);
                        }
                        else
                        {
                            // Nach allen Versuchen ist eine andere Instanz aktiv
                            SafeShutdown();
                            return;
                        }
                    }
                }
            }
            catch
            {
                // Bei Fehlern: Neue Instanz beenden
                SafeShutdown();
                return;
            }

            MainWindow wnd = new MainWindow();

            this.MainWindow = wnd;

            // fixing window system behavior
            this.MainWindow.WindowState = WindowState.Normal;

            // Ratio of physical working-area pixels to WPF device-independent units, e.g. 1920 px
            // against 1280 units gives 1.5; Max keeps the larger axis.
            double dpix = Math.Max(Screen.PrimaryScreen.WorkingArea.Width / SystemParameters.PrimaryScreenWidth, Screen.PrimaryScreen.WorkingArea.Height / SystemParameters.PrimaryScreenHeight);

            foreach (var c in Screen.AllScreens)
            {
                if (c.Primary)
                {
                    // Places the top-left corner at the middle of the primary working area in WPF
                    // units, so maximising lands on that screen.
                    wnd.Left = (c.WorkingArea.Left + c.WorkingArea.Width / 2) / dpix;
                    wnd.Top = (c.WorkingArea.Top + c.WorkingArea.Height / 2) / dpix;

                    // decide in what display output wird be centered
                    // this.Show () seems to work with the DPI of a Screen, this.WindowState = WindowState.Maximized only with the DPI of the first monitor.
                }
            }

            // work around (fix) WPF issue
            // this window is transparent
            // Resulting in the entire screen (or window stack?) ignoring mouseclicks at runtime
            wnd.BG.Visibility = Visibility.Hidden;

            // call show to let OnSourceInitialized do it's job
            // invisible for the user
            wnd.Show();

            // set state which will (not) open maximized depending on saved user settings
            wnd.WindowState = WindowState.Maximized;

            // Pauses startup 250 ms before the window is hidden.
            Thread.CurrentThread.Join(250);

            wnd.Visibility = Visibility.Hidden;
            wnd.BG.Visibility = Visibility.Visible;

        }

        private void SafeShutdown()
        {
            // Shutdown must run on the UI thread; from elsewhere it is marshalled through the
            // Dispatcher.
            if (this.Dispatcher.CheckAccess())
            {
                Current.Shutdown();
            }
            else
            {
                this.Dispatcher.Invoke(() => Current.Shutdown());
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (_instanceMutex != null)
            {
                try
                {
                    // ReleaseMutex throws when this thread does not own the mutex; the catch keeps
                    // that from blocking exit.
                    _instanceMutex.ReleaseMutex();
                    _instanceMutex.Close();
                    _instanceMutex = null;
                }
                catch
                {
                    // Ignoriere Fehler beim Release
                }
            }

            base.OnExit(e);
        }
    }
}
