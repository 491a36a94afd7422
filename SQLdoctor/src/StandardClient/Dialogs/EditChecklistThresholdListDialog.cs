/*
 * The list counterpart of the threshold dialog: it uses the same ArrangeDialog layout, with a
 * drop-down list in place of the number box, filled by SetData and read through Threshold.
 */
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
            EditChecklistThresholdDialog.ArrangeDialog(this, _text, _values);
        }

        public string Threshold
        {
            // Null when no item is selected, as after a selectedIndex of -1.
            get { return (string)_values.SelectedItem; }
        }

        public void SetData(string text, string[] values, int selectedIndex)
        {
            _text.Text = text;
            _values.Items.Clear();
            _values.Items.AddRange(values);
            // selectedIndex must be -1 or between 0 and values.Length - 1; ComboBox throws for any
            // other index.
            _values.SelectedIndex = selectedIndex;
        }
    }
}
