/*
 * Builds a plain-text account of one recommendation whenever Recommendation is set. It shows the
 * finding, the impact, optional problem and consideration sections, the recommendation, any links,
 * and then the script result taken from AnalysisResults. Because the text is built only in that
 * setter, AnalysisResults must be set before Recommendation. Clicking a link in the text opens it
 * through the shell.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Recommendations;

namespace Melretro.SQLdoctor.StandardClient.Controls
{
    /// <summary>
    /// The details of the selected recommendation: the finding, why it matters, what to do, and its scripts' state.
    /// </summary>
    public class RecommendationDetails : UserControl
    {
        private readonly RichTextBox _text = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BorderStyle = BorderStyle.None, BackColor = Color.White };
        private IRecommendation _recommendation;

        public RecommendationDetails()
        {
            Controls.Add(_text);
            _text.LinkClicked += (s, e) =>
            {
                try
                {
                    // Hands the link text to the shell. The process returned, if any, is disposed
                    // at once, and failures are logged rather than shown.
                    using (Process.Start(e.LinkText)) { }
                }
                catch (Exception ex)
                {
                    ExceptionLogger.Log("RecommendationDetails link Exception: ", ex);
                }
            };
        }

        public string Instance { get; set; }

        public AnalysisResults AnalysisResults { get; set; }

        public IRecommendation Recommendation
        {
            get { return _recommendation; }
            set
            {
                _recommendation = value;
                // Setting null clears the box.
                _text.Text = value == null ? string.Empty : Describe(value);
            }
        }

        private string Describe(IRecommendation r)
        {
            var text = new StringBuilder();
            text.AppendLine(r.FindingText).AppendLine();
            text.AppendLine(r.ImpactExplanationText).AppendLine();
            // Empty sections are left out entirely, heading included.
            if (!string.IsNullOrEmpty(r.ProblemExplanationText))
                text.AppendLine("Why is this a problem?").AppendLine(r.ProblemExplanationText).AppendLine();
            if (!string.IsNullOrEmpty(r.AdditionalConsiderations))
                text.AppendLine("When is this not a problem?").AppendLine(r.AdditionalConsiderations).AppendLine();
            text.AppendLine("Recommendation:").AppendLine(r.RecommendationText);
            if (r.Links != null && r.Links.Count > 0)
                text.AppendLine().AppendLine("Learn more about:").AppendLine(string.Join("\n", r.Links.Select(l => l.Title + " (" + l.Link + ")")));
            // If there are no results, or no status for this recommendation, the last section is
            // left out.
            RecommendationExecutionStatus status = AnalysisResults == null ? null : AnalysisResults.GetExecutionStatus(r);
            if (status != null)
            {
                // A failure takes precedence over the other states; otherwise OptimizationUndone
                // chooses between the undo time and the optimize time.
                text.AppendLine().AppendLine(status.OptimizationException != null
                                                 ? "The script failed: " + status.OptimizationException.Message
                                                 : status.OptimizationUndone ? "Undone on " + status.Time : "Optimized on " + status.Time);
            }
            return text.ToString();
        }
    }
}
