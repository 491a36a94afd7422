/*
 * Shows one saved analysis in a RecommendationList that fills the view. The constructor sets up
 * the header and adds the list. BaseNodeChanged reads the analysis header, the filter and the
 * filter value, sets the headings, and hands these to the list together with the instance name and
 * file name. The help topic comes from the list.
 */
using System.Windows.Forms;
using Melretro.SQLdoctor.Common.Helpers;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient.Properties;

namespace Melretro.SQLdoctor.StandardClient.Views
{
    /// <summary>
    /// One analysis: the recommendation list of all its recommendations, or of those of the selected filter value.
    /// </summary>
    public class AnalysisResultView : BaseView
    {
        private readonly RecommendationList _list = new RecommendationList { Dock = DockStyle.Fill };

        public AnalysisResultView()
        {
            HeadingImage = Resources.Recommendations_32;
            ShowHeader(true);
            ShowHeadingTools(HeaderTools.None);
            Controls.Add(_list);
            _list.BringToFront();
        }

        protected override void BaseNodeChanged()
        {
            AnalysisResultsHeader header = GetAnalysisResultHeader();
            // Without a header the method returns early, so the headings and the list keep what
            // they showed before.
            if (header == null)
                return;
            FilterAnalysisResults filter = GetAnalysisResultFilter();
            string value = GetAnalysisResultFilterValue();
            // {0:g} formats the start time as the current culture's date with short time.
            HeadingText = string.Format("Analysis of {0:g}", header.AnalysisStartTime);
            SubHeadingText = value == null
                                 ? string.Format("{0}: {1} recommendations", header.InstanceName, header.RecommendationCount)
                                 : string.Format("{0}: {1}", ApplicationHelper.GetEnumDescription(filter), value);
            // With no filter value, None is passed instead of the node's filter, so the list is
            // not filtered by it.
            _list.ShowAnalysisResults(GetInstanceName(), GetAnalysisResultFilename(), value == null ? FilterAnalysisResults.None : filter, value, header);
        }

        internal override string GetHelpTopic()
        {
            return _list.GetHelpTopic();
        }
    }
}
