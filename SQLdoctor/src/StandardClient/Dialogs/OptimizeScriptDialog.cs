/*
 * Shows a set of recommendations' scripts, read-only. OptimizeScriptDialog shows the optimize
 * scripts; UndoScriptDialog shows the undo scripts and differs only by passing undo as true to the
 * shared protected constructor. BuildScript joins the non-empty scripts of the recommendations
 * that are Recommendation instances. When running is allowed, a run button closes the dialog with
 * OK so the caller can run the script; otherwise only Close and Copy appear.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;
using Melretro.SQLdoctor.Common.Recommendations;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>
    /// Shows the optimize script of the recommendations; OK runs it. Copy puts it on the clipboard.
    /// </summary>
    public class OptimizeScriptDialog : Form
    {
        protected readonly TextBox Script = new TextBox
        {
            Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false,
            Font = new Font(FontFamily.GenericMonospace, 9F), BackColor = Color.White,
        };

        public OptimizeScriptDialog(AnalysisResults results, string instance, List<IRecommendation> recommendations, bool allowRun)
            : this(results, instance, recommendations, allowRun, false)
        {
        }

        protected OptimizeScriptDialog(AnalysisResults results, string instance, List<IRecommendation> recommendations, bool allowRun, bool undo)
        {
            Text = (undo ? "Undo Script - " : "Optimize Script - ") + instance;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            ClientSize = new Size(640, 400);
            Script.Text = BuildScript(recommendations, undo);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            // Without a run button the cancel button reads Close, but it still closes with Cancel.
            var cancel = new Button { Text = allowRun ? "Cancel" : "Close", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(cancel);
            if (allowRun)
            {
                // AutoSize lets the longer run labels fit, and as AcceptButton the run button is
                // pressed by Enter.
                var run = new Button { Text = undo ? "Run Undo" : "Optimize Now", DialogResult = DialogResult.OK, AutoSize = true };
                buttons.Controls.Add(run);
                AcceptButton = run;
            }
            var copy = new Button { Text = "Copy" };
            // Copies the whole script text, not only the selection.
            copy.Click += (s, e) => Clipboard.SetText(Script.Text);
            buttons.Controls.Add(copy);
            Controls.Add(Script);
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        /// <summary>The scripts one after another, each headed by its finding.</summary>
        public static string BuildScript(IEnumerable<IRecommendation> recommendations, bool undo)
        {
            var text = new StringBuilder();
            // OfType skips recommendations that are not Recommendation instances, and the next
            // check skips those whose script for the chosen mode is null or empty.
            foreach (Recommendation r in recommendations.OfType<Recommendation>())
            {
                string script = undo ? r.UndoScript : r.OptimizeScript;
                if (string.IsNullOrEmpty(script))
                    continue;
                // Each entry is a header line of the form "-- ID: finding", then the script, then
                // a blank line; with no scripts the result is an empty string.
                text.AppendLine("-- " + r.ID + ": " + r.FindingText).AppendLine(script).AppendLine();
            }
            return text.ToString();
        }
    }

    /// <summary>
    /// Shows the undo script of the recommendations; OK runs it.
    /// </summary>
    public class UndoScriptDialog : OptimizeScriptDialog
    {
        public UndoScriptDialog(AnalysisResults results, string instance, List<IRecommendation> recommendations, bool allowRun)
            : base(results, instance, recommendations, allowRun, true)
        {
        }
    }
}
