/*
 * Shows a server's health checklists above its server explorer in one scrolling panel.
 * BaseNodeChanged looks up the ServerConfiguration by instance name, gives each control the server
 * node, the server and the default thresholds, and then refreshes. RefreshView, also run by the
 * Refresh button, reloads the five checklists and the header's as-of date. The explorer is only
 * given its engine provider and has no refresh call here.
 */
using System.Windows.Forms;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.StandardClient.Controls.ServerExplorer;
using Melretro.SQLdoctor.StandardClient.Controls.ServerView;
using Melretro.SQLdoctor.StandardClient.Properties;

namespace Melretro.SQLdoctor.StandardClient.Views
{
    /// <summary>
    /// A server's overview: its checklists and the server explorer, each given the server, the default thresholds
    /// and the server node as its engine provider (the analysis checklist reads the newest saved analysis instead).
    /// Refresh reads the checklists again.
    /// </summary>
    public class ServerOverviewView : BaseView
    {
        private readonly DisasterRecoveryChecklist _disasterRecovery = new DisasterRecoveryChecklist { Dock = DockStyle.Top };
        private readonly SQLJobsChecklist _jobs = new SQLJobsChecklist { Dock = DockStyle.Top };
        private readonly DiskDrivesChecklist _disks = new DiskDrivesChecklist { Dock = DockStyle.Top };
        private readonly PerformanceMetricsChecklist _performance = new PerformanceMetricsChecklist { Dock = DockStyle.Top };
        private readonly SQLdoctorAnalysisChecklist _analysis = new SQLdoctorAnalysisChecklist { Dock = DockStyle.Top };
        private readonly ServerExplorerControl _explorer = new ServerExplorerControl { Dock = DockStyle.Top, AutoSize = true };

        public ServerOverviewView()
        {
            HeadingImage = Resources.server_32;
            ShowHeader(true);
            ShowHeadingTools(HeaderTools.Refresh | HeaderTools.AsOfDate);
            // AutoScroll lets the panel scroll when the stacked checklists are taller than the
            // view.
            var panel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            // Top-docked controls stack in reverse order of adding: _disasterRecovery, added last,
            // sits at the top, and _explorer, added first, sits at the bottom.
            panel.Controls.Add(_explorer);
            panel.Controls.Add(_analysis);
            panel.Controls.Add(_performance);
            panel.Controls.Add(_disks);
            panel.Controls.Add(_jobs);
            panel.Controls.Add(_disasterRecovery);
            Controls.Add(panel);
            panel.BringToFront();
        }

        protected override void BaseNodeChanged()
        {
            // An instance that is not in the settings makes the method return early, leaving the
            // headings and the checklists as they were.
            ServerConfiguration server = CommonSettings.Default.FindServer(GetInstanceName());
            if (server == null)
                return;
            HeadingText = server.InstanceName;
            SubHeadingText = "Server overview";
            // A checklist's threshold setters start its refresh: the engine and the server are set first, so that
            // the refresh reads this server and not the one shown before.
            CheckListThresholds defaults = CheckListThresholds.Defaults;
            _disasterRecovery.EngineProvider = _baseNode;
            _disasterRecovery.server = server;
            _disasterRecovery.defaultThresholds = defaults;
            _jobs.EngineProvider = _baseNode;
            _jobs.server = server;
            _jobs.defaultThresholds = defaults;
            _disks.EngineProvider = _baseNode;
            _disks.server = server;
            _disks.defaultThresholds = defaults;
            _performance.EngineProvider = _baseNode;
            _performance.server = server;
            _performance.defaultThresholds = defaults;
            // _analysis gets no EngineProvider; it gets the instance name instead.
            _analysis.server = server;
            _analysis.defaultThresholds = defaults;
            _analysis.Instance = server.InstanceName;
            _explorer.EngineProvider = _baseNode;
            RefreshView();
        }

        internal override bool RefreshView()
        {
            // The checklists refresh top-down in their display order, one after another on this
            // thread.
            _disasterRecovery.RefreshData();
            _jobs.RefreshData();
            _disks.RefreshData();
            _performance.RefreshData();
            _analysis.RefreshData();
            UpdateHeaderAsOfDate();
            // Returns true whatever the checklists' refreshes did.
            return true;
        }

        internal override void OnRefreshClicked(object sender, System.EventArgs e)
        {
            // Runs the same refresh as the last step of a node change, without looking the server
            // up again.
            RefreshView();
        }

        internal override string GetHelpTopic()
        {
            return HelpTopics.ServerHealth;
        }
    }
}
