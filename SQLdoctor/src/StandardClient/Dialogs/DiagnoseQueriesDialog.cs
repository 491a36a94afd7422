/*
 * A resizable window with a monospaced, unwrapped multi-line box for a T-SQL batch. Diagnose
 * closes it with OK and Cancel closes it with Cancel, and the caller reads the text through Batch
 * afterwards.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>
    /// Asks for the T-SQL batch that Diagnose Queries analyzes.
    /// </summary>
    public class DiagnoseQueriesDialog : Form
    {
        /// <summary>
        /// AcceptsReturn and AcceptsTab let Enter and Tab type into the script instead of moving
        /// focus or pressing a button.
        /// </summary>
        private readonly TextBox _batch = new TextBox
        {
            Dock = DockStyle.Fill, Multiline = true, AcceptsReturn = true, AcceptsTab = true, ScrollBars = ScrollBars.Both,
            WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9F),
        };

        public DiagnoseQueriesDialog(string instance)
        {
            Text = "Diagnose Queries - " + instance;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            ClientSize = new Size(640, 400);
            var prompt = new Label { Text = "Enter or paste the T-SQL to diagnose:", Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var analyze = new Button { Text = "Diagnose", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(analyze);
            Controls.Add(_batch);
            Controls.Add(prompt);
            // Added last, the buttons dock to the bottom first, the prompt then takes the top, and
            // the batch box fills what remains.
            Controls.Add(buttons);
            // No AcceptButton is set, so Enter always types a new line in the batch and never
            // submits the dialog.
            CancelButton = cancel;
        }

        public string Batch
        {
            get { return _batch.Text; }
        }
    }
}
