/*
 * Shows the configured servers in a ServerGroupControl that fills the view. Each change the view
 * is told about (a server added, servers removed, an analysis saved or deleted) is forwarded
 * unchanged to that control, so the control alone keeps the cards up to date.
 */
using System.Windows.Forms;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient.Controls.ServerGroup;
using Melretro.SQLdoctor.StandardClient.Properties;

namespace Melretro.SQLdoctor.StandardClient.Views.ControlPanels
{
    /// <summary>
    /// The Dashboard: a card for each configured server.
    /// </summary>
    public class DashboardView : BaseView
    {
        private readonly ServerGroupControl _servers = new ServerGroupControl { Dock = DockStyle.Fill };

        public DashboardView()
        {
            HeadingText = "Dashboard";
            SubHeadingText = "The SQL Server instances that SQL doctor analyzes";
            HeadingImage = Resources.SQLdoctorStandard_32;
            ShowHeader(true);
            ShowHeadingTools(HeaderTools.None);
            Controls.Add(_servers);
            // BringToFront puts the fill-docked control at the front of the z-order. WinForms
            // docks that control last, so it takes whatever space the header leaves.
            _servers.BringToFront();
        }

        internal override void ServerAdded(ServerConfiguration sc)
        {
            _servers.ServerAdded(sc);
        }

        internal override void RemovedServers()
        {
            _servers.RemovedServers();
        }

        internal override void AddAnalysisResult(string instance, string file, AnalysisResultsHeader header)
        {
            _servers.AddAnalysisResult(instance, file, header);
        }

        internal override void RemoveAnalysisResult(string instance, string file)
        {
            _servers.RemoveAnalysisResult(instance, file);
        }
    }
}
