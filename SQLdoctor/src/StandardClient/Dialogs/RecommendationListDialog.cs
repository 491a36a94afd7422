/*
 * A resizable window, titled with the recommendation's ID and the instance, that shows one
 * recommendation by filling a RecommendationList through ShowRecommendation.
 */
using System.Drawing;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient.Views;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>
    /// One recommendation on its own: its details and actions (RecommendationList.ShowRecommendation).
    /// </summary>
    public class RecommendationListDialog : Form
    {
        public RecommendationListDialog(AnalysisResults results, string instance, IRecommendation recommendation)
        {
            Text = recommendation.ID + " - " + instance;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(760, 480);
            var list = new RecommendationList { Dock = DockStyle.Fill };
            Controls.Add(list);
            // Runs in the constructor after the list is added, so the content is in place before
            // the form is first shown.
            list.ShowRecommendation(results, instance, recommendation);
        }
    }
}
