/*
 * Shows a "Drives / Storage" checklist for one server: a header plus a disk-space row whose count
 * of drives is fetched on a BackgroundWorker from the real-time engine. Setting server or
 * defaultThresholds resolves the disk threshold. The threshold's setter writes the value back to
 * the server's settings, repaints the row and calls RefreshData. RefreshData starts the worker,
 * whose DoWork fills DiskDriveList and DataException, and whose completion handler sets
 * DiskSpaceCount, which repaints the row and the header's warning count. An engine exception turns
 * the header into an error state and collapses it, while the database and log rows keep their own
 * thresholds and counts but are never made visible.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services;
using Melretro.SQLdoctor.CommonGUI.Controls.Panels;
using Melretro.SQLdoctor.CommonGUI.Dialogs;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.StandardClient.Dialogs;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerView
{
    public partial class DiskDrivesChecklist : UserControl
    {
        /// <summary>
        /// Marks an unset threshold: the threshold getters return it when their nullable backing
        /// field is null, and a stored -1 in the server's settings makes the setters fall back to
        /// the default.
        /// </summary>
        private const int InvalidThreshold = -1;

        /// <summary>
        /// The threshold is the last placeholder, so UpdateDiskSpacePanel can place its link by
        /// counting back from the end of the text.
        /// </summary>
        private const string DiskSpaceText = "{0} disks drives are running low on space. Current threshold: {1}";
        private const int DiskSpaceCountDefault = 0;
        /// <summary>
        /// Shown in place of the threshold while it is InvalidThreshold.
        /// </summary>
        private const string DiskSpaceThresholdDefaultStr = "n/a";

        /// <summary>
        /// Unlike the disk text, this one holds no threshold; UpdateDatabaseSpacePanel links its
        /// fixed last 12 characters instead.
        /// </summary>
        private const string DatabaseSpaceText = "{0} databases are running low on space";
        private const int DatabaseSpaceCountDefault = 0;
        
        private const string LogSpaceText = "{0} databases are running low on log space";
        private const int LogSpaceCountDefault = 0;
       
        #region Catalogs and Variables
        private ServerConfiguration _server = null;
        /// <summary>
        /// A null value is ignored and the current server is kept. If the server carries checklist
        /// thresholds, its disk threshold is used, unless it is InvalidThreshold and defaults are
        /// known, in which case the default wins. For example, a server value of -1 with a default
        /// of 10 gives 10. The assignment also writes the value back to the server and starts a
        /// refresh.
        /// </summary>
        public ServerConfiguration server
        {
            get
            {
                return this._server;
            }
            set
            {
                if (value == null)
                    return;
                this._server = value;
                // Without checklist thresholds on the server, the current disk threshold is left
                // as it is.
                if(server.CheckListThreshold != null)
                {
                    if(defaultThresholds != null)
                        this.DiskSpaceThreshold = this._server.CheckListThreshold.DiskSpaceThreshold == InvalidThreshold ? this.defaultThresholds.DiskSpaceThreshold : 
                            this._server.CheckListThreshold.DiskSpaceThreshold;
                    else
                        this.DiskSpaceThreshold = this._server.CheckListThreshold.DiskSpaceThreshold;
                }
            }
        } 

        private CheckListThresholds _defaultThresholds = null;
        /// <summary>
        /// Null is ignored. When the server has thresholds, the same rule as the server setter
        /// applies; otherwise the default disk threshold is used outright. Setting server and
        /// defaultThresholds in either order ends with the same resolved value.
        /// </summary>
        public CheckListThresholds defaultThresholds
        {
            get 
            {
                return this._defaultThresholds;
            }
            set
            {
                if(value == null)
                    return;
                this._defaultThresholds = value;
                if(server != null && server.CheckListThreshold != null)
                    this.DiskSpaceThreshold = this._server.CheckListThreshold.DiskSpaceThreshold == InvalidThreshold ? this.defaultThresholds.DiskSpaceThreshold : 
                        this._server.CheckListThreshold.DiskSpaceThreshold;
                else
                    this.DiskSpaceThreshold = _defaultThresholds.DiskSpaceThreshold;                    
            }
        }

        private IProvideRealTimeEngine _engineProvider = null;
        public IProvideRealTimeEngine EngineProvider
        {
            get
            {
                return this._engineProvider;
            }
            set
            {
                this._engineProvider = value;
            }
        }

        /// <summary>
        /// Set false when a fetch starts and true only when DoWork got a non-null drive list; while
        /// it is false the disk row shows Unknown.
        /// </summary>
        private bool HasValidData = false;
        /// <summary>
        /// Filled through the engine call's out parameter. When it is non-null, the header shows
        /// its error state and a header click shows this error.
        /// </summary>
        private System.Exception DataException = null;        
        private int _DiskSpaceCount = DiskSpaceCountDefault;
        public int DiskSpaceCount
        {
            get
            {
                return this._DiskSpaceCount;
            }
            set
            {
                this._DiskSpaceCount = value;
                UpdateDiskSpacePanel();
            }
        }
        /// <summary>
        /// A null backing value reads as InvalidThreshold. The setter stores the value, copies it
        /// into the server's settings when they exist, repaints the row and refetches, because the
        /// engine query takes this threshold.
        /// </summary>
        private int? _DiskSpaceThreshold = null;
        private int DiskSpaceThreshold
        {
            get
            {
                return (this._DiskSpaceThreshold.HasValue ? this._DiskSpaceThreshold.Value : DiskDrivesChecklist.InvalidThreshold);
            }
            set
            {
                this._DiskSpaceThreshold = value;
                if (server != null && server.CheckListThreshold != null)
                    this.server.CheckListThreshold.DiskSpaceThreshold = value;
                this.UpdateDiskSpacePanel();
                this.RefreshData();
            }
        }

        public string DiskSpaceThresholdStr
        {
            get
            {
                // A threshold of 20 gives "20%"; an unset one gives "n/a".
                return (DiskSpaceThreshold == DiskDrivesChecklist.InvalidThreshold ? DiskSpaceThresholdDefaultStr : string.Format("{0}%", DiskSpaceThreshold));
            }
        }
        /// <summary>
        /// Drives returned by the last fetch; null before any fetch and after a skipped or failed
        /// one. Its Count becomes DiskSpaceCount.
        /// </summary>
        private List<String> DiskDriveList = null;


        private void UpdateDiskSpacePanel()
        {
            // With a count of 3 and a threshold of 20 this gives "3 disks drives are running low
            // on space. Current threshold: 20%".
            panelDiskSpace.Description = String.Format(DiskSpaceText, DiskSpaceCount, DiskSpaceThresholdStr);
            // The data link covers the count's digits at the start: a count of 12 links the first
            // 2 characters.
            panelDiskSpace.AddLink(0, DiskSpaceCount.ToString().Length, LinkType.Data);
            // The threshold text ends the description, so "20%" is linked from Length - 3 for 3
            // characters.
            panelDiskSpace.AddLink(panelDiskSpace.Description.Length - DiskSpaceThresholdStr.Length, DiskSpaceThresholdStr.Length, LinkType.Threshold);
            // Unknown wins whenever the threshold is unset or the last fetch gave no list. Only
            // then are the count-based Warning and Check statuses considered.
            if ((DiskSpaceThreshold == DiskDrivesChecklist.InvalidThreshold) || (!HasValidData))
                panelDiskSpace.UpdateItemStatus(CheckListItemStatus.Unknown);
            else if (DiskSpaceCount > 0)
                panelDiskSpace.UpdateItemStatus(CheckListItemStatus.Warning);
            else
                panelDiskSpace.UpdateItemStatus(CheckListItemStatus.Check);
            // Keeps the header's warning text in step with the status just set.
            UpdateWarningCount();
        }
       
        private void panelDiskSpace_ThresholdLinkClicked()
        {
            using(EditChecklistThresholdDialog dialog = new EditChecklistThresholdDialog())
            {
                // Opens the dialog on the current threshold, passing 1 and 100 with a percent
                // unit.
                dialog.SetData(Properties.Resources.DiskSpaceThresholdText, this.DiskSpaceThreshold, 1, 
                    100, "%");
                // Only OK applies the value; the setter then saves it to the server and refetches.
                if(dialog.ShowDialog(this) == DialogResult.OK)
                    this.DiskSpaceThreshold = dialog.Threshold;
            }
        }

        private void panelDiskSpace_DataLinkClicked()
        {
            using(GenericListDialog dialog = new GenericListDialog())
            {
                // DiskDriveList is passed as is, which is null when no fetch has produced a list.
                dialog.SetData("Disk Drives", "Drive Name", this.DiskDriveList);
                dialog.ShowDialog(this);
            }
        }

        private int _DatabaseSpaceCount = DatabaseSpaceCountDefault;
        public int DatabaseSpaceCount
        {
            get
            {
                return this._DatabaseSpaceCount;
            }
            set
            {
                this._DatabaseSpaceCount = value;
                this.UpdateDatabaseSpacePanel();
            }
        }
        private int? _DatabaseSpaceThreshold = null;
        /// <summary>
        /// Uses the same nullable scheme as the disk threshold, but setting it only repaints the
        /// row and does not refetch.
        /// </summary>
        private int DatabaseSpaceThreshold
        {
            get
            {
                return (this._DatabaseSpaceThreshold.HasValue ? this._DatabaseSpaceThreshold.Value : DiskDrivesChecklist.InvalidThreshold);
            }
            set
            {
                this._DatabaseSpaceThreshold = value;
                if(server != null && server.CheckListThreshold != null)
                    this.server.CheckListThreshold.DatabaseSpaceThreshold = value;
                UpdateDatabaseSpacePanel();
            }
        }
        private List<String> DatabaseList = null;

        private void UpdateDatabaseSpacePanel()
        {
            panelDatabaseSpace.Description = String.Format(DatabaseSpaceText, DatabaseSpaceCount);
            panelDatabaseSpace.AddLink(0, DatabaseSpaceCount.ToString().Length, LinkType.Data);
            // The threshold link spans the last 12 characters, which for this text are "low on
            // space".
            panelDatabaseSpace.AddLink(panelDatabaseSpace.Description.Length - 12, 12, LinkType.Threshold);
            // This status ignores HasValidData: only the threshold and the count decide it.
            if (DatabaseSpaceThreshold == DiskDrivesChecklist.InvalidThreshold)
                panelDatabaseSpace.UpdateItemStatus(CheckListItemStatus.Unknown);
            else if (DatabaseSpaceCount > 0)
                panelDatabaseSpace.UpdateItemStatus(CheckListItemStatus.Warning);
            else
                panelDatabaseSpace.UpdateItemStatus(CheckListItemStatus.Check);
            this.UpdateWarningCount();
        }

        private void panelDatabaseSpace_ThresholdLinkClicked()
        {
            using (EditChecklistThresholdDialog dialog = new EditChecklistThresholdDialog())
            {
                dialog.SetData(Properties.Resources.DatabaseSpaceThresholdText, this.DatabaseSpaceThreshold, 1, "%");                
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    this.DatabaseSpaceThreshold = dialog.Threshold;
            }
        }

        private void panelDatabaseSpace_DataLinkClicked()
        {
            using (GenericListDialog dialog = new GenericListDialog())
            {
                dialog.SetData("Databases", "Database Name", this.DatabaseList);
                dialog.ShowDialog(this);
            }
        }

        private int _LogSpaceCount = LogSpaceCountDefault;
        public int LogSpaceCount
        {
            get
            {
                return this._LogSpaceCount;
            }
            set
            {
                this._LogSpaceCount = value;
                this.UpdateLogSpacePanel();
            }
        }
        private int? _LogSpaceThreshold = null;
        private int LogSpaceThreshold
        {
            get
            {
                return (this._LogSpaceThreshold.HasValue ? this._LogSpaceThreshold.Value : DiskDrivesChecklist.InvalidThreshold);
            }
            set
            {
                this._LogSpaceThreshold = value;
                if(server !=null && server.CheckListThreshold != null)
                    this.server.CheckListThreshold.LogSpaceThreshold = value;
                UpdateLogSpacePanel();
            }
        }
        private List<String> LogList;

        private void UpdateLogSpacePanel()
        {
            panelLogSpace.Description = String.Format(LogSpaceText, LogSpaceCount);
            panelLogSpace.AddLink(0, LogSpaceCount.ToString().Length, LinkType.Data);
            // The threshold link spans the last 16 characters, which for this text are "low on log
            // space".
            panelLogSpace.AddLink(panelLogSpace.Description.Length - 16, 16, LinkType.Threshold);
            if (LogSpaceThreshold == DiskDrivesChecklist.InvalidThreshold)
                panelLogSpace.UpdateItemStatus(CheckListItemStatus.Unknown);
            else if (LogSpaceCount > 0)
                panelLogSpace.UpdateItemStatus(CheckListItemStatus.Warning);
            else
                panelLogSpace.UpdateItemStatus(CheckListItemStatus.Check);
            this.UpdateWarningCount();
        }

        private void panelLogSpace_ThresholdLinkClicked()
        {
            using (EditChecklistThresholdDialog dialog = new EditChecklistThresholdDialog())
            {
                dialog.SetData(Properties.Resources.LogSpaceThresholdText, this.LogSpaceThreshold, 1, "%");
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    this.LogSpaceThreshold = dialog.Threshold;
            }
        }

        private void panelLogSpace_DataLinkClicked()
        {
            using (GenericListDialog dialog = new GenericListDialog())
            {
                dialog.SetData("Databases", "Database Name", this.LogList);
                dialog.ShowDialog(this);
            }
        }
        #endregion Catalogs and Variables

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first, because InitializeComponent2 paints the row it
        /// creates.
        /// </summary>
        public DiskDrivesChecklist()
        {
            InitializeComponent();
            InitializeComponent2();
        }

        private void InitializeComponent2()
        {
            // With no threshold yet, this paints the row with "n/a" and Unknown status, and sets
            // the header to "0 warnings".
            UpdateDiskSpacePanel();
        }
        #endregion

        #region Event Handlers

        # region Helpers
        /// <summary>
        /// Only the disk row is counted, so the text is either "0 warnings" or "1 warnings". While
        /// DataException is set, the description is blanked.
        /// </summary>
        private void UpdateWarningCount()
        {
            if (this.DataException == null)
            {
                int warningCount = 0;
                if (panelDiskSpace.CurrentStatus == CheckListItemStatus.Warning)
                    warningCount += 1;
                this.serverViewHeader1.HeaderDescriptionText = String.Format("{0} warnings", warningCount);
            }
            else
                this.serverViewHeader1.HeaderDescriptionText = "";
        }
        #endregion

        # region ServerViewHeaderEvents
        /// <summary>
        /// Starts a fetch only when an engine provider exists and no fetch is running. A call made
        /// while the worker is busy is dropped, not queued.
        /// </summary>
        public void RefreshData()
        {
            if ((EngineProvider != null) && (!backgroundWorker1.IsBusy))
            {
                // Cleared before the fetch starts, so any repaint before completion shows Unknown
                // instead of a status based on the old count.
                this.HasValidData = false;
                this.serverViewHeader1.Loading = true;
                this.backgroundWorker1.RunWorkerAsync();
            }
            // The worker has not finished yet, so this applies the DataException of the previous
            // fetch; the completion handler later applies the new one.
            if (this.DataException == null)
                ClearChecklistException();
            else
                SetChecklistException(this.DataException);
        }

        /// <summary>
        /// Without an error, the disk row's visibility follows the header's Expanded state; with an
        /// error, a click shows the exception instead.
        /// </summary>
        private void serverViewHeader1_HeaderClicked(object sender, EventArgs e)
        {
            if (this.DataException == null)
                this.panelDiskSpace.Visible = serverViewHeader1.Expanded;
            else
                ApplicationMessageBox.ShowError(this, "The following error occurred while collecting data.", this.DataException, false);                
        }
        # endregion
        
        /// <summary>
        /// Turns the header into a red warning state and collapses it, hiding the disk row until
        /// ClearChecklistException runs.
        /// </summary>
        private void SetChecklistException(Exception ex)
        {
            this.serverViewHeader1.HeaderImage = Properties.Resources.warning_32;
            this.serverViewHeader1.HeaderText = "Exception collecting data (click for details)";
            this.serverViewHeader1.ForeColor = Color.Red;
            this.serverViewHeader1.HeaderDescriptionText = "";
            this.serverViewHeader1.Expanded = false;
            this.panelDiskSpace.Visible = this.serverViewHeader1.Expanded;
        }

        /// <summary>
        /// Restores the header's normal image, text and colour.
        /// </summary>
        private void ClearChecklistException()
        {
            this.serverViewHeader1.HeaderImage = Properties.Resources.HardDrivePerformance_32;
            this.serverViewHeader1.HeaderText = "Drives / Storage"; 
            this.serverViewHeader1.ForeColor = Color.FromArgb(111, 125, 149);
            // The header expands only for a known server that is not Azure, Amazon or Linux. For
            // those servers, or with no server, it stays collapsed and the row is hidden.
            if( server != null && !server.IsAzureServer && !server.IsAmazonServer && !server.IsLinux)
                this.serverViewHeader1.Expanded = true;
            else
                this.serverViewHeader1.Expanded = false;

            this.panelDiskSpace.Visible = this.serverViewHeader1.Expanded;
            // Refills the warning text that SetChecklistException blanked.
            this.UpdateWarningCount();
        }

        #region BackgroundWorkerEvents
        /// <summary>
        /// Runs on the worker thread. RefreshData only starts it with an engine provider set, so
        /// EngineProvider is non-null here.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (server != null && !server.IsLinux)
            {
                // Asks the engine for the drives matching the current disk threshold; the engine
                // writes DataException directly through the out parameter.
                this.DiskDriveList = EngineProvider.GetRealTimeEngine().GetDiskSpaceChecklist(this.DiskSpaceThreshold, out this.DataException);
            }
            else
            {
                // The overview is shared by every server: nothing of the server shown before is kept.
                this.DiskDriveList = null;
                this.DataException = null;
            }
            // A null list, whether from the skip branch or from the engine, leaves HasValidData
            // false and the row Unknown.
            this.HasValidData = (this.DiskDriveList != null);
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Setting DiskSpaceCount repaints the panel. When the data is not valid, the count
            // goes back to its default.
            this.DiskSpaceCount = this.HasValidData ? this.DiskDriveList.Count : DiskSpaceCountDefault;
            // Ends the loading state that RefreshData set.
            this.serverViewHeader1.Loading = false;
            // Applies this fetch's DataException to the header and to the disk row's visibility.
            if (this.DataException == null)
                ClearChecklistException();
            else
                SetChecklistException(this.DataException);
        }
        #endregion BackgroundWorkerEvents
        #endregion Event Handlers

    }
}
