/*
 * Drives recommendation optimization and undo through OptimizationEngineManager, then reads the
 * saved analysis results file back to check what was recorded. The Optimize helper subscribes to
 * the manager's static StatusChanged event and queues a request while holding the manager's
 * private static _lock. It then runs an optional callback while that lock is still held, waits up
 * to 30 seconds for FINISHED, and always unsubscribes. AutoShrink reads the live database flag, so
 * each test can compare the server before and after. The tests need a results file from
 * AnalysisTests.Run and a local SQL Server that accepts the sa login.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Threading;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient.GridEntries;
using Melretro.SQLdoctor.StandardClient.Managers;
using Xunit;

namespace Melretro.SQLdoctor.Tests
{
    /// <summary>
    /// Optimize and undo scripts through OptimizationEngineManager against the SQL Server stand-in, and what the
    /// results file keeps of them (and of flags).
    /// </summary>
    public class OptimizationTests
    {
        /// <summary>
        /// Shared by every test; the password is read from ServerTests so both classes log in the
        /// same way.
        /// </summary>
        private static readonly ServerConfiguration Server = new ServerConfiguration(new SqlConnectionInfo("localhost", "sa", ServerTests.Password));

        private static void Optimize(AnalysisResults results, IRecommendation r, bool undo, Action whileQueued = null)
        {
            var finished = new ManualResetEvent(false);
            // Any FINISHED status sets the event, whatever instance or recommendation raised it,
            // so a concurrent optimization finishing would also release the wait.
            OptimizationEngineManager.StatusHandler handler = (instance, status, data) =>
            {
                if (status == OptimizationStatus.FINISHED)
                    finished.Set();
            };
            OptimizationEngineManager.StatusChanged += handler;
            try
            {
                // The manager's lock is held until whileQueued has run, so the request stays queued until then.
                lock (typeof(OptimizationEngineManager).GetField("_lock", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
                {
                    OptimizationEngineManager.Optimize(Server, results, r, undo);
                    // whileQueued runs on the test thread, so an assertion failing inside it
                    // leaves the lock, and the finally removes the handler before the failure
                    // reaches the test.
                    if (whileQueued != null)
                        whileQueued();
                }
                // WaitOne returns false after 30000 ms, so a request that never finishes fails the
                // test instead of hanging it.
                Assert.True(finished.WaitOne(30000));
            }
            finally
            {
                // The event is static, so without this removal the handler and its captured wait
                // event would stay subscribed into later tests.
                OptimizationEngineManager.StatusChanged -= handler;
            }
        }

        private static bool AutoShrink(string database)
        {
            using (SqlConnection connection = Server.ConnectionInfo.GetConnection())
            using (var command = new SqlCommand("SELECT is_auto_shrink_on FROM sys.databases WHERE name = @name", connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("@name", database);
                // The bit column comes back as a boolean; if no database has that name
                // ExecuteScalar yields null and the cast throws.
                return (bool)command.ExecuteScalar();
            }
        }

        [Fact]
        public void OptimizeThenUndoChangesTheServerAndIsRecorded()
        {
            // Item2 is the path of the saved results file; the analysis must produce exactly one
            // SDR-D1, and auto shrink must start on for SalesDB.
            string file = AnalysisTests.Run(AnalysisTests.Config()).Item2;
            AnalysisResults results = AnalysisResults.LoadFile(file);
            IRecommendation shrink = results.Recommendations.Single(r => r.ID == "SDR-D1");
            Assert.True(AutoShrink("SalesDB"));

            // A second request, made while the first one is queued, is refused at once.
            Optimize(results, shrink, false, () => Assert.Throws<ApplicationException>(() => OptimizationEngineManager.Optimize(Server, results, shrink, false)));

            // Reloading from disk, rather than reusing results, shows the kept state was written
            // to the file and is not only held in memory.
            Assert.False(AutoShrink("SalesDB"));
            AnalysisResults saved = AnalysisResults.LoadFile(file);
            Assert.Equal((int)OptimizeState.OptimizedAndKept, new RecommendationListGridEntry(saved.Recommendations.Single(r => r.ID == "SDR-D1"), saved).State);

            // Undo reuses the same results object and recommendation, so the undone state lands in
            // the same file.
            Optimize(results, shrink, true);

            Assert.True(AutoShrink("SalesDB"));
            saved = AnalysisResults.LoadFile(file);
            Assert.Equal((int)OptimizeState.OptimizedAndUndone, new RecommendationListGridEntry(saved.Recommendations.Single(r => r.ID == "SDR-D1"), saved).State);
        }

        [Fact]
        public void FailingScriptIsRecordedAsAnError()
        {
            // The script names a database that does not exist, so running it raises a SqlException
            // that the manager has to record.
            var broken = new Recommendation { ID = "SDR-D1", Database = "Gone", OptimizeScript = "ALTER DATABASE [Gone] SET AUTO_SHRINK OFF WITH NO_WAIT;" };
            var results = new AnalysisResults("localhost", DateTime.Now, DateTime.Now, new IRecommendation[] { broken }, null, new AnalysisValues());
            // Saved first so there is a file at results.File to reload after the optimization.
            results.Save();

            Optimize(results, broken, false);

            AnalysisResults saved = AnalysisResults.LoadFile(results.File);
            RecommendationExecutionStatus status = saved.GetExecutionStatus(saved.Recommendations[0]);
            // The stored exception keeps its SqlException type through the save and reload.
            Assert.IsType<SqlException>(status.OptimizationException);
            // Unlike the check above, State is read from the in-memory results object, so the
            // error must show in both copies.
            Assert.Equal(RecommendationExecutionStates.Error, new RecommendationListGridEntry(broken, results).State);
        }

        [Fact]
        public void FlagIsKeptInTheResultsFile()
        {
            var first = new Recommendation { ID = "SDR-B1", Database = "SalesDB" };
            var second = new Recommendation { ID = "SDR-B2", Database = "SalesDB" };
            var results = new AnalysisResults("localhost", DateTime.Now, DateTime.Now, new IRecommendation[] { first, second }, null, new AnalysisValues());
            results.Save();

            // Only the second recommendation is toggled, and no Save follows, so ToggleFlag itself
            // must write the flag to the file.
            new RecommendationListGridEntry(second, results).ToggleFlag();

            AnalysisResults loaded = AnalysisResults.LoadFile(results.File);
            // The file keeps the recommendations' order, so index 0 is the unflagged first one and
            // index 1 the flagged second.
            Assert.False(new RecommendationListGridEntry(loaded.Recommendations[0], loaded).Flagged);
            Assert.True(new RecommendationListGridEntry(loaded.Recommendations[1], loaded).Flagged);
        }
    }
}
