/*
 * Shows four server health figures (CPU usage, available memory, blocking processes and network
 * retransmits), each in a checklist row that compares the figure with an editable threshold and
 * marks it Check, Warning or Unknown. RefreshData starts a BackgroundWorker that fetches a
 * name-to-value dictionary from the real-time engine. The completion handler pushes those values
 * into the metric properties, whose setters rebuild each row's text, threshold link and status and
 * then recount warnings in the header. Thresholds come from the server configuration, with the
 * default set filling every entry the server holds as -1, and edits made through a row's link are
 * written back into the server configuration. A collection error switches the header to an error
 * state and hides the rows.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.CommonGUI.Dialogs;
using Melretro.SQLdoctor.StandardClient.Dialogs;
using Melretro.SQLdoctor.StandardClient.Properties;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerView
{
    public partial class PerformanceMetricsChecklist : UserControl
    {
        /// <summary>
        /// Server whose thresholds drive the checklist; it also decides whether the worker fetches
        /// data and whether the rows start expanded in ClearChecklistException.
        /// </summary>
        private ServerConfiguration _server = null;

        public ServerConfiguration server
        {
            get => _server;
            // Null is ignored, so an assigned server is never cleared. With defaults already set,
            // each -1 threshold is replaced by the default one, and because the threshold setters
            // write back into server.CheckListThreshold, that default is then stored in the server
            // configuration. Without defaults the server's values are copied as they are, so a -1
            // shows as "n/a". If CheckListThreshold is null, no threshold changes.
            set
            {
                if (value == null)
                    return;

                _server = value;
                if (_server.CheckListThreshold != null)
                {
                    if (defaultThresholds != null)
                    {
                        CPUUsageThreshold = _server.CheckListThreshold.CPUUsageThreshold == Invalid_Threshold ?
                                            defaultThresholds.CPUUsageThreshold :
                                            _server.CheckListThreshold.CPUUsageThreshold;
                        MemoryThreshold = _server.CheckListThreshold.MemoryThreshold == Invalid_Threshold ?
                                            defaultThresholds.MemoryThreshold :
                                            _server.CheckListThreshold.MemoryThreshold;
                        BlockingThreshold = _server.CheckListThreshold.BlockingThreshold == Invalid_Threshold ?
                                           defaultThresholds.BlockingThreshold :
                                            _server.CheckListThreshold.BlockingThreshold;
                        NetworkThreshold = _server.CheckListThreshold.NetworkThreshold == Invalid_Threshold ?
                                           defaultThresholds.NetworkThreshold :
                                            _server.CheckListThreshold.NetworkThreshold;
                    }
                    else
                    {
                        CPUUsageThreshold = _server.CheckListThreshold.CPUUsageThreshold;
                        MemoryThreshold = _server.CheckListThreshold.MemoryThreshold;
                        BlockingThreshold = _server.CheckListThreshold.BlockingThreshold;
                        NetworkThreshold = _server.CheckListThreshold.NetworkThreshold;
                    }
                }
            }
        }

        private CheckListThresholds _defaultThresholds = null;
        public CheckListThresholds defaultThresholds
        {
            get => _defaultThresholds;
            // Mirrors the server setter so the two can be assigned in either order. With a server
            // that holds thresholds, the defaults fill only its -1 entries; otherwise the four
            // defaults are applied directly. Null is ignored.
            set
            {
                if (value == null)
                    return;
                _defaultThresholds = value;
                if (server != null && server.CheckListThreshold != null)
                {
                    CPUUsageThreshold = _server.CheckListThreshold.CPUUsageThreshold == Invalid_Threshold ?
                                        defaultThresholds.CPUUsageThreshold :
                                        _server.CheckListThreshold.CPUUsageThreshold;
                    MemoryThreshold = _server.CheckListThreshold.MemoryThreshold == Invalid_Threshold ?
                                        defaultThresholds.MemoryThreshold :
                                        _server.CheckListThreshold.MemoryThreshold;
                    BlockingThreshold = _server.CheckListThreshold.BlockingThreshold == Invalid_Threshold ?
                                        defaultThresholds.BlockingThreshold :
                                        _server.CheckListThreshold.BlockingThreshold;
                    NetworkThreshold = _server.CheckListThreshold.NetworkThreshold == Invalid_Threshold ?
                                        defaultThresholds.NetworkThreshold :
                                        _server.CheckListThreshold.NetworkThreshold;
                }
                else
                {
                    CPUUsageThreshold = _defaultThresholds.CPUUsageThreshold;
                    MemoryThreshold = _defaultThresholds.MemoryThreshold;
                    BlockingThreshold = _defaultThresholds.BlockingThreshold;
                    NetworkThreshold = _defaultThresholds.NetworkThreshold;
                }
            }
        }

        private IProvideRealTimeEngine _engineProvider;
        /// <summary>
        /// RefreshData does nothing while this is null, so it must be set before refreshing.
        /// </summary>
        public IProvideRealTimeEngine EngineProvider
        {
            get => _engineProvider;
            set { _engineProvider = value; }
        }

        /// <summary>
        /// Written by backgroundWorker1_DoWork and read by the completion handler; null means the
        /// run produced no data.
        /// </summary>
        private Dictionary<string, int> values = null;
        /// <summary>
        /// Forces every row to Unknown until a completed run has delivered values; RefreshData
        /// clears it when a new fetch starts.
        /// </summary>
        private bool HasValidData = false;
        /// <summary>
        /// Error reported by the last engine call; while it is set, the header shows the error
        /// state and the warning count stays blank.
        /// </summary>
        private Exception DataException = null;

        #region CPU Usage

        /// <summary>
        /// Sentinel for "no threshold set"; a threshold equal to it is shown as "n/a" and keeps its
        /// row Unknown.
        /// </summary>
        private const int Invalid_Threshold = -1;
        /// <summary>
        /// The threshold placeholder comes last in this text, which lets UpdateCPUPanel place the
        /// clickable link at the end of the formatted string.
        /// </summary>
        private const string CPU_Usage_Text = "Current CPU usage: {0} %. Current threshold: {1}";
        private const int CPU_UsageDefault = 0;
        private const string CPU_Threshold_Default_Str = "n/a";

        private int _CPUUsage = CPU_UsageDefault;
        public int CPUUsage
        {
            get => _CPUUsage;
            // Each assignment rebuilds the CPU row's text, link and status, then recounts the
            // header warnings.
            set
            {
                _CPUUsage = value;
                UpdateCPUPanel();
            }
        }

        /// <summary>
        /// Starts at Invalid_Threshold, so a new control shows "n/a" until a server or a default
        /// set supplies a value.
        /// </summary>
        private int? _CPUUsageThreshold = Invalid_Threshold;
        private int CPUUsageThreshold
        {
            get
            {
                // A null backing value reads as Invalid_Threshold.
                if (_CPUUsageThreshold.HasValue)
                    return _CPUUsageThreshold.Value;
                else
                    return Invalid_Threshold;
            }
            set
            {
                // The value is also stored in the server's CheckListThreshold when one exists, so
                // a change here alters the server configuration object before the row is redrawn.
                _CPUUsageThreshold = value;
                if (server != null && server.CheckListThreshold != null)
                {
                    server.CheckListThreshold.CPUUsageThreshold = value;
                }
                UpdateCPUPanel();
            }
        }

        /// <summary>
        /// Text that becomes the clickable part of the row: a threshold of 80 gives "80%", and -1
        /// gives "n/a".
        /// </summary>
        public string CPUPanelThresholdStr
        {
            get
            {
                if (CPUUsageThreshold == Invalid_Threshold)
                    return CPU_Threshold_Default_Str;
                else
                    return string.Format("{0}%", CPUUsageThreshold);
            }
        }
        private void UpdateCPUPanel()
        {
            panelCPU.Description = string.Format(CPU_Usage_Text, CPUUsage, CPUPanelThresholdStr);
            // Example: usage 45 with threshold 80 formats "Current CPU usage: 45 %. Current
            // threshold: 80%"; the link starts at Length - 3 and spans exactly "80%".
            panelCPU.AddLink(panelCPU.Description.Length - CPUPanelThresholdStr.Length,
                CPUPanelThresholdStr.Length,
                LinkType.Threshold);
            // Unknown wins over any comparison. Warning needs usage strictly above the threshold,
            // so 81 against 80 warns while 80 against 80 is Check.
            if (CPUUsageThreshold == Invalid_Threshold || !HasValidData)
                panelCPU.UpdateItemStatus(CheckListItemStatus.Unknown);
            else if (CPUUsage > CPUUsageThreshold)
                panelCPU.UpdateItemStatus(CheckListItemStatus.Warning);
            else
                panelCPU.UpdateItemStatus(CheckListItemStatus.Check);
            // Every row update recounts all four rows, so the header always reflects the latest
            // status of each panel.
            UpdateWarningCount();
        }

        private void panelCPU_ThresholdLinkClicked()
        {
 
            // Only OK applies dlg.Threshold. The value goes through the property setter, so the
            // server configuration and the row are both updated; Cancel leaves everything
            // unchanged.
            using (EditChecklistThresholdDialog dlg = new EditChecklistThresholdDialog())
            {
                dlg.SetData(Resources.CPUThresholdText, CPUUsageThreshold, 0, 99, "%");
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    CPUUsageThreshold = dlg.Threshold;
            }
        }
        #endregion

        #region Memory

        private const string MemoryText = "Current memory available: {0} MB. Current threshold: {1}";
        private const int MemoryDefault = 0;
        private const string MemoryThresholdDefaultStr = "n/a";

        private int _Memory = MemoryDefault;
        public int Memory
        {
            // Available memory in MB as reported by the engine; setting it redraws the memory row.
            get => _Memory;
            set
            {
                _Memory = value;
                UpdateMemoryPanel();
            }
        }

        private int? _MemoryThreshold = Invalid_Threshold;
        private int MemoryThreshold
        {
            get
            {
                if (_MemoryThreshold.HasValue)
                    return _MemoryThreshold.Value;
                else
                    return Invalid_Threshold;
            }
            set
            {
                // Same write-back as the CPU threshold: the server configuration receives the
                // value before the memory row is redrawn.
                _MemoryThreshold = value;
                if (server != null && server.CheckListThreshold != null)
                {
                    server.CheckListThreshold.MemoryThreshold = value;
                }
                UpdateMemoryPanel();
            }
        }
        public string MemoryThresholdStr
        {
            get
            {
                // Example: a threshold of 1024 gives "1024 MB", and its length of 7 sets where the
                // link starts in the row text.
                if (MemoryThreshold == Invalid_Threshold)
                    return MemoryThresholdDefaultStr;
                else
                    return string.Format("{0} MB", MemoryThreshold);
            }
        }
        private void UpdateMemoryPanel()
        {
            panelMemory.Description = string.Format(MemoryText, Memory, MemoryThresholdStr);
            panelMemory.AddLink(panelMemory.Description.Length - MemoryThresholdStr.Length,
                MemoryThresholdStr.Length,
                LinkType.Threshold);
            // The comparison is inverted here because the figure is free memory: 512 available
            // against a threshold of 1024 warns, while 1024 against 1024 is Check.
            if (MemoryThreshold == Invalid_Threshold || !HasValidData)
                panelMemory.UpdateItemStatus(CheckListItemStatus.Unknown);
            else if (Memory < MemoryThreshold)
                panelMemory.UpdateItemStatus(CheckListItemStatus.Warning);
            else
                panelMemory.UpdateItemStatus(CheckListItemStatus.Check);
            UpdateWarningCount();
        }

        private void panelMemory_ThresholdLinkClicked()
        {
            // Same edit flow as the CPU row, opened with the memory text and the "MB" unit.
            using (EditChecklistThresholdDialog dlg = new EditChecklistThresholdDialog())
            {
                dlg.SetData(Resources.MemoryThresholdText, MemoryThreshold, 1, "MB");
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    MemoryThreshold = dlg.Threshold;
            }
        }

        #endregion

        #region Blocking

        private const string BlockingText = "Current blocking processes: {0}. Current threshold: {1}";
        private const int BlockingDefault = 0;
        private const string BlockingThresholdDefaultStr = "n/a";

        private int _Blocking = BlockingDefault;
        public int Blocking
        {
            get => _Blocking;
            set
            {
                // Number of blocking processes from the engine; setting it redraws the blocking
                // row.
                _Blocking = value;
                UpdateBlockingPanel();
            }
        }

        private int? _BlockingThreshold = Invalid_Threshold;
        private int BlockingThreshold
        {
            get
            {
                if (_BlockingThreshold.HasValue)
                    return _BlockingThreshold.Value;
                else
                    return Invalid_Threshold;
            }
            set
            {
                // Same write-back as the other thresholds, followed by a redraw of the blocking
                // row.
                _BlockingThreshold = value;
                if (server != null && server.CheckListThreshold != null)
                {
                    server.CheckListThreshold.BlockingThreshold = value;
                }
                UpdateBlockingPanel();
            }
        }
        public string BlockingThresholdStr
        {
            get
            {
                // Example: a threshold of 5 gives "5 processes", which becomes the link text.
                if (BlockingThreshold == Invalid_Threshold)
                    return BlockingThresholdDefaultStr;
                else
                    return string.Format("{0} processes", BlockingThreshold);
            }
        }

        private void UpdateBlockingPanel()
        {
            panelBlocking.Description = string.Format(BlockingText, Blocking, BlockingThresholdStr);
            panelBlocking.AddLink(panelBlocking.Description.Length - BlockingThresholdStr.Length,
                BlockingThresholdStr.Length,
                LinkType.Threshold);
            // Warning only when the count strictly exceeds the threshold: with a threshold of 0,
            // one blocking process warns and none is Check.
            if (BlockingThreshold == Invalid_Threshold || !HasValidData)
                panelBlocking.UpdateItemStatus(CheckListItemStatus.Unknown);
            else if (Blocking > BlockingThreshold)
                panelBlocking.UpdateItemStatus(CheckListItemStatus.Warning);
            else
                panelBlocking.UpdateItemStatus(CheckListItemStatus.Check);
            UpdateWarningCount();
        }

        private void panelBlocking_ThresholdLinkClicked()
        {
            // Same edit flow, opened with the blocking text and a "blocking processes" unit.
            using (EditChecklistThresholdDialog dlg = new EditChecklistThresholdDialog())
            {
                dlg.SetData(Resources.BlockingThresholdText, BlockingThreshold, "blocking processes");
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    BlockingThreshold = dlg.Threshold;
            }
        }
        #endregion

        #region Network

        private const string NetworkText = "Current network retransmits: {0} %. Current threshold: {1}";
        private const int NetworkDefault = 0;
        private const string NetworkThresholdDefaultStr = "n/a";

        private int _Network = NetworkDefault;
        public int Network
        {
            get => _Network;
            set
            {
                // Network retransmit percentage from the engine; setting it redraws the network
                // row.
                _Network = value;
                UpdateNetworkPanel();
            }
        }

        private int? _NetworkThreshold = Invalid_Threshold;
        private int NetworkThreshold
        {
            get
            {
                if (_NetworkThreshold.HasValue)
                    return _NetworkThreshold.Value;
                else
                    return Invalid_Threshold;
            }
            set
            {
                // Same write-back as the other thresholds, followed by a redraw of the network
                // row.
                _NetworkThreshold = value;
                if (server != null && server.CheckListThreshold != null)
                {
                    server.CheckListThreshold.NetworkThreshold = value;
                }
                UpdateNetworkPanel();
            }
        }
        public string NetworkThresholdStr
        {
            get
            {
                if (NetworkThreshold == Invalid_Threshold)
                    return NetworkThresholdDefaultStr;
                else
                    return string.Format("{0}%", NetworkThreshold);
            }
        }
        private void UpdateNetworkPanel()
        {
            panelNetwork.Description = string.Format(NetworkText, Network, NetworkThresholdStr);
            panelNetwork.AddLink(panelNetwork.Description.Length - NetworkThresholdStr.Length,
                NetworkThresholdStr.Length,
                LinkType.Threshold);
            // Warning only when the retransmit percentage strictly exceeds the threshold, e.g. 6
            // against 5.
            if (NetworkThreshold == Invalid_Threshold || !HasValidData)
                panelNetwork.UpdateItemStatus(CheckListItemStatus.Unknown);
            else if (Network > NetworkThreshold)
                panelNetwork.UpdateItemStatus(CheckListItemStatus.Warning);
            else
                panelNetwork.UpdateItemStatus(CheckListItemStatus.Check);
            UpdateWarningCount();
        }

        private void panelNetwork_ThresholdLinkClicked()
        {
            // Same edit flow as the CPU row, opened with the network text and the "%" unit.
            using (EditChecklistThresholdDialog dlg = new EditChecklistThresholdDialog())
            {
                dlg.SetData(Resources.NetworkThresholdText, NetworkThreshold, 0, 99, "%");
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    NetworkThreshold = dlg.Threshold;
            }
        }
        #endregion

        public PerformanceMetricsChecklist()
        {
            // InitializeComponent has to run first, because the update methods below use the
            // panels it creates.
            InitializeComponent();
            InitializeComponent2();
        }

        /// <summary>
        /// Replaces the raw format strings the designer put into each Description with formatted
        /// text, "n/a" thresholds and Unknown status.
        /// </summary>
        private void InitializeComponent2()
        {
            UpdateCPUPanel();
            UpdateMemoryPanel();
            UpdateBlockingPanel();
            UpdateNetworkPanel();
        }

        public void RefreshData()
        {
            // No new fetch starts while one is already running or while no engine provider is set.
            // Otherwise the data is marked invalid and the header shows loading until the worker
            // completes.
            if (EngineProvider != null && !backgroundWorker1.IsBusy)
            {
                HasValidData = false;
                serverViewHeader1.Loading = true;
                backgroundWorker1.RunWorkerAsync();
            }
            // The worker runs asynchronously, so this applies the error state of the last
            // completed run, not of the run just started.
            if (DataException == null)
                ClearChecklistException();
            else
                SetChecklistException(DataException);
        }

        #region Header

        private void UpdateWarningCount()
        {
            // An error state blanks the count instead. Example: CPU and memory both in Warning
            // produce "2 warnings".
            if (DataException == null)
            {
                int warningCount = 0;
                if (panelCPU.CurrentStatus == CheckListItemStatus.Warning)
                    warningCount++;
                if (panelMemory.CurrentStatus == CheckListItemStatus.Warning)
                    warningCount++;
                if (panelBlocking.CurrentStatus == CheckListItemStatus.Warning)
                    warningCount++;
                if (panelNetwork.CurrentStatus == CheckListItemStatus.Warning)
                    warningCount++;
                serverViewHeader1.HeaderDescriptionText = string.Format("{0} warnings", warningCount);
            }
            else
                serverViewHeader1.HeaderDescriptionText = "";
        }
        #endregion

        #region Header

        /// <summary>
        /// Runs on the worker thread and passes its results back only through the values and
        /// DataException fields.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Get the data needed...
            if (server!=null && !server.IsLinux)
            {
                    // The engine returns the figures and reports failure through the out
                    // parameter, which overwrites the previous run's error.
                    values = EngineProvider.GetRealTimeEngine().GetPerformanceCheckListData(out DataException);
            }
            else
            {
                // The overview is shared by every server: nothing of the server shown before is kept.
                values = null;
                DataException = null;
            }
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (values == null)
            {
                // Without data the figures go back to their defaults, shown with Unknown status.
                HasValidData = false;
                CPUUsage = CPU_UsageDefault;
                Memory = MemoryDefault;
                Blocking = BlockingDefault;
                Network = NetworkDefault;
            }
            else
            {
                // Set first for the same reason. The four keys below must all be present, since
                // the Dictionary indexer throws KeyNotFoundException for a missing key.
                HasValidData = true;
                CPUUsage = values["processor"];
                Memory = values["memory"];
                Blocking = values["blocking"];
                Network = values["network"];
            }
            // Ends the loading state started in RefreshData, then applies or clears the error
            // header for this run.
            serverViewHeader1.Loading = false;
            if (DataException == null)
                ClearChecklistException();
            else
                SetChecklistException(DataException);
        }

        private void serverViewHeader1_HeaderClicked(object sender, EventArgs e)
        {
            // Without an error, the four rows follow the header's Expanded value. With an error,
            // the click shows the error details instead and the rows stay hidden.
            if (DataException == null)
            {
                panelCPU.Visible = serverViewHeader1.Expanded;
                panelMemory.Visible = serverViewHeader1.Expanded;
                panelBlocking.Visible = serverViewHeader1.Expanded;
                panelNetwork.Visible = serverViewHeader1.Expanded;
            }
            else
                ApplicationMessageBox.ShowError(this, "The following error occurred while collecting data.", DataException, false);
        }

        /// <summary>
        /// Turns the header into a red warning with no description and collapses it, hiding all
        /// four rows.
        /// </summary>
        private void SetChecklistException(Exception ex)
        {
            serverViewHeader1.HeaderImage = Melretro.SQLdoctor.StandardClient.Properties.Resources.warning_32;
            serverViewHeader1.HeaderText = "Exception collecting data (click for details)";
            serverViewHeader1.ForeColor = System.Drawing.Color.Red;
            serverViewHeader1.HeaderDescriptionText = "";
            serverViewHeader1.Expanded = false;
            panelCPU.Visible = serverViewHeader1.Expanded;
            panelMemory.Visible = serverViewHeader1.Expanded;
            panelBlocking.Visible = serverViewHeader1.Expanded;
            panelNetwork.Visible = serverViewHeader1.Expanded;
        }

        /// <summary>
        /// Restores the normal header image, text and colour.
        /// </summary>
        private void ClearChecklistException()
        {
            serverViewHeader1.HeaderImage = Melretro.SQLdoctor.StandardClient.Properties.Resources.ProcessorPerformance_32;
            serverViewHeader1.HeaderText = "Performance Metrics";
            serverViewHeader1.ForeColor = System.Drawing.Color.FromArgb(111, 125, 149);
            // A null server or an Azure, Amazon or Linux server starts collapsed, and any other
            // starts expanded. This runs on each refresh and completion without an error, so the
            // expansion is reset each time.
            if (server==null || server.IsAzureServer || server.IsAmazonServer || server.IsLinux)
                serverViewHeader1.Expanded = false;
            else
                serverViewHeader1.Expanded = true;
            panelCPU.Visible = serverViewHeader1.Expanded;
            panelMemory.Visible = serverViewHeader1.Expanded;
            panelBlocking.Visible = serverViewHeader1.Expanded;
            panelNetwork.Visible = serverViewHeader1.Expanded;
            // Recount is needed because SetChecklistException and the header text reset left the
            // description blank.
            UpdateWarningCount();
        }

        #endregion
    }
}
