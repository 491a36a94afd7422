/*
 * Shows wait statistics as the change since a first reading. The initializer query, also named
 * WaitStats, fills _entries, and each later WaitStats result updates _entries from its first table
 * and rebinds the grid. A click in the Help column calls the row's Help.Clicked.
 */
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Melretro.SQLdoctor.StandardClient.GridEntries;
using Melretro.SQLdoctor.StandardClient.Properties;

namespace Melretro.SQLdoctor.StandardClient.Views
{
    /// <summary>
    /// The server's waits since the baseline: the setup query takes the baseline, each refresh shows the change.
    /// </summary>
    public class WaitStatsView : BaseSqlView
    {
        private readonly UltraGrid _grid = new UltraGrid { Dock = DockStyle.Fill };
        /// <summary>
        /// Null until the initializer's result arrives.
        /// </summary>
        private WaitStatsViewGridEntryCollection _entries;

        public WaitStatsView()
        {
            HeadingText = "Waits";
            HeadingImage = Resources.clock_32;
            ShowHeader(true);
            ShowHeadingTools(HeaderTools.Refresh | HeaderTools.Reload | HeaderTools.AsOfDate);
            _grid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            _grid.EndInit();
            _grid.MouseClick += (s, e) => OpenHelpLink(e.Location);
            Controls.Add(_grid);
            _grid.BringToFront();
        }

        protected override string GetEmbeddedInitializerQueryName()
        {
            return "WaitStats";
        }

        protected override string GetEmbeddedQueryName()
        {
            return "WaitStats";
        }

        protected override void OnInitializerCommandComplete(DataSet ds)
        {
            _entries = new WaitStatsViewGridEntryCollection(ds);
        }

        protected override void OnCommandComplete(DataSet ds)
        {
            SubHeadingText = GetInstanceName();
            // A result that arrives before the initializer's result only sets the subheading and
            // is otherwise dropped.
            if (_entries == null)
                return;
            _entries.UpdateStats(ds.Tables[0]);
            // Binding an empty collection first and then _entries again makes the grid rebind the
            // same list object after its stats were changed in place.
            _grid.DataSource = new WaitStatsViewGridEntryCollection(null);
            _grid.DataSource = _entries;
            RefreshSort(_grid);
        }

        /// <summary>A click in the Help column opens the wait type's page.</summary>
        private void OpenHelpLink(System.Drawing.Point point)
        {
            Infragistics.Win.UIElement element = _grid.DisplayLayout.UIElement.ElementFromPoint(point);
            var column = element == null ? null : element.GetContext() as UltraGridColumn;
            var cell = element == null ? null : element.SelectableItem as UltraGridCell;
            // A click on a header, on empty space or on any column other than Help does nothing;
            // both the column context and the cell must be found.
            if (column == null || cell == null || column.Key != "Help")
                return;
            var entry = cell.Row.ListObject as WaitStatsViewGridEntry;
            // Rows without a Help object ignore the click.
            if (entry != null && entry.Help != null)
                entry.Help.Clicked();
        }

        internal override string GetHelpTopic()
        {
            return HelpTopics.Waits;
        }
    }
}
