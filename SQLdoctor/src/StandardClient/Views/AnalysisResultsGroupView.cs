/*
 * Lists the saved analyses of one server instance in an UltraGrid, newest first. When the node is
 * a range node, only analyses whose start time falls in its range are listed. BaseNodeChanged
 * rebuilds _entries from AnalysisResults.GetExistingResults. AddAnalysisResult and
 * RemoveAnalysisResult then keep _entries in step with analyses saved or deleted later, and each
 * change rebinds the grid to a new collection built from _entries. A double-click passes the
 * selected row to MainForm.ShowAnalysisResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes;
using Melretro.SQLdoctor.StandardClient.GridEntries;
using Melretro.SQLdoctor.StandardClient.Properties;
using Wintellect.PowerCollections;

namespace Melretro.SQLdoctor.StandardClient.Views
{
    /// <summary>
    /// The analysis history of a server (All Analyses): one row per saved analysis, newest first. Double-clicking
    /// a row opens the analysis.
    /// </summary>
    public class AnalysisResultsGroupView : BaseView
    {
        private readonly UltraGrid _grid = new UltraGrid { Dock = DockStyle.Fill };
        /// <summary>
        /// The rows the grid shows; it is replaced on each node change and edited in place
        /// afterwards.
        /// </summary>
        private AnalysisResultsGridEntryCollection _entries = new AnalysisResultsGridEntryCollection();

        public AnalysisResultsGroupView()
        {
            HeadingText = "All Analyses";
            HeadingImage = Resources.Recommendations_32;
            ShowHeader(true);
            ShowHeadingTools(HeaderTools.None);
            _grid.DisplayLayout.Override.SelectTypeRow = SelectType.Single;
            _grid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortSingle;
            _grid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            _grid.EndInit();
            // A double-click anywhere on the grid opens the selected row, if there is one.
            _grid.MouseDoubleClick += (s, e) => OpenSelected();
            Controls.Add(_grid);
            _grid.BringToFront();
        }

        protected override void BaseNodeChanged()
        {
            string instance = GetInstanceName();
            // When the node is not a range node, range is null and no date filter applies.
            var range = _baseNode as AnalysisResultsGroupRangeNode;
            HeadingText = range == null ? "All Analyses" : range.Text;
            SubHeadingText = instance;
            List<Pair<string, AnalysisResultsHeader>> list;
            _entries = new AnalysisResultsGridEntryCollection();
            // An instance with no saved analyses leaves _entries empty, so the grid shows no rows.
            if (AnalysisResults.GetExistingResults().TryGetValue(instance, out list))
                _entries.AddRange(list.Where(p => range == null || range.IsWithinRange(p.Second.AnalysisStartTime))
                    .OrderByDescending(p => p.Second.AnalysisStartTime).Select(p => new AnalysisResultsGridEntry(p.First, p.Second)));
            _grid.DataSource = _entries;
        }

        internal override void AddAnalysisResult(string instance, string file, AnalysisResultsHeader header)
        {
            // The group node and its range node both hand on a new analysis; it is listed once, where its date fits.
            var range = _baseNode as AnalysisResultsGroupRangeNode;
            // Instance names and file names are compared ignoring case, so a file already listed
            // under another casing is not added again.
            if (!string.Equals(instance, GetInstanceName(), StringComparison.OrdinalIgnoreCase)
                || (range != null && !range.IsWithinRange(header.AnalysisStartTime))
                || _entries.Any(e => string.Equals(e.GetFileName(), file, StringComparison.OrdinalIgnoreCase)))
                return;
            // Inserting at index 0 puts the new row on top without sorting again, so newest-first
            // order holds only if this analysis is the newest.
            _entries.Insert(0, new AnalysisResultsGridEntry(file, header));
            _grid.DataSource = new AnalysisResultsGridEntryCollection(_entries);
        }

        internal override void RemoveAnalysisResult(string instance, string file)
        {
            // The instance argument is not checked: any row with this file name is removed, and a
            // file that is not listed still causes a rebind.
            _entries.RemoveAll(e => string.Equals(e.GetFileName(), file, StringComparison.OrdinalIgnoreCase));
            _grid.DataSource = new AnalysisResultsGridEntryCollection(_entries);
        }

        private void OpenSelected()
        {
            UltraGridRow row = _grid.Selected.Rows.FirstOrDefault();
            // With no selected row, or a row whose object is not an AnalysisResultsGridEntry,
            // nothing opens.
            var entry = row == null ? null : row.ListObject as AnalysisResultsGridEntry;
            if (entry != null)
                MainForm.ShowAnalysisResult(entry.Server, entry.GetFileName(), entry.GetHeader());
        }
    }
}
