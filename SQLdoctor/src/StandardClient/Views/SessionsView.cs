/*
 * Shows the server's sessions from the embedded Sessions query in a sortable grid.
 * OnCommandComplete wraps the whole DataSet in a SessionsViewGridEntryCollection, binds it and
 * then sorts. The header offers Refresh, Reload and the as-of date.
 */
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Melretro.SQLdoctor.StandardClient.GridEntries;
using Melretro.SQLdoctor.StandardClient.Properties;

namespace Melretro.SQLdoctor.StandardClient.Views
{
    /// <summary>
    /// The server's sessions (query Sessions): Refresh runs the query again, Reload starts over.
    /// </summary>
    public class SessionsView : BaseSqlView
    {
        private readonly UltraGrid _grid = new UltraGrid { Dock = DockStyle.Fill };

        public SessionsView()
        {
            HeadingText = "Sessions";
            HeadingImage = Resources.sessions_32;
            ShowHeader(true);
            ShowHeadingTools(HeaderTools.Refresh | HeaderTools.Reload | HeaderTools.AsOfDate);
            _grid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            _grid.EndInit();
            Controls.Add(_grid);
            _grid.BringToFront();
        }

        protected override string GetEmbeddedQueryName()
        {
            return "Sessions";
        }

        protected override void OnCommandComplete(DataSet ds)
        {
            SubHeadingText = GetInstanceName();
            // Each result replaces every row with a new collection built from the whole DataSet.
            _grid.DataSource = new SessionsViewGridEntryCollection(ds);
            // RefreshSort runs after binding, so it works on the new rows.
            RefreshSort(_grid);
        }

        internal override string GetHelpTopic()
        {
            return HelpTopics.Sessions;
        }
    }
}
