using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;

using RenvoLix.Utilities;

namespace RenvoLix.View_Controller
{
    /// <summary>
    /// The application (App.xaml): keeps one instance, sets the paths the program reads from
    /// Properties, loads the settings and shows the splash, which opens the main window.
    /// </summary>
    public partial class MainApplication : Application
    {
        public ApplicationSettings settings;

        /// <summary>
        /// Set while the splash is up; SplashWindow and MainWindow clear and close it.
        /// </summary>
        public SplashWindow SplashWnd;

        // Held for the life of the process: it owns the named mutex.
        private SingleInstance _SingleInstance = new SingleInstance();

        public void AddLog(string logInfo)
        {
            Logger.Instance.AddLog(logInfo);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // A relative path is read against this start's folder, which the running instance does not share.
            string filePath = e.Args.Length > 0 ? Path.GetFullPath(e.Args[0]) : null;
            if (!_SingleInstance.IsSingleInstance)
            {
                // A second start brings the first instance forward and hands it the file, which
                // MainWindow's WndProc receives as WM_COPYDATA.
                _SingleInstance.ActivatePreviousInstance();
                if (filePath != null && _SingleInstance.HWndPrevious != IntPtr.Zero)
                {
                    SendFilePath(_SingleInstance.HWndPrevious, filePath);
                }
                Shutdown();
                return;
            }

            if (filePath != null)
            {
                Properties["OpenFilePath"] = filePath;
            }
            string appName = Resources["ApplicationName"] as string;
            string appData = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Valletra"), appName);
            // TempPath is concatenated with file names by its readers, so it ends with a separator.
            Properties["TempPath"] = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), appName)).FullName + Path.DirectorySeparatorChar;
            Properties["ProjectsPath"] = Directory.CreateDirectory(Path.Combine(appData, "Projects")).FullName;
            Properties["ListXmlPath"] = Path.Combine(appData, "List.xml");

            settings = new ApplicationSettings();
            Model.VideoCoreAdapter.VideoWaveHelper.Initialize(Model.VideoCoreAdapter.ConstDefine.c_RegBuzz);
            Logger.Instance.Path = Path.Combine(appData, "Log.txt");
            Logger.Instance.IsLogging = settings.isLoggingEnabled;

            SplashWnd = new SplashWindow(3);
            SplashWnd.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // The engine's file server is stopped at the end of the application.
            if (settings != null)
                Model.VideoCoreAdapter.VideoWaveHelper.Terminate();
            base.OnExit(e);
        }

        private static void SendFilePath(IntPtr hwnd, string filePath)
        {
            COPYDATASTRUCT cds = new COPYDATASTRUCT();
            cds.lpData = filePath;
            cds.cbData = (filePath.Length + 1) * 2; // lpData goes as UTF-16 with its terminator
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(cds));
            try
            {
                Marshal.StructureToPtr(cds, lParam, false);
                Win32Functions.SendMessage(hwnd, MessageConstants.WM_COPYDATA, IntPtr.Zero, lParam);
                Marshal.DestroyStructure(lParam, typeof(COPYDATASTRUCT));
            }
            finally
            {
                Marshal.FreeHGlobal(lParam);
            }
        }
    }
}
