/*
 * Loads a view's data from SQL Server in the background and hands it to subclass hooks on the UI
 * thread. RefreshView captures the embedded query names and connection in a command and starts the
 * worker, or parks the command in a single pending slot if a run is already active. The worker
 * optionally runs a setup query, then the main query, on one connection, and returns a DataSet, an
 * InitializerSet or the caught exception. Completion then either restarts with the pending
 * command, shows the error, or passes each DataSet to its hook and disposes it.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using BBS.TracerX;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.StandardClient.Queries;

namespace Melretro.SQLdoctor.StandardClient.Views
{
    public class BaseSqlView : BaseView
    {
        #region Fields (10) 

        /// <summary>
        /// What one worker run should query; built in RefreshView on the UI thread and passed to
        /// the worker as its argument.
        /// </summary>
        private class BaseSqlCommand
        {
            public string InitializerQueryName { get; set; }
            public string QueryName { get; set; }
            public SqlConnectionInfo ConnectionInfo { get; set; }
        }
        /// <summary>
        /// Holds at most one waiting request, and a newer refresh overwrites it. For example, two
        /// refresh clicks during a load leave only the second queued.
        /// </summary>
        private BaseSqlCommand _pendingCmd = null;
        private string _className = null;
        private Label _lblError;
        private IContainer components;
        private BackgroundWorker workerSql;
        /// <summary>
        /// True at construction and after InitializeView. RefreshView clears it after reading it,
        /// so only the first run after an initialize asks for the setup query and calls
        /// InitialLoad.
        /// </summary>
        private bool _initializerNeeded = true;
        private static readonly Logger _log = Logger.GetLogger("BaseSqlView");

        #endregion Fields 

        #region Constructors (1) 

        public BaseSqlView()
        {
            InitializeComponent();
        }

        #endregion Constructors 

        #region Properties (1) 

        /// <summary>
        /// Type name used as a log prefix. It is computed once and cached, and falls back to
        /// ToString() if reading the type name throws.
        /// </summary>
        public string ClassName
        {
            get
            {
                if (_className != null)
                    return _className;

                var result = ToString();
                try
                {
                    result = GetType().Name;
                }
                catch { }
                return _className = result;
            }
        }

        #endregion Properties 

        #region Methods (23) 

        private void InitializeComponent()
        {
            workerSql = new BackgroundWorker();
            SuspendLayout();
            workerSql.DoWork += new DoWorkEventHandler(workerSql_DoWork);
            workerSql.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerSql_RunWorkerCompleted);
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = Color.Transparent;
            Name = "BaseSqlView";
            Size = new Size(389, 219);
            ResumeLayout(false);
        }

        // Protected Methods (7) 

        protected override void BaseNodeChanged()
        {
            base.BaseNodeChanged();
            InitializeView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lets a subclass rewrite the loaded setup query text. It is called on the worker thread,
        /// so an override must not touch controls.
        /// </summary>
        protected virtual string FormatInitializerQueryString(string q)
        {
            return q;
        }

        /// <summary>
        /// Lets a subclass rewrite the main query text after it is loaded for the server version.
        /// It also runs on the worker thread.
        /// </summary>
        protected virtual string FormatQueryString(string q)
        {
            return q;
        }

        protected virtual string GetEmbeddedInitializerQueryName()
        {
            return string.Empty;
        }

        /// <summary>
        /// The default empty name makes RefreshView return false without starting the worker, so a
        /// subclass must override this to load anything.
        /// </summary>
        protected virtual string GetEmbeddedQueryName()
        {
            return string.Empty;
        }

        /// <summary>
        /// Runs on the UI thread with the setup result, before OnCommandComplete. The DataSet is
        /// disposed right afterwards, so an override must not keep it.
        /// </summary>
        protected virtual void OnInitializerCommandComplete(DataSet ds)
        {
        }

        protected virtual void OnCommandComplete(DataSet ds)
        {
        }

        // Internal Methods (4) 

        internal override bool InitializeView()
        {
            // Forces the next run to include the setup query and InitialLoad, unlike a plain
            // refresh.
            _initializerNeeded = true;
            return RefreshView();
        }

        internal override bool RefreshView()
        {
            if (DesignMode)
                return false;

            var cmd = new BaseSqlCommand
                      {
                          InitializerQueryName =
                              _initializerNeeded ? GetEmbeddedInitializerQueryName() : string.Empty,
                          QueryName = GetEmbeddedQueryName(),
                          ConnectionInfo = GetConnectionInfo()
                      };
            if(_initializerNeeded)
                InitialLoad();

            // This is cleared before the checks below, so even a refresh that returns false here
            // uses up the setup request.
            _initializerNeeded = false;
            if (string.IsNullOrEmpty(cmd.QueryName) || cmd.ConnectionInfo == null)
                return false;

            // While a run is active, the request waits for the completion handler to start it. The
            // method still returns true because the request will run.
            if (workerSql.IsBusy)
            {
                _pendingCmd = cmd;
                return true;
            }

            Enabled = false;
            ShowError(null);
            ShowLoading(true);
            workerSql.RunWorkerAsync(cmd);
            return true;
        }

        internal override void OnRefreshClicked(object sender, EventArgs e)
        {
            base.OnRefreshClicked(sender, e);
            RefreshView();
        }

        internal override void OnReloadClicked(object sender, EventArgs e)
        {
            base.OnReloadClicked(sender, e);
            InitializeView();
        }

        #endregion Methods 
        #region WorkerSql Local Class 
        private class InitializerSet
        {
            public DataSet InitData { get; set; }
            public DataSet Data { get; set; }
        }
        #endregion WorkerSql Local Class 
        #region BackgroundWorker Events (2) 

        private void workerSql_DoWork(object sender, DoWorkEventArgs e)
        {
            using (_log.VerboseCall(string.Format("{0}.BaseView.workerSql_DoWork", ClassName)))
            {
                // A null argument leaves the result null, which completion treats as success with
                // no data.
                var cmd = e.Argument as BaseSqlCommand;
                if (cmd == null)
                    return;

                try
                {
                    using (var connection = SQLHelper.GetConnection(cmd.ConnectionInfo))
                    {
                        // The setup query is loaded for the connected server's version. It runs
                        // only if the formatted text is non-empty, and a two-second pause follows
                        // it before the main query runs.
                        var initializerQuery = FormatInitializerQueryString(QueryResourceReader.GetQuery(cmd.InitializerQueryName, new ServerVersion(connection.ServerVersion), false));
                        DataSet initializerData = null;
                        if (!string.IsNullOrEmpty(initializerQuery))
                        {
                            initializerData = GetDataSet(initializerQuery, connection);
                            Thread.Sleep(2000);
                        }
                        var query = FormatQueryString(QueryResourceReader.GetQuery(cmd.QueryName, new ServerVersion(connection.ServerVersion), false));
                        var data = GetDataSet(query, connection);
                        // The result shape tells completion whether setup ran: a bare DataSet
                        // means it did not, while an InitializerSet carries both sets.
                        if (initializerData == null)
                            e.Result = data;
                        else
                            e.Result = new InitializerSet
                                       {
                                           InitData = initializerData,
                                           Data = data
                                       };
                    }
                }
                catch (Exception ex)
                {
                    ExceptionLogger.Log(_log, ClassName + " - BaseView.workerSql_DoWork Exception:", ex);
                    // Failures are returned as the result rather than rethrown, so completion can
                    // show the message.
                    e.Result = ex;
                }
            }
        }

        /// <summary>
        /// Fills a new DataSet from one query on the given connection. On failure the set is
        /// disposed before the exception is rethrown, so the caller owns a set only when one is
        /// returned.
        /// </summary>
        private DataSet GetDataSet(string q, SqlConnection conn)
        {
            using (var sda = new SqlDataAdapter(q, conn))
            {
                var ds = new DataSet();
                try
                {
                    sda.Fill(ds);
                    return ds;
                }
                catch
                {
                    ds.Dispose();
                    throw;
                }
            }
        }

        private void workerSql_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            using (var logCall = _log.VerboseCall(string.Format("{0}.BaseView.workerSql_RunWorkerCompleted", ClassName)))
            {
                // The view may have been closed while the query ran; in that case nothing is
                // touched.
                if (IsDisposed)
                    return;

                UpdateHeaderAsOfDate();

                // A request arrived while the worker was busy, so this result is dropped and the
                // latest request is started in its place. Loading stays visible and the panel
                // stays disabled until a run completes with no request waiting. Setup data that is
                // dropped this way is fetched again by the latest request.
                if (_pendingCmd != null)
                {
                    // The pending command was built after the setup flag was cleared, so its setup
                    // name is empty. It is refilled here when the dropped run had carried setup
                    // data.
                    if (e.Result is InitializerSet)
                        _pendingCmd.InitializerQueryName = GetEmbeddedInitializerQueryName();
                    workerSql.RunWorkerAsync(_pendingCmd);
                    _pendingCmd = null;
                    return;
                }
                ShowLoading(false);
                // DoWork returns its own exceptions as the result, and e.Error is the fallback for
                // failures outside that handler.
                var ex = e.Result as Exception;
                if (ex == null)
                    ex = e.Error;
                if (ex != null)
                {
                    // On error the panel stays disabled and no hook is called.
                    ShowError(ex);
                    return;
                }
                else
                {
                    ShowError(null);
                    Enabled = true;
                }

                var ds = e.Result as DataSet;
                if (ds == null)
                {
                    var resultSet = e.Result as InitializerSet;
                    if (resultSet != null)
                    {
                        if (resultSet.InitData != null)
                        {
                            try
                            {
                                // If the setup hook fails, its error is shown, but the main data
                                // is still handed to OnCommandComplete below.
                                OnInitializerCommandComplete(resultSet.InitData);
                            }
                            catch (Exception exc)
                            {
                                ExceptionLogger.Log(_log, ClassName + " - BaseView.OnInitializerCommandComplete Exception:", exc);
                                ShowError(exc);
                            }
                            finally
                            {
                                if (resultSet.InitData != null) resultSet.InitData.Dispose();
                            }
                        }
                        ds = resultSet.Data;
                    }
                }
                if (ds != null)
                {
                    try
                    {
                        OnCommandComplete(ds);
                    }
                    catch (Exception ex2)
                    {
                        ExceptionLogger.Log(_log, ClassName + " - BaseView.OnCommandComplete Exception:", ex2);
                        ShowError(ex2);
                    }
                    finally
                    {
                        // Each data set is disposed after its hook, whether the hook succeeds or
                        // throws.
                        if (ds != null) ds.Dispose();
                    }
                }
            }
        }
        #endregion BackgroundWorker Events 

        #region Display Messages (1) 
        /// <summary>
        /// Creates the error label on the first call, docked to fill the view. Passing null hides
        /// it; passing an exception shows its message above the other controls.
        /// </summary>
        private void ShowError(Exception ex)
        {
            if (_lblError == null)
            {
                _lblError = new Label();
                    _lblError.TextAlign = ContentAlignment.MiddleCenter;
                    _lblError.AutoSize = false;
                    _lblError.Dock = DockStyle.Fill;
                    _lblError.BackColor = Color.White;
                    _lblError.ForeColor = Color.Red;
                    _lblError.Font = new Font("Arial", 16F);
                Controls.Add(_lblError);
            }
            if (ex == null)
            {
                _lblError.Visible = false;
                return;
            }

            _lblError.Visible = true;
            _lblError.Text = ex.Message;
            _lblError.BringToFront();
        }
        #endregion  Display Messages 
    }
}
