/*
 * Shows two checklist items for SQL Agent jobs, long-running and recently failed, under a
 * collapsible header. RefreshData starts a background worker that fetches both job lists from the
 * engine supplied by EngineProvider. On completion the counts are assigned, which rebuilds each
 * panel's text, links and status and then the header's warning count. The failed-jobs threshold is
 * resolved from the server's checklist settings or the defaults, written back to the server
 * settings, and changing it starts a new refresh. The worker thread and the UI thread share
 * HasValidData, DataException and both lists, and the completion handler reads them only after the
 * worker has finished.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.CommonGUI;
using Melretro.SQLdoctor.CommonGUI.Controls;
using Melretro.SQLdoctor.CommonGUI.Controls.Panels;
using Melretro.SQLdoctor.CommonGUI.Dialogs;
using Melretro.SQLdoctor.StandardClient.Dialogs;
using Melretro.SQLdoctor.StandardClient.Properties;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerView
{
    public partial class SQLJobsChecklist : UserControl
    {
        #region data members

        /// <summary>
        /// In server settings -1 means "use the default"; as the getter's result it means no
        /// threshold is known, so the panel shows "n/a" and an Unknown status.
        /// </summary>
        private const int InvalidThreshold = -1;
        private ServerConfiguration _server;
        private CheckListThresholds _defaultThresholds;
        private IProvideRealTimeEngine _engineProvider;
        /// <summary>
        /// Written on the worker thread and read on the UI thread. It is false while a refresh runs
        /// or after a failed fetch, which makes both panels report Unknown.
        /// </summary>
        bool HasValidData = false;
        /// <summary>
        /// Filled through the engine calls' out parameters. While it is non-null, the header shows
        /// the error state and clicking it shows the error instead of toggling the panels.
        /// </summary>
        Exception DataException = null;

        /// <summary>
        /// Replaces the designer's description as soon as UpdateLongJobsPanel runs in the
        /// constructor.
        /// </summary>
        private const string LongJobsText = "{0} jobs have been running longer than normal";
        private const int LongJobsCountDefault = 0;
        int _LongJobsCount = 0;
        List<string> LongJobsList = null;

        private const string FailedJobsText = "{0} jobs have failed in the past {1}";
        private const int FailedJobsCountDefault = 0;
        int _FailedJobsCount = 0;
        /// <summary>
        /// Null until a threshold is assigned; the FailedJobsThreshold getter maps null to
        /// InvalidThreshold.
        /// </summary>
        int? _FailedJobsThreshold = null;
        private const string FailedJobsThresholdDefaultStr = "n/a";
        List<string> FailedJobsList = null;
        #endregion

        #region properties

        public ServerConfiguration server
        {
            get { return _server; }
            set
            {
                if (value == null) return;
                _server = value;
                // The server value wins unless it is -1 and defaults exist; for example, server -1
                // with default 24 gives 24. Assigning FailedJobsThreshold also triggers
                // RefreshData.
                if (_server.CheckListThreshold != null)
                {
                    if (defaultThresholds != null)
                        FailedJobsThreshold = (_server.CheckListThreshold.FailedJobsThreshold == InvalidThreshold) ? defaultThresholds.FailedJobsThreshold : _server.CheckListThreshold.FailedJobsThreshold;
                    else
                        FailedJobsThreshold = _server.CheckListThreshold.FailedJobsThreshold;
                }
                // Azure servers start collapsed with both panels hidden.
                if (_server.IsAzureServer)
                {
                    serverViewHeader1.Expanded = false;
                    panelLongJobs.Visible = serverViewHeader1.Expanded;
                    panelFailedJobs.Visible = serverViewHeader1.Expanded;
                }
            }
        }

        public CheckListThresholds defaultThresholds
        {
            get { return _defaultThresholds; }
            set
            {
                if (value == null) return;
                _defaultThresholds = value;
                // Either setter may run first. The server setter uses the defaults when present,
                // and this one re-resolves against the server's value when a server is set.
                if (server != null && server.CheckListThreshold != null)
                    FailedJobsThreshold = (_server.CheckListThreshold.FailedJobsThreshold == InvalidThreshold) ? defaultThresholds.FailedJobsThreshold : _server.CheckListThreshold.FailedJobsThreshold;
                else
                    FailedJobsThreshold = _defaultThresholds.FailedJobsThreshold;
            }
        }

        public IProvideRealTimeEngine EngineProvider
        {
            get { return _engineProvider; }
            set { _engineProvider = value; }
        }

        public int LongJobsCount
        {
            get { return _LongJobsCount; }
            set
            {
                _LongJobsCount = value;
                UpdateLongJobsPanel();
            }
        }

        private void UpdateLongJobsPanel()
        {
            // With count 12, the text becomes "12 jobs have been running...", and the data link
            // covers the first two characters, which is the length of "12".
            panelLongJobs.Description = string.Format(LongJobsText, LongJobsCount);
            panelLongJobs.AddLink(0, LongJobsCount.ToString().Length, LinkType.Data);
            if (!HasValidData)
                panelLongJobs.UpdateItemStatus(CheckListItemStatus.Unknown);
            else if (LongJobsCount > 0)
                panelLongJobs.UpdateItemStatus(CheckListItemStatus.Warning);
            else
                panelLongJobs.UpdateItemStatus(CheckListItemStatus.Check);

            // Must run after UpdateItemStatus, because it reads each panel's CurrentStatus.
            UpdateWarningCount();
        }

        private void _panelLongJobs_DataLinkClicked()
        {
            using (GenericListDialog gdlg = new GenericListDialog())
            {
                gdlg.SetData("Long Running Jobs", "Job Name", LongJobsList);
                gdlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// Assigning rebuilds the failed-jobs panel even if the value is unchanged.
        /// </summary>
        public int FailedJobsCount
        {
            get { return _FailedJobsCount; }
            set
            {
                _FailedJobsCount = value;
                UpdateFailedJobPanel();
            }
        }

        int FailedJobsThreshold
        {
            get { return (_FailedJobsThreshold != null) ? _FailedJobsThreshold.Value : InvalidThreshold; }
            // Writes back into the server's settings, so a -1 that was resolved to a default is
            // stored as that default. The refresh then fetches failures for the new time window.
            set
            {
                _FailedJobsThreshold = value;
                if (server != null && server.CheckListThreshold != null)
                {
                    server.CheckListThreshold.FailedJobsThreshold = value;
                }
                UpdateFailedJobPanel();
                RefreshData();
            }
        }

       public string FailedJobsThresholdStr
        {
            get
            {
                // For example, 24 becomes "24 hours".
                if (FailedJobsThreshold == InvalidThreshold)
                    return FailedJobsThresholdDefaultStr;
                else
                    return string.Format("{0} hours", FailedJobsThreshold);
            }
        }

        private void UpdateFailedJobPanel()
        {
            panelFailedJobs.Description = string.Format(FailedJobsText, FailedJobsCount, FailedJobsThresholdStr);
            panelFailedJobs.AddLink(0, FailedJobsCount.ToString().Length, LinkType.Data);
            // The threshold is the last placeholder in FailedJobsText, so its link is placed at
            // the end. For "3 jobs have failed in the past 24 hours" (39 characters), the link
            // starts at 39 − 8 = 31.
            panelFailedJobs.AddLink(panelFailedJobs.Description.Length - FailedJobsThresholdStr.Length, FailedJobsThresholdStr.Length, LinkType.Threshold);

            // An unknown threshold or missing data outranks the count, so a stale count never
            // shows as Warning or Check.
            if (FailedJobsThreshold == InvalidThreshold || !HasValidData)
                panelFailedJobs.UpdateItemStatus(CheckListItemStatus.Unknown);
            else if (FailedJobsCount > 0)
                panelFailedJobs.UpdateItemStatus(CheckListItemStatus.Warning);
            else
                panelFailedJobs.UpdateItemStatus(CheckListItemStatus.Check);

            UpdateWarningCount();
        }

        private void panelFailedJobs_ThresholdLinkClicked()
        {
            using (EditChecklistThresholdDialog dlg = new EditChecklistThresholdDialog())
            {
                dlg.SetData(Resources.FailedJobsThresholdText, FailedJobsThreshold, 1, "hours");
                // Only OK changes the threshold; assigning it persists the value and starts a
                // refresh.
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    FailedJobsThreshold = dlg.Threshold;
                }
            }
        }

        private void panelFailedJobs_DataLinkClicked()
        {
            using (GenericListDialog gdlg = new GenericListDialog())
            {
                gdlg.SetData("Failed Jobs", "Job Name", FailedJobsList);
                gdlg.ShowDialog(this);
            }
        }
        #endregion

        #region constructor

        public SQLJobsChecklist()
        {
            InitializeComponent();
            // Renders the initial state: with no valid data both panels show Unknown, the
            // threshold shows "n/a" and the header shows "0 warnings".
            InitializeComponent2();
        }

        void InitializeComponent2()
        {
            UpdateLongJobsPanel();
            UpdateFailedJobPanel();
        }

        private void UpdateWarningCount()
        {
            // Counts only panels in Warning status, so the header shows at most 2. When an
            // exception is pending, the text is blanked because the header shows the error.
            if (DataException == null)
            {
                int warningCount = 0;
                if (panelLongJobs.CurrentStatus == CheckListItemStatus.Warning)
                    warningCount++;
                if (panelFailedJobs.CurrentStatus == CheckListItemStatus.Warning)
                    warningCount++;
                serverViewHeader1.HeaderDescriptionText = string.Format("{0} warnings", warningCount);
            }
            else
            {
                serverViewHeader1.HeaderDescriptionText = "";
            }
        }

        #endregion
        #region methods

        public void RefreshData()
        {
            if (EngineProvider != null)
            {
                // A call while the worker is busy starts nothing, so a threshold change made
                // during a fetch is used only by a later refresh.
                if (backgroundWorker1.IsBusy == false)
                {
                    HasValidData = false;
                    serverViewHeader1.Loading = true;
                    backgroundWorker1.RunWorkerAsync();
                }
            }
            // Applies the exception state left by the previous fetch; this fetch's result is
            // applied in RunWorkerCompleted.
            if (DataException == null)
                ClearChecklistException();
            else
                SetChecklistException(DataException);
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. The failed-jobs query runs only when the first call
            // reported no exception.
            LongJobsList = EngineProvider.GetRealTimeEngine().GetJobsChecklist(out DataException);
            if (DataException == null)
                FailedJobsList = EngineProvider.GetRealTimeEngine().GetRecentFailedJobs(FailedJobsThreshold, out DataException);
            // If either list is missing, both are discarded, so the completion handler never sets
            // the counts from a partial result.
            if (LongJobsList == null || FailedJobsList == null)
            {
                LongJobsList = null;
                FailedJobsList = null;
                HasValidData = false;
            }
            else
                HasValidData = true;
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // When the fetch failed the counts are not reassigned, so the panels keep their last
            // text and status.
            if (HasValidData)
            {
                LongJobsCount = LongJobsList.Count;
                FailedJobsCount = FailedJobsList.Count;
            }
            serverViewHeader1.Loading = false;

            if (DataException == null)
                ClearChecklistException();
            else
                SetChecklistException(DataException);
        }

        private void serverViewHeader1_HeaderClicked(object sender, EventArgs e)
        {
            // Mirrors the header's Expanded state onto both panels; while an error is pending, the
            // click shows it instead.
            if (DataException == null)
            {
                panelLongJobs.Visible = serverViewHeader1.Expanded;
                panelFailedJobs.Visible = serverViewHeader1.Expanded;
            }
            else
                ApplicationMessageBox.ShowError(this, "The following error occurred while collecting data.", DataException, false);
        }

        private void SetChecklistException(Exception ex)
        {
            serverViewHeader1.HeaderImage = Resources.warning_32;
            serverViewHeader1.HeaderText = "Exception collecting data (click for details)";
            serverViewHeader1.ForeColor = Color.Red;
            serverViewHeader1.HeaderDescriptionText = "";
            // Collapses the header and hides both panels, so only the error header stays visible.
            serverViewHeader1.Expanded = false;
            panelLongJobs.Visible = serverViewHeader1.Expanded;
            panelFailedJobs.Visible = serverViewHeader1.Expanded;
        }

        private void ClearChecklistException()
        {
            serverViewHeader1.HeaderImage = Resources.LongJob_32;
            serverViewHeader1.HeaderText = "SQL Agent Jobs";
            serverViewHeader1.ForeColor = Color.FromArgb(111, 125, 149);
            // Expands only for a known server that is neither Azure nor Amazon; with no server
            // assigned it stays collapsed.
            if (server != null && !server.IsAzureServer && !server.IsAmazonServer)
                serverViewHeader1.Expanded = true;
            else
                serverViewHeader1.Expanded = false;
            panelLongJobs.Visible = serverViewHeader1.Expanded;
            panelFailedJobs.Visible = serverViewHeader1.Expanded;
            // Restores the warning count that SetChecklistException blanked.
            UpdateWarningCount();
        }
        #endregion
    }
}
