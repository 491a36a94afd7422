/*
 * Runs ad hoc batch analyses by putting T-SQL in the configuration's Batch and passing it through
 * the shared AnalysisTests helpers. The tests check which findings a batch yields and that each
 * carries its script. They check that a saved run is labelled as a Diagnose Queries task and that
 * a temp-table setting changes the findings. They also check that an unparsable batch ends in
 * Error, and that MainForm refuses a blank batch with a message and saves nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.State;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient;
using Melretro.SQLdoctor.StandardClient.Controls;
using Melretro.SQLdoctor.StandardClient.Dialogs;
using Melretro.SQLdoctor.StandardClient.GridEntries;
using Xunit;

namespace Melretro.SQLdoctor.Tests
{
    /// <summary>
    /// Diagnose Queries: ad hoc batch analyses through AnalysisEngineManager, and MainForm's refusal of an empty batch.
    /// </summary>
    public class DiagnoseQueriesTests
    {
        /// <summary>
        /// The settings are passed on as name/value pairs. Any status other than Completed fails
        /// the test before a file is loaded.
        /// </summary>
        private static AnalysisResults Diagnose(string batch, params string[] settings)
        {
            AnalysisConfiguration config = AnalysisTests.Config(settings);
            config.Batch = batch;
            var run = AnalysisTests.Run(config);
            Assert.Equal(AnalysisStatus.Completed, run.Item1);
            return AnalysisResults.LoadFile(run.Item2);
        }

        [Fact]
        public void BatchWithFindingsIsSavedAsDiagnoseQueries()
        {
            AnalysisResults results = Diagnose("SELECT * FROM dbo.Orders o WITH (NOLOCK) WHERE o.Total > 100;");

            Assert.Equal(new[] { "SDR-Q1", "SDR-Q2" }, results.Recommendations.Select(r => r.ID).OrderBy(i => i));
            // Every finding must be a TSqlRecommendation whose script starts with the diagnosed
            // statement, otherwise the cast throws.
            Assert.All(results.Recommendations, r => Assert.StartsWith("SELECT * FROM dbo.Orders", ((TSqlRecommendation)r).Sql.Script));
            Assert.Equal("Diagnose Queries", new AnalysisResultsGridEntry(results.File, results.Header).TaskType);
        }

        [Fact]
        public void SelectStarOverTempTablesFollowsTheSetting()
        {
            // With the setting False, SELECT * on a temp table yields nothing, and the explicit
            // column list yields nothing either. With True, the same temp-table query yields
            // exactly one finding.
            Assert.Empty(Diagnose("SELECT OrderID FROM dbo.Orders; SELECT * FROM #work;", "BP_SelectStarAbuseIncludeTempTables", "False").Recommendations);
            Assert.Single(Diagnose("SELECT * FROM #work;", "BP_SelectStarAbuseIncludeTempTables", "True").Recommendations);
        }

        [Fact]
        public void EmptyOrUnparsableBatchMakesNoAnalysis()
        {
            AnalysisConfiguration config = AnalysisTests.Config();
            config.Batch = "SELEC FROM WHERE";
            // A batch that does not parse ends the run with Error status instead of throwing from
            // StartAnalysis.
            Assert.Equal(AnalysisStatus.Error, AnalysisTests.Run(config).Item1);

            // MainForm needs the server registered. It is removed in finally so other tests do not
            // see it.
            CommonSettings.Default.AddServer(new ServerConfiguration(new PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration.SqlConnectionInfo("localhost", "sa", ServerTests.Password)));
            // This counts saved results across all instances, so the later check catches a file
            // saved under any name.
            int before = AnalysisResults.GetExistingResults().Values.Sum(l => l.Count);
            var seen = new List<string>();
            try
            {
                // The dialog gets a whitespace-only batch and is accepted. The test then expects
                // exactly one message with this text to appear, and no new saved result.
                Gui.Run(() =>
                {
                    ServerTree tree;
                    using (MainForm form = ServerTests.OpenMainForm(out tree))
                        form.DiagnoseQueries("localhost");
                }, Gui.On<DiagnoseQueriesDialog>(d => { Gui.Field<System.Windows.Forms.TextBox>(d, "_batch").Text = "   "; d.DialogResult = System.Windows.Forms.DialogResult.OK; }),
                   Gui.Press("OK", "Enter the T-SQL to diagnose.", seen));
            }
            finally
            {
                CommonSettings.Default.RemoveServer("localhost");
            }
            Assert.Single(seen);
            Assert.Equal(before, AnalysisResults.GetExistingResults().Values.Sum(l => l.Count));
        }
    }
}
