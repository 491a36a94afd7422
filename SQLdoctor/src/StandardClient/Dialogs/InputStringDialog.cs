/*
 * A small fixed dialog, titled with the application's product name, that asks for one line of
 * text. OK or Enter closes it with OK, Cancel or Escape closes it with Cancel, and TextInput
 * returns what was typed.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>
    /// Asks for one line of text (TextInput).
    /// </summary>
    public class InputStringDialog : Form
    {
        private readonly TextBox _text = new TextBox { Dock = DockStyle.Top };

        public InputStringDialog()
        {
            Text = Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 64);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // The text box, added last, docks first and takes the top; the button row docks to the
            // bottom below it.
            Controls.Add(buttons);
            Controls.Add(_text);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string TextInput
        {
            get { return _text.Text; }
        }
    }
}
