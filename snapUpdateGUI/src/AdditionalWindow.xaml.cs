/*
 * Keeps a window open and out of the user's way: once its Win32 handle exists it becomes a tool
 * window with no system menu, and every close request is cancelled until CloseDef is called.
 * OnSourceInitialized fetches the HwndSource and rewrites the window styles through the user32
 * calls. Window_Closing and CloseDef share the AllowClosing flag, which is the only route to
 * actually closing it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace snapUpdateGUI
{
    public partial class AdditionalWindow : Window
    {
        private HwndSource hwndSource;
        private const int GWL_STYLE = -16;
        private const int GWL_EXSTYLE = -20;
        private const int WS_SYSMENU = 0x00080000;
        private const int WS_EX_TOOLWINDOW = 0x80;

        [DllImport("user32.dll", EntryPoint = "GetWindowLong", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// The HwndSource and its handle exist only from this point on, so the style changes cannot
        /// run in the constructor.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            this.hwndSource = PresentationSource.FromVisual(this) as HwndSource;

            if (hwndSource != null)
            {
                this.RemoveSystemMenuAndHideFromTaskSwitch();
            }
        }

        private void RemoveSystemMenuAndHideFromTaskSwitch()
        {
            // ORing in the tool-window bit keeps every other extended style; tool windows are left
            // out of the taskbar and Alt+Tab.
            SetWindowLong(this.hwndSource.Handle, GWL_EXSTYLE, GetWindowLong(this.hwndSource.Handle, GWL_EXSTYLE) | WS_EX_TOOLWINDOW);
            // Clearing WS_SYSMENU removes the title-bar icon menu and close button, leaving all
            // other style bits unchanged.
            SetWindowLong(this.hwndSource.Handle, GWL_STYLE, GetWindowLong(this.hwndSource.Handle, GWL_STYLE) & ~WS_SYSMENU);
        }

        public AdditionalWindow()
        {
            InitializeComponent();
        }
       
        #region Events

        /// <summary>
        /// Cancels every close, including Alt+F4 and the app shutting it down, while AllowClosing
        /// is false.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!AllowClosing) { 
                e.Cancel = true;
                return;
            }
        }

        private bool AllowClosing = false;
        /// <summary>
        /// The flag is set before Close so the Closing handler lets this one call through.
        /// </summary>
        public void CloseDef() {
            this.AllowClosing = true;
            this.Close();
        }

        #endregion
    }
}
