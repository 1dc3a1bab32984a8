using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace RenvoLix.View_Controller
{
    /// <summary>
    /// A mail handed to the system's mail client through Simple MAPI. The client's compose
    /// window opens with the subject and body filled in, and the user adds the recipients.
    /// </summary>
    public class MapiMailMessage
    {
        private const int MAPI_LOGON_UI = 0x00000001;
        private const int MAPI_DIALOG = 0x00000008;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int ulReserved;
            public string lpszSubject;
            public string lpszNoteText;
            public string lpszMessageType;
            public string lpszDateReceived;
            public string lpszConversationID;
            public int flFlags;
            public IntPtr lpOriginator;
            public int nRecipCount;
            public IntPtr lpRecips;
            public int nFileCount;
            public IntPtr lpFiles;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr lhSession, IntPtr ulUIParam, MapiMessage lpMessage, int flFlags, int ulReserved);

        private readonly string _Subject;
        private readonly string _Body;

        public MapiMailMessage(string subject, string body)
        {
            _Subject = subject;
            _Body = body;
        }

        /// <summary>
        /// The compose dialog is modal to its own thread, so the caller's window stays responsive.
        /// </summary>
        public void SendAsync()
        {
            Thread thread = new Thread(Send);
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        private void Send()
        {
            MapiMessage message = new MapiMessage();
            message.lpszSubject = _Subject;
            message.lpszNoteText = _Body;
            MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_DIALOG | MAPI_LOGON_UI, 0);
        }
    }
}
