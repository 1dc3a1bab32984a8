/*
 * Declares Win32 constants, window-message numbers and structures laid out for platform invoke, so
 * managed values can be passed to native functions and filled in by them. Sequential layout keeps
 * each structure's field order and widths equal to its native counterpart, so changing an order, a
 * type or a marshaling attribute changes the bytes the native side reads. CharSet.Auto selects the
 * Unicode forms on current Windows, and the TStr fields follow that choice.
 */
using System;
using System.Runtime.InteropServices;

namespace RenvoLix.Utilities
{
    /// <summary>
    /// Win32 constants passed to the functions of Win32Functions.
    /// </summary>
    public sealed class Win32Constants
    {
        public const UInt32 CF_TEXT = 1;
        /// <summary>
        /// Shell folder ids (CSIDL) for the user's Music, Videos and Pictures folders.
        /// </summary>
        public const int CSIDL_MYMUSIC = 0x000d;
        public const int CSIDL_MYVIDEO = 0x000e;
        public const int CSIDL_MYPICTURES = 0x0027;
        /// <summary>
        /// A single bit of FindData.fileAttributes, so test it with a bitwise AND, because other
        /// attribute bits may be set alongside it.
        /// </summary>
        public const int FILE_ATTRIBUTE_DIRECTORY = 0x00000010;
        /// <summary>
        /// Shell change-notify event telling Explorer that file associations have changed.
        /// </summary>
        public const Int32 SHCNE_ASSOCCHANGED = 0x08000000;

        public enum SystemMetric
        {
            /// <summary>
            /// GetSystemMetrics returns nonzero for this index inside a Remote Desktop session.
            /// </summary>
            SM_REMOTESESSION = 0x1000
        }
    }

    /// <summary>
    /// Window messages handled by the main window's hook.
    /// </summary>
    public sealed class MessageConstants
    {
        /// <summary>
        /// The sender passes a COPYDATASTRUCT pointer in lParam, as App's SendFilePath does, and
        /// the system copies the data into the receiving process only for the duration of
        /// SendMessage.
        /// </summary>
        public const uint WM_COPYDATA = 0x004A;
        public const uint WM_DISPLAYCHANGE = 0x007E;
        public const uint WM_WTSSESSION_CHANGE = 0x02B1;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SHFILEOPSTRUCT
    {
        public IntPtr hwnd;
        public UInt32 wFunc;
        /// <summary>
        /// pFrom and pTo are lists that end with two null characters, so a single path needs an
        /// extra '\0' appended.
        /// </summary>
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pFrom;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pTo;
        public ushort fFlags;
        /// <summary>
        /// A bool field marshals as a 4-byte Win32 BOOL by default, which matches the native
        /// layout.
        /// </summary>
        public bool fAnyOperationsAborted;
        public IntPtr hNameMappings;
        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpszProgressTitle;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BIND_OPTS3
    {
        /// <summary>
        /// Set this to Marshal.SizeOf of the structure before passing it to the native call.
        /// </summary>
        public uint cbStruct;
        public uint grfFlags;
        public uint grfMode;
        public uint dwTickCountDeadline;
        public uint dwTrackFlags;
        public uint dwClassContext;
        public uint locale;
        public IntPtr pServerInfo;
        public IntPtr hwnd;
    }

    /// <summary>
    /// The data of WM_COPYDATA: lpData holds the path of the file to open.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        /// <summary>
        /// Counts the bytes of lpData including its terminator: App passes (Length + 1) * 2, so the
        /// 8-character path "C:\a.mp4" gives 18.
        /// </summary>
        public int cbData;
        /// <summary>
        /// StructureToPtr allocates a native copy of this string, which App frees with
        /// DestroyStructure.
        /// </summary>
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpData;
    }

    /// <summary>
    /// WIN32_FIND_DATA, a class so that FindFirstFile and FindNextFile fill it in place.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class FindData
    {
        public int fileAttributes;
        public System.Runtime.InteropServices.ComTypes.FILETIME creationTime;
        public System.Runtime.InteropServices.ComTypes.FILETIME lastAccessTime;
        public System.Runtime.InteropServices.ComTypes.FILETIME lastWriteTime;
        /// <summary>
        /// The full size is (nFileSizeHigh &lt;&lt; 32) | (uint)nFileSizeLow, for example high 1
        /// and low 0 give 4,294,967,296 bytes.
        /// </summary>
        public int nFileSizeHigh;
        public int nFileSizeLow;
        public int dwReserved0;
        public int dwReserved1;
        /// <summary>
        /// Inline character arrays of 260 and 14, as in the native structure; they must stay inline
        /// for the structure's size to match.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string fileName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
        public string alternateFileName;
    }

    public enum eSEARCHDIRECTION
    {
        SEARCH_FORWORD,
        SEARCH_BACKWORD
    }
}
