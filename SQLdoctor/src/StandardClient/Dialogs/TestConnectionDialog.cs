/*
 * Shows a small borderless progress form that tests a SQL Server connection on a background worker
 * as soon as the form appears, then sets DialogResult and closes. The worker clones the connection
 * info. For non-cloud instances it opens a SQL connection, records the machine name and whether
 * the version string lacks "windows", and on Windows hosts probes WMI through the real-time
 * engine. It then requests a server overview from the Azure or standard service call. The
 * completion handler turns a WMI failure into an error plus a WMI options dialog that can restart
 * the worker. Other failures cancel, and a successful overview is checked for version support,
 * sysadmin membership and AWS keys.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Exceptions;
using Melretro.SQLdoctor.Common.RealTime;
using Melretro.SQLdoctor.Common.Services;
using Melretro.SQLdoctor.CommonGUI;
using Melretro.SQLdoctor.CommonGUI.Dialogs;
using MRG.Controls.UI;
using Wintellect.PowerCollections;

namespace Melretro.SQLdoctor.StandardClient.Dialogs
{
    /// <summary>
    /// Callers set ConnectionInfo, the cloud flags and the AWS keys before showing the form, since
    /// the test starts from the Shown event and reads them then.
    /// </summary>
    public class TestConnectionDialog : Form
    {
        #region Fields

        private static readonly BBS.TracerX.Logger Log = BBS.TracerX.Logger.GetLogger("TestConnectionDialog");
        /// <summary>
        /// Written on the worker thread; it stays false when CloudInstance skips the SQL
        /// connection.
        /// </summary>
        private bool _isLinux;
        /// <summary>
        /// Empty until a non-cloud test succeeds in reading it; InitWmiConnectionInfo copies it
        /// into a blank WMI machine name.
        /// </summary>
        private string _machineName = string.Empty;

        private System.ComponentModel.IContainer components;
        private Panel panelStatus;
        private Label lblLoading;
        private LoadingCircle _loading;
        private System.ComponentModel.BackgroundWorker workerTestConnection;
        private Label lblProgress;

        #endregion

        #region Constructors

        public TestConnectionDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// If this is null when shown, the worker gets null, throws "No connection information!",
        /// and the form closes with Cancel after showing that error.
        /// </summary>
        public SqlConnectionInfo ConnectionInfo { get; set; }
        /// <summary>
        /// When true, the worker skips the direct SQL connection and the WMI probe and only
        /// requests the server overview.
        /// </summary>
        public bool CloudInstance { get; set; }
        public bool AWS { get; set; }
        /// <summary>
        /// Either this flag or info.IsAzure routes the overview request to GetServerOverviewAzure.
        /// </summary>
        public bool MicrosoftAzure { get; set; }

        /// <summary>
        /// Checked only on the success path, and only when ConnectionInfo.IsAmazon is true.
        /// </summary>
        public string AccessKey { get; set; }
        public string SecretKey { get; set; }



        /// <summary>
        /// Meaningful only after a non-cloud test has run; otherwise it reports the default false.
        /// </summary>
        public bool IsLinux => _isLinux;

        #endregion
        #region Event Handlers

        private void TestConnectionDialog_Shown(object sender, EventArgs e)
        {
            if (DesignMode) return;

            _loading.Active = true;

            // RunWorkerAsync throws if the worker is already running, so a repeated Shown event
            // cannot start a second test.
            if (!workerTestConnection.IsBusy)
            {
                // A clone is passed so the worker never edits the ConnectionInfo property that the
                // completion handler reads and may replace.
                workerTestConnection.RunWorkerAsync(ConnectionInfo?.Clone());
            }
        }

        private void workerTestConnection_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            using (Log.DebugCall("TestConnectionDialog.workerTestConnection_DoWork()"))
            {
                try
                {
                    Log.Debug("Testing sql connection...");

                    workerTestConnection.ReportProgress(0, "Testing sql connection...");
                    var info = e.Argument as SqlConnectionInfo;
                    if (info == null)
                    {
                        throw new ApplicationException("No connection information!");
                    }
                    // Cloned again, so the worker's WMI defaults and other edits stay on this
                    // private copy.
                    info = info.Clone();
                    if (!CloudInstance)
                    {
                        using (var connection = SQLHelper.GetConnection(info))
                        {
                            _machineName = SQLHelper.GetMachineName(connection);
                            // A version string with no "windows" in any letter case marks the host
                            // as Linux and skips the WMI probe.
                            _isLinux = (!(SQLHelper.GetSqlVersionString(connection).ToLower().Contains("windows")));
                            if (!_isLinux)
                            {
                                // The bool result is ignored; a failure arrives only as the
                                // WmiAccessException thrown inside.
                                TestWmiConnection(info, connection);
                            }


                        }
                    }
                    Log.Debug("Testing service connection...");
                    workerTestConnection.ReportProgress(0, "Testing service connection...");
                    if (MicrosoftAzure || info.IsAzure)
                    {
                        var service = RecommendationServicesFactory.GetService<IRecommendationService>();
                        // This pair is the success result that the completion handler casts back
                        // and inspects.
                        e.Result = new Pair<SqlConnectionInfo, IServerOverview>(info, service.GetServerOverviewAzure(info));

                    }
                    else
                    {
                        var service = RecommendationServicesFactory.GetService<IRecommendationService>();
                        e.Result = new Pair<SqlConnectionInfo, IServerOverview>(info, service.GetServerOverview(info));

                    }
                }
                catch (Exception ex)
                {
                    ExceptionLogger.Log(Log,"workerTestConnection_DoWork", ex);
                    // The exception is stored as the result rather than rethrown, so the
                    // completion handler reads it from e.Result.
                    e.Result = ex;
                    workerTestConnection.ReportProgress(0, "Error:" + ex.Message);
                }
            }
        }
        /// <summary>
        /// Probes WMI for the instance and returns true, or wraps any failure in a
        /// WmiAccessException. When OLE Automation is needed and off, it turns it on for the test
        /// and turns it off again in the finally block.
        /// </summary>
        private bool TestWmiConnection(SqlConnectionInfo info, SqlConnection conn)
        {
            using (Log.DebugCall("TestConnectionDialog.TestWmiConnection()"))
            {
                // Records whether this method turned OLE Automation on, so the finally block
                // reverts only a change it made itself.
                var disableOleAutomation = false;

                try
                {
                    Log.Debug("Testing real-time engine connection...");
                    workerTestConnection.ReportProgress(0, "Testing real-time engine connection...");

                    // Check whether ole automation is required and not enabled
                    if (!info.UseRemoteWmi)
                    {
                        Log.Debug("Configured to use Ole Automation Procedures");
                        if (!SQLHelper.IsOleEnabled(conn))
                        {

                            Log.Debug("Ole Automation Procedures are not enabled.  Auto-enabling now...");
                            // Auto-enable and remember to disable at the end
                            SQLHelper.SetOleAutomationConfig(conn, true);
                            Log.Debug("Ole Automation Procedures enabled");
                            disableOleAutomation = true;
                        }
                    }

                    // Initialize the WMI options, if not set
                    InitWmiConnectionInfo(info);

                    // Check for WMI connectivity problems without throwing an exception
                    var service = RecommendationServicesFactory.GetService<IRecommendationService>();
                    var re = service.GetRealTimeEngine(info.Clone());

                    workerTestConnection.ReportProgress(0, "Testing windows management connection...");
                    var results =
                        re.GetServerData(RealTimeServerData.WmiServiceState) as RealTimeServerDataResults;
                    // Null entries are skipped, and the first non-null exception is thrown into
                    // the catch below.
                    if (results.Exceptions != null)
                    {
                        foreach (Exception ex in results.Exceptions)
                        {
                            if (ex != null)
                            {
                                throw ex;
                            }
                        }
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    ExceptionLogger.Log("TestWmiConnection() Exception: ", ex);
                    // Every failure here is wrapped the same way, including SQL errors from the
                    // OLE checks. The completion handler therefore offers the WMI options dialog
                    // for all of them.
                    throw new WmiAccessException(string.Format("Failed to access WMI for {0}", info.InstanceName), ex);
                }
                finally
                {
                    // Cleanup the Ole Automation state
                    if (disableOleAutomation)
                    {
                        Log.Debug("Disabling Ole Automation Procedures...");
                        try
                        {
                            // A failure here is logged and swallowed, so it cannot replace the
                            // original exception or the true result.
                            SQLHelper.SetOleAutomationConfig(conn, false);
                            Log.Debug("Ole Automation Procedures disabled");
                        }
                        catch (Exception ex)
                        {
                            ExceptionLogger.Log("TestWmiConnection() disableOleAutomationConfig Exception: ", ex);
                            // Ignore this error
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Applies only when remote WMI is used. It creates the WMI settings if missing and fills
        /// the machine name only when blank, so a name the user entered is kept.
        /// </summary>
        private void InitWmiConnectionInfo(SqlConnectionInfo info)
        {
            if (!info.UseRemoteWmi) return;

            info.WmiConnectionInfo = info.WmiConnectionInfo ?? new WmiConnectionInfo();
            if (string.IsNullOrEmpty(info.WmiConnectionInfo.MachineName))
            {
                info.WmiConnectionInfo.MachineName = _machineName;
            }


        }

        private void workerTestConnection_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The worker can finish after the form has been disposed, and then there is nothing
            // left to update.
            if (IsDisposed) return;

            // Look for any failures first
            Exception error = e.Result as Exception ?? e.Error;

            // Most failures are related to WMI connectivity
            if (error is WmiAccessException)
            {
                // The inner exception holds the real cause and is what both messages below
                // display.
                var ex = error as WmiAccessException;

                // Display error.  This is done because we have captured the error without
                // specifying to WMI Options Dialog to diplay the actual cause
                if (ConnectionInfo != null && ConnectionInfo.UseRemoteWmi)
                {
                    ApplicationMessageBox.ShowError(this,
                                String.Format(
                                "Failed to access Windows Management Instrumentation for {0}.\n\nMake sure that the proper credentials are entered or choose 'Use OLE Automation for collecting performance counters'.",
                                ConnectionInfo.InstanceName),
                               ex.InnerException);
                }
                else
                {
                    ApplicationMessageBox.ShowError(this, ex.InnerException);
                }

                // Let the user adjust the WMI settings and retry
                using (var dialog = new WmiOptionsDialog(ConnectionInfo))
                {
                    if (DialogResult.OK == dialog.ShowDialog(this))
                    {
                        // Retry the connection
                        ConnectionInfo = dialog.GetConnectionInfo();
                        // The worker has finished, so it can be restarted; returning without Close
                        // keeps the form open while the retry runs.
                        workerTestConnection.RunWorkerAsync(ConnectionInfo?.Clone());
                        return;
                    }
                    else
                    {
                        // Declining the WMI options ends the test, and the form closes below with
                        // Cancel.
                        DialogResult = DialogResult.Cancel;
                    }
                }
            }
            else if (error != null)
            {
                ApplicationMessageBox.ShowError(this, (Exception)e.Result);
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                // Reached only when no exception was produced, so the result is the pair built by
                // the worker.
                var res = (Pair<SqlConnectionInfo, IServerOverview>)e.Result;
                if (!res.Second.ServerVersion.IsSupported)
                {
                    ApplicationMessageBox.ShowInfo(this,
                                                   String.Format(
                                                       "SQL Doctor does not support this version of SQL Server ({0}). SQL Server 2005 and higher are supported.",
                                                       res.Second.ServerVersion));
                    DialogResult = DialogResult.Cancel;
                }
                else if (!res.Second.IsSysAdmin)
                {
                    ApplicationMessageBox.ShowInfo(this,
                                                   "To analyze a SQL Server instance you must connect as a member of the sysadmin role.");
                    DialogResult = DialogResult.Cancel;
                }
                else
                {
                    // The worker filled WMI defaults only on its clone, so they are applied to the
                    // property the caller will read.
                    InitWmiConnectionInfo(ConnectionInfo);
                    DialogResult = DialogResult.OK;
                }
                // This check runs after the branches above, so it can turn an OK into Cancel. It
                // also runs after a Cancel, which can show a second message.
                if (ConnectionInfo.IsAmazon && !CommonSettings.Default.IsValidAWS(ConnectionInfo.InstanceName, AccessKey, SecretKey))
                {
                    ApplicationMessageBox.ShowError(this,
                                                    "To analyze a Amazon RDS SQL Server instance valid Access key and Secret key must be entered.");
                    DialogResult = DialogResult.Cancel;

                }

            }

            // Every path except the WMI retry ends here with DialogResult already chosen.
            Close();
        }

        private void workerTestConnection_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // ReportProgress runs this on the UI thread, so the label can be set directly.
            if (e.UserState != null)
                lblProgress.Text = e.UserState.ToString();
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the form and wires the worker and Shown handlers. WorkerReportsProgress must stay
        /// true, because ReportProgress throws when it is false.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelStatus = new Panel();
            this.lblProgress = new Label();
            this.lblLoading = new Label();
            this._loading = new LoadingCircle();
            this.workerTestConnection = new System.ComponentModel.BackgroundWorker();
            this.panelStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelStatus
            // 
            this.panelStatus.BorderStyle = BorderStyle.FixedSingle;
            this.panelStatus.Controls.Add(this.lblProgress);
            this.panelStatus.Controls.Add(this.lblLoading);
            this.panelStatus.Controls.Add(this._loading);
            this.panelStatus.Dock = DockStyle.Fill;
            this.panelStatus.Location = new System.Drawing.Point(0, 0);
            this.panelStatus.Name = "panelStatus";
            this.panelStatus.Size = new System.Drawing.Size(198, 69);
            this.panelStatus.TabIndex = 14;
            // 
            // lblProgress
            // 
            this.lblProgress.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblProgress.AutoSize = true;
            this.lblProgress.Font = new System.Drawing.Font("Arial Narrow", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProgress.ForeColor = System.Drawing.Color.FromArgb(100, 100, 100);
            this.lblProgress.Location = new System.Drawing.Point(1, 53);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(47, 13);
            this.lblProgress.TabIndex = 39;
            this.lblProgress.Text = "Initializing...";
            this.lblProgress.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblLoading
            // 
            this.lblLoading.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.lblLoading.AutoSize = true;
            this.lblLoading.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoading.ForeColor = System.Drawing.Color.FromArgb(59, 89, 152);
            this.lblLoading.Location = new System.Drawing.Point(43, 25);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(139, 16);
            this.lblLoading.TabIndex = 37;
            this.lblLoading.Text = "Testing connection...";
            this.lblLoading.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _loading
            // 
            this._loading.Active = false;
            this._loading.Anchor = AnchorStyles.Left;
            this._loading.Color = System.Drawing.Color.DarkGray;
            this._loading.InnerCircleRadius = 5;
            this._loading.Location = new System.Drawing.Point(7, 21);
            this._loading.Name = "_loading";
            this._loading.NumberSpoke = 12;
            this._loading.OuterCircleRadius = 11;
            this._loading.RotationSpeed = 100;
            this._loading.Size = new System.Drawing.Size(30, 24);
            this._loading.SpokeThickness = 2;
            this._loading.StylePreset = LoadingCircle.StylePresets.MacOSX;
            this._loading.TabIndex = 38;
            this._loading.Text = "loadingCircle1";
            // 
            // workerTestConnection
            // 
            this.workerTestConnection.WorkerReportsProgress = true;
            this.workerTestConnection.DoWork += new System.ComponentModel.DoWorkEventHandler(this.workerTestConnection_DoWork);
            this.workerTestConnection.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.workerTestConnection_RunWorkerCompleted);
            this.workerTestConnection.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.workerTestConnection_ProgressChanged);
            // 
            // TestConnectionDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(198, 69);
            this.Controls.Add(this.panelStatus);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "TestConnectionDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "TestConnectionDialog";
            this.Shown += new EventHandler(this.TestConnectionDialog_Shown);
            this.panelStatus.ResumeLayout(false);
            this.panelStatus.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
