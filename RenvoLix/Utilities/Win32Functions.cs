/*
 * Declares static P/Invoke entry points into user32, gdi32, shell32, kernel32, wtsapi32 and ole32.
 * They cover window state, regions, messages, system metrics, cursor and caret position, folder
 * paths, shell file operations, session notification, clipboard, COM object binding and file
 * search. Two helpers pack two 16-bit values into 32 bits and unpack a message parameter into a
 * point. DocumentManager uses SHFileOperation and GetLastError here to delete videos through the
 * shell.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace RenvoLix.Utilities
{
	public sealed class Win32Functions
	{
		[DllImport("user32.dll", EntryPoint = "ShowWindow")]
		public static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        public static extern int SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "IsIconic")]
        public static extern int IsIconic(IntPtr hWnd);

		[DllImport("gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
		public static extern IntPtr CreateRoundRectRgn(int x1, int y1, int x2, int y2, int cx, int cy);

		[DllImport("user32.dll", EntryPoint = "SetWindowRgn")]
		public static extern int SetWindowRgn(IntPtr hWnd, IntPtr hRgn, bool bRedraw);

		[DllImport("user32.dll", EntryPoint = "SetWindowLong")]
		public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		[DllImport("user32.dll", EntryPoint = "GetWindowLong")]
		public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
		public static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", EntryPoint = "PostMessage", CharSet = CharSet.Auto)]
		public static extern IntPtr PostMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// The enum argument is marshalled as its underlying integer.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetSystemMetrics")]
		public static extern int GetSystemMetrics(Win32Constants.SystemMetric smIndex);

		[DllImport("user32.dll", EntryPoint = "GetWindowRect")]
		public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

		[DllImport("user32.dll", EntryPoint = "GetCursorPos")]
		public static extern bool GetCursorPos(out POINT lpPoint);

		[DllImport("user32.dll", EntryPoint = "GetCaretPos")]
		public static extern bool GetCaretPos(out POINT lpPoint);

		[DllImport("user32.dll", EntryPoint = "GetDesktopWindow")]
		public static extern IntPtr GetDesktopWindow();

		[DllImport("shell32.dll", EntryPoint = "SHGetFolderPath")]
		public static extern int SHGetFolderPath(IntPtr hwndOwner, int nFolder, IntPtr hToken, UInt32 dwFlags, [Out] StringBuilder pszPath);

		[DllImport("shell32.dll", EntryPoint = "SHFileOperation", CharSet = CharSet.Auto)]
		public static extern int SHFileOperation(ref SHFILEOPSTRUCT FileOp);

		[DllImport("shell32.dll", EntryPoint = "SHChangeNotify")]
		public static extern void SHChangeNotify(Int32 lEventId, UInt32 uFlag, IntPtr dwItem1, IntPtr dwItem2);

		[DllImport("Kernel32.dll", EntryPoint = "GetLastError")]
		public static extern UInt32 GetLastError();

		[DllImport("wtsapi32.dll", EntryPoint = "WTSRegisterSessionNotification")]
		public static extern bool WTSRegisterSessionNotification(IntPtr hWnd, int dwFlags);
		[DllImport("wtsapi32.dll", EntryPoint = "WTSUnRegisterSessionNotification")]
		public static extern bool WTSUnRegisterSessionNotification(IntPtr hWnd);

		[DllImport("user32.dll", EntryPoint = "OpenClipboard")]
		public static extern bool OpenClipboard(IntPtr hWndNewOwner);

		[DllImport("user32.dll", EntryPoint = "CloseClipboard")]
		public static extern bool CloseClipboard();

		[DllImport("user32.dll", EntryPoint = "EmptyClipboard")]
		public static extern bool EmptyClipboard();

		[DllImport("user32.dll", EntryPoint = "SetClipboardData")]
		public static extern IntPtr SetClipboardData(UInt32 uFormat, IntPtr hMem);

		/// <summary>
		/// With PreserveSig false, a failing HRESULT is thrown as an exception instead of being
		/// returned, and the object comes back as an IUnknown-based reference.
		/// </summary>
		[DllImport("ole32.dll", ExactSpelling = true, PreserveSig = false,
		CharSet = CharSet.Unicode)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
		public static extern object CoGetObject(
			string pszName, [In] ref BIND_OPTS3 pBindOptions,
			[In, MarshalAs(UnmanagedType.LPStruct)] Guid riid);

		[DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
		public static extern IntPtr FindFirstFile(string fileName, [In, Out] FindData findFileData);

		[DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
		public static extern int FindNextFile(IntPtr handle, [In, Out] FindData findFileData);

		[DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
		public static extern int FindClose(IntPtr handle);

		/// <summary>
		/// Low word in bits 0 to 15, high word in bits 16 to 31. Example: wLow 0x0001 and wHigh
		/// 0x0002 give 0x00020001.
		/// </summary>
		public static UInt32 MAKELONG(UInt16 wLow, UInt16 wHigh)
		{
			return ((UInt32)wLow | ((System.UInt32)wHigh << 16));
		}

		/// <summary>
		/// X is the low 16 bits and Y bits 16 to 31 of the 32-bit value. Neither is sign-extended,
		/// so a low word of 0xFFFF gives X 65535, not -1. Example: 0x00200010 gives X 16, Y 32.
		/// </summary>
		public static POINT MAKEPOINT(IntPtr lParam)
		{
			POINT point = new POINT();

			point.X = ((Int32)lParam & 0xffff);
			point.Y = (Int32)((UInt32)(Int32)lParam >> 16);

			return point;
		}
	}
}
