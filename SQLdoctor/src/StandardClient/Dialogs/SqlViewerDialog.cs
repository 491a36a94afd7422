/*
 * Shows the T-SQL scripts of the given recommendations that carry SQL, read-only and in a
 * monospaced font, for copying or reading.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>
    /// Shows the T-SQL of the recommendations that are about T-SQL: the problem as it was found.
    /// </summary>
    public class SqlViewerDialog : Form
    {
        private readonly TextBox _sql = new TextBox
        {
            Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false,
            Font = new Font(FontFamily.GenericMonospace, 9F), BackColor = Color.White,
        };

        public SqlViewerDialog()
        {
            Text = "Show Me the Problem";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(640, 400);
            var close = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.Add(_sql);
            Controls.Add(close);
            CancelButton = close;
        }

        public List<IRecommendation> Recommendations
        {
            set
            {
                // Only TSqlRecommendation entries with Sql set are kept. Each becomes a "-- " line
                // holding its finding text, followed by the script. Blocks are separated by a
                // blank line. With none kept, the box is empty, and each assignment replaces the
                // whole text.
                _sql.Text = string.Join("\r\n\r\n", value.OfType<TSqlRecommendation>().Where(r => r.Sql != null)
                                                          .Select(r => "-- " + r.FindingText + "\r\n" + r.Sql.Script));
            }
        }
    }
}
