/*
 * Shows three disaster-recovery checks (full backups, log backups, suspect pages) for one server
 * beneath a collapsible header. RefreshData starts a BackgroundWorker that asks the real-time
 * engine for the raw checklist data. On completion, ApplyThreshold filters that data against the
 * current day thresholds into three database-name lists. Setting each count from those lists
 * redraws its panel, and each panel redraw recounts the header's warnings. Thresholds come from
 * the server's own checklist settings, with -1 replaced by the defaults; changing one through its
 * link re-filters the cached data without a new fetch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.CommonGUI.Dialogs;
using Melretro.SQLdoctor.StandardClient.Dialogs;
using Melretro.SQLdoctor.StandardClient.Properties;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerView
{
    public partial class DisasterRecoveryChecklist : UserControl
    {
        /// <summary>
        /// Marks a threshold as unset, both in the server's settings (meaning "use the default")
        /// and as the value the threshold getters return before any threshold is assigned.
        /// </summary>
        private const int InvalidThreshold = -1;

        private const string FullBackupText = "{0} databases have not had a full backup in {1}";
        private const int FullBackupCountDefault = 0;
        private const string FullBackupThresholdDefaultStr = "n/a";

        private const string LogBackupText = "{0} databases have not had a log backup in {1}";
        private const int LogBackupCountDefault = 0;
        private const string LogBackupThresholdDefaultStr = "n/a";

        private const string SuspectPagesText = "{0} databases contain suspect pages";
        private const int SuspectPagesCountDefault = 0;

        /// <summary>
        /// Database names behind each count, rebuilt by ApplyThreshold and shown when the matching
        /// number link is clicked.
        /// </summary>
        private List<string> FullBackupList = new List<string>();
        private List<string> LogBackupList = new List<string>();
        private List<string> SuspectPagesList = new List<string>();

        private ServerConfiguration _server;
        /// <summary>
        /// Assigning null is ignored. With defaults known, a per-server value of -1 falls back to
        /// the default; without defaults the raw server values are used as they are, so -1 leaves
        /// that check Unknown until defaultThresholds is set.
        /// </summary>
        public ServerConfiguration server
        {
            get { return _server; }
            set
            {
                if (value == null)
                    return;

                _server = value;
                if (_server.CheckListThreshold != null)
                {
                    if (defaultThresholds != null)
                    {
                        FullBackupThreshold = (_server.CheckListThreshold.FullBackupThreshold == DisasterRecoveryChecklist.InvalidThreshold)
                                                  ? defaultThresholds.FullBackupThreshold
                                                  : _server.CheckListThreshold.FullBackupThreshold;
                        
                        LogBackupThreshold = (_server.CheckListThreshold.LogBackupThreshold == DisasterRecoveryChecklist.InvalidThreshold)
                                                 ? defaultThresholds.LogBackupThreshold
                                                 : _server.CheckListThreshold.LogBackupThreshold;
                    }
                    else
                    {
                        FullBackupThreshold = _server.CheckListThreshold.FullBackupThreshold;
                        LogBackupThreshold = _server.CheckListThreshold.LogBackupThreshold;
                    }
                }
            }
        }

        private CheckListThresholds _defaultThresholds;
        /// <summary>
        /// Mirror of the server setter, so the two can be assigned in either order and the later
        /// one resolves the thresholds. With no server (or no server thresholds), the defaults are
        /// used directly.
        /// </summary>
        public CheckListThresholds defaultThresholds
        {
            get { return _defaultThresholds; }
            set
            {
                if (value == null)
                    return;

                _defaultThresholds = value;
                if (server != null && server.CheckListThreshold != null)
                {
                    FullBackupThreshold = (_server.CheckListThreshold.FullBackupThreshold == DisasterRecoveryChecklist.InvalidThreshold)
                                              ? defaultThresholds.FullBackupThreshold
                                              : _server.CheckListThreshold.FullBackupThreshold;

                    LogBackupThreshold = (_server.CheckListThreshold.LogBackupThreshold == DisasterRecoveryChecklist.InvalidThreshold)
                                             ? defaultThresholds.LogBackupThreshold
                                             : _server.CheckListThreshold.LogBackupThreshold;
                }
                else
                {
                    FullBackupThreshold = _defaultThresholds.FullBackupThreshold;
                    LogBackupThreshold = _defaultThresholds.LogBackupThreshold;
                }
            }
        }

        private IProvideRealTimeEngine _engineProvider;
        public IProvideRealTimeEngine EngineProvider
        {
            get { return _engineProvider; }
            set { _engineProvider = value; }
        }

        /// <summary>
        /// Written by DoWork on the worker thread and read on the UI thread after completion.
        /// HasValidData is true only when the engine returned data; DataException holds the error
        /// reported through the out parameter.
        /// </summary>
        private DisasterRecoveryCheckListData Data;
        private bool HasValidData;
        private Exception DataException;


        public DisasterRecoveryChecklist()
        {
            InitializeComponent();

            // With counts at 0, thresholds unset (-1 reads as "n/a") and HasValidData false, every
            // item starts out showing Unknown.
            this.InitializeComponent2();
        }

        private void InitializeComponent2()
        {
            UpdateFullBackupPanel();
            UpdateLogBackupPanel();
            UpdateSuspectPagesPanel();
        }

        /// <summary>
        /// Counts the items currently in Warning status, e.g. two stale-backup warnings and no
        /// suspect pages give "2 warnings". Whenever a data exception is held, the description is
        /// blanked instead.
        /// </summary>
        private void UpdateWarningCount()
        {
            if (DataException == null)
            {
                int warningCount = 0;

                if (panelFullBackupCheckList.CurrentStatus == CheckListItemStatus.Warning)
                    warningCount++;

                if (panelLogBackupCheckList.CurrentStatus == CheckListItemStatus.Warning)
                    warningCount++;

                if (panelSuspectPagesCheckList.CurrentStatus == CheckListItemStatus.Warning)
                    warningCount++;

                this.serverViewHeader1.HeaderDescriptionText = string.Format("{0} warnings", warningCount);
            }
            else
                this.serverViewHeader1.HeaderDescriptionText = "";
        }

        /// <summary>
        /// Each set redraws the full-backup panel, so ApplyThreshold updates the display just by
        /// assigning the new count.
        /// </summary>
        private int _FullBackupCount = FullBackupCountDefault;
        public int FullBackupCount
        {
            get { return _FullBackupCount; }
            set
            {
                _FullBackupCount = value;
                UpdateFullBackupPanel();
            }
        }

        /// <summary>
        /// Nullable so "never assigned" is told apart; the getter turns that into -1.
        /// </summary>
        private int? _FullBackupThreshold;
        private int FullBackupThreshold
        {
            get { return _FullBackupThreshold.HasValue ? _FullBackupThreshold.Value : DisasterRecoveryChecklist.InvalidThreshold; }
            set
            {
                // Also writes the value back into the server's checklist settings. When the value
                // came from the defaults, the server then holds the resolved number instead of -1.
                _FullBackupThreshold = value;
                if (server != null && server.CheckListThreshold != null)
                    server.CheckListThreshold.FullBackupThreshold = value;

                UpdateFullBackupPanel();
                // Re-filters the cached data so the lists and counts follow the new threshold at
                // once.
                ApplyThreshold();
            }
        }

        private string FullBackupThresholdStr
        {
            get
            {
                // A threshold of 0 or -1 is shown as "n/a"; any other value appears as, for
                // example, "7 days".
                if (FullBackupThreshold == 0)
                    return FullBackupThresholdDefaultStr;

                if (FullBackupThreshold == DisasterRecoveryChecklist.InvalidThreshold)
                    return FullBackupThresholdDefaultStr;

                return string.Format("{0} days", FullBackupThreshold);
            }
        }

        private void UpdateFullBackupPanel()
        {
            // The count leads the sentence and the threshold ends it, so the links can be placed
            // by length alone. For a count of 12 and "7 days", the data link covers the first 2
            // characters and the threshold link covers the last 6.
            panelFullBackupCheckList.Description = string.Format(FullBackupText, FullBackupCount, FullBackupThresholdStr);
            panelFullBackupCheckList.AddLink(0, FullBackupCount.ToString().Length, LinkType.Data);
            panelFullBackupCheckList.AddLink(panelFullBackupCheckList.Description.Length - FullBackupThresholdStr.Length, FullBackupThresholdStr.Length, LinkType.Threshold);

            // Unknown takes precedence: an unset threshold or missing data hides any warning, even
            // with a nonzero count.
            if ((FullBackupThreshold == DisasterRecoveryChecklist.InvalidThreshold) || !HasValidData)
                panelFullBackupCheckList.UpdateItemStatus(CheckListItemStatus.Unknown);
            else if (FullBackupCount > 0)
                panelFullBackupCheckList.UpdateItemStatus(CheckListItemStatus.Warning);
            else
                panelFullBackupCheckList.UpdateItemStatus(CheckListItemStatus.Check);

            UpdateWarningCount();
        }

        private void panelFullBackupCheckList_ThresholdLinkClicked()
        {
            using (EditChecklistThresholdDialog editChecklistThresholdDialog = new EditChecklistThresholdDialog())
            {
                editChecklistThresholdDialog.SetData(Resources.FullBackupThresholdText, FullBackupThreshold, 1, "days");
                // Only an OK result changes the threshold; the setter then saves it, redraws and
                // re-filters.
                if (editChecklistThresholdDialog.ShowDialog(this) == DialogResult.OK)
                {
                    FullBackupThreshold = editChecklistThresholdDialog.Threshold;
                }
            }
        }

        /// <summary>
        /// Lists the names gathered by the last ApplyThreshold; the list is empty until data has
        /// loaded.
        /// </summary>
        private void panelFullBackupCheckList_DataLinkClicked()
        {
            using (GenericListDialog listingDialog = new GenericListDialog())
            {
                listingDialog.SetData("Databases", "Database Name", FullBackupList);
                listingDialog.ShowDialog(this);
            }
        }

        private int _LogBackupCount = LogBackupCountDefault;
        public int LogBackupCount
        {
            get { return _LogBackupCount; }
            set
            {
                _LogBackupCount = value;
                UpdateLogBackupPanel();
            }
        }

        private int? _LogBackupThreshold;
        private int LogBackupThreshold
        {
            get { return _LogBackupThreshold.HasValue ? _LogBackupThreshold.Value : DisasterRecoveryChecklist.InvalidThreshold; }
            set
            {
                // Same write-back into the server's settings as for the full-backup threshold.
                _LogBackupThreshold = value;
                if (server != null && server.CheckListThreshold != null)
                    server.CheckListThreshold.LogBackupThreshold = value;

                UpdateLogBackupPanel();
                ApplyThreshold();
            }
        }

        private string LogBackupThresholdStr
        {
            get
            {
                if (LogBackupThreshold == 0)
                    return LogBackupThresholdDefaultStr;

                if (LogBackupThreshold == DisasterRecoveryChecklist.InvalidThreshold)
                    return LogBackupThresholdDefaultStr;

                return string.Format("{0} days", LogBackupThreshold);
            }
        }

        private void UpdateLogBackupPanel()
        {
            // Same link layout as the full-backup text: the data link spans the count digits, and
            // the threshold link spans the trailing threshold text.
            panelLogBackupCheckList.Description = string.Format(LogBackupText, LogBackupCount, LogBackupThresholdStr);
            panelLogBackupCheckList.AddLink(0, LogBackupCount.ToString().Length, LinkType.Data);
            panelLogBackupCheckList.AddLink(panelLogBackupCheckList.Description.Length - LogBackupThresholdStr.Length, LogBackupThresholdStr.Length, LinkType.Threshold);

            // Unknown when the threshold is unset or data is missing, Warning for any stale
            // database, Check otherwise.
            if ((LogBackupThreshold == DisasterRecoveryChecklist.InvalidThreshold) || !HasValidData)
                panelLogBackupCheckList.UpdateItemStatus(CheckListItemStatus.Unknown);
            else if (LogBackupCount > 0)
                panelLogBackupCheckList.UpdateItemStatus(CheckListItemStatus.Warning);
            else
                panelLogBackupCheckList.UpdateItemStatus(CheckListItemStatus.Check);

            UpdateWarningCount();
        }

        private void panelLogBackupCheckList_ThresholdLinkClicked()
        {
            using (EditChecklistThresholdDialog editChecklistThresholdDialog = new EditChecklistThresholdDialog())
            {
                editChecklistThresholdDialog.SetData(Resources.LogBackupThresholdText, LogBackupThreshold, 1, "days");
                if (editChecklistThresholdDialog.ShowDialog(this) == DialogResult.OK)
                {
                    LogBackupThreshold = editChecklistThresholdDialog.Threshold;
                }
            }
        }

        private void panelLogBackupCheckList_DataLinkClicked()
        {
            using (GenericListDialog listingDialog = new GenericListDialog())
            {
                listingDialog.SetData("Databases", "Database Name", LogBackupList);
                listingDialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Suspect pages have no threshold, so their status depends only on data validity and this
        /// count.
        /// </summary>
        private int _SuspectPagesCount = SuspectPagesCountDefault;
        public int SuspectPagesCount
        {
            get { return _SuspectPagesCount; }
            set
            {
                _SuspectPagesCount = value;
                UpdateSuspectPagesPanel();
            }
        }

        private void UpdateSuspectPagesPanel()
        {
            // The text has no second placeholder, so only the count link is added.
            this.panelSuspectPagesCheckList.Description = string.Format(SuspectPagesText, SuspectPagesCount);
            panelSuspectPagesCheckList.AddLink(0, SuspectPagesCount.ToString().Length, LinkType.Data);

            // Only missing data yields Unknown here; the count alone decides between Warning and
            // Check.
            if (!HasValidData)
                panelSuspectPagesCheckList.UpdateItemStatus(CheckListItemStatus.Unknown);
            else if (SuspectPagesCount > 0)
                panelSuspectPagesCheckList.UpdateItemStatus(CheckListItemStatus.Warning);
            else
                panelSuspectPagesCheckList.UpdateItemStatus(CheckListItemStatus.Check);

            UpdateWarningCount();
        }

        private void panelSuspectPagesCheckList_DataLinkClicked()
        {
            using (GenericListDialog listingDialog = new GenericListDialog())
            {
                listingDialog.SetData("Databases", "Database Name", SuspectPagesList);
                listingDialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Nothing new starts without an engine provider or while a fetch is already running.
        /// Because the worker is asynchronous, the exception check at the end reflects the previous
        /// fetch's outcome; the completion handler repeats it for the new one.
        /// </summary>
        public void RefreshData()
        {
            if ((EngineProvider != null) && (backgroundWorker1.IsBusy == false))
            {
                // Cleared before the fetch so that a threshold change during loading skips
                // ApplyThreshold rather than filtering stale data.
                HasValidData = false;

                this.serverViewHeader1.Loading = true;

                backgroundWorker1.RunWorkerAsync();
            }

            if (DataException == null)
                ClearChecklistException();
            else
                SetChecklistException(DataException);
        }

        private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on the worker thread and touches no controls; all display changes wait for
            // RunWorkerCompleted, which the BackgroundWorker raises on the UI thread in WinForms.
            Data = EngineProvider.GetRealTimeEngine().GetDisasterRecoveryCheckListData(out DataException);

            this.HasValidData = Data != null;
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Turns the new data into lists and counts, which redraw the panels and the warning
            // total through the count setters.
            ApplyThreshold();

            this.serverViewHeader1.Loading = false;

            if (DataException == null)
                ClearChecklistException();
            else
                SetChecklistException(DataException);
        }

        /// <summary>
        /// Does nothing unless data loaded. A database with no backup date is always listed;
        /// otherwise it is listed when its last backup plus the threshold in days is before now. A
        /// full backup 10 days old with a 7-day threshold gives a date 3 days ago, so it is listed;
        /// with a 14-day threshold it is not.
        /// </summary>
        private void ApplyThreshold()
        {
            if ((Data != null) && HasValidData)
            {
                FullBackupList.Clear();
                foreach (var backup in Data.FullBackups)
                {
                    if (!backup.Value.HasValue)
                        FullBackupList.Add(backup.Key);
                    else if (backup.Value.Value.AddDays(FullBackupThreshold) < DateTime.Now)
                        FullBackupList.Add(backup.Key);
                }
                FullBackupCount = FullBackupList.Count;

                LogBackupList.Clear();
                foreach (var backup in Data.LogBackups)
                {
                    if (!backup.Value.HasValue)
                        LogBackupList.Add(backup.Key);
                    else if (backup.Value.Value.AddDays(LogBackupThreshold) < DateTime.Now)
                        LogBackupList.Add(backup.Key);
                }
                LogBackupCount = LogBackupList.Count;

                // Suspect pages are copied over without filtering, so their count equals the
                // number of entries the engine returned.
                SuspectPagesList.Clear();
                foreach (var page in Data.SuspectPages)
                {
                    SuspectPagesList.Add(page);
                }
                SuspectPagesCount = SuspectPagesList.Count;
            }
        }

        /// <summary>
        /// With no error, the three item panels follow the header's expanded state. When an error
        /// is held, clicking the header shows that error instead.
        /// </summary>
        private void serverViewHeader1_HeaderClicked(object sender, EventArgs e)
        {
            if (DataException == null)
            {
                panelFullBackupCheckList.Visible = serverViewHeader1.Expanded;
                panelLogBackupCheckList.Visible = serverViewHeader1.Expanded;
                panelSuspectPagesCheckList.Visible = serverViewHeader1.Expanded;
            }
            else
                ApplicationMessageBox.ShowError(this, "The following error occurred while collecting data.", DataException, false);
        }

        /// <summary>
        /// Swaps the header to a red warning look and collapses it, hiding all three items, so only
        /// the error prompt remains visible.
        /// </summary>
        private void SetChecklistException(Exception ex)
        {
            this.serverViewHeader1.HeaderImage = Properties.Resources.warning_32;
            this.serverViewHeader1.HeaderText = "Exception collecting data (click for details)";
            this.serverViewHeader1.ForeColor = Color.Red;
            // Blanked here as well as by UpdateWarningCount, since the panels are not redrawn when
            // an error is set.
            this.serverViewHeader1.HeaderDescriptionText = "";

            this.serverViewHeader1.Expanded = false;

            panelFullBackupCheckList.Visible = serverViewHeader1.Expanded;
            panelLogBackupCheckList.Visible = serverViewHeader1.Expanded;
            panelSuspectPagesCheckList.Visible = serverViewHeader1.Expanded;
        }

        /// <summary>
        /// Restores the normal header. It expands only for a known server that is neither Azure nor
        /// Amazon; with no server assigned, or for those hosts, the items stay hidden.
        /// </summary>
        private void ClearChecklistException()
        {
            this.serverViewHeader1.HeaderImage = Properties.Resources.DatabaseCheckOut_32;
            this.serverViewHeader1.HeaderText = "Disaster Recovery";
            this.serverViewHeader1.ForeColor = Color.FromArgb(111, 125, 149);

            if (this.server != null && !this.server.IsAzureServer && !this.server.IsAmazonServer)
            {
                this.serverViewHeader1.Expanded = true;
            }
            else
            {
                this.serverViewHeader1.Expanded = false;
            }

            panelFullBackupCheckList.Visible = serverViewHeader1.Expanded;
            panelLogBackupCheckList.Visible = serverViewHeader1.Expanded;
            panelSuspectPagesCheckList.Visible = serverViewHeader1.Expanded;

            // Run last so the warning total is shown again after an earlier error had blanked it.
            UpdateWarningCount();
        }
    }
}
