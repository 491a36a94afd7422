using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Helpers;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient;
using Melretro.SQLdoctor.StandardClient.Controls;
using Melretro.SQLdoctor.StandardClient.Controls.ServerGroup;
using Melretro.SQLdoctor.StandardClient.Listeners;
using Wintellect.PowerCollections;
using Xunit;

namespace Melretro.SQLdoctor.Tests
{
    /// <summary>
    /// A scheduled analysis's mailslot message, as the service writes it, read as the listener reads it and handed to
    /// MainForm, whose dashboard card then shows the analysis.
    /// </summary>
    public class ListenerTests
    {
        [Fact]
        public void CompletedCheckupMessageReachesTheDashboard()
        {
            CommonSettings.Default.AddServer(new ServerConfiguration(new PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration.SqlConnectionInfo("localhost", "sa", ServerTests.Password)));
            try
            {
                Gui.Run(() =>
                {
                    ServerTree tree;
                    using (MainForm form = ServerTests.OpenMainForm(out tree))
                    {
                        // The service saved a checkup with three recommendations after the window opened.
                        var checkup = new AnalysisResults("localhost", DateTime.Now.AddSeconds(1), DateTime.Now.AddSeconds(2),
                            Enumerable.Range(1, 3).Select(i => new PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations.Recommendation { ID = "SDR-B" + i }), null, new AnalysisValues());
                        string file = checkup.Save();
                        var message = new MemoryStream();
                        using (var deflate = new DeflateStream(message, CompressionMode.Compress, true))
                            new BinaryFormatter().Serialize(deflate, new Triple<string, string, string>("checkup", "localhost", file));

                        var t = (Triple<string, string, string>)ApplicationHelper.Deserialize(message.ToArray(), true);
                        var handler = (Delegate)typeof(ScheduledAnalysisListener).GetField("ScheduledAnalysisComplete", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                        handler.DynamicInvoke(ScheduledTaskType.Checkup, t.Second, t.Third);
                        AnalysisSummary summary = Gui.Find<AnalysisSummary>(form);
                        Assert.Contains("Recommendations: 3", Gui.All(summary).OfType<System.Windows.Forms.Label>().Single().Text);
                    }
                });
            }
            finally
            {
                CommonSettings.Default.RemoveServer("localhost");
            }
        }
    }
}
