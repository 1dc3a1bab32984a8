using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using RenvoLix.Utilities;

namespace RenvoLix.View_Controller
{
    /// <summary>
	/// Interaction logic for SplashWindow.xaml
	/// </summary>
    public partial class SplashWindow : System.Windows.Window
    {
        /// <summary>
        /// Splash_ContentRendered replaces this instance with a new timer when an interval is used,
        /// so this one is never started. ShowMainWindow stops whichever timer the field holds.
        /// </summary>
        private DispatcherTimer _ShowMainTimer = new DispatcherTimer(System.Windows.Threading.DispatcherPriority.Normal);
        //Seconds before the main window is shown; -1 waits for a key or mouse press.
        private int _ShowInterval;
        public SplashWindow(int ShowInterval)
		{
            // Required to initialize variables
            InitializeComponent();
            _ShowInterval = ShowInterval;
            string strCopyrightText = System.Windows.Application.Current.Resources["CopyrightText"] as string;
            CopyRightTextBlock.Text = strCopyrightText;

            string strBuildNumber = UtilityFunctions.GetBuildNumber();
            string strOEM = UtilityFunctions.GetRegKeyValue(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Sonic\Buzz\Preference\", "BuildOEM");
            // A missing or empty BuildOEM shows only the build number. "TUD" swaps the background
            // and build label for the alternate logo. Any other value is appended, so build 1.2
            // with OEM X shows "1.2, X".
            if (string.IsNullOrEmpty(strOEM))
            {
                this.BuildNumber.Text = strBuildNumber;
            }
            else if (strOEM.Equals("TUD"))
            {
                this.splashbg.Visibility = Visibility.Collapsed;
                this.Build.Visibility = Visibility.Collapsed;
                this.BuildNumber.Visibility = Visibility.Collapsed;
                this.tudoulogo.Visibility = Visibility.Visible;
            }
            else
            {
                this.BuildNumber.Text = strBuildNumber + ", " + strOEM;
            }
            // show allanor build font
            if (UtilityFunctions.IsTUDBuild())
            {
                UtilityFunctions.SetVisualTreeFont(this.LayoutRoot);
            }

            ContentRendered += new EventHandler(Splash_ContentRendered);

            this.MouseDown += new MouseButtonEventHandler(SplashWindow_MouseDown);
            this.PreviewKeyDown += new KeyEventHandler(SplashWindow_PreviewKeyDown);
		}

        void Splash_ContentRendered(object sender, EventArgs e)
        {
            if (_ShowInterval != -1)
            {
                _ShowMainTimer = new DispatcherTimer();
                // TimeSpan(0, 0, n) is whole seconds, so an interval of 3 fires after three
                // seconds. The tick opens the main window but leaves the splash open.
                _ShowMainTimer.Interval = new TimeSpan(0, 0, _ShowInterval);
                _ShowMainTimer.Tick += new EventHandler(_ShowMainTimer_Tick);
                _ShowMainTimer.Start();
            }
        }
        void SplashWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            CloseWindow();
        }

        void SplashWindow_MouseDown(object sender, MouseButtonEventArgs e)
        {
            CloseWindow();
        }

        void _ShowMainTimer_Tick(object sender, EventArgs e)
        {
            ShowMainWindow();
        }

        /// <summary>
        /// Close Splash Window
        /// </summary>
        void CloseWindow()
        {
            // Hiding first makes the splash disappear before the main window is built.
            Visibility = Visibility.Collapsed;

            MainApplication mApp = System.Windows.Application.Current as MainApplication;
            // Clearing SplashWnd drops the application's reference to this window before it
            // closes.
            mApp.SplashWnd = null;
            ShowMainWindow();
            Close();
        }

        /// <summary>
        /// Show Main Windows
        /// </summary>
        private void ShowMainWindow()
        {
            // Return early when a MainWindow is already in place. This makes a second call
            // harmless.
            if (System.Windows.Application.Current.MainWindow is MainWindow)
                return;
            // Stopping the timer here keeps a later tick from trying to open the main window
            // again.
            _ShowMainTimer.Stop();

            MainWindow mainWin = new MainWindow();
            System.Windows.Application.Current.MainWindow = mainWin;
            mainWin.Show();
        }
	}
}
