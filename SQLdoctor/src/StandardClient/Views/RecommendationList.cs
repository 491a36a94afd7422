/*
 * Shows the recommendations of an analysis results file in a grid above a details pane, with a
 * toolbar that acts on the selected rows. ShowAnalysisResults packs the file and filter into a
 * request and runs it on the background worker. worker_DoWork loads the file, stores it in
 * _results under _lockResults and builds the grid entries; worker_RunWorkerCompleted then either
 * starts a queued request or binds the entries through ShowResults. Selection changes set the
 * toolbar state and the details pane, and the toolbar handlers gather the selected recommendations
 * to copy, email, export, block, optimize or undo them. The class also paints priority bars as a
 * grid draw filter and is passed to the HideFocusRectangleDrawFilter installed on the grid.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient.Controls;


using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Melretro.SQLdoctor.StandardClient.Dialogs;
using Melretro.SQLdoctor.StandardClient.Renderers.ColorTables;
using Melretro.SQLdoctor.CommonGUI;
using Melretro.SQLdoctor.CommonGUI.Controls;
using Melretro.SQLdoctor.CommonGUI.DrawingFilters;
using Melretro.SQLdoctor.CommonGUI.Dialogs;
using Melretro.SQLdoctor.CommonGUI.Helpers.ExportHelper;
using Melretro.SQLdoctor.StandardClient.Native;
using Melretro.SQLdoctor.StandardClient.GridEntries;

using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Objects;
using System.Text;
using System.Drawing;

namespace Melretro.SQLdoctor.StandardClient.Views
{
    public partial class RecommendationList : UserControl, IUIElementDrawFilter
    {
        /// <summary>
        /// Created on the first ShowLoading call and added to this control's Controls; later calls
        /// only toggle it.
        /// </summary>
        private LoadingControl _loading;
        /// <summary>
        /// Guards _results, which worker_DoWork writes on the worker thread while UI handlers read
        /// it through GetAnalysisResults.
        /// </summary>
        private object _lockResults = new object();
        /// <summary>
        /// Holds at most one request queued while the worker is busy. A newer request overwrites an
        /// older one, so only the latest runs when the current load finishes.
        /// </summary>
        private AnalysisResultsRequest _pendingResults;
        /// <summary>
        /// The results last loaded or handed in. This is null after a failed load, because
        /// worker_DoWork stores the LoadFile result even when it is null.
        /// </summary>
        private AnalysisResults _results;
        private string _instance;
        /// <summary>
        /// When null, ShowResults keeps the message panel hidden. Otherwise its
        /// RecommendationCount, together with the bound row count, picks which message to show.
        /// </summary>
        private AnalysisResultsHeader _header;
        /// <summary>
        /// Shown when the header reports zero recommendations for the whole analysis, whatever the
        /// filter.
        /// </summary>
        private const string NoRecommendationText = "No recommendations were generated during this analysis. This can be due to category or threshold options selected when the analysis was configured.\r\n\nSelect more categories or different filters in the analysis configuration and re-run the analysis.";
        /// <summary>
        /// Shown when the header reports recommendations but the filter left the grid with no rows.
        /// </summary>
        private const string NoFilteredRecommendationText = "There are no recommendations to display for the current filter settings.";

        /// <summary>
        /// Reads the grid's Rows collection directly, so it reflects whatever data source
        /// ShowResults bound last.
        /// </summary>
        public int RowCount
        {
            get
            {
                return this._recommendationsGrid.Rows.Count;
            }
        }

        /// <summary>
        /// InitializeComponent must run first because it creates the grid and tool strip that the
        /// next two lines configure.
        /// </summary>
        public RecommendationList()
        {
            InitializeComponent();
            this._recommendationsGrid.DrawFilter = new HideFocusRectangleDrawFilter(this);
            tsActions.Renderer = new ToolStripProfessionalRenderer(new WhiteOutColorTable());
        }
        
        #region OpenRecommendation

        /// <summary>
        /// Shows a single recommendation synchronously, without the worker. It collapses the grid
        /// half of the split so only the details pane remains, and GetHelpTopic uses that collapsed
        /// state to pick the details help topic. _header is left as it was.
        /// </summary>
        internal void ShowRecommendation(AnalysisResults ar, string instance, IRecommendation r)
        {
            // Panel1 holds the grid and the message panel, and Panel2 holds recommendationDetails.
            this.splitView.Panel1Collapsed = true;
            this.splitView.IsSplitterFixed = true;

            lock (this._lockResults)
            {
                this._results = ar;
            }
            this._instance = instance;

            // A one-entry collection goes through the same ShowResults path as a loaded file, so
            // row 0 is selected and bound the same way.
            RecommendationListGridEntryCollection c = new RecommendationListGridEntryCollection();
            c.Add(new RecommendationListGridEntry(r, GetAnalysisResults()));
            ShowResults(c);
        }

        #endregion

        #region LoadFile

        /// <summary>
        /// With no filter and a null header, ShowResults never shows the message panel for this
        /// overload.
        /// </summary>
        public void ShowAnalysisResults(string instance, string filename)
        {
            ShowAnalysisResults(instance, filename, FilterAnalysisResults.NoFilter, null, null);
        }

        public void ShowAnalysisResults(string instance, string filename, FilterAnalysisResults filter, string filterValue, AnalysisResultsHeader header)
        {
            // At design time it returns before showing the loading control or starting the worker.
            if(DesignMode)
                return;

            this._header = header;
            this._instance = instance;

            // Disables the control and shows the spinner now. Only worker_RunWorkerCompleted turns
            // it off, and only after the last queued request finishes.
            ShowLoading(true);

            AnalysisResultsRequest r = new AnalysisResultsRequest()
                                           {
                                               File = filename,
                                               Filter = filter,
                                               FilterValue = filterValue
                                           };

            // RunWorkerAsync throws InvalidOperationException while the worker is busy, so the
            // request is parked instead. Example: three quick calls A, B, C run A, park B, then
            // replace B with C, so the control shows C and A's entries are dropped.
            if (this.worker.IsBusy)
            {
                this._pendingResults = r;
                return;
            }

            this.worker.RunWorkerAsync(r);
        }

        /// <summary>
        /// Carries the file and filter settings to worker_DoWork as the worker argument.
        /// </summary>
        class AnalysisResultsRequest
        {
            public string File;
            public FilterAnalysisResults Filter;
            public string FilterValue;
        }

        /// <summary>
        /// Runs on the worker thread and touches no controls, only _results under the lock and its
        /// own local collection.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            AnalysisResultsRequest r = e.Argument as AnalysisResultsRequest;

            RecommendationListGridEntryCollection results = new RecommendationListGridEntryCollection();
            // Result is set to an empty collection before any check, so every early return binds
            // an empty grid rather than leaving the old rows.
            e.Result = results;

            if (r == null)
                return;

            if(string.IsNullOrEmpty(r.File))
                return;

            AnalysisResults ar = AnalysisResults.LoadFile(r.File);
            // Written even when LoadFile returned null, so a failed load also clears the results
            // that a previous file left behind.
            lock (this._lockResults)
            {
                this._results = ar;
            }
            if (ar == null)
                return;

            // The results object applies the filter itself. A null list leaves the empty
            // collection in place.
            IList<IRecommendation> recommendations = ar.GetFilterRecommendations(r.Filter, r.FilterValue);
            if (recommendations == null)
                return;

            // Each entry keeps a reference to the same loaded results object.
            foreach (IRecommendation recommendation in recommendations)
                results.Add(new RecommendationListGridEntry(recommendation, ar));
        }
        
        /// <summary>
        /// The lock pairs with the writes in worker_DoWork and ShowRecommendation. It returns the
        /// reference itself, so each call reads whatever was stored most recently.
        /// </summary>
        private AnalysisResults GetAnalysisResults()
        {
            lock (this._lockResults)
            {
                return this._results;
            }
        }

        /// <summary>
        /// Raised on the UI thread after IsBusy has gone false, which is why RunWorkerAsync can be
        /// called again from here.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The control can be disposed while a load is running, and touching its controls
            // afterwards must be avoided.
            if (IsDisposed)
            {
                return;
            }

            // A queued request replaces the finished one: its result is discarded and the loading
            // state stays on until the queued run completes.
            if(this._pendingResults != null)
            {
                this.worker.RunWorkerAsync(this._pendingResults);
                // Cleared only after RunWorkerAsync has accepted the request, so the next
                // completion knows nothing is queued.
                this._pendingResults = null;
                return;
            }

            ShowLoading(false);
            ShowResults(e.Result);
        }

        /// <summary>
        /// Binds entries and then picks the message text. Example: header count 12 with 0 bound
        /// rows gives the filter message, while header count 0 gives the no-recommendations message
        /// even if rows were bound.
        /// </summary>
        private void ShowResults(object o)
        {
            // The details pane receives the results before the grid is rebound and row 0 is
            // selected.
            this.recommendationDetails.AnalysisResults = GetAnalysisResults();
            
            this._recommendationsGrid.DataSource = o;
            

            // Selects row 0 so the grid opens with a selected recommendation; an empty source
            // leaves no selection.
            if(this._recommendationsGrid.Rows.Count > 0)
                this._recommendationsGrid.Rows[0].Selected = true;

            if (this._header==null)
            {
                this.MessagePanel.Visible = false;
                return;
            }

            if (this._header.RecommendationCount == 0)
            {
                this.MessagePanel.Visible = true;
                this.label1.Text = NoRecommendationText;
                return;
            }

            if (this._recommendationsGrid.Rows.Count == 0)
            {
                this.MessagePanel.Visible = true;
                this.label1.Text = NoFilteredRecommendationText;
                return;
            }
            
            this.MessagePanel.Visible = false;
        }
        #region IUIElementDrawFilter Members

        /// <summary>
        /// The designer sets the Priority column to the Image style, so its cells hold image
        /// elements. At BeforeDrawImage this draws a PriorityBar over such a cell. Returning false
        /// leaves the grid's own drawing of that phase in place.
        /// </summary>
        public bool DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
        {
            //check to see if the Item being drawn is an image
            if (drawPhase == DrawPhase.BeforeDrawImage)
            {
                ImageUIElement imageElem = drawParams.Element as ImageUIElement;
                // Only images held by an embeddable image renderer are considered, which excludes
                // other image elements on the grid.
                if (imageElem != null && imageElem.Parent is EmbeddableImageRendererUIElement)
                {
                    // make sure it is a cell, not the column header
                    CellUIElement cell =
                        (CellUIElement) imageElem.GetAncestor(typeof (CellUIElement));
                    if (cell != null)
                        if (cell.Column.Key == "Priority")
                        {
                            // A null value draws nothing. The later cast needs the value to be a
                            // boxed float.
                            object o = cell.Cell.Value;

                            if (o != null)
                            {
                                Rectangle r = imageElem.RectInsideBorders;

                                // The bar is 4 px narrower than the cell, then trimmed down to a
                                // multiple of 5. Example: an 86 px cell gives 82, then 80, a left
                                // offset of 3, and on an 18 px cell a top of 6 with an 8 px bar
                                // height.
                                int width = r.Width - 4;
                                width = width - (width % 5);

                                int left = (r.Width - width)/2;
                                int top = (r.Height - 8)/2 + 1;

                                Rectangle b = new Rectangle(r.X + left, r.Y + top, width, 8);

                                PriorityBar.Draw(drawParams.Graphics, b, (float)o);
                            }
                        }
                }
            }

            return false;
        }

        /// <summary>
        /// Asks for BeforeDrawImage only on image elements, so DrawElement is not called for any
        /// other element.
        /// </summary>
        public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
        {
            if (drawParams.Element is ImageUIElement)
                return DrawPhase.BeforeDrawImage;
            return DrawPhase.None;
        }

        #endregion

        #endregion

        #region events

        /// <summary>
        /// Activation takes no action; the toolbar and details pane follow AfterSelectChange
        /// instead.
        /// </summary>
        void _recommendationsGrid_AfterRowActivate(object sender, EventArgs e)
        {

        }

        #endregion

        #region Loading

        /// <summary>
        /// Setting Enabled to !show disables the whole control, including the grid and toolbar,
        /// while loading.
        /// </summary>
        protected void ShowLoading(bool show)
        {
            if (this._loading == null)
            {
                // Anchor None lets the spinner keep its relative centre as the control resizes
                // after CenterControl places it.
                this._loading = new LoadingControl();
                this._loading.Anchor = AnchorStyles.None;
                Controls.Add(this._loading);
                CenterControl(this._loading);
            }
            this._loading.Visible = show;
            this._loading.Active = show;
            // Controls.Add puts the spinner behind the split view in the z-order, so it has to be
            // brought forward to be seen.
            if (show)
                this._loading.BringToFront();
            Enabled = !show;
        }

        /// <summary>
        /// Example: with a client area of 890x498, a 200x100 control lands at left 345, top 199.
        /// </summary>
        protected void CenterControl(Control c)
        {
            c.Left = (ClientSize.Width - c.Width) / 2;
            c.Top = (ClientSize.Height - c.Height) / 2;
        }

        #endregion

        #region selection

        /// <summary>
        /// Returns null when nothing is selected or the row's ListObject is not a grid entry.
        /// </summary>
        private RecommendationListGridEntry GetFirstSelectedRecommendation()
        {
            UltraGridRow row = this.GetFirstSelectedRow();
            if (row == null)
                return null;

            return row.ListObject as RecommendationListGridEntry;
        }

        /// <summary>
        /// Returns the first row of the selection collection, not a row found by position in the
        /// grid.
        /// </summary>
        private UltraGridRow GetFirstSelectedRow()
        {
            if(this._recommendationsGrid.Selected == null)
                return null;

            if(this._recommendationsGrid.Selected.Rows == null)
                return null;

            if(this._recommendationsGrid.Selected.Rows.Count <= 0)
                return null;

            return this._recommendationsGrid.Selected.Rows[0];
        }

        #region Selected Change

        /// <summary>
        /// A selection with no usable entry disables the toolbar and clears the details pane.
        /// </summary>
        private void _recommendationsGrid_AfterSelectChange(object sender, Infragistics.Win.UltraWinGrid.AfterSelectChangeEventArgs e)
        {
            RecommendationListGridEntry ge = GetFirstSelectedRecommendation();
            if (ge != null)
            {
                SetToolbarState(ge);
                this.recommendationDetails.Instance = this._instance;
                this.recommendationDetails.Recommendation = ge.GetRecommendation();
            }
            else
            {
                SetToolbarState(null);
                this.recommendationDetails.Recommendation = null;
            }
        }

        /// <summary>
        /// The enabled state of every button comes from the first selected entry, except that
        /// Optimize and Undo can scan the whole selection. DisableOptimizeScriptForLinux runs last
        /// so it can override them.
        /// </summary>
        private void SetToolbarState(RecommendationListGridEntry ge)
        {
            if (ge == null)
            {
                this.tsActions.Enabled = false;
                this.tbError.Visible = false;
                return;
            }
            SetToolbarFlag(ge);
            IRecommendation r = ge.GetRecommendation();
            if (r == null)
            {
                this.tsActions.Enabled       = false;
                this.tbError.Visible         = false;
                return;
            }

            // The Error button appears only when the first selected entry's State is Error,
            // matching what tbError_Click reports.
            this.tbError.Visible = ge.State == RecommendationExecutionStates.Error;

            if(!this.tsActions.Enabled)
                this.tsActions.Enabled       = true;

            this.tbShowProblem.Enabled = false;
            if(r is TSqlRecommendation)
            {
                TSqlRecommendation tsql = r as TSqlRecommendation;
                
                // Show Problem needs a TSqlRecommendation with a non-empty script on the first
                // selected row.
                this.tbShowProblem.Enabled = tsql.Sql != null && !string.IsNullOrEmpty(tsql.Sql.Script);
            }
            
            // When the first recommendation supports both scripts, both buttons are enabled
            // without scanning the rest.
            if (r.IsScriptGeneratorProvider && r.IsUndoScriptGeneratorProvider)
            {
                this.tbOptimize.Enabled = r.IsScriptGeneratorProvider;
                this.tbUndoScript.Enabled = r.IsUndoScriptGeneratorProvider;
            }
            else
            {
                bool optimize = false;
                bool undo = false;

                // Otherwise each button is enabled if any selected recommendation supports it.
                // Example: the first supports only optimize and the second only undo, so both
                // buttons are enabled and the loop stops early.
                List<IRecommendation> rs = this.GetSelectedRecommendations();
                if (rs != null)
                    foreach (var recommendation in rs)
                    {
                        if (!optimize)
                            optimize = recommendation.IsScriptGeneratorProvider;
                        
                        if (!undo)
                            undo = recommendation.IsUndoScriptGeneratorProvider;

                        if (optimize && undo)
                            break;
                    }
                
                this.tbOptimize.Enabled = optimize;
                this.tbUndoScript.Enabled = undo;
            }

            DisableOptimizeScriptForLinux(ge, "SDR-DL1");
        }

        /// <summary>
        /// For a server whose configuration is marked Linux, disables both script buttons when the
        /// first selected recommendation has the given ID. This is done only when an instance name
        /// is set.
        /// </summary>
        void DisableOptimizeScriptForLinux(RecommendationListGridEntry recommendationListGridEntry, string id)
        {
            if (this._instance != null)
            {
                ServerConfiguration s = CommonSettings.Default.FindServer(this._instance);

                if (s.IsLinux)
                {
                    if (recommendationListGridEntry.GetRecommendation().ID == id)
                    {
                        this.tbOptimize.Enabled = false;
                        this.tbUndoScript.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// The split button's icon mirrors the flag of the entry passed in.
        /// </summary>
        private void SetToolbarFlag(RecommendationListGridEntry ge)
        {
            if (ge.Flagged)
                this.tbToggleFlag.Image = Properties.Resources.FlagEnabled16;
            else
                this.tbToggleFlag.Image = Properties.Resources.FlagClear16;
        }

        #endregion

        #region Click
#region Mouse Click
        /// <summary>
        /// A single click on a Flagged cell toggles that row's flag directly, even when the row is
        /// not selected. Header clicks are left alone so sorting still works.
        /// </summary>
        private void _recommendationsGrid_MouseClick(object sender, MouseEventArgs e)
        {
            UIElement element= this._recommendationsGrid.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X,e.Y)) ;
            if (element == null)
                return;

            // Hits on cell text or non-image parts are mapped to their parent. After that, only
            // image and header elements go on to the context check.
            if (element is EditorWithTextDisplayTextUIElement)
            {
                element = element.Parent;
            }
            else if (!(element is ImageUIElement))
            {
                element = element.Parent;
                if (!(element is ImageUIElement) && !(element is Infragistics.Win.UltraWinGrid.HeaderUIElement))
                    return;
            }

            object context = element.GetContext();

            Infragistics.Win.UltraWinGrid.ColumnHeader header = context as Infragistics.Win.UltraWinGrid.ColumnHeader;
            if(header != null)
                return;

            UltraGridColumn column = context as UltraGridColumn;
            if(column != null)
            {
                string key = column.Key;
                if (!key.Equals("Flagged"))
                    return;

                // The hit element may belong to a cell or to a row directly, and both cases lead
                // to the row whose entry gets toggled.
                UltraGridRow row = (element.SelectableItem is UltraGridCell)
                                       ? (((UltraGridCell) element.SelectableItem).Row)
                                       : (element.SelectableItem as UltraGridRow);

                if(row != null)
                {
                    RecommendationListGridEntry ge = row.ListObject as RecommendationListGridEntry;
                    if(ge != null)
                    {
                        ge.ToggleFlag();
                        row.Refresh(RefreshRow.RefreshDisplay);
                    }
                }
            }
        }

        /// <summary>
        /// Repaints the selected rows so changed entry values, such as the state icon after
        /// optimizing, become visible.
        /// </summary>
        private void RefreshSelectedRows()
        {
            if (this._recommendationsGrid.Selected == null)
                return;

            if (this._recommendationsGrid.Selected.Rows == null)
                return;

            if (this._recommendationsGrid.Selected.Rows.Count <= 0)
                return;
            
            foreach (UltraGridRow row in this._recommendationsGrid.Selected.Rows)
            {
                if(row != null)
                    row.Refresh(RefreshRow.RefreshDisplay);
            }
        }
        #endregion

        #region Flags
        private void tbFlag_Click(object sender, EventArgs e)
        {
            SetSelectedFlag(true);
        }

        private void tbClearFlag_Click(object sender, EventArgs e)
        {
            SetSelectedFlag(false);
        }

        /// <summary>
        /// Flips only the entries whose flag differs, so repeating the call changes nothing. ge
        /// ends as the last row's cast result, so the toolbar icon follows the last selected row
        /// and is not updated when that row is not an entry.
        /// </summary>
        private void SetSelectedFlag(bool flag)
        {
            if (this._recommendationsGrid.Selected == null)
                return;

            if (this._recommendationsGrid.Selected.Rows == null)
                return;

            if (this._recommendationsGrid.Selected.Rows.Count <= 0)
                return;

            RecommendationListGridEntry ge = null;

            foreach (UltraGridRow row in this._recommendationsGrid.Selected.Rows)
            {
                ge = row.ListObject as RecommendationListGridEntry;
                if (ge != null)
                    if (ge.Flagged != flag)
                    {
                        ge.ToggleFlag();
                        row.Refresh(RefreshRow.RefreshDisplay);
                    }
            }

            if (ge != null)
            {
                SetToolbarFlag(ge);
            }
        }

        /// <summary>
        /// All selected rows take the opposite of the first selected row's flag. Example: first
        /// flagged and second not, so both end cleared.
        /// </summary>
        private void tbToggleFlag_ButtonClick(object sender, EventArgs e)
        {
            RecommendationListGridEntry ge = GetFirstSelectedRecommendation();
            if (ge == null)
                return;

            SetSelectedFlag(!ge.Flagged);
        }

        /// <summary>
        /// Never returns null; it returns an empty list when nothing is selected. Each entry's
        /// GetRecommendation result is added as returned, in selection order.
        /// </summary>
        private List<IRecommendation> GetSelectedRecommendations()
        {
            List<IRecommendation> list = new List<IRecommendation>();
            if (this._recommendationsGrid.Selected == null)
                return list;

            if (this._recommendationsGrid.Selected.Rows == null)
                return list;

            if (this._recommendationsGrid.Selected.Rows.Count <= 0)
                return list;
            RecommendationListGridEntry ge = null;

            foreach (UltraGridRow row in this._recommendationsGrid.Selected.Rows)
            {
                ge = row.ListObject as RecommendationListGridEntry;

                if (ge != null)
                {
                    list.Add(ge.GetRecommendation());
                }
            }

            return list;
        }

        /// <summary>
        /// The dialog receives the instance name and the current selection, and the using block
        /// disposes it after it closes.
        /// </summary>
        private void tbBlock_Click(object sender, EventArgs e)
        {
            using (BlockDialog dialog = new BlockDialog(this._instance, GetSelectedRecommendations()))
            {
                dialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Clipboard.SetText rejects an empty string, so an empty selection shows a message
        /// instead.
        /// </summary>
        private void tbCopy_Click(object sender, EventArgs e)
        {
            string s = GetSelectedRecommendationText();
            if (s.Length > 0)
            {
                Clipboard.SetText(s);
            }
            else
            {
                ApplicationMessageBox.ShowInfo(this.FindForm(), "No recommendations selected.");
            }
        }

        /// <summary>
        /// Sorts ascending by RankID before joining, so the text order does not depend on the order
        /// of the selection.
        /// </summary>
        private string GetSelectedRecommendationText()
        {
            List<IRecommendation> list = GetSelectedRecommendations();
            StringBuilder builder = new StringBuilder();
            if (list != null && list.Count > 0)
            {
                list.Sort(new RankComparer());
                foreach (var recommendation in list)
                {
                    BuildRecommendationString(recommendation, builder);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// The separator goes in only when the builder already holds text, so it appears between
        /// recommendations and never before the first.
        /// </summary>
        private void BuildRecommendationString(IRecommendation r, StringBuilder builder)
        {
            if (r == null)
                return;

            string resultsString = GetRecommendationString(r);
            if (builder.Length > 0)
            {
                builder.AppendLine(" ");
                builder.AppendLine("=============================");
                builder.AppendLine(" ");
            }
            builder.AppendLine(resultsString);
        }

        /// <summary>
        /// A recommendation with an empty ID gets a single DEBUG line in place of the header block;
        /// the explanation, recommendation, source object and link sections follow in both cases.
        /// </summary>
        public string GetRecommendationString(IRecommendation r)
        {
            StringBuilder builder = new StringBuilder();
            if (string.IsNullOrEmpty(r.ID))
            {
                builder.AppendLine(string.Format("DEBUG: {0}", r.RecommendationType));
            }
            else
            {
                builder.AppendLine(string.Format("Finding: {0}", r.FindingText));
                builder.AppendLine(string.Format("Recommendation ID: {0}", string.IsNullOrEmpty(r.ID) ? "DEBUG" : r.ID));
                // Example: an ImpactFactor of 3 prints HIGH, 2 prints MEDIUM, and 1 or less prints
                // LOW.
                builder.AppendLine(string.Format(
                                       "Impact: {0}",
                                       (r.ImpactFactor > 2) ? "HIGH" : (r.ImpactFactor > 1) ? "MEDIUM" : "LOW"));

                builder.AppendLine(string.Format("Category: {0}", string.IsNullOrEmpty(r.Category) ? "DEBUG" : r.Category.ToUpper()));
                builder.AppendLine(
                    string.Format("Rank: {0} ({1}:{2}:{3}:{4})", r.RankID, r.ComputedRankFactor, r.ImpactFactor, r.ConfidenceFactor,
                                  r.Relevance));
                if (r is IProvideDatabase)
                {
                    string s = ((IProvideDatabase)r).Database;
                    if (!string.IsNullOrEmpty(s))
                    {
                        builder.AppendLine(string.Format("Database: {0}", s));
                    }
                }
                if (r is IProvideApplicationName)
                {
                    string s = ((IProvideApplicationName)r).ApplicationName;
                    if (!string.IsNullOrEmpty(s))
                    {
                        builder.AppendLine(string.Format("Application: {0}", s));
                    }
                }
                if (r is IProvideUserName)
                {
                    string s = ((IProvideUserName)r).UserName;
                    if (!string.IsNullOrEmpty(s))
                    {
                        builder.AppendLine(string.Format("Login: {0}", s));
                    }
                }
                if (r is IProvideHostName)
                {
                    string s = ((IProvideHostName)r).HostName;
                    if (!string.IsNullOrEmpty(s))
                    {
                        builder.AppendLine(string.Format("Workstation: {0}", s));
                    }
                }
            }
            // The impact explanation is appended even when empty, while the next two sections are
            // skipped when their text is empty.
            builder.AppendLine().AppendLine(r.ImpactExplanationText);

            if (!string.IsNullOrEmpty(r.ProblemExplanationText))
            {
                builder
                    .AppendLine().AppendLine("Why is this a problem?")
                    .AppendLine(r.ProblemExplanationText)
                    ;
            }

            if (!string.IsNullOrEmpty(r.AdditionalConsiderations))
            {
                builder
                    .AppendLine().AppendLine("When is this not a problem?")
                    .AppendLine(r.AdditionalConsiderations)
                    ;
            }
            builder
                .AppendLine()
                .AppendLine("Recommendation:")
                .AppendLine(r.RecommendationText)
                ;
            if (r.SourceObjects != null)
            {
                // olen marks the length before the list. The first object writes the heading and
                // every later one a comma, so two objects read "Source Objects: a, b" followed by
                // a line break.
                int olen = builder.Length;
                foreach (DatabaseObjectName dbName in r.SourceObjects)
                {
                    if (builder.Length > olen)
                    {
                        builder.Append(", ");
                    }
                    else
                    {
                        builder.AppendLine(" ").Append("Source Objects: ");
                    }
                    builder.Append(dbName.ToString());
                }
                if (builder.Length > olen)
                {
                    builder.AppendLine("");
                }
            }
            {
                RecommendationLinks links = r.Links;
                AnalysisResults ar = GetAnalysisResults();
                string productVersion = null;
                string osVersion = null;
                // The product and Windows versions stay null when the results carry no snapshot
                // values, and Filtered receives those nulls.
                if (ar != null && ar.AnalysisValues != null && ar.AnalysisValues.SnapshotValues != null)
                {
                    productVersion = ar.AnalysisValues.SnapshotValues.ProductVersion;
                    osVersion = ar.AnalysisValues.SnapshotValues.WindowsVersion;
                }
                if (links != null)
                {
                    links = links.Filtered(r, productVersion, osVersion);
                }
                if (links != null && links.Count > 0)
                {
                    int olen = builder.Length;
                    foreach (var link in links)
                    {
                        if (!string.IsNullOrEmpty(link.Link))
                        {
                            // The heading is written just before the first link with a non-empty
                            // address, and links without an address are skipped.
                            if (builder.Length == olen)
                            {
                                builder.AppendLine(" ").AppendLine("Learn more about: ");
                            }
                            builder.AppendLine(string.Format("\t{0} ({1})", link.Title, link.Link));
                        }
                    }
                    if (builder.Length > olen)
                    {
                        builder.AppendLine("");
                    }
                }
            }

            return builder.ToString();
        }

        private static readonly BBS.TracerX.Logger Log = BBS.TracerX.Logger.GetLogger("RecommendationList");

        /// <summary>
        /// Opens a MAPI mail window with the selected text as the body. There is no empty-selection
        /// check here, so the body can be empty. Any exception is shown in a message box.
        /// </summary>
        private void tbEmail_Click(object sender, EventArgs e)
        {
            using (Log.InfoCall("tbEmail_Click"))
                try
                {
                    MAPI initMapi = new MAPI();
                    Log.Info("Sending email...");
                    initMapi.SendMailPopup(this.FindForm(), "Selected SQL Doctor Recommendations", GetSelectedRecommendationText());
                    Log.Info("Complete.");
                }
                catch (Exception ex)
                {
                    ApplicationMessageBox.ShowError(this.FindForm(), ex);
                }
        }

        #endregion
        #region Export
        private void tbExport_Click(object sender, EventArgs e)
        {
            ExportSelectedRecommendations();
        }
        /// <summary>
        /// Does nothing for an empty selection. It otherwise writes the rank-sorted recommendations
        /// to an .xls file named from the instance and the completion time.
        /// </summary>
        private void ExportSelectedRecommendations()
        {
            List<IRecommendation> rs = this.GetSelectedRecommendations();

            if (rs == null)
                return;

            if (rs.Count <= 0)
                return;

            rs.Sort(new RankComparer());
            // "Unknown" is used when no results are loaded, and invalid filename characters are
            // replaced with '_'. Example: "SQL01\INST" becomes "SQL01_INST".
            string instance = GetAnalysisResults() == null ? "Unknown" : GetAnalysisResults().InstanceName;

            Array.ForEach(System.IO.Path.GetInvalidFileNameChars(), c => { instance = instance.Replace(c, '_'); });

            // The time uses a 12-hour hhmmss format, and the current time stands in when there are
            // no results.
            string filename = string.Format("{0} {1}.xls", instance,
                                        GetAnalysisResults() == null
                                    ? DateTime.Now.ToString("MMM dd yyyy hhmmss")
                                    : GetAnalysisResults().CompleteTime.ToString("MMM dd yyyy hhmmss"));

            ExcelWriter.Export(this.FindForm(), filename, rs, GetAnalysisResults());
        }
        #endregion

        #region Optimize

        /// <summary>
        /// Keeps only the selected recommendations that generate an optimize script, asks for
        /// confirmation in the script dialog, and runs them only when the dialog returns OK.
        /// </summary>
        private void tbOptimize_Click(object sender, EventArgs e)
        {
            bool optimize = false;

            List<IRecommendation> l = GetSelectedRecommendations();

            if (l == null)
                return;

            if (l.Count <= 0)
                return;

            l.RemoveAll(r => !r.IsScriptGeneratorProvider);

            if (l.Count <= 0)
                return;

            using (OptimizeScriptDialog dialog = new OptimizeScriptDialog(GetAnalysisResults(), this._instance, l, true))
            {
                optimize = DialogResult.OK == dialog.ShowDialog(this);
            }
            if (optimize)
            {
                OptimizeOrUndo(l, true);
            }
        }

        /// <summary>
        /// The last argument is !optimize, so undo passes true. Selected rows are repainted
        /// afterwards whatever the dialog's result.
        /// </summary>
        private void OptimizeOrUndo(List<IRecommendation> l, bool optimize)
        {
            using (OptimizingDialog dialog = new OptimizingDialog(CommonSettings.Default.FindServer(this._instance), GetAnalysisResults(), l, !optimize))
            {
                dialog.ShowDialog(this);
            }
            RefreshSelectedRows();
        }

        /// <summary>
        /// Mirrors tbOptimize_Click, keeping only the recommendations that provide undo scripts.
        /// </summary>
        private void tbUndoScript_Click(object sender, EventArgs e)
        {
            bool undo = false;

            List<IRecommendation> l = GetSelectedRecommendations();

            if (l == null)
                return;

            if (l.Count <= 0)
                return;

            l.RemoveAll(r => !r.IsUndoScriptGeneratorProvider);

            if (l.Count <= 0)
                return;

            using (UndoScriptDialog dialog = new UndoScriptDialog(GetAnalysisResults(), this._instance,l, true))
            {
                undo = DialogResult.OK == dialog.ShowDialog(this);
            }
            if (undo)
            {
                OptimizeOrUndo(l, false);
            }
        }
        
        #endregion
        #region Show Detail
        /// <summary>
        /// Double clicks on the Flagged column are ignored because a single click there already
        /// toggles the flag. Any other hit opens the row under the pointer, not the first selected
        /// row.
        /// </summary>
        private void _recommendationsGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            UIElement element = this._recommendationsGrid.DisplayLayout.UIElement.ElementFromPoint(new Point(e.X, e.Y));
            if (element == null)
                return;

            UltraGridColumn c = element.GetContext() as UltraGridColumn;
            
            // The column key is compared without regard to case.
            if(c != null && c.Key !=null && String.Compare(c.Key.ToString(),"Flagged", true) == 0)
                return;

            ShowSelectedRecommendation((element.SelectableItem is UltraGridCell)
                                           ? (((UltraGridCell) element.SelectableItem).Row)
                                           : (element.SelectableItem as UltraGridRow));
        }

        /// <summary>
        /// Enter opens the first selected row, while a double click opens the row under the
        /// pointer.
        /// </summary>
        private void _recommendationsGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            if('\r' == e.KeyChar)
                ShowSelectedRecommendation(this.GetFirstSelectedRow());
        }

        /// <summary>
        /// A null row or an entry-less row opens nothing. The row is repainted after the modal
        /// dialog closes.
        /// </summary>
        private void ShowSelectedRecommendation(UltraGridRow selectedRow)
        {
            if (selectedRow == null)
                return;

            RecommendationListGridEntry ge = selectedRow.ListObject as RecommendationListGridEntry;
            if (ge != null)
            {
                using (RecommendationListDialog dialog = new RecommendationListDialog(GetAnalysisResults(), this._instance,
                                                                                      ge.GetRecommendation()))
                {
                    dialog.ShowDialog(this);
                }

                selectedRow.Refresh(RefreshRow.RefreshDisplay);
            }
        }
        #endregion
        #region Error
        /// <summary>
        /// Shows the stored optimization exception for the first selected recommendation, if the
        /// loaded results hold an execution status for it.
        /// </summary>
        private void tbError_Click(object sender, EventArgs e)
        {
            if (GetAnalysisResults() == null)
                return;

            RecommendationListGridEntry ge = GetFirstSelectedRecommendation();
            if (ge == null)
                return;

            RecommendationExecutionStatus es = GetAnalysisResults().GetExecutionStatus(ge.GetRecommendation());
            if(es != null)
                ApplicationMessageBox.ShowError(FindForm(), "Error occurred when optimizing the recommendation.", es.OptimizationException);
        }
        #endregion
        #region Show Problem

        /// <summary>
        /// Only TSqlRecommendation items go to the viewer; a selection with none of them opens
        /// nothing.
        /// </summary>
        private void tbShowProblem_Click(object sender, EventArgs e)
        {
            List<IRecommendation> l = GetSelectedRecommendations();

            if (l == null)
                return;

            if (l.Count <= 0)
                return;

            l.RemoveAll(r => !(r is TSqlRecommendation));

            if (l.Count <= 0)
                return;

            using (SqlViewerDialog dialog = new SqlViewerDialog())
            {
                dialog.Recommendations = l;
                dialog.ShowDialog(this);
            }
        }

        #endregion
        #endregion
        #endregion
        #region Help


        /// <summary>
        /// A collapsed Panel1 means ShowRecommendation put the control into single-recommendation
        /// mode.
        /// </summary>
        internal string GetHelpTopic()
        {
            if (!this.splitView.Panel1Collapsed)
                return HelpTopics.RecommendationsList;

            return HelpTopics.RecommendationDetails;
        }

        #endregion

        #region Sort Comparer

        /// <summary>
        /// Orders recommendations ascending by RankID. Both arguments must be non-null.
        /// </summary>
        class RankComparer : IComparer<IRecommendation>
        {
            #region IComparer<IRecommendation> Members

            public int Compare(IRecommendation x, IRecommendation y)
            {
                return x.RankID.CompareTo(y.RankID);
            }

            #endregion
        }

        #endregion
        #region Resize

        /// <summary>
        /// Keeps the message panel 20 px narrower than the grid and the label 10 px narrower than
        /// the panel, so long text wraps. The zero height leaves the label's height unlimited.
        /// Example: an 890 px grid gives an 870 px panel and an 860 px label.
        /// </summary>
        void _recommendationsGrid_Resize(object sender, EventArgs e)
        {
            this.MessagePanel.Width = this._recommendationsGrid.Width - 20;
            this.label1.MaximumSize = new Size(this.MessagePanel.Width - 10, 0);
            
        }

        #endregion
    }
}
