/*
 * Runs the live views' queries against the local server and checks the grid-entry collections
 * built from their tables. It also drives the views, tree nodes and checklists on the UI thread
 * through Gui.Run. Run loads a named query for the connected server's version and fills a
 * DataTable. The collections and views take those tables or their own queries from there. Several
 * tests register servers in CommonSettings or change a shared ServerConfiguration mid-test, and
 * they undo the registrations in finally. Checklist tests set thresholds on the configuration,
 * then wait for each checklist's background worker before reading its private lists and panels.
 */
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;
using Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes;
using Melretro.SQLdoctor.StandardClient.GridEntries;
using Melretro.SQLdoctor.StandardClient.Queries;
using Xunit;

namespace Melretro.SQLdoctor.Tests
{
    /// <summary>
    /// The live views' queries, read by QueryResourceReader and run against the SQL Server stand-in.
    /// </summary>
    public class LiveViewTests
    {
        /// <summary>
        /// With no database given, DatabaseName stays null. Reading ServerVersion needs an open
        /// connection, so GetConnection has to return one already opened.
        /// </summary>
        internal static DataTable Run(string queryName, string database = null)
        {
            var info = new SqlConnectionInfo("localhost", "sa", ServerTests.Password) { DatabaseName = database };
            using (SqlConnection connection = SQLHelper.GetConnection(info))
            using (var adapter = new SqlDataAdapter(QueryResourceReader.GetQuery(queryName, new ServerVersion(connection.ServerVersion), true), connection))
            {
                var table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        [Fact]
        public void SessionsListTheStandInsConnectionsWithTheirBatch()
        {
            // This second connection stays open and idle in HRDB while the Sessions query runs.
            // The session running that query is the only one expected to be running, so its batch
            // is the query's own text.
            var info = new SqlConnectionInfo("localhost", "reader", "Reader#2026") { DatabaseName = "HRDB" };
            using (SqlConnection other = SQLHelper.GetConnection(info))
            {
                var ds = new DataSet();
                ds.Tables.Add(Run("Sessions"));
                var sessions = new SessionsViewGridEntryCollection(ds);

                Assert.Contains(sessions, s => s.Database == "HRDB" && s.Status == "sleeping");
                SessionsViewGridEntry self = sessions.Single(s => s.Status == "running");
                Assert.Contains("FROM sys.dm_exec_sessions", self.GetBatch());
            }
        }

        [Fact]
        public void WaitsShowTheChangeSinceTheBaseline()
        {
            var baseline = new DataSet();
            baseline.Tables.Add(Run("WaitStats"));
            // The collection keeps the first snapshot as its baseline. UpdateStats then reports
            // the change for each wait type: if ASYNC_NETWORK_IO counted 5 tasks first and 8 now,
            // the entry shows 3.
            var waits = new WaitStatsViewGridEntryCollection(baseline);
            long before = System.Convert.ToInt64(baseline.Tables[0].Rows.Cast<DataRow>().Single(r => (string)r["Wait Type"] == "ASYNC_NETWORK_IO")["Waiting Tasks Count"]);

            DataTable now = Run("WaitStats");
            waits.UpdateStats(now);

            long after = System.Convert.ToInt64(now.Rows.Cast<DataRow>().Single(r => (string)r["Wait Type"] == "ASYNC_NETWORK_IO")["Waiting Tasks Count"]);
            WaitStatsViewGridEntry network = waits.Single(w => w.WaitType == "ASYNC_NETWORK_IO");
            Assert.True(after > before);
            Assert.Equal(after - before, network.WaitingTasksCount);
            Assert.Equal("Network", network.Category);
            // CXPACKET is expected to have no new waiting tasks between the two snapshots, so its
            // change is zero.
            Assert.Equal(0, waits.Single(w => w.WaitType == "CXPACKET").WaitingTasksCount);
            // A wait type that had no waits yet is listed, so that its change shows once it has some.
            Assert.Contains(waits, w => w.WaitType == "THREADPOOL");

            // The view: Refresh while its first load, which takes the baseline, still runs, and another view shown
            // before the loads end.
            Gui.Run(() =>
            {
                var node = new ServerNode(new Common.Configuration.ServerConfiguration(new SqlConnectionInfo("localhost", "sa", ServerTests.Password)));
                BaseNode waitsNode = node.Nodes.OfType<LiveViewNode<Melretro.SQLdoctor.StandardClient.Views.WaitStatsView>>().Single();
                using (var form = new System.Windows.Forms.Form())
                {
                    // The view comes from the node and is hosted in a shown form. SetActiveNode
                    // starts the first load, and RefreshView and ViewHide are called while that
                    // load is still running.
                    var view = (Melretro.SQLdoctor.StandardClient.Views.WaitStatsView)waitsNode.GetView(true);
                    form.Controls.Add(view);
                    form.Show();
                    view.SetActiveNode(waitsNode);
                    view.RefreshView();
                    view.ViewHide();
                    Assert.True(Gui.WaitFor(() => view.Enabled && Gui.Find<Infragistics.Win.UltraWinGrid.UltraGrid>(view).Rows.Count > 0));
                    // After both loads end, showing the view again must leave its toolbar enabled.
                    view.ViewShow();
                    Assert.True(Gui.Find<System.Windows.Forms.ToolStrip>(view).Enabled);
                    // The view is removed before the form is disposed, because a Form disposes its
                    // child controls.
                    form.Controls.Remove(view);
                }
            });
        }

        [Fact]
        public void QueryPlanStatsCountWhatRanAndOpenTheirDetails()
        {
            var info = new SqlConnectionInfo("localhost", "sa", ServerTests.Password);
            // The trailing comment makes this statement's text unique. Two runs on fresh
            // connections must then show an execution count of exactly 2.
            const string probe = "SELECT name FROM sys.databases WHERE name = 'HRDB' -- plan stats probe";
            for (int i = 0; i < 2; i++)
                using (SqlConnection connection = SQLHelper.GetConnection(info))
                using (var command = new SqlCommand(probe, connection))
                    Assert.Equal("HRDB", command.ExecuteScalar());

            var ds = new DataSet();
            ds.Tables.Add(Run("QueryPlanStats"));
            ActiveQueriesViewGridEntry entry = new ActiveQueriesViewGridEntryCollection(ds).Single(e => e.Query == probe);
            Assert.Equal(2, entry.ExecutionCount);

            // The details come from the query's SQL handle and must match the grid entry: the same
            // count and batch, and master as the database.
            QueryDetailsDialogGridEntry details = Melretro.SQLdoctor.StandardClient.Dialogs.QueryDetailsDialog.Read(info, entry.GetSqlHandle());
            Assert.Equal(2, details.ExecutionCount);
            Assert.Equal("master", details.Database);
            Assert.Equal(probe, details.GetBatch());
        }

        [Fact]
        public void FailingQueryShowsTheErrorAndTheViewRecoversOnRefresh()
        {
            // This configuration object is shared with the view's node. Changing its InstanceName
            // later makes the next refresh reach the local server.
            var server = new Common.Configuration.ServerConfiguration(new SqlConnectionInfo("127.0.0.1,1", "sa", ServerTests.Password));
            Gui.Run(() =>
            {
                var node = new ServerNode(server);
                BaseNode sessions = node.Nodes.OfType<LiveViewNode<Melretro.SQLdoctor.StandardClient.Views.SessionsView>>().Single();
                using (var form = new System.Windows.Forms.Form())
                {
                    var view = (Melretro.SQLdoctor.StandardClient.Views.SessionsView)sessions.GetView(true);
                    form.Controls.Add(view);
                    form.Show();
                    view.SetActiveNode(sessions);
                    // The failed load is shown as a visible red label once the view is enabled
                    // again.
                    Assert.True(Gui.WaitFor(() => view.Enabled && Gui.All(view).OfType<System.Windows.Forms.Label>().Any(l => l.Visible && l.ForeColor == System.Drawing.Color.Red)));

                    server.ConnectionInfo.InstanceName = "localhost";
                    view.RefreshView();
                    Assert.True(Gui.WaitFor(() => view.Enabled && Gui.Find<Infragistics.Win.UltraWinGrid.UltraGrid>(view).Rows.Count > 0));
                    // After a successful refresh, no red label may still be visible.
                    Assert.DoesNotContain(Gui.All(view).OfType<System.Windows.Forms.Label>(), l => l.Visible && l.ForeColor == System.Drawing.Color.Red);
                    form.Controls.Remove(view);
                }
            });
        }

        [Fact]
        public void DatabasesAndTheirFilesAndTables()
        {
            DataTable databases = Run("Databases");
            DataRow sales = databases.Rows.Cast<DataRow>().Single(r => (string)r["Database"] == "SalesDB");
            Assert.Equal("FULL", sales["Recovery Model"]);

            // The files are listed in this order, data file first and log second.
            Assert.Equal(new[] { "SalesDB", "SalesDB_log" }, Run("DatabaseFiles", "SalesDB").Rows.Cast<DataRow>().Select(r => (string)r["File"]));

            var server = new ServerNode(new Common.Configuration.ServerConfiguration(new SqlConnectionInfo("localhost", "sa", ServerTests.Password)));
            System.Func<string, DatabaseObjectsGroupNode, string[]> expand = (name, group) =>
            {
                // The database node's default children are cleared so that only the group under
                // test is loaded. Adding the node under the server gives the group both the
                // instance and the database it reads.
                var database = new DatabaseNode(name);
                database.Nodes.Clear();
                database.Nodes.Add(group);
                server.Nodes.Add(database);
                group.DoForegroundWork(group.DoBackgroundWork());
                return group.Nodes.Cast<System.Windows.Forms.TreeNode>().Select(n => n.Text).ToArray();
            };
            Assert.Equal(new[] { "dbo.Departments", "dbo.Employees" }, expand("HRDB", new TablesGroupNode()));
            // master is expected to list no user tables and no stored procedures.
            Assert.Empty(expand("master", new TablesGroupNode()));
            Assert.Empty(expand("master", new StoredProceduresGroupNode()));
        }
    
        [Fact]
        public void ChecklistsListWhatIsPastTheServersThresholds()
        {
            var configuration = new Common.Configuration.ServerConfiguration(new SqlConnectionInfo("localhost", "sa", ServerTests.Password));
            // With 13 days, SalesDB's 12-day-old backup passes and ArchiveDB's 45-day-old one does
            // not. So the full-backup list holds only ArchiveDB.
            configuration.CheckListThreshold.FullBackupThreshold = 13;
            configuration.CheckListThreshold.FailedJobsThreshold = 72;
            Gui.Run(() =>
            {
                var node = new ServerNode(configuration);
                var recovery = new Melretro.SQLdoctor.StandardClient.Controls.ServerView.DisasterRecoveryChecklist();
                var jobs = new Melretro.SQLdoctor.StandardClient.Controls.ServerView.SQLJobsChecklist();
                recovery.defaultThresholds = jobs.defaultThresholds = Common.Configuration.CheckListThresholds.Defaults;
                recovery.server = jobs.server = configuration;
                recovery.EngineProvider = jobs.EngineProvider = node;
                recovery.RefreshData();
                jobs.RefreshData();
                // The counts and lists are filled by each checklist's background worker. The test
                // waits for both workers to go idle with positive counts before reading the lists.
                Assert.True(Gui.WaitFor(() => !Gui.Field<System.ComponentModel.BackgroundWorker>(recovery, "backgroundWorker1").IsBusy && recovery.SuspectPagesCount > 0
                    && !Gui.Field<System.ComponentModel.BackgroundWorker>(jobs, "backgroundWorker1").IsBusy && jobs.LongJobsCount > 0));

                Assert.Equal(new[] { "ArchiveDB" }, Gui.Field<System.Collections.Generic.List<string>>(recovery, "FullBackupList"));
                Assert.Contains("SalesDB", Gui.Field<System.Collections.Generic.List<string>>(recovery, "LogBackupList"));
                Assert.Equal(new[] { "ArchiveDB" }, Gui.Field<System.Collections.Generic.List<string>>(recovery, "SuspectPagesList"));
                Assert.Equal(new[] { "Index maintenance" }, Gui.Field<System.Collections.Generic.List<string>>(jobs, "LongJobsList"));
                Assert.Equal(new[] { "Nightly full backup" }, Gui.Field<System.Collections.Generic.List<string>>(jobs, "FailedJobsList"));
            });
        }

        [Fact]
        public void DiskAndPerformanceChecklistsReadTheHostAndTheServer()
        {
            var node = new ServerNode(new Common.Configuration.ServerConfiguration(new SqlConnectionInfo("localhost", "sa", ServerTests.Password)));
            System.Exception error;
            // The test expects drives to be listed with 101 and none with 0. The error output is
            // not checked for either call.
            Assert.NotEmpty(node.GetRealTimeEngine().GetDiskSpaceChecklist(101, out error));
            Assert.Empty(node.GetRealTimeEngine().GetDiskSpaceChecklist(0, out error));

            System.Collections.Generic.Dictionary<string, int> values = node.GetRealTimeEngine().GetPerformanceCheckListData(out error);
            Assert.Null(error);
            // The processor value must lie between 0 and 100, and memory must be positive.
            Assert.InRange(values["processor"], 0, 100);
            Assert.True(values["memory"] > 0);
        }

        [Fact]
        public void LinuxInstanceCollapsesTheHostChecklistsAndReadsNothing()
        {
            // With IsLinux set, the disk checklist is expected to read nothing. Its header stays
            // collapsed, its drive list stays null, and its panel status stays Unknown.
            var configuration = new Common.Configuration.ServerConfiguration(new SqlConnectionInfo("localhost", "sa", ServerTests.Password)) { IsLinux = true };
            Gui.Run(() =>
            {
                var disks = new Melretro.SQLdoctor.StandardClient.Controls.ServerView.DiskDrivesChecklist();
                disks.defaultThresholds = Common.Configuration.CheckListThresholds.Defaults;
                disks.server = configuration;
                disks.EngineProvider = new ServerNode(configuration);
                disks.RefreshData();
                Assert.True(Gui.WaitFor(() => !Gui.Field<System.ComponentModel.BackgroundWorker>(disks, "backgroundWorker1").IsBusy));

                Assert.False(Gui.Field<Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer.ServerViewHeader>(disks, "serverViewHeader1").Expanded);
                Assert.Null(Gui.Field<System.Collections.Generic.List<string>>(disks, "DiskDriveList"));
                Assert.Equal(Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemStatus.Unknown,
                    Gui.Field<Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemPanel>(disks, "panelDiskSpace").CurrentStatus);
            });
        }

        [Fact]
        public void SecondServersOverviewShowsNothingOfTheFirst()
        {
            // A completed analysis for localhost gives the first server a newest-analysis header
            // to show.
            Assert.Equal(PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.State.AnalysisStatus.Completed, AnalysisTests.Run(AnalysisTests.Config()).Item1);
            var first = new Common.Configuration.ServerConfiguration(new SqlConnectionInfo("localhost", "sa", ServerTests.Password));
            // The second server is marked Linux, so its host checklists read nothing. The view
            // must show zeros and Unknown for it instead of values carried over from the first
            // server.
            var second = new Common.Configuration.ServerConfiguration(new SqlConnectionInfo("127.0.0.1,1433", "sa", ServerTests.Password)) { IsLinux = true };
            Common.CommonSettings.Default.AddServer(first);
            Common.CommonSettings.Default.AddServer(second);
            try
            {
                Gui.Run(() =>
                {
                    var view = new Melretro.SQLdoctor.StandardClient.Views.ServerOverviewView();
                    var disks = Gui.Field<Melretro.SQLdoctor.StandardClient.Controls.ServerView.DiskDrivesChecklist>(view, "_disks");
                    var performance = Gui.Field<Melretro.SQLdoctor.StandardClient.Controls.ServerView.PerformanceMetricsChecklist>(view, "_performance");
                    var analysis = Gui.Field<Melretro.SQLdoctor.StandardClient.Controls.ServerView.SQLdoctorAnalysisChecklist>(view, "_analysis");
                    System.Func<bool> loaded = () => !Gui.Field<System.ComponentModel.BackgroundWorker>(disks, "backgroundWorker1").IsBusy
                                                     && !Gui.Field<System.ComponentModel.BackgroundWorker>(performance, "backgroundWorker1").IsBusy;
                    System.Func<string, Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemStatus> status =
                        panel => Gui.Field<Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemPanel>(panel == "panelDiskSpace" ? (object)disks : performance, panel).CurrentStatus;
                    // shown collects the analysis header's presence, then five counts, then five
                    // panel statuses. Skip(6) therefore selects the statuses, and index 3 is
                    // Memory.
                    System.Func<object[]> shown = () => new object[]
                    {
                        Gui.Field<Common.Recommendations.AnalysisResultsHeader>(analysis, "CurrentAnalysisResultsHeader") != null,
                        disks.DiskSpaceCount, performance.CPUUsage, performance.Memory, performance.Blocking, performance.Network,
                        status("panelDiskSpace"), status("panelCPU"), status("panelMemory"), status("panelBlocking"), status("panelNetwork"),
                    };

                    view.SetActiveNode(new ServerNode(first));
                    Assert.True(Gui.WaitFor(loaded));
                    object[] firstShown = shown();
                    var unknown = Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemStatus.Unknown;
                    Assert.True((bool)firstShown[0] && (int)firstShown[3] > 0);
                    Assert.DoesNotContain(unknown, firstShown.Skip(6));
                    view.SetActiveNode(new ServerNode(second));
                    Assert.True(Gui.WaitFor(loaded));
                    Assert.Equal(new object[] { false, 0, 0, 0, 0, 0, unknown, unknown, unknown, unknown, unknown }, shown());
                });
            }
            finally
            {
                Common.CommonSettings.Default.RemoveServer("localhost");
                Common.CommonSettings.Default.RemoveServer("127.0.0.1,1433");
            }
        }

        [Fact]
        public void ServerExplorerCategoryIsReadFromTheHostAndAnUnreachableHostGivesItsError()
        {
            var info = new SqlConnectionInfo("localhost", "sa", ServerTests.Password);
            var node = new ServerNode(new Common.Configuration.ServerConfiguration(info));
            // The Windows process data is keyed by process id as a string. This test's own process
            // must be listed with more than one thread.
            var results = (Common.RealTime.RealTimeServerDataResults)node.GetRealTimeEngine().GetServerData(PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services.RealTimeServerData.WindowsProcess);
            var processes = (Common.RealTime.GridData.RealTimeGridDataList)results.Data;
            Common.RealTime.GridData.RealTimeGridData self = processes.Single(p => p.Key == System.Diagnostics.Process.GetCurrentProcess().Id.ToString());
            Assert.True(System.Convert.ToUInt32(self["ThreadCount"]) > 1);
            // The grid's columns are exactly these four, in this order.
            Assert.Equal(new[] { "ProcessId", "Name", "ThreadCount", "WorkingSetSize" }, processes.GetItemProperties(null).Cast<System.ComponentModel.PropertyDescriptor>().Select(c => c.Name));

            // The WMI host name is one that cannot be resolved. The failure is expected to come
            // back as exactly one entry in Exceptions instead of being thrown.
            info.WmiConnectionInfo = new WmiConnectionInfo { MachineName = "no-such-host.invalid" };
            results = (Common.RealTime.RealTimeServerDataResults)new ServerNode(new Common.Configuration.ServerConfiguration(info)).GetRealTimeEngine()
                .GetServerData(PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services.RealTimeServerData.WindowsProcess);
            Assert.Single(results.Exceptions);
        }
}
}
