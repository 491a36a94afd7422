/*
 * Represents one configured server as a tree node: the constructor labels it with the instance
 * name, picks a cloud or plain server image, and adds fixed child nodes for analysis results,
 * databases, the Sessions and Waits live views and active queries. The node hands out connection
 * info and a real-time engine built from its configuration, and caches the engine until
 * ConnectionSettingsChanged clears it. Every ServerNode shares one lazily created overview view,
 * guarded by a static lock. Each context menu item raises a TreeNodeEvent through OnNodeEvent, and
 * a request for the Overview instance view selects this node, while every other view goes to the
 * base class.
 */
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Services;
using Melretro.SQLdoctor.StandardClient.Views;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes
{
    /// <summary>
    /// A configured server in the tree. Its context menu raises the server's TreeNodeEvents.
    /// </summary>
    public class ServerNode : BaseNode
    {
        /// <summary>
        /// Source of the instance name and connection info for everything this node hands out.
        /// </summary>
        private readonly ServerConfiguration _configuration;
        /// <summary>
        /// Cached engine; it is null until GetRealTimeEngine first builds it, and null again after
        /// ConnectionSettingsChanged.
        /// </summary>
        private IRealTimeEngine _realTimeEngine;

        public ServerNode(ServerConfiguration configuration)
        {
            _configuration = configuration;
            Text = configuration.InstanceName;
            SetNodeImage(this, configuration.IsCloudServer ? "DBaaSserver" : "Server");
            HasAnalysisResults = true;
            Nodes.Add(new AnalysisResultsGroupNode());
            Nodes.Add(new DatabasesGroupNode());
            Nodes.Add(new LiveViewNode<SessionsView>("Sessions", "Sessions", InstanceView.Sessions));
            Nodes.Add(new LiveViewNode<WaitStatsView>("Waits", "Waits", InstanceView.Waits));
            Nodes.Add(new ActiveQueriesNode());
        }

        /// <summary>
        /// Static, so this lock and the view below are shared by every ServerNode rather than held
        /// once per server.
        /// </summary>
        private static readonly object ViewLock = new object();
        private static ServerOverviewView _view;

        public override BaseView GetView(bool create)
        {
            lock (ViewLock)
            {
                // Creates the view only when asked to; with create false and no view yet, the
                // caller gets null.
                if (_view == null && create)
                    _view = new ServerOverviewView();
                return _view;
            }
        }

        public override string GetInstanceName()
        {
            return _configuration.InstanceName;
        }

        public override SqlConnectionInfo GetConnectionInfo()
        {
            // Hands out the result of Clone rather than the stored ConnectionInfo itself.
            return _configuration.ConnectionInfo.Clone();
        }

        public override IRealTimeEngine GetRealTimeEngine()
        {
            if (_realTimeEngine == null)
                _realTimeEngine = RecommendationServicesFactory.GetService<IRecommendationService>().GetRealTimeEngine(_configuration.ConnectionInfo.Clone());
            return _realTimeEngine;
        }

        internal override void ConnectionSettingsChanged(string instance)
        {
            // Dropping the cached engine makes the next GetRealTimeEngine build a new one from the
            // configuration's current connection info.
            _realTimeEngine = null;
            base.ConnectionSettingsChanged(instance);
        }

        internal override void AddContextMenuItems(ToolStripItemCollection items)
        {
            items.Add(Item("Analyze", TreeNodeEvent.ServerAnalyze));
            items.Add(Item("Diagnose Queries", TreeNodeEvent.ServerDiagnoseQueries));
            items.Add(new ToolStripSeparator());
            items.Add(Item("General Settings", TreeNodeEvent.ServerGeneralSettings));
            items.Add(Item("Blocked Recommendations", TreeNodeEvent.ServerBlockedRecommendations));
            items.Add(Item("Blocked Databases", TreeNodeEvent.ServerBlockedDatabases));
            items.Add(new ToolStripSeparator());
            items.Add(Item("Remove", TreeNodeEvent.ServerRemove));
        }

        /// <summary>
        /// The lambda captures tne, so each menu item keeps its own event and raises it through
        /// OnNodeEvent when clicked.
        /// </summary>
        private ToolStripMenuItem Item(string text, TreeNodeEvent tne)
        {
            var item = new ToolStripMenuItem(text);
            item.Click += (s, e) => OnNodeEvent(tne);
            return item;
        }

        internal override bool IsChildInstanceView(InstanceView v, string instance, object data)
        {
            // Claims every instance view for this server, whatever the view, instance or data.
            return true;
        }

        /// <summary>The overview is this node's own view; the other views are its children's.</summary>
        internal override void ShowInstanceViewNow(InstanceView v, string instance, object data)
        {
            // The TreeView null check covers a node that is not in a tree; such a request then
            // falls to the base class, like any view other than Overview.
            if (v == InstanceView.Overview && TreeView != null)
                TreeView.SelectedNode = this;
            else
                base.ShowInstanceViewNow(v, instance, data);
        }
    }
}
