/*
 * A fixed dialog for editing one whole-number threshold: explanatory text at the top, a number box
 * followed by a units label, and OK and Cancel. ArrangeDialog builds this layout and is shared
 * with the list-valued threshold dialog. The SetData overloads default the minimum to 0 and the
 * maximum to int.MaxValue, and the value is clamped into that range; the caller reads Threshold
 * after OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>
    /// Edits a checklist threshold: the text explains it, the value is kept within its range, in its units.
    /// </summary>
    public class EditChecklistThresholdDialog : Form
    {
        private readonly Label _text = new Label { Dock = DockStyle.Top, Height = 48, Padding = new Padding(6) };
        /// <summary>
        /// NumericUpDown's default Maximum is 100, so it is raised here; SetData later sets the
        /// real range.
        /// </summary>
        private readonly NumericUpDown _value = new NumericUpDown { Width = 100, Maximum = int.MaxValue };
        private readonly Label _units = new Label { AutoSize = true, Anchor = AnchorStyles.Left };

        public EditChecklistThresholdDialog()
        {
            ArrangeDialog(this, _text, _value, _units);
        }

        /// <summary>The threshold dialogs' layout: the text, the row of editors, OK and Cancel.</summary>
        internal static void ArrangeDialog(Form dialog, Label text, params Control[] editors)
        {
            dialog.Text = "Edit Threshold";
            dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
            dialog.StartPosition = FormStartPosition.CenterParent;
            dialog.ShowInTaskbar = false;
            dialog.MinimizeBox = dialog.MaximizeBox = false;
            dialog.ClientSize = new Size(340, 130);
            var row = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(6) };
            // The editors flow left to right in the order passed, such as the number box and then
            // its units.
            row.Controls.AddRange(editors);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // The row is added first, so it docks last and fills the space left after the buttons
            // take the bottom and the text takes the top.
            dialog.Controls.Add(row);
            dialog.Controls.Add(text);
            dialog.Controls.Add(buttons);
            dialog.AcceptButton = ok;
            dialog.CancelButton = cancel;
        }

        public int Threshold
        {
            // The cast cannot overflow, because Minimum and Maximum are only ever set from int
            // arguments.
            get { return (int)_value.Value; }
        }

        public void SetData(string text, int threshold, int minimum, string units)
        {
            SetData(text, threshold, minimum, int.MaxValue, units);
        }

        public void SetData(string text, int threshold, string units)
        {
            SetData(text, threshold, 0, int.MaxValue, units);
        }

        public void SetData(string text, int threshold, int minimum, int maximum, string units)
        {
            _text.Text = text;
            _units.Text = units;
            // Minimum is set before Maximum; if the new minimum is above the old maximum,
            // NumericUpDown raises the maximum to match, and the next line then sets the requested
            // maximum.
            _value.Minimum = minimum;
            _value.Maximum = maximum;
            // Clamping keeps Value inside the range, because NumericUpDown throws for a value
            // outside it; for example, threshold 150 with range 0 to 100 gives 100, and -5 gives
            // 0.
            _value.Value = Math.Max(minimum, Math.Min(maximum, threshold));
        }
    }
}
