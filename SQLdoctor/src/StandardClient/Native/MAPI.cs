using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Melretro.SQLdoctor.StandardClient.Native
{
    /// <summary>
    /// Simple MAPI: opens the default mail client's new-message window with a subject and body.
    /// </summary>
    public class MAPI
    {
        private const int MAPI_LOGON_UI = 0x1;
        private const int MAPI_DIALOG = 0x8;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        /// <summary>Shows the new message; throws when the mail client reports an error.</summary>
        public void SendMailPopup(IWin32Window owner, string subject, string body)
        {
            var message = new MapiMessage { subject = subject, noteText = body };
            int error = MAPISendMail(IntPtr.Zero, owner == null ? IntPtr.Zero : owner.Handle, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            // 0 is success and 1 is the user's cancel.
            if (error > 1)
                throw new ApplicationException("The mail client could not create the message (MAPI error " + error + ").");
        }
    }
}
