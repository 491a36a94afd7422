/*
 * Runs whole analyses through AnalysisEngineManager against the local server and checks the saved
 * result files, the analysis checklist and the result views that read them. Config and Run are
 * shared helpers, and DiagnoseQueriesTests and LiveViewTests use them too. Config builds a
 * localhost configuration with fixed backup and CHECKDB thresholds and applies name/value
 * overrides. Run hooks the manager's static StatusChanged event, starts the analysis, and blocks
 * until a final status arrives and the manager no longer reports a running analysis. The manager
 * is static and refuses a second analysis while one runs, so each Run must finish and unhook
 * before the next one starts. Found reduces results to sorted "ID database" strings so the tests
 * can compare lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.State;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes;
using Melretro.SQLdoctor.StandardClient.GridEntries;
using Melretro.SQLdoctor.StandardClient.Views;
using Melretro.SQLdoctor.StandardClient.Managers;
using Xunit;

namespace Melretro.SQLdoctor.Tests
{
    /// <summary>
    /// Analyses through AnalysisEngineManager against the SQL Server stand-in's seed: SalesDB (full backup 12 days
    /// old, auto-shrink on), HRDB (CHECKDB 20 days old, auto-close on), ArchiveDB (backup 45 days old, never
    /// checked); the system databases are within the thresholds.
    /// </summary>
    public class AnalysisTests
    {
        /// <summary>
        /// Reads settings as name/value pairs. The loop needs i + 1 &lt; Length, so a trailing name
        /// with no value is ignored, and a later pair with the same name overwrites an earlier one.
        /// For example, Config("DaysSinceLastBackup", "12.5") runs once with i = 0 and replaces the
        /// default "1" with "12.5".
        /// </summary>
        internal static AnalysisConfiguration Config(params string[] settings)
        {
            var config = new AnalysisConfiguration(new SqlConnectionInfo("localhost", "sa", ServerTests.Password));
            // These two defaults decide which seeded databases the default-run assertions expect.
            // Other tests change them only through the settings pairs.
            config.Settings["DaysSinceLastBackup"] = "1";
            config.Settings["DaysSinceLastCheckDB"] = "14";
            for (int i = 0; i + 1 < settings.Length; i += 2)
                config.Settings[settings[i]] = settings[i + 1];
            return config;
        }

        /// <summary>
        /// Runs an analysis to its end; the final status and the saved file. whileRunning is called when the
        /// engine reports that it started.
        /// </summary>
        internal static Tuple<AnalysisStatus, string> Run(AnalysisConfiguration config, Action whileRunning = null)
        {
            // The handler runs on whichever thread raises the event. It writes result before
            // calling Set, so the waiting thread reads a filled value once WaitOne returns.
            var done = new ManualResetEvent(false);
            Tuple<AnalysisStatus, string> result = null;
            // The handler ignores the instance argument. Any analysis that reports a final status
            // while it is hooked ends this wait.
            AnalysisEngineManager.StatusHandler handler = (instance, status, data, file) =>
            {
                // whileRunning runs inside the handler, once for each Started report. This lets a
                // test act while the engine counts as running.
                if (status == AnalysisStatus.Started && whileRunning != null)
                    whileRunning();
                // Completed, Cancelled and Error are the only statuses that end the wait. The file
                // is stored exactly as reported, so a cancelled run can return an empty name.
                if (status == AnalysisStatus.Completed || status == AnalysisStatus.Cancelled || status == AnalysisStatus.Error)
                {
                    result = Tuple.Create(status, file);
                    done.Set();
                }
            };
            // The handler is hooked before StartAnalysis so that a Started or final report from a
            // fast run is not missed.
            AnalysisEngineManager.StatusChanged += handler;
            try
            {
                AnalysisEngineManager.StartAnalysis(config);
                // If the analysis does not end within 30 seconds, the assert throws. The finally
                // block still unhooks the handler.
                Assert.True(done.WaitOne(30000));
                // The manager forgets the engine right after it reports the end.
                Assert.True(SpinWait.SpinUntil(() => !AnalysisEngineManager.IsAnalysisRunning(), 5000));
                return result;
            }
            finally
            {
                // Without this, the static event would keep calling this closure during later
                // tests' analyses and could end their waits.
                AnalysisEngineManager.StatusChanged -= handler;
            }
        }

        /// <summary>
        /// The cast to IProvideDatabase throws if a recommendation lacks it. The strings are sorted
        /// so that comparisons do not depend on the engine's order.
        /// </summary>
        private static IEnumerable<string> Found(AnalysisResults results)
        {
            return results.Recommendations.Select(r => r.ID + " " + ((IProvideDatabase)r).Database).OrderBy(s => s);
        }

        [Fact]
        public void AnalysisIsSavedAndLoadedBack()
        {
            Tuple<AnalysisStatus, string> run = Run(Config());

            Assert.Equal(AnalysisStatus.Completed, run.Item1);
            AnalysisResults results = AnalysisResults.LoadFile(run.Item2);
            // SDR-B1 follows the backup threshold (SalesDB at 12 days and ArchiveDB at 45 are both
            // past 1). SDR-B2 lists HRDB (20 days, past 14) and ArchiveDB (never checked).
            Assert.Equal(new[] { "SDR-B1 ArchiveDB", "SDR-B1 SalesDB", "SDR-B2 ArchiveDB", "SDR-B2 HRDB", "SDR-D1 SalesDB", "SDR-D2 HRDB" }, Found(results));
            var shrink = (Recommendation)results.Recommendations.Single(r => r.ID == "SDR-D1");
            // The optimize script turns auto-shrink off, and the undo script turns it back on for
            // the same database.
            Assert.Equal("ALTER DATABASE [SalesDB] SET AUTO_SHRINK OFF WITH NO_WAIT;", shrink.OptimizeScript);
            Assert.Equal("ALTER DATABASE [SalesDB] SET AUTO_SHRINK ON WITH NO_WAIT;", shrink.UndoScript);
            // GetExistingResults is keyed by instance name. Each pair holds the file in First and
            // its header in Second, and the header's count must match the six recommendations
            // above.
            Assert.Contains(AnalysisResults.GetExistingResults()["localhost"], p => p.First == run.Item2 && p.Second.RecommendationCount == 6);
        }

        [Fact]
        public void AnalysisChecklistReadsTheNewestAnalysisAgainstTheServersThresholds()
        {
            // A checkup that another test saved may start a moment ahead; this analysis must be the newest.
            SpinWait.SpinUntil(() => AnalysisResults.GetMostRecent("localhost").Second == null || AnalysisResults.GetMostRecent("localhost").Second.AnalysisStartTime < DateTime.Now, 5000);
            Assert.Equal(AnalysisStatus.Completed, Run(Config()).Item1);
            var server = new Common.Configuration.ServerConfiguration(new SqlConnectionInfo("localhost", "sa", ServerTests.Password));
            // Six equals the number of recommendations a default run produces. The test expects
            // the recommendations panel to show Check at a count equal to this threshold.
            server.CheckListThreshold.RecommendationThreshold = 6;
            Gui.Run(() =>
            {
                // The fields are set before RefreshData because RefreshData reads them. Instance
                // selects whose newest analysis is shown.
                var checklist = new Melretro.SQLdoctor.StandardClient.Controls.ServerView.SQLdoctorAnalysisChecklist();
                checklist.defaultThresholds = Common.Configuration.CheckListThresholds.Defaults;
                checklist.server = server;
                checklist.Instance = "localhost";
                checklist.RefreshData();

                // Panels are read as private fields by name, so renaming a panel field breaks
                // these lookups.
                Func<string, Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemStatus> status =
                    name => Gui.Field<Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemPanel>(checklist, name).CurrentStatus;
                Assert.Equal(Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemStatus.Check, status("_panelMostRecentAnalysis"));
                Assert.Equal(Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemStatus.Check, status("_panelRecommendations"));
                Assert.Equal(Melretro.SQLdoctor.StandardClient.Controls.ServerView.CheckListItemStatus.Warning, status("_panelPriority"));
            });
        }

        [Fact]
        public void BackupCheckFiresOnlyPastItsThreshold()
        {
            // 12.5 days lies between SalesDB's 12 and ArchiveDB's 45. So only ArchiveDB passes the
            // backup threshold.
            AnalysisResults results = AnalysisResults.LoadFile(Run(Config("DaysSinceLastBackup", "12.5")).Item2);

            Assert.Contains("SDR-B1 ArchiveDB", Found(results));
            Assert.DoesNotContain("SDR-B1 SalesDB", Found(results));
        }

        [Fact]
        public void BlockedRecommendationsAndDatabasesAreLeftOut()
        {
            AnalysisConfiguration config = Config();
            config.BlockedRecommendationTypes.Add("SDR-B2");
            config.BlockedDatabases.Add("SalesDB");

            // Starting from the six default findings, blocking SDR-B2 drops ArchiveDB and HRDB.
            // Blocking SalesDB drops SDR-B1 SalesDB and SDR-D1 SalesDB. That leaves these two.
            Assert.Equal(new[] { "SDR-B1 ArchiveDB", "SDR-D2 HRDB" }, Found(AnalysisResults.LoadFile(Run(config).Item2)));
        }

        [Fact]
        public void SecondAnalysisIsRefusedWhileOneRunsAndCancelStopsIt()
        {
            Exception second = null;
            Tuple<AnalysisStatus, string> run = Run(Config(), () =>
            {
                // The second StartAnalysis throws while the first runs. Record.Exception captures
                // it so it does not escape into the event handler. The stop is addressed by the
                // same instance name the configuration uses.
                second = Record.Exception(() => AnalysisEngineManager.StartAnalysis(Config()));
                AnalysisEngineManager.StopAnalysis("localhost");
            });

            Assert.Contains("Another operation is currently in progress", second.Message);
            Assert.Equal(AnalysisStatus.Cancelled, run.Item1);
            // A cancelled analysis reports no saved file.
            Assert.True(string.IsNullOrEmpty(run.Item2));

            // A cancel that fails the running query is still a cancel.
            var unreachable = new AnalysisConfiguration(new SqlConnectionInfo("127.0.0.1,1", "sa", ServerTests.Password));
            // This run cannot connect, so the stop comes while its query is failing. The status
            // must still be Cancelled rather than Error.
            run = Run(unreachable, () => AnalysisEngineManager.StopAnalysis("127.0.0.1,1"));
            Assert.Equal(AnalysisStatus.Cancelled, run.Item1);
            Assert.True(string.IsNullOrEmpty(run.Item2));
        }

        [Fact]
        public void SessionTSqlIsFoundWithItsApplicationUserAndHostAndEachFiltersTheList()
        {
            string file;
            // The connection stays open while the analysis runs, so its session and last batch are
            // there to be analysed. Application Name gives the value the application filter is
            // expected to show.
            using (var client = new SqlConnection("Data Source=localhost;User ID=reader;Password=Reader#2026;Initial Catalog=SalesDB;Application Name=OrdersApp;Pooling=false"))
            {
                client.Open();
                new SqlCommand("SELECT * FROM dbo.Orders WITH (NOLOCK)", client).ExecuteNonQuery();
                file = Run(Config()).Item2;
            }
            AnalysisResults results = AnalysisResults.LoadFile(file);
            IRecommendation nolock = results.Recommendations.Single(r => r.ID == "SDR-Q2");
            Assert.Equal("SalesDB", ((IProvideDatabase)nolock).Database);
            Assert.NotEmpty(nolock.AdditionalConsiderations);
            Assert.NotEmpty(nolock.Links);

            Gui.Run(() =>
            {
                var node = new AnalysisResultNode(file, results.Header);
                new TreeView().Nodes.Add(node);
                var expected = new Dictionary<FilterAnalysisResults, string>
                {
                    { FilterAnalysisResults.Application, "OrdersApp" },
                    { FilterAnalysisResults.User, "reader" },
                    { FilterAnalysisResults.Host, Environment.MachineName },
                };
                // Only the application, user and host groups are checked. Any other filtered group
                // is skipped.
                foreach (AnalysisResultsFilteredGroupNode group in node.Nodes.OfType<AnalysisResultsFilteredGroupNode>().Where(g => expected.ContainsKey(g.GetAnalysisResultFilter())))
                {
                    // The background and foreground steps run back to back on the UI thread, so
                    // the group's children exist right after this line.
                    group.DoForegroundWork(group.DoBackgroundWork());
                    var value = (AnalysisResultsFilteredNode)group.Nodes.Cast<TreeNode>().Single();
                    // Each filter value is expected to account for two recommendations. The grid
                    // opened on that value must show the same two rows.
                    Assert.Equal(expected[group.GetAnalysisResultFilter()] + " (2)", value.Text);
                    var view = new AnalysisResultView();
                    view.SetActiveNode(value);
                    UltraGrid grid = Gui.Find<UltraGrid>(view);
                    // The view loads in the background and keeps the grid disabled meanwhile, so
                    // the test polls instead of reading the grid at once.
                    Assert.True(Gui.WaitFor(() => grid.Enabled && grid.Rows.Count == 2));
                }
            });
        }

        [Fact]
        public void SelectedRecommendationStaysSelectedWhenTheSortedListIsRefreshed()
        {
            string file = Run(Config()).Item2;
            Gui.Run(() =>
            {
                var view = new AnalysisResultView();
                view.SetActiveNode(new AnalysisResultNode(file, AnalysisResults.LoadFile(file).Header));
                UltraGrid grid = Gui.Find<UltraGrid>(view);
                Assert.True(Gui.WaitFor(() => grid.Enabled && grid.Rows.Count == 6));
                var list = (System.Collections.IList)grid.DataSource;
                // This picks a row whose grid position differs from its index in the data source,
                // that is, one the grid's sort has moved. First throws if the sort moved nothing.
                // Keeping such a row selected shows that selection follows the object, not the
                // index.
                UltraGridRow row = grid.Rows.First(r => list.IndexOf(r.ListObject) != r.Index);
                row.Selected = true;
                grid.Refresh();

                // Assert.Same requires the same list object after the refresh. The details pane
                // must also show that row's recommendation.
                Assert.Same(row.ListObject, grid.Selected.Rows.Single().ListObject);
                Assert.Same(((RecommendationListGridEntry)row.ListObject).GetRecommendation(),
                            Gui.Find<Melretro.SQLdoctor.StandardClient.Controls.RecommendationDetails>(view).Recommendation);
            });
        }

        [Fact]
        public void DateNodesListOnlyTheirAnalyses()
        {
            // Both results belong to the instance name "DateRanges", so no other test's files mix
            // in. Today's run lasts 10 minutes. The older run is 40 days back and lasts 9 minutes.
            var today = new AnalysisResults("DateRanges", DateTime.Now, DateTime.Now.AddMinutes(10), null, null, null);
            var older = new AnalysisResults("DateRanges", DateTime.Now.AddDays(-40), DateTime.Now.AddDays(-40).AddMinutes(9), null, null, null);
            string[] files = { today.Save(), older.Save() };
            try
            {
                Gui.Run(() =>
                {
                    var server = new ServerNode(new ServerConfiguration(new SqlConnectionInfo("DateRanges", "sa", ServerTests.Password)));
                    new TreeView().Nodes.Add(server);
                    // The server node's first child is taken to be the group that lists all its
                    // analyses.
                    var all = (AnalysisResultsGroupNode)server.Nodes[0];
                    all.DoForegroundWork(all.DoBackgroundWork());
                    foreach (AnalysisResultsGroupRangeNode range in all.Nodes)
                    {
                        var view = new AnalysisResultsGroupView();
                        view.SetActiveNode(range);
                        Assert.Equal(range.Text, view.HeadingText);
                        var listed = Gui.Field<AnalysisResultsGridEntryCollection>(view, "_entries");
                        // The day range must list only today's file, and the month range only the
                        // older one.
                        Assert.Equal(range.IsDayRange ? files[0] : files[1], listed.Single().GetFileName());
                    }
                    // A date 40 days back always falls in an earlier month than today, because no
                    // month has 40 days. So there are exactly two range nodes, one for today and
                    // one for the older month.
                    Assert.Equal(new[] { "Today", DateTime.Now.AddDays(-40).ToString("MMMM yyyy") }, all.Nodes.Cast<TreeNode>().Select(n => n.Text));

                    // Sorted by duration, 9:00 comes before 10:00.
                    var allView = new AnalysisResultsGroupView();
                    allView.SetActiveNode(all);
                    UltraGrid grid = Gui.Find<UltraGrid>(allView);
                    // Setting the sort indicator on Duration sorts the rows. The 9-minute run then
                    // comes before the 10-minute one.
                    grid.DisplayLayout.Bands[0].Columns["Duration"].SortIndicator = SortIndicator.Ascending;
                    Assert.Equal(new[] { files[1], files[0] }, grid.Rows.Select(r => ((AnalysisResultsGridEntry)r.ListObject).GetFileName()));
                });
            }
            finally
            {
                // The files are deleted even if an assert fails, so they do not show up in other
                // tests' saved-result lists.
                foreach (string file in files)
                    System.IO.File.Delete(file);
            }
        }
    }
}
