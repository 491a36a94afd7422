using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using BBS.TracerX;

using Melretro.SQLdoctor.Common.Helpers;
using Melretro.SQLdoctor.CommonGUI.Dialogs;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>Provides functionality for prompting a user for Windows Credentials.</summary>
    public class CredentialDialog : ICredentialDialog
    {
        #region Constants
        /// <summary>
        /// These are Win32 error codes, compared with the results of CredUIPromptForCredentials and
        /// ValidateUser.
        /// </summary>
        const int ERROR_OK = 0;
        /// <summary>
        /// ValidateUser returns this when the account lacks the right to log on as a batch job.
        /// </summary>
        const int ERROR_LOGON_TYPE_NOT_GRANTED = 1385;
        /// <summary>
        /// The user pressed Cancel in the credential prompt.
        /// </summary>
        const int ERROR_CANCELLED = 1223;
        #endregion

        #region Private SQLdoctor Fields

        /// <summary>
        /// A single logger shared by all instances.
        /// </summary>
        static Logger LOG = Logger.GetLogger("CredentialDialog");

        #endregion

        #region Local Enums, Structures, and Unmanaged Functions

        /// <summary>Specifies flags used to initialize the credentials dialog.</summary>
        [Flags]
        enum CREDUI_FLAGS
        {
            /// <summary>Notifies the user that the credentials entered previously were not accepted.</summary>
            INCORRECT_PASSWORD = 0x1,
            /// <summary>The Save check box is not displayed in the dialog box.</summary>
            DO_NOT_PERSIST = 0x2,
            /// <summary>Only local administrators are offered for selection.</summary>
            REQUEST_ADMINISTRATOR = 0x4,
            /// <summary>Only user name/password credentials are offered; certificates and smart cards are not displayed.</summary>
            EXCLUDE_CERTIFICATES = 0x8,
            /// <summary>Only certificates and smart cards are offered for selection.</summary>
            REQUIRE_CERTIFICATE = 0x10,
            /// <summary>The Save check box is displayed in the dialog box.</summary>
            SHOW_SAVE_CHECK_BOX = 0x40,
            /// <summary>The dialog is shown even if the credentials could be taken from an existing stored credential.</summary>
            ALWAYS_SHOW_UI = 0x80,
            /// <summary>Only smart cards are offered for selection.</summary>
            REQUIRE_SMARTCARD = 0x100,
            /// <summary>Only the password is requested; the user name cannot be entered.</summary>
            PASSWORD_ONLY_OK = 0x200,
            /// <summary>The user name is checked for validity.</summary>
            VALIDATE_USERNAME = 0x400,
            /// <summary>The user name entry is completed with the prompt for a user name.</summary>
            COMPLETE_USERNAME = 0x800,
            /// <summary>The Save check box is not shown, but the credentials are saved as though it were checked.</summary>
            PERSIST = 0x1000,
            /// <summary>Wildcard credentials are not matched when prefilling the dialog.</summary>
            SERVER_CREDENTIAL = 0x4000,
            /// <summary>The caller confirms the returned credentials by calling CredUIConfirmCredentials.</summary>
            EXPECT_CONFIRMATION = 0x20000,
            /// <summary>The credentials to be returned are to be saved as generic credentials.</summary>
            GENERIC_CREDENTIALS = 0x40000,
            /// <summary>The credentials are "run as" credentials for the program named by the target.</summary>
            USERNAME_TARGET_CREDENTIALS = 0x80000,
            /// <summary>The username returned in output is the same as username passed in input;
            /// if not set username can be changed by user in the CredUI</summary>
            KEEP_USERNAME = 0x100000
        }

        /// <summary>Data applied to controlling dialog operation flow and appearance.</summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct CREDUI_INFO
        {
            /// <summary>Size of this structure.</summary>
            public uint cbSize;
            /// <summary>Handle of the parent window of the dialog.</summary>
            public IntPtr hwndParent;
            /// <summary>String that contains a message to display in the dialog box.</summary>
            /// <remarks>
            /// In Windows XP with SP2 and Windows Server 2003: Messages are limited to 256 characters 
            /// and are truncated with ellipsis. Avoid use of the newline character ('\n') to avoid the possibility 
            /// of badly formatted messages.
            /// 
            /// In Windows Vista and above versions of Windows, the length of the message can be longer than 256 characters. 
            /// The API does not truncate the string with ellipsis and does not prevent you from using the newline character ('\n') 
            /// in your messages.
            /// </remarks>
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pszMessageText;
            /// <summary>String that contains the title for the dialog box. </summary>
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pszCaptionText;
            /// <summary>
            /// Handle to a bitmap that will be displayed at the left side of the dialog box if the dialog box is 
            /// large enough to accommodate the image. The size of the image must be 60x60 pixels.
            /// </summary>
            public IntPtr hbmBanner;

            /// <summary><see cref="CREDUI_INFO"/> constructor.</summary>
            /// <param name="owner">The parent control for this dialog.</param>
            /// <param name="message">Message to display with dialog.</param>
            /// <param name="caption">Text to display in dialog's title bar.</param>
            public CREDUI_INFO(IWin32Window owner, string message, string caption)
                : this(owner == null ? IntPtr.Zero : owner.Handle, message, caption)
            { }

            /// <summary><see cref="CREDUI_INFO"/> constructor.</summary>
            /// <param name="owner">The parent control for this dialog.</param>
            /// <param name="message">Message to display with dialog.</param>
            /// <param name="caption">Text to display in dialog's title bar.</param>
            public CREDUI_INFO(IntPtr owner, string message, string caption)
            {
                // IntPtr.Zero means the dialog has no owner window.
                hwndParent = owner;
                pszMessageText = message;
                pszCaptionText = caption;
                // cbSize must equal the marshaled size of the structure, or credui rejects the
                // call. It is computed from the type, not from the field values.
                cbSize = (uint)Marshal.SizeOf(typeof(CREDUI_INFO));
                hbmBanner = IntPtr.Zero;
            }
        }
        #endregion

        #region Unmanaged functions and variables
        [DllImport("credui.dll", CharSet = CharSet.Auto)]
        static extern int CredUIConfirmCredentials(string targetName, bool confirmed);

        [DllImport("credui.dll", CharSet = CharSet.Auto)]
        static extern int CredUIPromptForCredentials(
            ref CREDUI_INFO uiInfo,
            string targetName,
            System.IntPtr reserved,
            int authError,
            StringBuilder userName,
            int userNameMaxChars,
            StringBuilder password,
            int passwordMaxChars,
            ref int save,
            CREDUI_FLAGS flags
            );

        private enum CredType : int
        {
            Generic = 1,
            Password,
            Certificate,
            VisiblePassword
        }

        #endregion

        #region Public Properties
        /// <summary>Gets/sets the message displayed by the dialog.</summary>
        public string Message { get; set; }

        /// <summary>Gets/sets the title displayed by the dialog.</summary>
        public string Caption { get; set; }

        /// <summary>Gets/sets the last user selected/entered in the dialog.</summary>
        public string User { get; set; }

        /// <summary>Gets/sets the last password entered in the dialog.</summary>
        public string Password { get; set; }
        #endregion

        #region Public Methods and Operators
        /// <summary><see cref="CredentialDialog"/> constructor.</summary>
        public CredentialDialog()
        {
            Caption = "Melretro SQL Doctor Credentials";
            Message = "Please enter the Windows Credentials that should be used for the scheduled checkup task.";
            User = string.Format("{0}\\{1}", Environment.UserDomainName, Environment.UserName); // BUG #36461 - Environment.UserName
        }

        /// <summary>
        /// Shows the <see cref="CredentialDialog"/>.
        /// </summary>
        /// <param name="parent">The parent window for this dialog.</param>
        /// <returns>A <see cref="DialogResult"/> value indicating which button the user clicked.</returns>
        public DialogResult ShowDialog(IWin32Window parent)
        {
            // This function returns on OK or Cancel, so we return OK if true.
            _hWndParent = parent;
            // A null parent shows an unowned prompt, as IntPtr.Zero does for the IntPtr overload.
            bool ok = ShowDialog(parent == null ? IntPtr.Zero : parent.Handle);
            return (ok ? DialogResult.OK : DialogResult.Cancel);
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// This is kept only so the error message box has an owner. It is set only by the
        /// IWin32Window overload, so it is null when the IntPtr overload is called directly.
        /// </summary>
        IWin32Window _hWndParent;
        #endregion

        #region Public Methods and Operators
        /// <summary>Shows the <see cref="CredentialDialog"/>.</summary>
        /// <param name="parent">The control that is the owner of the dialog.</param>
        /// <returns>True if the OK button was clicked. False if Cancel was clicked.</returns>
        /// <remarks>If this function returns true, the User and Password properties contain the credentials provided by the user.</remarks>
        public bool ShowDialog(IntPtr parent)
        {
            using (LOG.DebugCall("ShowDialog"))
            {
                // Every path that reaches the return assigns this. The default case throws, and
                // the validation failures loop.
                bool bRetVal;

                // Setup UI Info properties
                CREDUI_INFO credui = new CREDUI_INFO(parent, Message, Caption);

                // Setup our input/output buffers
                User = User ?? string.Empty;
                Password = Password ?? string.Empty;

                // The initial contents prefill the dialog fields. A capacity of 256 matches the
                // maximum lengths passed to CredUIPromptForCredentials, so credui never writes
                // past the buffer.
                StringBuilder userBuffer = new StringBuilder(User, 256);
                StringBuilder passwordBuffer = new StringBuilder(Password, 256);

                // This is an in/out argument. With PERSIST set and no Save check box, its value is
                // not read afterwards.
                int passwordBufferSave = 0;
                // PERSIST saves without showing a Save check box. EXPECT_CONFIRMATION defers that
                // save until CredUIConfirmCredentials is called.
                var flags = CREDUI_FLAGS.PERSIST | CREDUI_FLAGS.EXPECT_CONFIRMATION;
                do
                {
                    // The machine name is the target, so a credential saved for it can prefill the
                    // dialog on later calls.
                    int errorCode = CredUIPromptForCredentials(ref credui, //CreditUI structure
                                                      Environment.MachineName, //Target for credentials 
                                                      // usually host machine
                                                      IntPtr.Zero, //Reserved
                                                      0, //Reason code - 0 is no error
                                                      userBuffer, //User name
                                                      256, //Max number of char for user name
                                                      passwordBuffer, //Password
                                                      256, //Max number of char for password
                                                      ref passwordBufferSave, //Save
                                                      flags);
                    // errorCode is reused below for the validation result. The switch has already
                    // been chosen from the prompt result, so this does not affect it.
                    switch (errorCode)
                    {
                        case ERROR_CANCELLED:
                            bRetVal = false;
                            break;
                        case ERROR_OK:
                            // EXPECT_CONFIRMATION means credui saves the credential only after
                            // confirmation. Passing false discards it, so the password is not
                            // stored under the machine name, even though PERSIST is set.
                            CredUIConfirmCredentials(Environment.MachineName, false);

                            // BUG #37173 - On Vista Machine - authentication fails wrongly
                            try
                            {
                                // The third argument is true for Windows Vista and later (major
                                // version 6 and up). ValidateUser's return value is compared to
                                // the Win32 codes above.
                                errorCode = ServiceHelpers.ValidateUser(userBuffer.ToString(), passwordBuffer.ToString(), Environment.OSVersion.Version.Major >= 6);
                                if (ERROR_LOGON_TYPE_NOT_GRANTED == errorCode)
                                {
                                    ApplicationMessageBox.ShowError(_hWndParent, "The user account specified must have the Log on as batch job right.");
                                    // Shows the prompt again without INCORRECT_PASSWORD, because
                                    // the password may have been right. The buffers still hold
                                    // what was entered, so the dialog is prefilled with it.
                                    continue;
                                }
                                else if (errorCode != ERROR_OK)
                                {
                                    // The flag is never cleared, so every later prompt in this
                                    // call also tells the user the previous credentials were
                                    // rejected.
                                    flags |= CREDUI_FLAGS.INCORRECT_PASSWORD;
                                    continue;   // ASK FOR VALID CREDENTIALS OR CANCEL
                                }
                            }
                            catch (Exception ex)
                            {
                                // A validation exception does not re-prompt. The error is logged
                                // and the entered credentials are still accepted below.
                                LOG.Error("Error validating password", ex.InnerException ?? ex);
                            }

                            //Convert output values from array to strings
                            User = userBuffer.ToString();
                            Password = passwordBuffer.ToString();

                            bRetVal = true;
                            break;
                        default:
                            LOG.ErrorFormat("Error gathering user credentials (error={0})", errorCode);
                            // Any code other than OK or Cancel ends the dialog with an exception
                            // instead of returning false.
                            throw new System.ComponentModel.Win32Exception(errorCode);
                    }

                    // Only this break leaves the loop. The continue statements inside the switch
                    // skip it and go back to the loop condition, which shows the prompt again.
                    break;
                } while (true);
                return bRetVal;
            }
        }
        #endregion
    }
}
