/*
 * Shows the server's databases in a sortable grid. GetEmbeddedQueryName names the query Databases,
 * and OnCommandComplete binds the first table of its result and puts the instance name in the
 * subheading.
 */
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Melretro.SQLdoctor.StandardClient.Properties;

namespace Melretro.SQLdoctor.StandardClient.Views
{
    /// <summary>
    /// The server's databases (query Databases).
    /// </summary>
    public class DatabasesGroupView : BaseSqlView
    {
        private readonly UltraGrid _grid = new UltraGrid { Dock = DockStyle.Fill };

        public DatabasesGroupView()
        {
            HeadingText = "Databases";
            ShowHeader(true);
            ShowHeadingTools(HeaderTools.Refresh | HeaderTools.AsOfDate);
            // SortMulti lets the user sort by more than one column by clicking headers.
            _grid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            _grid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            _grid.EndInit();
            Controls.Add(_grid);
            _grid.BringToFront();
        }

        protected override string GetEmbeddedQueryName()
        {
            return "Databases";
        }

        protected override void OnCommandComplete(DataSet ds)
        {
            SubHeadingText = GetInstanceName();
            // Only the first table of the result is shown.
            _grid.DataSource = ds.Tables[0];
        }
    }
}
