/*
 * Shows the result of the QueryPlanStats query in a sortable grid and opens a statement's details
 * on double-click. GetEmbeddedQueryName names the query for the base view, whose result arrives in
 * OnCommandComplete as a DataSet; the grid is then rebound and RefreshSort is applied to it.
 */
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Melretro.SQLdoctor.StandardClient.Dialogs;
using Melretro.SQLdoctor.StandardClient.GridEntries;
using Melretro.SQLdoctor.StandardClient.Properties;

namespace Melretro.SQLdoctor.StandardClient.Views
{
    /// <summary>
    /// Query Plan Stats: the cached statements by cost (query QueryPlanStats); double-click shows one's details.
    /// </summary>
    public class ActiveQueriesView : BaseSqlView
    {
        private readonly UltraGrid _grid = new UltraGrid { Dock = DockStyle.Fill };

        public ActiveQueriesView()
        {
            HeadingText = "Query Plan Stats";
            HeadingImage = Resources.active_queries_32;
            ShowHeader(true);
            ShowHeadingTools(HeaderTools.Refresh | HeaderTools.AsOfDate);
            _grid.DisplayLayout.Override.SelectTypeRow = SelectType.Single;
            // Clicking headers can sort by more than one column at once.
            _grid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            _grid.EndInit();
            _grid.MouseDoubleClick += (s, e) => ShowDetails();
            Controls.Add(_grid);
            _grid.BringToFront();
        }

        protected override string GetEmbeddedQueryName()
        {
            return "QueryPlanStats";
        }

        protected override void OnCommandComplete(DataSet ds)
        {
            SubHeadingText = GetInstanceName();
            _grid.DataSource = new ActiveQueriesViewGridEntryCollection(ds);
            RefreshSort(_grid);
        }

        private void ShowDetails()
        {
            // The double-click acts on the selected row; with no selection, or a row that is not
            // an ActiveQueriesViewGridEntry, nothing opens.
            var entry = _grid.Selected.Rows.Count == 0 ? null : _grid.Selected.Rows[0].ListObject as ActiveQueriesViewGridEntry;
            if (entry == null)
                return;
            // The details dialog gets this view's connection and the chosen statement's SQL
            // handle, and is disposed once closed.
            using (var dialog = new QueryDetailsDialog(GetConnectionInfo(), entry.GetSqlHandle()))
                dialog.ShowDialog(this);
        }

        internal override string GetHelpTopic()
        {
            return HelpTopics.QueryPlanStats;
        }
    }
}
