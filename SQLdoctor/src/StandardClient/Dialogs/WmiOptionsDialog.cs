/*
 * Edits how performance data is gathered for a connection: through WMI on a named computer,
 * optionally with its own account, or through OLE Automation. The constructor works on a clone of
 * the given SqlConnectionInfo, so the caller's object is not changed by the dialog.
 * GetConnectionInfo clones again and applies the controls, returning a new object on each call.
 * UpdateEnabled keeps boxes enabled only while their choice is in effect.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>
    /// How the real-time engine collects a server's performance data: through WMI on its host (optionally with
    /// another account), or through OLE Automation in SQL Server.
    /// </summary>
    public class WmiOptionsDialog : Form
    {
        private readonly SqlConnectionInfo _connectionInfo;
        private readonly RadioButton _useWmi = new RadioButton { Text = "Use WMI to collect performance data", AutoSize = true };
        private readonly RadioButton _useOle = new RadioButton { Text = "Use OLE Automation for collecting performance counters", AutoSize = true };
        private readonly TextBox _machine = new TextBox { Width = 200 };
        private readonly CheckBox _otherAccount = new CheckBox { Text = "Connect with another account", AutoSize = true };
        private readonly TextBox _user = new TextBox { Width = 200 };
        private readonly TextBox _password = new TextBox { Width = 200, UseSystemPasswordChar = true };

        public WmiOptionsDialog(SqlConnectionInfo connectionInfo)
        {
            // A null argument starts from a new SqlConnectionInfo.
            _connectionInfo = connectionInfo == null ? new SqlConnectionInfo() : connectionInfo.Clone();
            Text = "Advanced Connection Options";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // Without stored WMI details a new WmiConnectionInfo supplies the values for the
            // boxes.
            WmiConnectionInfo wmi = _connectionInfo.WmiConnectionInfo ?? new WmiConnectionInfo();
            _useWmi.Checked = _connectionInfo.UseRemoteWmi;
            _useOle.Checked = !_connectionInfo.UseRemoteWmi;
            _machine.Text = wmi.MachineName;
            // The other-account box starts ticked only when a WMI user name is stored.
            _otherAccount.Checked = !string.IsNullOrEmpty(wmi.UserName);
            _user.Text = wmi.UserName;
            _password.Text = wmi.Password;

            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
            layout.Controls.Add(_useWmi, 0, 0);
            layout.SetColumnSpan(_useWmi, 2);
            layout.Controls.Add(new Label { Text = "Computer name:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            layout.Controls.Add(_machine, 1, 1);
            layout.Controls.Add(_otherAccount, 0, 2);
            layout.SetColumnSpan(_otherAccount, 2);
            layout.Controls.Add(new Label { Text = "User name:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 3);
            layout.Controls.Add(_user, 1, 3);
            layout.Controls.Add(new Label { Text = "Password:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 4);
            layout.Controls.Add(_password, 1, 4);
            layout.Controls.Add(_useOle, 0, 5);
            layout.SetColumnSpan(_useOle, 2);
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            layout.Controls.Add(buttons, 0, 6);
            layout.SetColumnSpan(buttons, 2);
            Controls.Add(layout);
            AcceptButton = ok;
            CancelButton = cancel;

            // Both radio buttons sit in the same panel, so they toggle each other and _useWmi's
            // CheckedChanged fires for a switch in either direction; the call below sets the
            // initial state.
            _useWmi.CheckedChanged += (s, e) => UpdateEnabled();
            _otherAccount.CheckedChanged += (s, e) => UpdateEnabled();
            UpdateEnabled();
        }

        private void UpdateEnabled()
        {
            // The computer name and the account box apply only to WMI, and the user and password
            // apply only when another account is also chosen.
            _machine.Enabled = _otherAccount.Enabled = _useWmi.Checked;
            _user.Enabled = _password.Enabled = _useWmi.Checked && _otherAccount.Checked;
        }

        /// <summary>The connection with the chosen options.</summary>
        public SqlConnectionInfo GetConnectionInfo()
        {
            SqlConnectionInfo result = _connectionInfo.Clone();
            result.UseRemoteWmi = _useWmi.Checked;
            // Choosing OLE Automation drops the WMI details entirely. With WMI, the user and
            // password are kept only when another account is ticked, so text left in disabled
            // boxes is discarded, and the computer name loses surrounding spaces.
            result.WmiConnectionInfo = !_useWmi.Checked ? null : new WmiConnectionInfo
            {
                MachineName = _machine.Text.Trim(),
                UserName = _otherAccount.Checked ? _user.Text : null,
                Password = _otherAccount.Checked ? _password.Text : null,
            };
            return result;
        }
    }
}
