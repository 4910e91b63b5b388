using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.ServiceModel;
using System.Windows;
using System.Windows.Threading;
using snapUpdateService;
using Screen = System.Windows.Forms.Screen;

namespace snapUpdateGUI
{
    /// <summary>
    /// Client of the update service: the window is shown while StatusTextConverter has a text for
    /// the current Status. Callbacks do not run on the UI thread, so GetStatus can be called from
    /// inside NotifyClient.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public partial class MainWindow : Window, IClientCallbackService
    {
        private readonly StatusTextConverter Converter = new StatusTextConverter();
        private readonly List<AdditionalWindow> AdditionalWindows = new List<AdditionalWindow>();
        private readonly DispatcherTimer Timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(5) };
        private DuplexChannelFactory<IUpdateStatus> Factory;
        private IUpdateStatus Service;
        private Status Status;

        public MainWindow()
        {
            InitializeComponent();

            // MonitorsU only runs with a valid token as its only argument.
            try
            {
                Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MonitorsU.exe"), Helper.GetAuthData())?.Dispose();
            }
            catch { }

            Timer.Tick += Timer_Tick;
            Timer.Start();
            Subscribe();
        }

        /// <summary>
        /// Subscribes again while the service is not there or has stopped; the success text ends
        /// two minutes after LastUpdated, so the shown status is checked again too.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (Service == null || ((ICommunicationObject)Service).State != CommunicationState.Opened)
                Subscribe();
            if (Status != null)
                ShowStatus(Status);
        }

        private void Subscribe()
        {
            Disconnect();
            try
            {
                Factory = new DuplexChannelFactory<IUpdateStatus>(new InstanceContext(this), "UpdateStatus");
                Service = Factory.CreateChannel();
                if (!Service.Subscribe(Helper.GetAuthData()))
                    Disconnect();
            }
            catch
            {
                Disconnect();
            }
        }

        private void Disconnect()
        {
            Factory?.Abort();
            Factory = null;
            Service = null;
        }

        public void NotifyClient(string auth, bool servicestopping = false)
        {
            if (!Helper.CheckAuthData(auth))
                return;

            if (servicestopping)
            {
                Dispatcher.BeginInvoke(new Action(Disconnect));
                return;
            }

            try
            {
                Status status = Helper.XMLStringToObject<Status>(Service.GetStatus(Helper.GetAuthData()));
                Dispatcher.BeginInvoke(new Action(() => ShowStatus(status)));
            }
            catch { }
        }

        private void ShowStatus(Status status)
        {
            Status = status;
            DataContext = status;

            if (Converter.Convert(status, typeof(string), null, CultureInfo.CurrentCulture) != null)
            {
                if (Visibility != Visibility.Visible)
                {
                    Visibility = Visibility.Visible;
                    ShowAdditionalWindows();
                }
            }
            else if (Visibility == Visibility.Visible)
            {
                Visibility = Visibility.Hidden;
                foreach (var wnd in AdditionalWindows)
                    wnd.CloseDef();
                AdditionalWindows.Clear();
            }
        }

        /// <summary>
        /// Covers every screen but the primary one, placed and maximised as App places this window.
        /// </summary>
        private void ShowAdditionalWindows()
        {
            double dpix = Math.Max(Screen.PrimaryScreen.WorkingArea.Width / SystemParameters.PrimaryScreenWidth, Screen.PrimaryScreen.WorkingArea.Height / SystemParameters.PrimaryScreenHeight);

            foreach (var c in Screen.AllScreens)
            {
                if (!c.Primary)
                {
                    AdditionalWindow wnd = new AdditionalWindow();
                    wnd.Left = (c.WorkingArea.Left + c.WorkingArea.Width / 2) / dpix;
                    wnd.Top = (c.WorkingArea.Top + c.WorkingArea.Height / 2) / dpix;
                    wnd.Show();
                    wnd.WindowState = WindowState.Maximized;
                    AdditionalWindows.Add(wnd);
                }
            }
        }
    }
}
