using System;
using System.Windows.Forms;

namespace Melretro.SQLdoctor.CommonGUI.Dialogs
{
    /// <summary>
    /// A dialog that asks for Windows credentials: a message and caption, and the user and password entered.
    /// </summary>
    public interface ICredentialDialog
    {
        string Message { get; set; }
        string Caption { get; set; }
        string User { get; set; }
        string Password { get; set; }
        DialogResult ShowDialog(IWin32Window parent);
        bool ShowDialog(IntPtr parent);
    }
}
