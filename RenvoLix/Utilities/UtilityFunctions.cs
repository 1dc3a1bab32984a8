/*
 * Static helpers for a WPF desktop app: build settings read from a machine-wide preference key,
 * per-user file-association checks and rewrites, folder read/write probes, known-folder lookups,
 * clipboard text, elevated COM objects, resource extraction and visual-tree font overrides.
 * CheckArbitraryFileAssociation gets its key from GetArbitraryFileAssociationRegEntry and its
 * value name from GetArbitraryFileAssocValueName, which both branch on Windows major version 5
 * versus 6 and later. It reads through GetRegKeyValue, then rewrites through either
 * CreateElevationObject or the HKCU Create/RemoveArbitraryFileAssoc pair. TestFolderRW builds on
 * TestFolderReadable and CreateUniqueFileName. State is shared through Application.Current
 * resources and properties and the MainApplication settings object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.IO;
using RenvoLix.CommonControls;
using RenvoLix.View_Controller;
using Microsoft.Win32;
using System.Windows.Media;
using ElevationObjectLib;
using System.Reflection;
using System.Xml;
using System.Resources;

namespace RenvoLix.Utilities
{
    /// <summary>
    /// Holds no instance state; every member is static and reads the registry, file system or
    /// current Application on each call.
    /// </summary>
    class UtilityFunctions
    {
        /// <summary>
        /// Fills the RedirectURL resource as a format string: {0} is the redirect ID, {1} the OEM
        /// build, {2} the product ID. A missing key, or a missing or empty value, falls back to
        /// "RLB" and "PID_VALLETRA_BUZZ10". E.g. format "x{0}-{1}-{2}" with "0119" and no key gives
        /// "x0119-RLB-PID_VALLETRA_BUZZ10".
        /// </summary>
        static public string ComposeRedirectURL(string redirectID)
        {
            // If the resource is absent or not a string, giveLink is null and string.Format throws
            // ArgumentNullException.
            string giveLink = Application.Current.Resources["RedirectURL"] as string;
            RegistryKey RK = Registry.LocalMachine;
            // Opened read-only; OpenSubKey returns null when the key is absent, which leaves both
            // defaults in place.
            RegistryKey SK = RK.OpenSubKey(@"SOFTWARE\Sonic\Buzz\Preference\");
            string OEMBuild = "RLB";

            string ProdID = "PID_VALLETRA_BUZZ10";

            if (SK != null)
            {
                // The cast requires a string value: a value stored as another registry type throws
                // InvalidCastException.
                OEMBuild = (string)SK.GetValue("BuildOEM");
                if (OEMBuild == null || OEMBuild.Length <= 0)
                {
                    OEMBuild = "RLB";
                }

                ProdID = (string)SK.GetValue("ProdID");
                if (ProdID == null || ProdID.Length <= 0)
                {
                    ProdID = "PID_VALLETRA_BUZZ10";
                }

                RK.Close();
            }

            string redurl = string.Format(giveLink, redirectID, OEMBuild, ProdID);
            return redurl;
        }

        /// <summary>
        /// Returns "" when the preference key or its BuildNumber value is missing or empty,
        /// otherwise the stored string unchanged.
        /// </summary>
        static public string GetBuildNumber()
        {
            RegistryKey RK = Registry.LocalMachine;
            RegistryKey SK = RK.OpenSubKey(@"SOFTWARE\Sonic\Buzz\Preference\");
            string buildnumber = "";

            if (SK != null)
            {
                buildnumber = (string)SK.GetValue("BuildNumber");
                if (buildnumber == null || buildnumber.Length <= 0)
                {
                    buildnumber = "";
                }

                RK.Close();
            }

            return buildnumber;
        }

        public static bool IsNDEBuild()
        {
            // GetRegKeyValue returns null when the key is absent, which reaches the false branch
            // below.
            string OEM = GetRegKeyValue(Registry.LocalMachine, @"SOFTWARE\Sonic\Buzz\Preference\", "BuildOEM");

            if (string.IsNullOrEmpty(OEM))
            {
                return false;
            }
            else
            {
                // Equals is ordinal and case-sensitive, so "nde" does not match; IsTUDBuild
                // rereads the same value, which makes "TUD" count as well.
                if (OEM.Equals("NDE") || OEM.Equals("GIG") || IsTUDBuild())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        // Check if it's a TUD build
        public static bool IsTUDBuild()
        {
            string OEM = GetRegKeyValue(Registry.LocalMachine, @"SOFTWARE\Sonic\Buzz\Preference\", "BuildOEM");

            if (string.IsNullOrEmpty(OEM))
            {
                return false;
            }
            else
            {
                // Case-sensitive: "tud" or "TUD " returns false.
                if (OEM.Equals("TUD"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        // Creates a unique file name for the given input file name
        public static string CreateUniqueFileName(string originalName)
        {
            // Null or empty input yields null rather than an exception.
            if (string.IsNullOrEmpty(originalName))
                return null;

            // Check for valid directory
            string directoryName = Path.GetDirectoryName(originalName);
            string fileNameOnly = Path.GetFileNameWithoutExtension(originalName);

            // A bare name such as "a.txt" has no directory part, and a root such as "C:\" has no
            // file name, so both return null.
            if (string.IsNullOrEmpty(directoryName) || string.IsNullOrEmpty(fileNameOnly))
                return null;

            string extension = Path.GetExtension(originalName);
            string newFileName = null;
            string fullPathName = null;

            // A suffix is always added, even when the original name is free: "C:\v\clip.mp4" gives
            // "C:\v\clip_0.mp4", or "clip_1.mp4" if that exists, and so on.
            int i = 0;
            while (true)
            {
                newFileName = fileNameOnly + "_" + i + extension;
                fullPathName = Path.Combine(directoryName, newFileName);
                if (!File.Exists(fullPathName))
                {
                    break;
                }
                i++;
            }
            return fullPathName;
        }

        public static bool IsOdd(int i)
        {
            // Tests the low bit, which also works for negatives in two's complement: -3 & 1 is 1,
            // so -3 is odd.
            return ((i & 1) == 1);
        }

        public static bool IsEven(int i)
        {
            return !IsOdd(i);
        }

        public static AlertDialog.ReturnButton ShowAlertDialog(Window parentWindow, String title, string message,
                                                                AlertDialog.AlertButtons alertButtons, params string[] buttonTexts)
        {
            // Any custom button texts pass straight through to AlertDialog.Show.
            AlertDialog.ReturnButton retButton = AlertDialog.Show(parentWindow, title, message, alertButtons, buttonTexts);
            return retButton;
        }

        public static AlertDialog.ReturnButton ShowAlertDialog(Window parentWindow, String title, string message)
        {
            // Shows only an OK button with no custom texts.
            return ShowAlertDialog(parentWindow, title, message, AlertDialog.AlertButtons.AB_OK);
        }

        public static bool IsArrayNullOrEmpty(Array arr)
        {
            // Takes the Array base type, so any array of any element type can be passed.
            return (arr == null || arr.Length == 0);
        }

        /// <summary>
        /// Sets the named value of the specified key under HKEY_CURRENT_USER.
        /// </summary>
        public static void CreateArbitraryFileAssoc(string key, string valueName, string value)
        {

            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(valueName))
                throw new ArgumentNullException("Registry key or value name is needed!");

            // The key must already exist: it is opened with write access, not created.
            using (RegistryKey rKey = Registry.CurrentUser.OpenSubKey(key, true))
            {
                rKey.SetValue(valueName, value);
            }
        }

        /// <summary>
        /// Deletes the named value of the specified key under HKEY_CURRENT_USER.
        /// </summary>
        public static void RemoveArbitraryFileAssoc(string key, string valueName)
        {
            if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(valueName))
                throw new ArgumentNullException("Registry key or value name is needed!");

            using (RegistryKey rKey = Registry.CurrentUser.OpenSubKey(key, true))
            {
                // RegistryKey.DeleteValue throws ArgumentException when the named value does not
                // exist, so callers need it present.
                rKey.DeleteValue(valueName);
            }
        }

        /// <summary>
        /// Returns "" for an empty extension, non-NT platforms and any major version below 5.
        /// The extension is used as given, so it needs its leading dot. From major 6, ".mp4"
        /// gives "...\FileExts\.mp4\UserChoice".
        /// </summary>
        public static string GetArbitraryFileAssociationRegEntry(string ext)
        {
            string regPath = "";
            if (string.IsNullOrEmpty(ext))
                return regPath;

            OperatingSystem os = System.Environment.OSVersion;
            PlatformID pid = os.Platform;
            switch (pid)
            {
                case PlatformID.Win32NT:
                    {
                        if (5 == os.Version.Major)
                            regPath = String.Format("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\FileExts\\{0}", ext);
                        else if (6 <= os.Version.Major)
                            regPath = String.Format("Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\FileExts\\{0}\\UserChoice", ext);
                    }
                    break;
                default:
                    break;
            }

            return regPath;
        }

        public static string GetRegKeyValue(RegistryKey key, string subKey, string valueName)
        {
            // valueName may be "" (the key's default value) but not null; subKey must be
            // non-empty.
            if (key == null || string.IsNullOrEmpty(subKey) || null == valueName)
                throw new ArgumentNullException("Registry key or value name is needed!");

            // Opened read-only and disposed on every path, including the null return.
            using (RegistryKey rKey = key.OpenSubKey(subKey))
            {
                if (null == rKey)
                    return null;
                // Null when the value is missing; a non-string value makes the cast throw.
                return (string)rKey.GetValue(valueName);
            }
        }
        /// <summary>
        /// Must agree with GetArbitraryFileAssociationRegEntry: major 6 and later read "Progid"
        /// under UserChoice, major 5 reads "Application" under FileExts. Older versions throw, and
        /// CheckArbitraryFileAssociation turns that into false.
        /// </summary>
        public static string GetArbitraryFileAssocValueName()
        {
            if (PlatformID.Win32NT == System.Environment.OSVersion.Platform &&
                 6 <= System.Environment.OSVersion.Version.Major)
                return "Progid";
            else
                if (PlatformID.Win32NT == System.Environment.OSVersion.Platform &&
                 5 == System.Environment.OSVersion.Version.Major)
                    return "Application";
            throw new NotSupportedException("Can not resolve platform!");
        }
        /// <summary>
        /// Returns false for an empty extension, an unsupported OS or any exception, and true when
        /// no value is set, when the value names another program, or after rewriting.
        /// </summary>
        public static bool CheckArbitraryFileAssociation(string ext, Window window)
        {
            if (string.IsNullOrEmpty(ext))
                return false;

            string exeName = Path.GetFileName(Assembly.GetExecutingAssembly().GetName().CodeBase);
            string key = GetArbitraryFileAssociationRegEntry(ext);
            if (string.IsNullOrEmpty(key))
                return false;

            try
            {
                // Throws for unsupported versions, which the catch below turns into false.
                string valueName = GetArbitraryFileAssocValueName();
                string val = GetRegKeyValue(Registry.CurrentUser, key, valueName);
                // No recorded choice is treated as acceptable and nothing is changed.
                if (null == val)
                    return true;

                // String.Contains is ordinal and case-sensitive, so "prog.exe" in the value does
                // not match "Prog.exe".
                if (val.Contains(exeName))
                {
                    // From major 6, UserChoice is rewritten through the elevated COM object. If that
                    // object cannot be created, for instance when elevation is refused, nothing is
                    // rewritten, but the shell is still notified and true is returned.
                    if (System.Environment.OSVersion.Platform == PlatformID.Win32NT &&
                       6 <= System.Environment.OSVersion.Version.Major)
                    {
                        // A null window leaves the elevation prompt without an owner handle.
                        ElevationObjectLib.IElevationObjectImpl elevationObject = CreateElevationObject(null);
                        if (null != elevationObject)
                        {
                            elevationObject.RemoveArbitraryFileAssoc(ext);
                            elevationObject.CreateArbitraryFileAssoc(key, "Progid", "Buzzfile");
                            // Releases the COM reference once both calls have returned.
                            Marshal.ReleaseComObject(elevationObject);
                        }
                    }
                    else
                        if (System.Environment.OSVersion.Platform == PlatformID.Win32NT &&
                           5 <= System.Environment.OSVersion.Version.Major)
                        {
                            // In practice this runs only for major 5: the old value name
                            // ("Application") is deleted, which succeeds because val was found,
                            // and "Progid" is written under the same FileExts key.
                            RemoveArbitraryFileAssoc(key, valueName);
                            CreateArbitraryFileAssoc(key, "Progid", "Buzzfile");
                        }
                    // Tells the shell that associations changed so that it picks up the rewritten
                    // value.
                    Win32Functions.SHChangeNotify(Win32Constants.SHCNE_ASSOCCHANGED, 0x2000u, IntPtr.Zero, IntPtr.Zero);
                    return true;

                }
            }
            catch
            {
                // Every exception, including registry access or COM failures during the rewrite,
                // becomes false.
                return false;
            }
            // Reached when a value exists but does not name this executable; it is left unchanged.
            return true;
        }
        public static string CreateInfoFile(string videofilepath)
        {
            // The video file must exist; otherwise this throws ArgumentException.
            if (!File.Exists(videofilepath))
                throw new ArgumentException("No specified file!");

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.PreserveWhitespace = true;
            XmlDeclaration xmldecl;
            // An empty encoding string leaves the encoding attribute out of the declaration.
            xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "", null);
            // DocumentElement is still null here, and InsertBefore with a null reference appends,
            // so the declaration becomes the first node.
            XmlElement root = xmlDoc.DocumentElement;
            xmlDoc.InsertBefore(xmldecl, root);
            XmlElement filenode = xmlDoc.CreateElement("root");
            xmlDoc.AppendChild(filenode);

            XmlElement node = xmlDoc.CreateElement("file");
            node.SetAttribute("name", videofilepath);
            node.SetAttribute("rotation", "0");
            filenode.AppendChild(node);

            // TempPath is joined by concatenation, not Path.Combine, so it must end with a
            // separator: "C:\Tmp\" + "tmp1A2B" + ".xml".
            string tempTotalPath = Application.Current.Properties["TempPath"] as string;

            // Path.GetTempFileName also creates an empty file in the system temp folder; only its
            // base name is used here.
            string retfile = tempTotalPath + Path.GetFileNameWithoutExtension(Path.GetTempFileName()) + ".xml";
            xmlDoc.Save(retfile);

            return retfile;
        }

        /// <summary>
        /// On the first call it computes My Videos plus the ApplicationName resource and caches it
        /// in settings (without saving); later calls return the cached path.
        /// </summary>
        public static string ResolveTemporaryPath()
        {
            string regTemporaryPath = @"";
            // Application.Current must be a MainApplication, or app is null and the settings
            // access throws.
            MainApplication app = Application.Current as MainApplication;

            if (String.IsNullOrEmpty(app.settings.temporaryPath))
            {
                StringBuilder appFolderPathBuilder = new StringBuilder(256);
                // A negative HRESULT means failure; the method then returns "" and leaves the
                // setting empty, so the next call tries again.
                if (Win32Functions.SHGetFolderPath(
                    IntPtr.Zero,
                    Win32Constants.CSIDL_MYVIDEO,
                    IntPtr.Zero,
                    0,
                    appFolderPathBuilder) >= 0)
                {
                    regTemporaryPath = appFolderPathBuilder.ToString();
                    regTemporaryPath = Path.Combine(regTemporaryPath, Application.Current.Resources["ApplicationName"] as string);
                    app.settings.temporaryPath = regTemporaryPath;
                }
            }
            else
            {
                regTemporaryPath = app.settings.temporaryPath;
            }

            return regTemporaryPath;
        }

        public static bool Clipboard_SetText(Window wnd, string clipboardData)
        {
            if (null == wnd)
                throw new ArgumentNullException("Clipboard must be associated with a window");
            if (null == clipboardData)
                throw new ArgumentException("Null data!");
            // The window handle becomes the clipboard owner passed to OpenClipboard.
            WindowInteropHelper w = new WindowInteropHelper(wnd);
            if (!Win32Functions.OpenClipboard(w.Handle))
                return false;
            // EmptyClipboard is needed before SetClipboardData to take ownership; every failure
            // path below closes the clipboard before returning.
            if (!Win32Functions.EmptyClipboard())
            {
                Win32Functions.CloseClipboard();
                return false;
            }
            // CF_TEXT is ANSI text, so StringToHGlobalAnsi converts it and characters outside the
            // ANSI code page are replaced; once SetClipboardData succeeds, the system owns the
            // memory block.
            if (IntPtr.Zero == Win32Functions.SetClipboardData(Win32Constants.CF_TEXT, Marshal.StringToHGlobalAnsi(clipboardData)))
            {
                Win32Functions.CloseClipboard();
                return false;
            }
            Win32Functions.CloseClipboard();
            return true;
        }

        public static string GetMyVideoPath()
        {
            // A 256-character buffer filled for the current user (no token) and current path
            // (flags 0); the result code is not checked, so the buffer text is returned as it
            // stands.
            StringBuilder myVideoPath = new StringBuilder(256);
            int result = Win32Functions.SHGetFolderPath(
                IntPtr.Zero,
                Win32Constants.CSIDL_MYVIDEO,
                IntPtr.Zero,
                0,
                myVideoPath);

            return myVideoPath.ToString();
        }

        public static string GetMyMusicPath()
        {
            StringBuilder myMusicPath = new StringBuilder(256);
            // Same pattern as GetMyVideoPath, for the music folder.
            int result = Win32Functions.SHGetFolderPath(
                IntPtr.Zero,
                Win32Constants.CSIDL_MYMUSIC,
                IntPtr.Zero,
                0,
                myMusicPath);

            return myMusicPath.ToString();
        }

        public static string GetMyPicturesPath()
        {
            StringBuilder myPicturesPath = new StringBuilder(256);
            // Same pattern as GetMyVideoPath, for the pictures folder.
            int result = Win32Functions.SHGetFolderPath(
                IntPtr.Zero,
                Win32Constants.CSIDL_MYPICTURES,
                IntPtr.Zero,
                0,
                myPicturesPath);

            return myPicturesPath.ToString();
        }

        public static bool IsRemoteDesktopConnection()
        {
            // SM_REMOTESESSION is nonzero when the current session is remote.
            if (0 == Win32Functions.GetSystemMetrics(Win32Constants.SystemMetric.SM_REMOTESESSION))
                return false;
            return true;
        }


        /// <summary>
        /// Uses the COM elevation moniker with CoGetObject, which raises a UAC prompt and creates
        /// the class in an administrator local server; any failure, such as a refused prompt or an
        /// unregistered class, returns null.
        /// </summary>
        public static ElevationObjectLib.IElevationObjectImpl CreateElevationObject(Window window)
        {
            BIND_OPTS3 bo;
            bo = new BIND_OPTS3();

            bo.dwTickCountDeadline = 0;
            bo.dwTrackFlags = 0;
            bo.grfFlags = 0;
            bo.grfMode = 0;
            bo.locale = 0;
            bo.pServerInfo = IntPtr.Zero;
            // cbStruct must hold the structure size before the call; Marshal.SizeOf depends only
            // on the layout, so setting it last is fine.
            bo.cbStruct = (uint)Marshal.SizeOf(bo);
            // The elevation moniker needs an out-of-process server, hence the local-server
            // context.
            bo.dwClassContext = 4; // CLSCTX_LOCAL_SERVER = 4
            bo.hwnd = (window == null ? IntPtr.Zero : new WindowInteropHelper(window).Handle);

            Guid interfaceId = new Guid("{0BEA43B6-585D-425A-8809-5D7A16CB67E9}");
            object comObject = null;
            try
            {
                // The moniker names the administrator run level and the class to create;
                // interfaceId selects the interface returned.
                comObject = Win32Functions.CoGetObject("Elevation:Administrator!new:{4266CF12-91CB-462F-B1F2-9097C178CF3A}", ref bo, interfaceId);
            }
            catch (Exception)
            {
                return null;
            }

            return (ElevationObjectLib.IElevationObjectImpl)comObject;
        }

        #region Resource

        public static void RestorePngFileFromRes(string destPath, string resName)
        {
            // Looks up resName in the named resource table of the executing assembly; it must be a
            // stream resource, or ms is null and the next line throws.
            ResourceManager rm = new ResourceManager("Buzz.g", Assembly.GetExecutingAssembly());
            object obj = rm.GetObject(resName);
            MemoryStream ms = obj as MemoryStream;
            byte[] buffer = new byte[ms.Length];
            ms.Read(buffer,0,(int)ms.Length);

            // FileMode.Create overwrites an existing file at destPath.
            FileStream fs = new FileStream(destPath, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write(buffer);
            bw.Close();
            fs.Close();
        }
 
        #endregion

        #region FileOperation

        public static Boolean IsCDROM(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path cannot be null");
            }

            // A relative path such as "a\b" has no root and triggers the ArgumentException below.
            string pathroot = Path.GetPathRoot(path);
            if (string.IsNullOrEmpty(pathroot))
            {
                throw new ArgumentException("invalid path");
            }

            //unc path;
            if (String.Compare(pathroot, 0, "\\\\", 0, 2) == 0)
            {
                return false;
            }

            DriveInfo di = new DriveInfo(pathroot);
            return (di.DriveType == DriveType.CDRom);
        }

        public static bool IsNetworkPath(string path)
        {
            if (String.IsNullOrEmpty(path)) throw new ArgumentNullException("path");
            // Only a leading "\\" counts: a mapped drive letter returns false.
            if(path.StartsWith("\\\\")) return true;
            return false;
        }

        public static Boolean TestFolderReadable(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path cannot be null");
            }

            string pathroot = Path.GetPathRoot(path);
            if (string.IsNullOrEmpty(pathroot))
            {
                throw new ArgumentException("invalid path");
            }

            //unc path;
            if (String.Compare(pathroot, 0, "\\\\", 0, 2) != 0)
            {
                DriveInfo di = new DriveInfo(pathroot);
                if(di.DriveType == DriveType.CDRom || di.DriveType == DriveType.Removable || di.DriveType == DriveType.NoRootDirectory)
                {
                    // A CD, removable or no-root drive that is not ready is reported readable
                    // without probing; a ready one skips the Exists check, and a missing folder
                    // there fails in GetFiles instead.
                    if(!di.IsReady)
                    {
                        return true;
                    }
                }
                else
                {
                    if (!System.IO.Directory.Exists(path))
                    {
                        return false;
                    }
                }
                
            }

            try
            {
                // Readability is proven by listing files; DirectoryNotFoundException derives from
                // IOException, so a missing folder also returns false, while other exception types
                // reach the caller.
                System.IO.Directory.GetFiles(path);
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (System.IO.IOException)
            {
                return false;
            }

            return true;
        }


        public static Boolean TestFolderRW(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path cannot be null");
            }

            string pathroot = Path.GetPathRoot(path);
            if (string.IsNullOrEmpty(pathroot))
            {
                throw new ArgumentException("invalid path");
            }

            //unc path;
            if (String.Compare(pathroot, 0, "\\\\", 0, 2) != 0)
            {
                DriveInfo di = new DriveInfo(pathroot);
                // A CD-ROM drive always counts as not writable, even if it is ready.
                if(di.DriveType == DriveType.CDRom)
                {
                    return false;
                }
                if(di.DriveType == DriveType.NoRootDirectory)
                {
                    if(!di.IsReady)
                    {
                        return true;
                    }
                }
                // Also applies to removable drives, unlike TestFolderReadable.
                if (!System.IO.Directory.Exists(path))
                {
                    return false;
                }
            }

            if (!TestFolderReadable(path))
            {
                return false;
            }

            // If the hard driver is NTFS, even normal user can pass the following test, but they cannot do the actual write.
            // Therefore, we need to this direct test.
            // test writable
            String tempFileName = UtilityFunctions.CreateUniqueFileName(Path.Combine(path, "test.txt"));


            StreamWriter w = null;

            try
            {
                // Creates an empty file and closes it at once; only UnauthorizedAccessException is
                // caught, so other I/O errors reach the caller.
                using (w = File.CreateText(tempFileName))
                {
                    // ignore
                }
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }

            try
            {
                // A failed delete is ignored; the leftover file does not change the result.
                File.Delete(tempFileName);
            }
            catch { }


            return true;
        }

        // Get all the files under the specified folder.
        public static void GetFiles(string directory, System.Collections.Generic.List<string> files)
        {
            String filename;

            // In FindFirstFile, "*.*" also matches names without an extension, so every entry is
            // listed.
            String folder = Path.Combine(directory, "*.*");

            FindData fd = new FindData();
            IntPtr hFind = Win32Functions.FindFirstFile(folder, fd);

            // -1 is INVALID_HANDLE_VALUE: a missing or unreadable directory adds nothing and is
            // not an error.
            if ((int)hFind == -1)
            {
                return;
            }

            // FindFirstFile already returns the first entry, so it is handled here before the
            // loop, with the same logic.
            if (0 == (fd.fileAttributes & Win32Constants.FILE_ATTRIBUTE_DIRECTORY))
            {
                filename = Path.Combine(directory, fd.fileName);
                files.Add(filename);
            }
            else
            {
                // Skipping "." and ".." prevents endless recursion into the same or parent
                // directory.
                if (fd.fileName != "." && fd.fileName != "..")
                {
                    filename = Path.Combine(directory, fd.fileName);
                    GetFiles(filename, files);
                }
            }

            while (Win32Functions.FindNextFile(hFind, fd) != 0)
            {
                if (0 == (fd.fileAttributes & Win32Constants.FILE_ATTRIBUTE_DIRECTORY))
                {
                    filename = Path.Combine(directory, fd.fileName);
                    files.Add(filename);
                }
                else
                {
                    if (fd.fileName != "." && fd.fileName != "..")
                    {
                        filename = Path.Combine(directory, fd.fileName);
                        GetFiles(filename, files);
                    }
                }
            }

            Win32Functions.FindClose(hFind);

            // Sleep(0) gives up the rest of the time slice to any other ready thread.
            System.Threading.Thread.Sleep(0);

            return;
        }

        #endregion

        #region UI
        /// <summary>
        /// Changes only the descendants, not myVisual itself, by finding a FontFamily property on
        /// each child's runtime type through reflection.
        /// </summary>
        public static void SetVisualTreeFont(System.Windows.Media.Visual myVisual)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myVisual); i++)
            {
                Visual childVisual = (Visual)VisualTreeHelper.GetChild(myVisual, i);
                try
                {
                    PropertyInfo pi = childVisual.DependencyObjectType.SystemType.GetProperty("FontFamily");
                    if (pi != null)
                    {
                        // Any exception, for example from a missing CustomizationFont resource, is
                        // swallowed for that child, and the recursion below still runs.
                        pi.SetValue(childVisual, new FontFamily(System.Windows.Application.Current.Resources["CustomizationFont"] as string), null);
                    }
                }
                catch
                {
                }
                SetVisualTreeFont(childVisual);
            }
        }

        public static  bool CheckScreenResolution()
        {
            // Both sizes are in device-independent units; if MainWindow.Width is NaN (auto-size),
            // both comparisons are false and the check passes.
            double width = System.Windows.SystemParameters.PrimaryScreenWidth;
            double height = System.Windows.SystemParameters.PrimaryScreenHeight;
            double mwidth = System.Windows.Application.Current.MainWindow.Width;
            double mheight = System.Windows.Application.Current.MainWindow.Height;

            // E.g. a 1024×768 screen with a 1100-wide window returns false.
            if (width < mwidth || height < mheight)
            {
                return false;
            }

            return true;
        }

        #endregion
    }
}
