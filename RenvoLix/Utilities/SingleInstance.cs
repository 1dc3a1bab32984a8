using System;
using System.Diagnostics;
using System.Threading;
using System.Reflection;

namespace RenvoLix.Utilities
{
    // Use for creating single instance
    // How to use:
    // 
    //    public App()
    //    {
    //        SingleInstance single = new SingleInstance("TestSingleInstance");
    //        if (single.IsSingleInstance)
    //        {
    //            // your application logic
    //        }
    //        else
    //        {
    //            // call ActivatePreviousInstance() to pull an existing window forward.
    //            single.ActivatePreviousInstance();
    //        }
    //    }
    public class SingleInstance
    {
        // The window to be restored needs to be visible or minimized. If your app is hidden (not visible and not minimized) 
        // when you try to activate it, restore won't make it appear.
        private const int SW_RESTORE = 9; //restores a window that has minimized or maximized.

        /// <summary>
        /// Static, so each new instance replaces the field. Keeping the reference holds the named
        /// mutex for the life of the process.
        /// </summary>
        private static Mutex mutex = null;
        private bool createdNew = false;
        private IntPtr previousHwnd;

        /// <summary>
        /// The name is the executing assembly's name, so copies with the same assembly name share
        /// it. Ownership is held only when createdNew is true.
        /// </summary>
        public SingleInstance()
        {
            // Create app name mutex for single instance
            mutex = new Mutex(true, Assembly.GetExecutingAssembly().GetName().Name, out createdNew);
            previousHwnd = IntPtr.Zero;
        }

        /// <summary>
        /// The same as above, with a name the caller chooses.
        /// </summary>
        public SingleInstance(string identifier)
        {
            // Create app name mutex for single instance
            mutex = new Mutex(true, identifier, out createdNew);
            previousHwnd = IntPtr.Zero;
        }

        public bool IsSingleInstance
        {
            get
            {
                return createdNew;
            }
        }

        public IntPtr HWndPrevious
        {
            get
            {
                return previousHwnd;
            }
        }

        /// <summary>
        /// Looks up processes whose name equals the assembly name, and activates only the first one
        /// that is not this process.
        /// </summary>
        public void ActivatePreviousInstance()
        {
            Process currentProcess = Process.GetCurrentProcess();
            String processName = Assembly.GetExecutingAssembly().GetName().Name;
            Process[] processes = (Process.GetProcessesByName(processName));
            foreach (Process p in processes)
            {
                if (currentProcess.Id != p.Id)
                {
                    // HWndPrevious stays IntPtr.Zero when no other process is found. The window is
                    // restored only if it is minimized.
                    previousHwnd = p.MainWindowHandle;
                    if (Win32Functions.IsIconic(previousHwnd) != 0)
                    {
                        Win32Functions.ShowWindow(previousHwnd, SW_RESTORE);
                    }
                    Win32Functions.SetForegroundWindow(previousHwnd);
                    break;
                }
            }
        }
    }
}
