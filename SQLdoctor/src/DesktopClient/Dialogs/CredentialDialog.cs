/*
 * Shows the Windows credential prompt, checks what the user typed and keeps it in the User and
 * Password properties. Those two properties seed the prompt before it opens and receive the
 * accepted values afterwards, so callers set them first and read them once ShowDialog returns. The
 * prompt loops: each entry that fails the check is shown again, marked as incorrect, until the
 * user cancels, the check passes or the check throws. Prompt failures other than cancel are raised
 * as a Win32Exception.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Melretro.SQLdoctor.Common.Helpers;

namespace Melretro.SQLdoctor.DesktopClient.Dialogs
{
    public class CredentialDialog : ICredentialDialog
    {
        private const int ERROR_OK = 0;
        /// <summary>
        /// Win32 error code the prompt returns when the user cancels.
        /// </summary>
        private const int ERROR_CANCELLED = 1223;
        private IWin32Window hWndParent = null;
        private static TracerX.Logger LOG = TracerX.Logger.GetLogger("CredentialDialog");

        public string Message { get; set; }
        public string Caption { get; set; }
        public string User { get; set; }
        public string Password { get; set; }

        public CredentialDialog()
        {
            Caption = "Melretro SQL doctor Credentials";
            Message = "Please enter the Windows Credentials that should be used for the scheduled checkup task.";
            User = string.Format("{0}\\{1}", Environment.UserDomainName, Environment.UserName);
        }

        /// <summary>
        /// Wraps the handle overload, mapping true to OK and false to Cancel.
        /// </summary>
        public DialogResult ShowDialog(IWin32Window parent)
        {
            bool r = ShowDialog(parent.Handle);
            if (!r)
            {
                return DialogResult.Cancel;
            }
            else
            {
                return DialogResult.OK;
            }



        }


        public bool ShowDialog(IntPtr parent)
        {
            using (LOG.DebugCall("ShowDialog"))
            {
                CREDUI_INFO credui = new CREDUI_INFO(parent, Message, Caption);

                // Unset values become empty so the prompt opens blank for them and both properties
                // are non-null afterwards.
                if (User == null)
                {
                    User = string.Empty;
                }
                if (Password == null)
                {
                    Password = string.Empty;
                }

                // Capacity 256 matches the maximum lengths passed to the prompt, which writes the
                // entered text back into these builders.
                StringBuilder user = new StringBuilder(User, 256);
                StringBuilder password = new StringBuilder(Password, 256);

                // Passed by reference so the prompt can report the save-checkbox state.
                int save = 0;
                // The two flags combine bitwise: 0x1000 | 0x20000 = 0x21000. EXPECT_CONFIRMATION
                // requires a CredUIConfirmCredentials call after each successful prompt.
                CREDUI_FLAGS flags = CREDUI_FLAGS.PERSIST | CREDUI_FLAGS.EXPECT_CONFIRMATION;
                while (true)
                {
                    // The machine name is the target for both the prompt and the confirmation
                    // call. Text entered earlier is still in the builders, so a repeated prompt
                    // opens pre-filled.
                    int code = CredUIPromptForCredentials(ref credui, Environment.MachineName, IntPtr.Zero, 0,
                        user, 256, password, 256, ref save, flags);

                    switch (code)
                    {
                        case ERROR_CANCELLED:
                            {
                                return false;
                            }
                        case ERROR_OK:
                            {
                                // On success, confirm the credential with the same target
                                CredUIConfirmCredentials(Environment.MachineName, false);
                                // Passing false reports the credentials as not confirmed.
                                try
                                {
                                    code = ServiceHelpers.ValidateUser(user.ToString(), password.ToString());
                                    if (code != ERROR_OK)
                                    {
                                        // The flag stays set for every later pass, so each
                                        // repeated prompt shows the incorrect-password state.
                                        flags |= CREDUI_FLAGS.INCORRECT_PASSWORD;
                                        continue;
                                    } else
                                    {
                                        User = user.ToString();
                                        Password = password.ToString();
                                        return true;
                                    }
                                } catch(Exception e)
                                {
                                    // When the check throws, the failure is logged, the entered
                                    // values are stored anyway and the dialog reports success.
                                    LOG.Error("Error validating password", e.InnerException ?? e);
                                    User = user.ToString();
                                    Password = password.ToString();
                                    return true;
                                }
                            }
                        default:
                            {
                                LOG.ErrorFormat("Error gathering user credentials (error={0})", code);
                                // Any other return code from the prompt ends the loop as an
                                // exception carrying that code.
                                throw new Win32Exception(code);
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Confirms or rejects credentials for a target after a prompt that used
        /// EXPECT_CONFIRMATION.
        /// </summary>
        [DllImport("credui.dll", CharSet = CharSet.Auto)]
        private static extern int CredUIConfirmCredentials(string targetName, bool confirmed);

        /// <summary>
        /// The StringBuilder arguments act as in/out buffers, and their max-char counts must not
        /// exceed their capacity.
        /// </summary>
        [DllImport("credui.dll", CharSet = CharSet.Auto)]
        private static extern int CredUIPromptForCredentials(
            ref CREDUI_INFO uiInfo,
            string targetName,
            IntPtr reserved,
            int authError,
            StringBuilder userName,
            int userNameMaxChars,
            StringBuilder password,
            int passwordMaxChars,
            ref int save,
            CREDUI_FLAGS flags);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct CREDUI_INFO
        {
            public uint cbSize;
            public IntPtr hwndParent;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string pszMessageText;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string pszCaptionText;

            public IntPtr hbmBanner;

            /// <summary>
            /// A null owner becomes IntPtr.Zero, which means the prompt has no parent window.
            /// </summary>
            public CREDUI_INFO(IWin32Window owner, string message, string caption)
                : this(owner == null ? IntPtr.Zero : owner.Handle, message, caption)
            {
            }

            public CREDUI_INFO(IntPtr owner, string message, string caption)
            {
                hwndParent = owner;
                pszMessageText = message;
                pszCaptionText = caption;
                // The native API requires cbSize to hold the marshalled size of this structure.
                cbSize = (uint)Marshal.SizeOf(typeof(CREDUI_INFO));
                hbmBanner = IntPtr.Zero;
            }
        }

        /// <summary>
        /// Bit flags that control the prompt's behaviour; values are combined with |.
        /// </summary>
        [Flags]
        private enum CREDUI_FLAGS
        {
            INCORRECT_PASSWORD = 0x1,
            DO_NOT_PERSIST = 0x2,
            REQUEST_ADMINISTRATOR = 0x4,
            EXCLUDE_CERTIFICATES = 0x8,
            REQUIRE_CERTIFICATE = 0x10,
            SHOW_SAVE_CHECK_BOX = 0x40,
            ALWAYS_SHOW_UI = 0x80,
            REQUIRE_SMARTCARD = 0x100,
            PASSWORD_ONLY_OK = 0x200,
            VALIDATE_USERNAME = 0x400,
            COMPLETE_USERNAME = 0x800,
            PERSIST = 0x1000,
            SERVER_CREDENTIAL = 0x4000,
            EXPECT_CONFIRMATION = 0x20000,
            GENERIC_CREDENTIALS = 0x40000,
            USERNAME_TARGET_CREDENTIALS = 0x80000,
            KEEP_USERNAME = 0x100000,
        }

        private enum CredType
        {
            Generic = 0x00000001,
            Password = 0x00000002,
            Certificate = 0x00000003,
            VisiblePassword = 0x00000004,
        }

    } // class CredentialDialog

} // namespace Melretro.SQLdoctor.DesktopClient.Dialogs
