using System.Drawing;
using System.Windows.Forms;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>
    /// Edits a checklist threshold that is one of a list of values, such as a priority.
    /// </summary>
    public class EditChecklistThresholdListDialog : Form
    {
        private readonly Label _text = new Label { Dock = DockStyle.Top, Height = 48, Padding = new Padding(6) };
        private readonly ComboBox _values = new ComboBox { Width = 150, DropDownStyle = ComboBoxStyle.DropDownList };

        public EditChecklistThresholdListDialog()
        {
            Text = "Edit Threshold";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(340, 130);
            var row = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(6) };
            row.Controls.Add(_values);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(row);
            Controls.Add(_text);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string Threshold
        {
            get { return (string)_values.SelectedItem; }
        }

        public void SetData(string text, string[] values, int selectedIndex)
        {
            _text.Text = text;
            _values.Items.Clear();
            _values.Items.AddRange(values);
            _values.SelectedIndex = selectedIndex;
        }
    }
}
