using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;
using Melretro.SQLdoctor.Common.Helpers;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient.Properties;

namespace Melretro.SQLdoctor.StandardClient.Views
{
    /// <summary>
    /// One analysis: its recommendations, or those of the selected filter value, by priority.
    /// </summary>
    public class AnalysisResultView : BaseView
    {
        /// <summary>A recommendation as a row of the list.</summary>
        public class Row
        {
            internal Row(IRecommendation r)
            {
                Priority = r.ComputedRankFactor;
                Finding = r.FindingText;
                Category = r.Category;
                Database = AnalysisResults.GetFilterValue(r, FilterAnalysisResults.Database);
            }

            public float Priority { get; private set; }
            public string Finding { get; private set; }
            public string Category { get; private set; }
            public string Database { get; private set; }
        }

        private readonly UltraGrid _grid = new UltraGrid { Dock = DockStyle.Fill };

        public AnalysisResultView()
        {
            HeadingImage = Resources.Recommendations_32;
            ShowHeader(true);
            ShowHeadingTools(HeaderTools.None);
            _grid.DisplayLayout.Override.SelectTypeRow = SelectType.Extended;
            _grid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            _grid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            _grid.EndInit();
            Controls.Add(_grid);
            _grid.BringToFront();
        }

        protected override void BaseNodeChanged()
        {
            AnalysisResults results = _baseNode == null ? null : _baseNode.GetAnalysisResults();
            AnalysisResultsHeader header = GetAnalysisResultHeader();
            if (results == null || header == null)
                return;
            FilterAnalysisResults filter = GetAnalysisResultFilter();
            string value = GetAnalysisResultFilterValue();
            HeadingText = string.Format("Analysis of {0:g}", header.AnalysisStartTime);
            SubHeadingText = value == null
                                 ? string.Format("{0}: {1} recommendations", header.InstanceName, header.RecommendationCount)
                                 : string.Format("{0}: {1}", ApplicationHelper.GetEnumDescription(filter), value);
            List<Row> rows = results.GetFilterRecommendations(value == null ? FilterAnalysisResults.None : filter, value).Select(r => new Row(r)).ToList();
            _grid.DataSource = rows;
            if (_grid.DisplayLayout.Bands.Count > 0)
                _grid.DisplayLayout.Bands[0].Columns["Priority"].SortIndicator = SortIndicator.Descending;
        }
    }
}
