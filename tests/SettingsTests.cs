/*
 * Checks the blocked-recommendations page of a server's settings dialog and its effect on the next
 * analysis. A server with five blocked IDs is added, and the dialog is opened through MainForm's
 * private static ShowSettingsDialog. The handler captures the grid order, unblocks SDR-D1 and
 * accepts the dialog. The saved settings are then read back, and MainForm.AnalyzeServer starts an
 * analysis whose results file an AnalysisEngineManager handler captures on completion. The handler
 * and the server are removed in finally.
 */
using System;
using System.Linq;
using System.Threading;
using Infragistics.Win.UltraWinGrid;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.State;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Persistence;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient;
using Melretro.SQLdoctor.StandardClient.Controls;
using Melretro.SQLdoctor.StandardClient.Dialogs;
using Melretro.SQLdoctor.StandardClient.Managers;
using Xunit;

namespace Melretro.SQLdoctor.Tests
{
    /// <summary>
    /// A server's settings through MainForm: the blocked recommendations' order, unblocking one, saving, and the
    /// next analysis that MainForm starts.
    /// </summary>
    public class SettingsTests
    {
        [Fact]
        public void UnblockedRecommendationComesBackInTheNextAnalysis()
        {
            var server = new ServerConfiguration(new SqlConnectionInfo("localhost", "sa", ServerTests.Password));
            // Added out of sorted order, so the grid's displayed order can be told apart from
            // insertion order.
            server.BlockedRecommendations.AddRange(new[] { "SDR-Q10", "SDR-D1", "SDR-Q2", "SDR-B1v2", "SDR-B1" });
            CommonSettings.Default.AddServer(server);
            string[] order = null;
            string file = null;
            var done = new ManualResetEvent(false);
            // Keeps the file path only on Completed and sets done, which the UI thread then polls.
            AnalysisEngineManager.StatusHandler handler = (instance, status, data, f) =>
            {
                if (status == AnalysisStatus.Completed)
                {
                    file = f;
                    done.Set();
                }
            };
            try
            {
                Gui.Run(() =>
                {
                    ServerTree tree;
                    // The empty block only disposes the form; the dialog itself is worked by the
                    // Gui.On handler while it is open.
                    using (OpenAndShowSettings(out tree))
                    {
                    }
                }, Gui.On<ServerSettingsDialog>(d =>
                {
                    UltraGrid grid = Gui.Find<UltraGrid>(d);
                    // ListObject is the BlockedRecommendation bound to each row, so the array
                    // captures the order as displayed.
                    order = grid.Rows.Select(r => ((ServerSettingsDialog.BlockedRecommendation)r.ListObject).ID).ToArray();
                    grid.Rows.Single(r => ((ServerSettingsDialog.BlockedRecommendation)r.ListObject).ID == "SDR-D1").Selected = true;
                    // Several Unblock buttons can exist, so the first one whose parent is visible
                    // is pressed.
                    Gui.All(d).OfType<System.Windows.Forms.Button>().First(b => b.Text == "Unblock" && b.Parent.Visible).PerformClick();
                    d.AcceptButton.PerformClick();
                }));

                // Displayed order sorts numbers within an ID by value: SDR-Q2 comes before
                // SDR-Q10, which plain string order would reverse, and SDR-B1 before SDR-B1v2.
                Assert.Equal(new[] { "SDR-B1", "SDR-B1v2", "SDR-D1", "SDR-Q2", "SDR-Q10" }, order);
                // Saved list keeps insertion order with SDR-D1 removed, so the grid's sort affects
                // display only.
                Assert.Equal(new[] { "SDR-Q10", "SDR-Q2", "SDR-B1v2", "SDR-B1" },
                             PersistenceManager.Load<CommonSettings>(CommonSettings.FileName).Servers.Single().BlockedRecommendations);

                AnalysisEngineManager.StatusChanged += handler;
                Gui.Run(() =>
                {
                    ServerTree tree;
                    using (ServerTests.OpenMainForm(out tree))
                    {
                        MainForm.AnalyzeServer("localhost");
                        // Polls done for up to 30 seconds through Gui.WaitFor while the form stays
                        // open for the analysis.
                        Assert.True(Gui.WaitFor(() => done.WaitOne(0), 30000));
                    }
                });
                var ids = AnalysisResults.LoadFile(file).Recommendations.Select(r => r.ID).ToList();
                // The unblocked SDR-D1 comes back, while SDR-B1, still blocked, stays out.
                Assert.Contains("SDR-D1", ids);
                Assert.DoesNotContain("SDR-B1", ids);
            }
            finally
            {
                AnalysisEngineManager.StatusChanged -= handler;
                CommonSettings.Default.RemoveServer("localhost");
            }
        }

        private static MainForm OpenAndShowSettings(out ServerTree tree)
        {
            MainForm form = ServerTests.OpenMainForm(out tree);
            // ShowSettingsDialog is private and static, so it is invoked by reflection with the
            // server name and the page to open.
            typeof(MainForm).GetMethod("ShowSettingsDialog", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                            .Invoke(null, new object[] { "localhost", ServerSettingsDialog.Page.BlockedRecommendations });
            return form;
        }
    }
}
