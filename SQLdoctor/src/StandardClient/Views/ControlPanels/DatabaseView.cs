/*
 * Shows the files of one database in a grid. GetEmbeddedQueryName names the query DatabaseFiles,
 * and OnCommandComplete takes the resulting DataSet, binds its first table and sets the headings
 * from the database and instance names.
 */
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace Melretro.SQLdoctor.StandardClient.Views.ControlPanels
{
    /// <summary>
    /// A database: its files (query DatabaseFiles, run in that database).
    /// </summary>
    public class DatabaseView : BaseSqlView
    {
        private readonly UltraGrid _grid = new UltraGrid { Dock = DockStyle.Fill };

        public DatabaseView()
        {
            ShowHeader(true);
            ShowHeadingTools(HeaderTools.Refresh | HeaderTools.AsOfDate);
            _grid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            _grid.EndInit();
            Controls.Add(_grid);
            _grid.BringToFront();
        }

        protected override string GetEmbeddedQueryName()
        {
            return "DatabaseFiles";
        }

        protected override void OnCommandComplete(DataSet ds)
        {
            HeadingText = GetDatabaseName();
            SubHeadingText = GetInstanceName();
            // Only the first table is shown, and a DataSet with no tables would throw here.
            _grid.DataSource = ds.Tables[0];
        }
    }
}
