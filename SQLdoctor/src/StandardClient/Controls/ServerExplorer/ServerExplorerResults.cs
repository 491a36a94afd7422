/*
 * Fetches one category of real-time server data from an engine on a background worker and shows it
 * in a grid under a toolbar. Setting the engine provider or the category clears the grid and
 * raises a load-needed flag. LoadData starts the worker only while that flag is set, whereas
 * Refresh and Reset start it directly. The worker returns the engine's results or a caught
 * exception. Back on the UI thread, the completion handler then restarts the load if the settings
 * changed meanwhile, overlays an exception list, or merges the new rows into the bound list and
 * re-sorts. The flag, the one-shot sort flag and the grid's DataSource are the state these steps
 * share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.RealTime;
using Melretro.SQLdoctor.Common.RealTime.GridData;
using Melretro.SQLdoctor.CommonGUI.Dialogs;
using Melretro.SQLdoctor.StandardClient.Dialogs;
using Melretro.SQLdoctor.StandardClient.Properties;
using Melretro.SQLdoctor.StandardClient.Renderers.ColorTables;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MRG.Controls.UI;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer
{
    /// <summary>
    /// All methods except workerLoad_DoWork touch controls and must run on the UI thread. The grid,
    /// toolbar and worker come from InitializeComponent, which the constructor calls before
    /// touching any of them.
    /// </summary>
    public class ServerExplorerResults : UserControl
    {
        /// <summary>
        /// Starts false, so LoadData does nothing until EngineProvider or RealTimeServerData has
        /// been assigned at least once.
        /// </summary>
        private bool _loadNeeded;
        /// <summary>
        /// Reset to true only by a category change. The first successful merge afterwards runs
        /// SetDefaultSort once and clears it.
        /// </summary>
        private bool _setSortColumn = true;
        private IProvideRealTimeEngine _engineProvider;
        private RealTimeServerData _realTimeServerData;
        /// <summary>
        /// Stays null until the first error is shown.
        /// </summary>
        private ExceptionList _exceptionList;

        private IContainer components = null;
        private UltraGrid _resultsGrid;
        /// <summary>
        /// Only one load runs at a time, because RunDataLoad checks IsBusy before starting.
        /// </summary>
        private BackgroundWorker workerLoad;
        private ToolStrip toolStrip;
        private ToolStripButton tbRefresh;
        private ToolStripButton tbReload;
        private ToolStripButton tbNewWindow;
        private ToolStripLabel lblAsOf;
        private LoadingCircleToolStripMenuItem loading;
        private ToolStripLabel lblFrom;
        private ToolStripButton tbHelp;

        /// <summary>
        /// Maps each category to its reference page for the Help button. A category missing here
        /// gets no help link.
        /// </summary>
        private static readonly Dictionary<RealTimeServerData, string> HELP_LINKS = new Dictionary<RealTimeServerData, string>
        {
            // HealthProperties = 1
            {RealTimeServerData.HealthProperties, "http://msdn.microsoft.com/en-us/library/windows/desktop/aa394372(v=vs.85).aspx"},
            // ServiceProperties = 2
            {RealTimeServerData.ServiceProperties, "http://msdn.microsoft.com/en-us/library/windows/desktop/aa394340(v=vs.85).aspx"},
            // PerfProcClockInfo = 3
            {RealTimeServerData.PerfProcClockInfo, "http://msdn.microsoft.com/en-us/library/windows/desktop/aa394323(v=vs.85).aspx"},
            // PerfNetTCPv4 = 4
            {RealTimeServerData.PerfNetTCPv4, "http://msdn.microsoft.com/en-us/library/windows/desktop/aa394373(v=vs.85).aspx"},
            // PerfNetServer = 5
            {RealTimeServerData.PerfNetServer, "http://msdn.microsoft.com/en-us/library/windows/desktop/aa394317(v=vs.85).aspx"},
            // PerfNetWorkstation = 6
            {RealTimeServerData.PerfNetWorkstation, "http://msdn.microsoft.com/en-us/library/windows/desktop/aa394308(v=vs.85).aspx"},
            // PerfDiskPhysicalDisk = 7
            {RealTimeServerData.PerfDiskPhysicalDisk, "http://msdn.microsoft.com/en-us/library/windows/desktop/aa394307(v=vs.85).aspx"},
            // PerfOSMemory = 8
            {RealTimeServerData.PerfOSMemory, "http://msdn.microsoft.com/en-us/library/windows/desktop/aa394102(v=vs.85).aspx"},
            // PerfOSProcessInformation = 9
            {RealTimeServerData.PerfOSProcessInformation, "http://msdn.microsoft.com/en-us/library/windows/desktop/aa394080(v=vs.85).aspx"},
            // PerfOSSwapFile = 10
            {RealTimeServerData.PerfOSSwapFile, "http://msdn.microsoft.com/en-us/library/windows/desktop/aa394135(v=vs.85).aspx"},
            // PerfNetNetworkInterface =11
            {RealTimeServerData.PerfNetNetworkInterface, "http://msdn.microsoft.com/en-us/library/windows/desktop/aa394314(v=vs.85).aspx"},
            // PerfTcpSummary = 12
            {RealTimeServerData.PerfTcpSummary, "http://msdn.microsoft.com/en-us/library/windows/desktop/aa394347(v=vs.85).aspx"}
        };

        public ServerExplorerResults()
        {
            InitializeComponent();
            // Placeholder until the first data arrives. MergeResults resets it on each rebind.
            lblFrom.Text = string.Format("From {0}", DateTime.Now);
            // Replaces the Professional renderer set in InitializeComponent with one built on
            // WhiteOutColorTable.
            toolStrip.Renderer = new ToolStripProfessionalRenderer(new WhiteOutColorTable());
            toolStrip.ForeColor = Color.Black;
        }

        public bool ShowNewWindowButton
        {
            get
            {
                return tbNewWindow.Visible;
            }
            set
            {
                tbNewWindow.Visible = value;
            }
        }

        /// <summary>
        /// The control never displays Title itself. It is only handed to the dialog opened by New
        /// Window.
        /// </summary>
        public string Title { get; set; }

        public IProvideRealTimeEngine EngineProvider 
        { 
            get
            {
                return _engineProvider;
            }
            set
            {
                _engineProvider = value;
                // Assigning even the same provider again clears the grid and forces a fetch on the
                // next LoadData.
                EngineChanged();
            }
        }

        public RealTimeServerData RealTimeServerData 
        { 
            get
            {
                return _realTimeServerData;
            }
            set
            {
                _realTimeServerData = value;
                // As with the engine, assigning the same value again still clears the grid and
                // re-arms the default sort.
                RealTimeServerDataChanged();
            }
        }

        /// <summary>
        /// Clearing the source makes the next merge rebind instead of mixing rows from the old
        /// engine.
        /// </summary>
        private void EngineChanged()
        {
            _resultsGrid.DataSource = null;
            // Unlike a category change, _setSortColumn is not reset here, so SetDefaultSort does
            // not run again after the rebind.
            _loadNeeded = true;
        }

        /// <summary>
        /// Rows of another category must not be merged into the current ones, so the grid is
        /// emptied and the next LoadData fetches.
        /// </summary>
        private void RealTimeServerDataChanged()
        {
            _resultsGrid.DataSource = null;
            _loadNeeded = true;
            _setSortColumn = true;
        }

        /// <summary>This function is called to kick-off a new load.</summary>
        internal void LoadData()
        {
            // Repeated calls without a change to the engine or category do nothing. Refresh
            // bypasses this check.
            if (!_loadNeeded) return;
            // If the worker is busy, RunDataLoad returns before clearing _loadNeeded. The flag
            // then stays true and the completion handler starts the load.
            RunDataLoad();
        }

        /// <summary>
        /// Shared by LoadData, Refresh, Reset and the completion handler's reload. Whether the grid
        /// is rebound or merged depends only on whether DataSource is null when the result arrives.
        /// </summary>
        private void RunDataLoad()
        {
            // A second request while a load is running is ignored, not queued. The toolbar is
            // disabled below for the same span.
            if (workerLoad.IsBusy) { return; }

            if (_exceptionList != null)
            {
                // Hides the previous error overlay so the grid is visible again while the new load
                // runs.
                _exceptionList.Visible = false;
            }

            loading.Visible = true;
            loading.LoadingCircleControl.Active = true;
            // Cleared before the worker starts, so a change made while it runs sets the flag again
            // and the completion handler reloads.
            _loadNeeded = false;
            toolStrip.Enabled = false;
            // Stays until the completion handler writes the end time.
            lblAsOf.Text = "Loading...";

            // Takes a snapshot of both settings on the UI thread so the worker never reads this
            // control's properties.
            var request = new LoadRequest
            {
                EngineProvider       = _engineProvider,
                RealTimeServerData   = _realTimeServerData,
            };
            // RunWorkerAsync throws when the worker is already busy; the IsBusy check at the top
            // keeps that from happening.
            workerLoad.RunWorkerAsync(request);
        }

        /// <summary>
        /// Plain carrier for the snapshot taken in RunDataLoad; its fields are read only by
        /// workerLoad_DoWork.
        /// </summary>
        private class LoadRequest
        {
            public IProvideRealTimeEngine EngineProvider;
            public RealTimeServerData RealTimeServerData;
        }

        /// <summary>
        /// Row type built by ConvertSingleEntryToProps, one instance per readable property of the
        /// single item.
        /// </summary>
        private class NameValue
        {
            public string Name { get; set; }
            public object Value { get; set; }
        }

        /// <summary>
        /// Runs on a worker thread, so it reads only the LoadRequest and never this control's
        /// fields or properties.
        /// </summary>
        private void workerLoad_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var lr = e.Argument as LoadRequest;
                // Early returns leave Result null. The completion handler then re-enables the
                // toolbar and leaves the grid untouched.
                if (lr == null)                                 { return; }
                // The Idle category means there is nothing to fetch, so no engine is asked.
                if (lr.RealTimeServerData == RealTimeServerData.Idle) { return; }
                if (null == lr.EngineProvider)                  { return; }

                var engine = lr.EngineProvider.GetRealTimeEngine();
                // A provider that yields no engine ends the load without an error message.
                if (engine == null)                             { return; }
                
                // The completion handler uses this only when it is a RealTimeServerDataResults;
                // any other type is ignored there.
                e.Result = engine.GetServerData(lr.RealTimeServerData);
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log("ServerExplorerResults load Exception: ", ex);
                // Hands the exception back as the result, so e.Error stays null for failures
                // caught here. The completion handler checks Result first.
                e.Result = ex;
            }
        }

        /// <summary> Check for single entry collections and convert to properties.</summary>
        private object ConvertSingleEntryToProps(object p)
        {
            // Turns a sequence holding exactly one non-null item into name/value rows, one per
            // readable public property of that item; anything else comes back unchanged. For
            // example, a list holding one object with A=1 and B="x" becomes [{A,1},{B,"x"}], while
            // lists of zero or two items are returned as they are.
            if (null == p) { return p; }
            IEnumerable collection = p as IEnumerable;
            if (null == collection) { return p; }

            var count = 0;
            object single = null;
            // The whole sequence is enumerated just to count it, so a lazily built sequence is run
            // once here.
            foreach (var obj in collection)
            {
                single = obj;
                count++;
            }
            if (1 != count) { return p; }
            if (null == single) { return p; }

            var nvType = single.GetType();
            if (null == nvType) { return p; }

            var properties = nvType.GetProperties();
            if (null == properties) { return p; }

            var results = new List<NameValue>();
            foreach (PropertyInfo property in properties)
            {
                if (null == property) { continue; }
                if (false == property.CanRead) { continue; }

                // Each value is read once, now, so later changes to the item do not appear in the
                // rows.
                results.Add(new NameValue
                {
                    Name = property.Name,
                    Value = property.GetValue(single, null)
                });
            }

            return results;
        }

        /// <summary>
        /// Raised on the UI thread after DoWork. The order of checks picks exactly one outcome:
        /// drop and reload, show an error, ignore a null result, or merge.
        /// </summary>
        private void workerLoad_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // If the control was disposed while the worker ran, its controls must not be touched,
            // so the result is dropped.
            if (IsDisposed) { return; }

            // A category or engine change during the load set _loadNeeded again, so this result
            // belongs to the old settings. It is dropped and a fresh load starts, with the spinner
            // and the disabled toolbar carried over.
            if (_loadNeeded)
            {
                // IsBusy is already false by the time this event is raised, so the RunDataLoad
                // behind LoadData does start the new run.
                LoadData();
                return;
            }

            loading.Visible = false;
            loading.LoadingCircleControl.Active = false;
            toolStrip.Enabled = true;
            // Together with lblFrom, this shows the span the grid has covered since its last
            // rebind.
            lblAsOf.Text = string.Format("to {0}", DateTime.Now);

            var ex = e.Result as Exception;
            if(null == ex)
            {
                ex = e.Error; // check for WMI error
            }
            if(null != ex)
            {
                ShowExceptions(new List<Exception> {ex});
                return;
            }

            var r = e.Result as RealTimeServerDataResults;
            // A null Result from DoWork's early returns ends here, with the toolbar enabled and
            // the grid unchanged.
            if (r == null)
            {
                return;
            }

            // If the server reports any exceptions, the grid is left as it was and the exception
            // list is shown over it.
            if (r.Exceptions != null && r.Exceptions.Count() > 0)
            {
                ShowExceptions(r.Exceptions);
            }
            else
            {
                MergeResults(r.Data);
                // The default sort is applied only on the first successful load of a category.
                // Later refreshes keep whatever sort the user picked.
                if (_setSortColumn)
                {
                    _setSortColumn = false;
                    SetDefaultSort();
                }
                // After each merge, columns are resized to fit the rows currently on screen.
                _resultsGrid.DisplayLayout.PerformAutoResizeColumns(false, PerformAutoSizeType.VisibleRows);
                // Values changed in place do not re-sort the rows by themselves, so the sort is
                // re-run after every merge.
                RefreshSort();
            }
        }

        /// <summary>
        /// Sorts by setting the column's SortIndicator in the first band, the same state a header
        /// click changes.
        /// </summary>
        private void SetDefaultSort(string col, SortIndicator order)
        {
            try
            {
                // Columns[col] throws when the data has no such column. That case is logged and
                // the grid stays unsorted.
                _resultsGrid.DisplayLayout.Bands[0].Columns[col].SortIndicator = order;
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(string.Format("SetDefaultSort({0}) Exception: ", col), ex);
            }
        }

        private void SetDefaultSort()
        {
            // Only PerfProcClockInfo has a default sort, CPU descending. Every other category
            // stays unsorted until the user clicks a header.
            switch (_realTimeServerData)
            {
                case RealTimeServerData.PerfProcClockInfo:
                    SetDefaultSort("CPU", SortIndicator.Descending);
                    return;
            }
        }

        protected void RefreshSort()
        {
            // Failures are logged and swallowed, so a sort problem does not stop the completion
            // handler after the merge.
            try
            {
                _resultsGrid.DisplayLayout.Bands[0].SortedColumns.RefreshSort(true);
            }
            catch(Exception ex)
            {
                ExceptionLogger.Log("ServerExplorerResults.RefreshSort() Exception:", ex);
            }
        }

        /// <summary> Display exceptions</summary>
        /// <param name="list">list of exceptions</param>
        private void ShowExceptions(IEnumerable<Exception> list)
        {
            // Created on first use and docked over the grid. The next load start hides it again.
            if (_exceptionList == null)
            {
                _exceptionList = new ExceptionList
                {
                    Dock = DockStyle.Fill
                };
                Controls.Add(_exceptionList);
            }
            // Each call replaces the shown list rather than adding to it.
            _exceptionList.Exceptions = list;
            _exceptionList.Visible = true;
            // Bringing it to the front puts it on top of the grid, whose old rows stay bound
            // underneath.
            _exceptionList.BringToFront();
        }

        /// <summary>
        /// Updates the rows in place instead of rebinding. Existing row objects survive, and only
        /// matched values change. For example, current {A,B,C} and new {B',C',D} give {B,C,D}: A is
        /// removed, B and C take B' and C' values, and D is appended.
        /// </summary>
        private void MergeResults(object parm)
        {
            // A null source means a first load, a reset or a changed category. The list is bound
            // as it is, and the "From" time restarts.
            if (null == _resultsGrid.DataSource)
            {
                lblFrom.Text = string.Format("From {0}", DateTime.Now);
                _resultsGrid.DataSource = parm;
                return;
            }

            var current = _resultsGrid.DataSource as IList;
            var newList = parm as IList;
            // Anything that is not an IList cannot be merged and is rebound wholesale.
            if ((null == newList) || (null == current))
            {
                _resultsGrid.DataSource = parm;
                return;
            }

            // get the items only in current
            var removeThese = new List<object>();
            // Find scans newList once for each current item, so merging n current rows with m new
            // ones costs about n×m Equals calls.
            foreach (var o in current)
            {
                var newval = Find(newList, o);
                if (null == newval)
                {
                    // Removal waits until after the loop because the list cannot change while it
                    // is being enumerated.
                    removeThese.Add(o);
                    continue;
                }
                // Matched items are taken out of the incoming list, so what remains afterwards is
                // only the new entries. This changes the list that was passed in.
                newList.Remove(newval);

                var rtgd = o as RealTimeGridData;
                if (null != rtgd)
                {
                    // Only RealTimeGridData items take new values. Matched items of other types
                    // stay in place with their old values.
                    rtgd.Merge(newval as RealTimeGridData);
                }
            }

            // clean up what's no longer there
            foreach (var o in removeThese)
            {
                current.Remove(o);
            }

            // add in new entries
            foreach (var o in newList)
            {
                // New rows are appended at the end. The completion handler re-applies the sort
                // afterwards.
                current.Add(o);
            }

            // force a full refresh
            _resultsGrid.Refresh();
        }

        /// <summary>
        /// Matches by Equals, so row identity is whatever the item type's Equals compares. Each
        /// call scans the whole list.
        /// </summary>
        private object Find(IEnumerable items, object o)
        {
            if (null == items) { return null; }
            if (null == o) { return null; }

            foreach (var obj in items)
            {
                if(null == obj) { continue; }
                // Called on the list's item with the current item as argument, so for an item type
                // whose Equals is not symmetric the match can differ from the reverse comparison.
                if (obj.Equals(o)) { return obj; }
            }
            return null;
        }
        private void tbRefresh_Click(object sender, EventArgs e)
        {
            // Skips the _loadNeeded check and keeps the bound list, so the result is merged and
            // the From time stays.
            RunDataLoad();
        }

        private void tbReload_Click(object sender, EventArgs e)
        {
            // Dropping the source makes the load rebind from scratch and restart the "From" time.
            _resultsGrid.DataSource = null;
            RunDataLoad();
        }

        private void tbNewWindow_Click(object sender, EventArgs e)
        {
            // The dialog gets the same title, category and engine provider and runs modally over
            // this form.
            using (var d = new ServerExplorerResultsDialog())
            {
                d.Title = Title;
                d.RealTimeServerData = RealTimeServerData;
                d.EngineProvider = EngineProvider;
                d.ShowDialog(FindForm());
            }
        }

        private void tbHelp_Click(object sender, EventArgs e)
        {
            var link = string.Empty;
            // A category with no entry, such as Idle, leaves Help doing nothing.
            if(HELP_LINKS.TryGetValue(RealTimeServerData, out link))
            {
                // Passes the URL stored for the category in HELP_LINKS.
                ShowHelpLink(link);
            }
        }

        private void ShowHelpLink(string link)
        {
            try
            {
                // Set before starting the process and restored in the finally block, on success
                // and on failure alike.
                Cursor = Cursors.WaitCursor;
                // The using disposes the returned Process handle right away; the page opens in
                // whatever handles the link.
                using (Process.Start(link)){}
            }
            catch (Exception ex)
            {
                ExceptionLogger.Log(string.Format("ShowHelpLink({0}) Exception: ", link), ex);
                // A failure to open the page is logged and also shown to the user.
                ApplicationMessageBox.ShowError(this, ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid's look, read-only behaviour and multi-column header sorting. It also
        /// creates four keyed value lists that map stored values to display text and pictures, lays
        /// out the toolbar items, and wires the worker and button events. The constructor needs all
        /// of this before it sets lblFrom and the toolbar renderer.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueList valueList1 = new Infragistics.Win.ValueList(805615918);
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueList valueList2 = new Infragistics.Win.ValueList(276968329);
            Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ServerExplorerResults));
            Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueList valueList3 = new Infragistics.Win.ValueList(1560433853);
            Infragistics.Win.ValueListItem valueListItem9 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem10 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem11 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueList valueList4 = new Infragistics.Win.ValueList(1560566189);
            Infragistics.Win.ValueListItem valueListItem12 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem13 = new Infragistics.Win.ValueListItem();
            this._resultsGrid = new UltraGrid();
            this.workerLoad = new BackgroundWorker();
            this.toolStrip = new ToolStrip();
            this.tbRefresh = new ToolStripButton();
            this.tbNewWindow = new ToolStripButton();
            this.lblAsOf = new ToolStripLabel();
            this.loading = new LoadingCircleToolStripMenuItem();
            this.lblFrom = new ToolStripLabel();
            this.tbReload = new ToolStripButton();
            this.tbHelp = new ToolStripButton();
            ((ISupportInitialize)(this._resultsGrid)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _resultsGrid
            // 
            appearance1.BackColor = SystemColors.Window;
            appearance1.BorderColor = SystemColors.ControlDark;
            this._resultsGrid.DisplayLayout.Appearance = appearance1;
            this._resultsGrid.DisplayLayout.BorderStyle = UIElementBorderStyle.Solid;
            this._resultsGrid.DisplayLayout.CaptionVisible = DefaultableBoolean.False;
            appearance2.BackColor = SystemColors.ActiveBorder;
            appearance2.BackColor2 = SystemColors.ControlDark;
            appearance2.BackGradientStyle = GradientStyle.Vertical;
            appearance2.BorderColor = SystemColors.Window;
            this._resultsGrid.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = SystemColors.GrayText;
            this._resultsGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this._resultsGrid.DisplayLayout.GroupByBox.BorderStyle = UIElementBorderStyle.Solid;
            this._resultsGrid.DisplayLayout.GroupByBox.Hidden = true;
            appearance4.BackColor = SystemColors.ControlLightLight;
            appearance4.BackColor2 = SystemColors.Control;
            appearance4.BackGradientStyle = GradientStyle.Horizontal;
            appearance4.ForeColor = SystemColors.GrayText;
            this._resultsGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this._resultsGrid.DisplayLayout.MaxColScrollRegions = 1;
            this._resultsGrid.DisplayLayout.MaxRowScrollRegions = 1;
            this._resultsGrid.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            this._resultsGrid.DisplayLayout.Override.AllowColMoving = AllowColMoving.NotAllowed;
            this._resultsGrid.DisplayLayout.Override.AllowColSwapping = AllowColSwapping.NotAllowed;
            this._resultsGrid.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
            this._resultsGrid.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
            this._resultsGrid.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Solid;
            this._resultsGrid.DisplayLayout.Override.BorderStyleRow = UIElementBorderStyle.None;
            appearance5.BackColor = SystemColors.Window;
            this._resultsGrid.DisplayLayout.Override.CardAreaAppearance = appearance5;
            appearance6.BorderColor = Color.Silver;
            appearance6.TextTrimming = TextTrimming.EllipsisCharacter;
            this._resultsGrid.DisplayLayout.Override.CellAppearance = appearance6;
            this._resultsGrid.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            this._resultsGrid.DisplayLayout.Override.CellMultiLine = DefaultableBoolean.False;
            this._resultsGrid.DisplayLayout.Override.CellPadding = 0;
            this._resultsGrid.DisplayLayout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            this._resultsGrid.DisplayLayout.Override.ColumnHeaderTextOrientation = new TextOrientationInfo(0, TextFlowDirection.Horizontal);
            this._resultsGrid.DisplayLayout.Override.GroupByColumnsHidden = DefaultableBoolean.False;
            appearance7.BackColor = SystemColors.Control;
            appearance7.BackColor2 = SystemColors.ControlDark;
            appearance7.BackGradientAlignment = GradientAlignment.Element;
            appearance7.BackGradientStyle = GradientStyle.Horizontal;
            appearance7.BorderColor = SystemColors.Window;
            this._resultsGrid.DisplayLayout.Override.GroupByRowAppearance = appearance7;
            this._resultsGrid.DisplayLayout.Override.GroupByRowDescriptionMask = "[value] ([count] [count,items,item,items])";
            appearance8.TextHAlignAsString = "Left";
            this._resultsGrid.DisplayLayout.Override.HeaderAppearance = appearance8;
            this._resultsGrid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            this._resultsGrid.DisplayLayout.Override.HeaderStyle = HeaderStyle.Standard;
            appearance9.BackColor = SystemColors.Window;
            appearance9.BorderColor = Color.Silver;
            this._resultsGrid.DisplayLayout.Override.RowAppearance = appearance9;
            this._resultsGrid.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            this._resultsGrid.DisplayLayout.Override.SelectTypeCell = SelectType.None;
            this._resultsGrid.DisplayLayout.Override.SelectTypeCol = SelectType.None;
            this._resultsGrid.DisplayLayout.Override.SelectTypeRow = SelectType.Extended;
            this._resultsGrid.DisplayLayout.Override.SummaryDisplayArea = SummaryDisplayAreas.InGroupByRows;
            appearance10.BackColor = SystemColors.ControlLight;
            this._resultsGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance10;
            this._resultsGrid.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
            this._resultsGrid.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
            valueList1.Key = "ServerHealthValueList";
            appearance11.BackColor = Color.Red;
            appearance11.ForeColor = Color.White;
            valueListItem1.Appearance = appearance11;
            valueListItem1.DataValue = 4;
            valueListItem1.DisplayText = "Critical";
            appearance12.BackColor = Color.DarkOrange;
            appearance12.ForeColor = Color.White;
            valueListItem2.Appearance = appearance12;
            valueListItem2.DataValue = 3;
            valueListItem2.DisplayText = "Severe";
            appearance13.BackColor = Color.Blue;
            appearance13.ForeColor = Color.White;
            valueListItem3.Appearance = appearance13;
            valueListItem3.DataValue = 2;
            valueListItem3.DisplayText = "Fair";
            appearance14.BackColor = Color.Green;
            appearance14.ForeColor = Color.White;
            valueListItem4.Appearance = appearance14;
            valueListItem4.DataValue = 1;
            valueListItem4.DisplayText = "Good";
            appearance15.BackColor = Color.FromArgb(135, 27, 126);
            appearance15.ForeColor = Color.White;
            valueListItem5.Appearance = appearance15;
            valueListItem5.DataValue = 0;
            valueListItem5.DisplayText = "Undetermined";
            appearance16.BackColor = Color.White;
            appearance16.ForeColor = Color.Black;
            valueListItem6.Appearance = appearance16;
            valueListItem6.DataValue = 5;
            valueListItem6.DisplayText = "Not Applicable";
            valueList1.ValueListItems.AddRange(new ValueListItem[] {
                valueListItem1,
                valueListItem2,
                valueListItem3,
                valueListItem4,
                valueListItem5,
                valueListItem6});
            valueList2.DisplayStyle = ValueListDisplayStyle.Picture;
            valueList2.Key = "Checkboxes";
            appearance48.Image = resources.GetObject("appearance48.Image");
            appearance48.ImageHAlign = HAlign.Center;
            valueListItem7.Appearance = appearance48;
            valueListItem7.DataValue = false;
            valueListItem7.DisplayText = "False";
            appearance49.Image = resources.GetObject("appearance49.Image");
            appearance49.ImageHAlign = HAlign.Center;
            valueListItem8.Appearance = appearance49;
            valueListItem8.DataValue = true;
            valueListItem8.DisplayText = "True";
            valueList2.ValueListItems.AddRange(new ValueListItem[] {
                valueListItem7,
                valueListItem8});
            valueList3.DisplayStyle = ValueListDisplayStyle.DisplayTextAndPicture;
            valueList3.Key = "TaskTypeList";
            valueListItem9.DataValue = 0;
            valueListItem9.DisplayText = "Analysis";
            valueListItem10.DataValue = 1;
            valueListItem10.DisplayText = "Scheduled";
            valueListItem11.DataValue = 2;
            valueListItem11.DisplayText = "Benchmark";
            valueList3.ValueListItems.AddRange(new ValueListItem[] {
                valueListItem9,
                valueListItem10,
                valueListItem11});
            valueList4.DisplayStyle = ValueListDisplayStyle.DisplayTextAndPicture;
            valueList4.Key = "ScheduledList";
            valueListItem12.DataValue = false;
            valueListItem12.DisplayText = "User";
            valueListItem13.DataValue = true;
            valueListItem13.DisplayText = "Scheduler";
            valueList4.ValueListItems.AddRange(new ValueListItem[] {
                valueListItem12,
                valueListItem13});
            this._resultsGrid.DisplayLayout.ValueLists.AddRange(new ValueList[] {
                valueList1,
                valueList2,
                valueList3,
                valueList4});
            this._resultsGrid.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
            this._resultsGrid.Dock = DockStyle.Fill;
            this._resultsGrid.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this._resultsGrid.Location = new Point(0, 25);
            this._resultsGrid.Name = "_resultsGrid";
            this._resultsGrid.Size = new Size(623, 198);
            this._resultsGrid.TabIndex = 2;
            // 
            // workerLoad
            // 
            this.workerLoad.DoWork += new DoWorkEventHandler(this.workerLoad_DoWork);
            this.workerLoad.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.workerLoad_RunWorkerCompleted);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
                this.tbRefresh,
                this.tbNewWindow,
                this.lblAsOf,
                this.loading,
                this.lblFrom,
                this.tbReload,
                this.tbHelp});
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = ToolStripRenderMode.Professional;
            this.toolStrip.Size = new Size(623, 25);
            this.toolStrip.TabIndex = 42;
            this.toolStrip.Text = "toolStrip";
            // 
            // tbRefresh
            // 
            this.tbRefresh.Image = Resources.refresh_16;
            this.tbRefresh.ImageTransparentColor = Color.Magenta;
            this.tbRefresh.Name = "tbRefresh";
            this.tbRefresh.Size = new Size(66, 22);
            this.tbRefresh.Text = "Refresh";
            this.tbRefresh.Click += new EventHandler(this.tbRefresh_Click);
            // 
            // tbNewWindow
            // 
            this.tbNewWindow.Image = Resources.windows_16;
            this.tbNewWindow.ImageTransparentColor = Color.Magenta;
            this.tbNewWindow.Name = "tbNewWindow";
            this.tbNewWindow.Size = new Size(98, 22);
            this.tbNewWindow.Text = "New Window";
            this.tbNewWindow.Click += new EventHandler(this.tbNewWindow_Click);
            // 
            // lblAsOf
            // 
            this.lblAsOf.Alignment = ToolStripItemAlignment.Right;
            this.lblAsOf.Name = "lblAsOf";
            this.lblAsOf.Size = new Size(141, 22);
            this.lblAsOf.Text = "to Monday March 2, 2099";
            this.lblAsOf.TextAlign = ContentAlignment.MiddleRight;
            // 
            // loading
            // 
            this.loading.Alignment = ToolStripItemAlignment.Right;
            this.loading.BackColor = Color.Transparent;
            this.loading.LoadingCircleControl.AccessibleName = "loading";
            this.loading.LoadingCircleControl.Active = false;
            this.loading.LoadingCircleControl.BackColor = Color.Transparent;
            this.loading.LoadingCircleControl.Color = Color.DarkGray;
            this.loading.LoadingCircleControl.InnerCircleRadius = 5;
            this.loading.LoadingCircleControl.Location = new Point(440, 1);
            this.loading.LoadingCircleControl.Name = "loading";
            this.loading.LoadingCircleControl.NumberSpoke = 12;
            this.loading.LoadingCircleControl.OuterCircleRadius = 11;
            this.loading.LoadingCircleControl.RotationSpeed = 100;
            this.loading.LoadingCircleControl.Size = new Size(26, 22);
            this.loading.LoadingCircleControl.SpokeThickness = 2;
            this.loading.LoadingCircleControl.StylePreset = LoadingCircle.StylePresets.MacOSX;
            this.loading.LoadingCircleControl.TabIndex = 1;
            this.loading.LoadingCircleControl.Text = "loadingCircleToolStripMenuItem1";
            this.loading.Name = "loading";
            this.loading.Size = new Size(26, 22);
            this.loading.Text = "loadingCircleToolStripMenuItem1";
            // 
            // lblFrom
            // 
            this.lblFrom.Alignment = ToolStripItemAlignment.Right;
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new Size(158, 22);
            this.lblFrom.Text = "From Monday March 2, 2099";
            this.lblFrom.TextAlign = ContentAlignment.MiddleRight;
            // 
            // tbReload
            // 
            this.tbReload.Alignment = ToolStripItemAlignment.Right;
            this.tbReload.Image = Resources.redo_16;
            this.tbReload.ImageTransparentColor = Color.Magenta;
            this.tbReload.Name = "tbReload";
            this.tbReload.Size = new Size(55, 22);
            this.tbReload.Text = "Reset";
            this.tbReload.Click += new EventHandler(this.tbReload_Click);
            // 
            // tbHelp
            // 
            this.tbHelp.Image = Resources.Help16;
            this.tbHelp.ImageTransparentColor = Color.Magenta;
            this.tbHelp.Name = "tbHelp";
            this.tbHelp.Size = new Size(52, 22);
            this.tbHelp.Text = "Help";
            this.tbHelp.Click += new EventHandler(this.tbHelp_Click);
            // 
            // ServerExplorerResults
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BackColor = Color.White;
            this.Controls.Add(this._resultsGrid);
            this.Controls.Add(this.toolStrip);
            this.Name = "ServerExplorerResults";
            this.Size = new Size(623, 223);
            ((ISupportInitialize)(this._resultsGrid)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
