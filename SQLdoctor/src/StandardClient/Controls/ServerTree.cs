using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SqlServer.MessageBox;
using System.Windows.Forms;
using Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes;
using Melretro.SQLdoctor.CommonGUI.Dialogs;
using System.ComponentModel;
using Melretro.SQLdoctor.StandardClient.Dialogs;
using Melretro.SQLdoctor.Common;
using Melretro.SQLdoctor.Common.Recommendations;
using System.Data.SqlClient;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;
using BBS.TracerX;

namespace Melretro.SQLdoctor.StandardClient.Controls
{
    public partial class ServerTree : UserControl
    {
        public delegate void ServerTreeNodeMenuEventHandler(BaseNode node, TreeNodeEvent tne);
        public event ServerTreeNodeMenuEventHandler NodeMenuEvent;

        public event EventHandler RemovedServers;
        public delegate bool ServerTreeNodeSelectedEventHandler(BaseNode sender);
        public event ServerTreeNodeSelectedEventHandler ServerTreeNodeSelected;

        static readonly Logger _log = Logger.GetLogger("ServerTree");

        /// <summary>
        /// Stays true until the first load of configured servers has been added to the tree.
        /// </summary>
        private bool _loading = true;

        // Date the clock last ticked to signify a new day.
        DateTime _current = DateTime.Now;

        /// <summary>
        /// Server nodes that need to do work in the background.
        /// </summary>
        private Queue<BaseNode> _backgroundNodes = new Queue<BaseNode>();

        /// <summary>
        /// Lock object for the queue of server nodes.
        /// </summary>
        private object _lockBackgroundNodes = new object();

        /// <summary>
        /// Defalut constructor
        /// </summary>
        public ServerTree()
        {
            InitializeComponent();
        }

        #region UserControl overrides

        /// <summary>
        /// UserContrl OnLoad method
        /// </summary>
        /// <param name="e">eventsArgs</param>
        private void ServerTree_Load(object sender, EventArgs e)
        {
            // Both the tree and the banner stay hidden until the load completes and picks which
            // one to show.
            BuildTree();
            addServerBanner.Visible = false;
            treeServers.Visible = false;
            treeServers.Dock = DockStyle.Fill;

        }

        #endregion

        #region Build Tree

        /// <summary>
        /// Builds the tree of servers.
        /// </summary>
        private void BuildTree()
        {
            treeServers.Nodes.Clear();
            // The tree is cleared before reloading. The load does not run in the designer or while
            // a load is already running.
            if (!DesignMode && worker != null && !worker.IsBusy)
            {
                worker.RunWorkerAsync();
            }
        }
        #endregion

        #region GetSelectedInstance, GetAnalysisResultFilename, GetSelectedInstanceConnectionInfo

        internal String GetSelectedInstance()
        {
            BaseNode bn = treeServers.SelectedNode as BaseNode;
            // An empty string means no BaseNode is selected.
            if (null == bn)
                return String.Empty;
            return bn.GetInstanceName();
        }

        internal BaseNode GetSelectedNode()
        {
            BaseNode bn = treeServers.SelectedNode as BaseNode;
            return bn;
        }

        internal String GetAnalysisResultFilename()
        {
            BaseNode bn = treeServers.SelectedNode as BaseNode;
            if (null == bn)
                return String.Empty;
            return bn.GetAnalysisResultFilename();
        }

        internal SqlConnectionInfo GetSelectedInstanceConnectionInfo()
        {
            BaseNode bn = treeServers.SelectedNode as BaseNode;
            if (null == bn)
                return null;
            return bn.GetConnectionInfo();
        }

        #endregion

        #region RemoveServer, RemoveServerInstance

        /// <summary>
        /// Call from MainForm to remove the selected server.
        /// </summary>
        internal void RemoveServer()
        {
            RemoveServer(GetSelectedInstance());
        }

        /// <summary>
        /// Call from MainForm to remove a server.
        /// </summary>
        /// <param name="instance">The instance to removve.</param>
        internal void RemoveServer(string instance)
        {
            // While the initial load runs, the tree is still being filled, so adding or removing
            // is refused.
            if (worker.IsBusy)
            {
                ApplicationMessageBox.ShowError(this.FindForm(), "Please wait while the existing servers are loaded.");
                return;
            }

            using (RemoveServerDialog dlg = new RemoveServerDialog(treeServers, instance))
            {
                dlg.ShowDialog(this.FindForm());
            }

            // Notify any servers that the list was changed, or it's just a quick check and 
            // no update is needed.
            BaseNode bn;
            // Nodes are notified whatever the dialog result was. Each node decides whether
            // anything changed.
            foreach (TreeNode tn in this.treeServers.Nodes)
            {
                bn = tn as BaseNode;
                if (null != bn)
                {
                    bn.RemovedServers();
                }
            }
            if (null != RemovedServers)
            {
                RemovedServers(this, null);
            }
        }

        #endregion

        #region AddServer

        /// <summary>
        /// Call from MainForm to add a new server.
        /// </summary>
        internal void AddServer()
        {
            if (worker.IsBusy)
            {
                ApplicationMessageBox.ShowError(this.FindForm(), "Please wait while the existing servers are loaded.");
                return;
            }

            // Get new server.
            String instance = String.Empty;

            using (AddServerDialog aDlg = new AddServerDialog())
            {
                // If user clicks on OK, add the new server.
                if (DialogResult.OK == aDlg.ShowDialog(this.FindForm()))
                {
                    SqlConnectionInfo ci = aDlg.GetConnectionInfo();
                    if (ci != null)
                    {
                        ServerConfiguration sc = new ServerConfiguration(ci);
                        sc.IsProductionServer = aDlg.Production;
                        sc.IsTransactionServer = aDlg.OLTP;
                        sc.IsCloudServer = aDlg.Cloud;
                        sc.IsAmazonServer = aDlg.Amazon;
                        sc.IsAzureServer = aDlg.Azure;

						using (SqlConnection sqlConnection = ci.GetConnection())
						{
							// If the connection cannot be opened, the exception leaves this method
							// before the server reaches the tree or the saved settings, so nothing
							// is added.
							sqlConnection.Open();
							if (!string.IsNullOrEmpty(sqlConnection.ServerVersion))
							{
								// Only the major part of the server version is compared. For
								// example, "11.0.2100" gives 11, which enables extended events,
								// and "10.50.1600" gives 10, which disables them. If ServerVersion
								// is empty, the flag is left as ServerConfiguration set it.
								if (Convert.ToInt32(sqlConnection.ServerVersion.Split('.').First()) > 10)
								{
									sc.ISExtendedEventsEnable = true;
								}
								else
								{
									sc.ISExtendedEventsEnable = false;
								}
							}

							// Cloud servers are never marked as Linux. Any other server counts as
							// Linux when its version string does not contain "windows", in any
							// case.
							sc.IsLinux = !sc.IsCloudServer && !SQLHelper.GetSqlVersionString(sqlConnection).ToLower().Contains("windows");

							//Update IsLunix with correct value
							if (sc.ConnectionInfo != null)
							{
								// The same flag is copied onto the connection info so both objects
								// agree.
								sc.ConnectionInfo.IsLinux = sc.IsLinux;
							}
						}
						

                        // OLE automation is enabled only when remote WMI is not used.
                        sc.EnableOleAutomation = !ci.UseRemoteWmi;
                      
                        // The server is added to the tree first, then saved to settings, then
                        // announced to the existing nodes.
                        AddServer(sc);

                        Common.CommonSettings.Default.AddServer(sc);

                        BaseNode bn;
                        foreach (TreeNode tn in this.treeServers.Nodes)
                        {
                            bn = tn as BaseNode;
                            if (null != bn)
                            {
                                bn.ServerAdded(sc);
                            }
                        }
                        // Once the first server is added, the banner is replaced by the tree.
                        if (!treeServers.Visible && addServerBanner.Visible)
                        {
                            treeServers.Visible = true;
                            addServerBanner.Visible = false;

                        }
                        instance = sc.InstanceName;
                    }
                }
            }

            // Instance is still empty when the dialog was cancelled or returned no connection
            // info, so no analysis is offered.
            if (String.IsNullOrEmpty(instance))
            {
                return;
            }

            if (DialogResult.Yes ==
                ApplicationMessageBox.ShowQuestion(this,
                                                   String.Format(
                                                       "Would you like to perform an analysis of {0}?", instance),
                                                   ExceptionMessageBoxButtons.YesNo))
                MainForm.AnalyzeServer(instance);
        }
        #endregion

        #region AddServer(ServerConfiguration sc)

        /// <summary>
        /// Adds the passed in server to the treeview. Doesn't check to see if it's
        /// there already, so caller must check that.
        /// </summary>
        /// <param name="sc">The ServerConfiguration object representing the new server.</param>
        internal void AddServer(ServerConfiguration sc)
        {
            // If it's the first server, add it under a root.
            bool first = treeServers.Nodes.Count <= 0;
            // The root is created even when sc is null. From then on Nodes[0] is always the root.
            if (first)
            {
                treeServers.Nodes.Add(new RootNode());
            }
            if (null != sc)
            {
                AddServerNode(treeServers.Nodes[0], sc);
            }
            if (first)
            {
                // The root is expanded and selected only for the first server, so later additions
                // do not move the user's selection.
                treeServers.Nodes[0].Expand();
                treeServers.SelectedNode = treeServers.Nodes[0];
            }
        }

        #endregion

        #region worker do work events

        /// <summary>
        /// Invoked from a background thread to get the list of servers from the configuration.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (null != CommonSettings.Default.Servers)
            {
                // A snapshot of the configured servers. If Servers is null, Result stays null and
                // the banner is shown.
                List<ServerConfiguration> lsc = new List<ServerConfiguration>();
                foreach (ServerConfiguration sc in CommonSettings.Default.Servers)
                    lsc.Add(sc);
                e.Result = lsc;
            }
        }

        /// <summary>
        /// Invoked on the main thread after the background operation to build the list of servers is complete.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            MethodInvoker mi = () =>
                               	{
                               		if (IsDisposed)
                               			// Form has closed, our collected data is no longer needed, and
                               			// any update we might try to make could explode.
                               			return;

                               		List<ServerConfiguration> lsc = e.Result as List<ServerConfiguration>;
                               		if (null != lsc)
                               		{
                               			foreach (ServerConfiguration sc in lsc)
                               				AddServer(sc);
                               		}
                               		// NodeSelected notifies listeners only after this is cleared.
                               		// While it is true, NodeSelected returns true without raising
                               		// ServerTreeNodeSelected.
                               		_loading = false;

                               		// The root node is created only with the first server, so an
                               		// empty tree means no servers are configured.
                               		if (0 >= treeServers.Nodes.Count)
                               		{
                               			// show instructions screen (not actually servers available to work with
                               			addServerBanner.Visible = true;
                               			addServerBanner.Dock = DockStyle.Fill;
                               			treeServers.Visible = false;
                               			NodeSelected(null);
                               			return;
                               		}

                               		NodeSelected(treeServers.SelectedNode as BaseNode);
                               		// the server banner panel may have been turned on by default from the  designer, need to make sure never turned on.
                               		// after loading servers in tree.
                               		addServerBanner.Visible = false;
                               		treeServers.Visible = true;
                               	};

            // The update runs on the control's thread; Invoke waits until it finishes. A control
            // disposed meanwhile has no handle, so the update runs here and returns at once.
            if (InvokeRequired)
                this.Invoke(mi);
            else
                mi();
        }

        /// <summary>
        /// Method to notify the application writer that an server-tree-node-selected event has happened.
        /// </summary>
        /// <param name="n">The selected node</param>
        /// <returns>TRUE if the selection should stay</returns>
        private bool NotifyTreeNodeSelected(BaseNode n)
        {
            var result = true;

            if (null != ServerTreeNodeSelected)
            {
                // See if we're allowed to change.
                result = ServerTreeNodeSelected(n);

                // Auto-expand happens only when a listener exists and accepts the selection.
                if (result)
                {
                    if (null != n && n.AutoExpand)
                        n.Expand();
                }
            }

            return result;
        }

        /// <summary>
        /// Notify that a server-tree-node-selected event has happened, if we're not just loading.
        /// </summary>
        /// <param name="n">The selected node</param>
        /// <returns>TRUE if the selection should stay</returns>
        private bool NodeSelected(BaseNode n)
        {
            return _loading || NotifyTreeNodeSelected(n);
        }

        private void AddSortedServerNode(TreeNodeCollection nodes, ServerNode node)
        {
            ServerNode sn;
            for (var i = 0; i < nodes.Count; ++i)
            {
                sn = nodes[i] as ServerNode;
                if (null != sn)
                {
                    // Names are compared case-insensitively. The new node goes before the first
                    // server that sorts after it, so equal names go after the existing ones. For
                    // example, adding "Charlie" to "ALPHA", "delta" inserts it at index 1. Nodes
                    // that are not ServerNodes are skipped.
                    var comparisonResult = string.Compare(sn.GetInstanceName(), node.GetInstanceName(), true);
                    if (0 < comparisonResult)
                    {
                        nodes.Insert(i, node);
                        return;
                    }
                }
            }
            nodes.Add(node);
        }

        private void AddServerNode(TreeNode root, ServerConfiguration sc)
        {
            var sn = new ServerNode(sc);

            // A null root places the server at the top level of the tree.
            if (null == root)
                AddSortedServerNode(treeServers.Nodes, sn);
            else
                AddSortedServerNode(root.Nodes, sn);
        }

        #endregion

        #region Node related events

        /// <summary>
        /// Invoked when a node is about to be selected. Allows us to monitor what is going on and 
        /// cancel if necessary.
        /// </summary>
        private void treeServers_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // The selection is cancelled when a listener returns false. With no listener, or while
            // the servers load, every selection is allowed.
            e.Cancel = !NodeSelected(e.Node as BaseNode);
        }

        #endregion

        #region Background work related events

        /// <summary>
        /// Invoked when a node that requires background work is expanded. If this is a node we need
        /// background work on we cancel the expand and save it to get some work done.
        /// </summary>
        private void treeServers_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            BaseNode sn = e.Node as BaseNode;
            if (sn == null)
                return;

            if (!sn.IsBackgroundWorkNeeded)
                return;

            // The expand is cancelled so the children can be built off the UI thread. The node's
            // own foreground work decides what happens next.
            e.Cancel = true;

            // Show that background work is happening.
            sn.Text = sn.Text + " (expanding...)";

            // The worker thread dequeues from this queue, so every enqueue must hold the same
            // lock.
            lock (_lockBackgroundNodes)
            {
                _backgroundNodes.Enqueue(sn);
            }

            // Only one run happens at a time. If the worker is busy, the running loop picks this
            // node up through PopNode, or the completed handler starts a new run.
            if (null != workerBackgroundNodes && !workerBackgroundNodes.IsBusy)
                workerBackgroundNodes.RunWorkerAsync();
        }

        /// <summary>
        /// Invoked in the background thread to perform background work fo the nodes.
        /// </summary>
        private void workerBackgroundNodes_DoWork(object sender, DoWorkEventArgs e)
        {
            BaseNode sn;
            BackgroundNodeResultList bnrl = new BackgroundNodeResultList();

            // The list is assigned before the loop, so the completed handler always gets the nodes
            // that succeeded.
            e.Result = bnrl;

            while (null != (sn = PopNode()))
            {
                BackgroundNodeResult bnr = new BackgroundNodeResult();
                bnr.Node = sn;
                try
                {
                    bnr.Result = sn.DoBackgroundWork();
                    bnrl.Add(bnr);
                }
                catch (Exception exp)
                {
                    // A node whose work throws is logged and left out of the results, so
                    // DoForegroundWork is never called for it.
                    ExceptionLogger.Log(_log, "workerBackgroundNodes_DoWork() Exception: ", exp);
                }
            }
        }

        /// <summary>
        /// Retrieves the next node that has background work to do, or null if none exists.
        /// </summary>
        private BaseNode PopNode()
        {
            lock (_lockBackgroundNodes)
            {
                if (0 < _backgroundNodes.Count)
                    return _backgroundNodes.Dequeue();
            }
            return null;
        }

        /// <summary>
        /// Invoked when the background work of the queued nodes is done. The work was queued when
        /// the node was expanded.
        /// </summary>
        private void workerBackgroundNodes_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Results that arrive after the control is disposed are dropped.
            if (this.IsDisposed)
                return;

            BackgroundNodeResultList bnrl = e.Result as BackgroundNodeResultList;
            foreach (BackgroundNodeResult bnr in bnrl)
            {
                if (null != bnr.Node)
                {
                    bnr.Node.DoForegroundWork(bnr.Result);

                    // Some nodes need to launch other background work. Start yet another thing?
                    if (bnr.Node.IsContinuationNeeded)
                        bnr.Node.RunContinuation();
                }
            }
            // A node can be queued after the worker's loop has emptied the queue but before this
            // handler runs. In that case BeforeExpand saw the worker busy and did not start it, so
            // it is restarted here.
            if (0 < _backgroundNodes.Count && !workerBackgroundNodes.IsBusy)
                workerBackgroundNodes.RunWorkerAsync();
        }

        internal void AddAnalysisResult(String instance, String file, AnalysisResultsHeader header)
        {
            foreach (TreeNode tn in this.treeServers.Nodes)
            {
                BaseNode bn = tn as BaseNode;
                if (null != bn)
                {
                    bn.AddAnalysisResult(instance, file, header);
                }
            }
        }

        /// <summary>
        /// Called to make the selected analysis available in whatever nodes are showing that instance.
        /// Used when loading an analysis or doing a new one.
        /// </summary>
        internal void ShowAnalysisResult(String instance, String file, AnalysisResultsHeader header)
        {
            ShowAnalysisResult(instance, file, header, FilterAnalysisResults.None, null);
        }

        /// <summary>
        /// Called to make the selected analysis available in whatever nodes are showing that instance.
        /// Used when loading an analysis or doing a new one.
        /// </summary>
        internal void ShowAnalysisResult(String instance, String file, AnalysisResultsHeader header, FilterAnalysisResults filter, string filterValue)
        {
            foreach (TreeNode tn in this.treeServers.Nodes)
            {
                BaseNode bn = tn as BaseNode;
                if (null != bn)
                {
                    bn.ShowAnalysisResult(instance, file, header, filter, filterValue);
                }
            }
        }

        /// <summary>
        /// Called when an analysis result should be removed from the tree. Intended for when a non-current 
        /// analysis would be hit by an auto delete.
        /// </summary>
        /// <param name="instance">The instance the analysis was done for.</param>
        /// <param name="file">The name of the file as found in results.ListAnalysisResults()</param>
        internal void RemoveAnalysisResult(String instance, String file)
        {
            foreach (TreeNode tn in this.treeServers.Nodes)
            {
                BaseNode bn = tn as BaseNode;
                if (null != bn)
                {
                    bn.RemoveAnalysisResult(instance, file);
                }
            }
        }

        #endregion

        private void addServerBanner_AddServer(object sender, EventArgs e)
        {
            AddServer();
        }

        #region Context Menu Event Handling

        /// <summary>
        /// The mouse was clicked. Select the node if necessary.
        /// </summary>
        private void treeServers_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A right-click first selects the node, so the context menu is built for the node
            // under the mouse. This selection still goes through BeforeSelect and can be
            // cancelled.
            if (null != e.Node && MouseButtons.Right == e.Button && e.Node != treeServers.SelectedNode)
                treeServers.SelectedNode = e.Node;
        }

        /// <summary>
        /// Adapt the context menu based on the selected node.
        /// </summary>
        private void menuTreeNodes_Opening(object sender, CancelEventArgs e)
        {
            // Clear the current menu items.
            menuTreeNodes.Items.Clear();

            BaseNode bn = treeServers.SelectedNode as BaseNode;

            if (null != bn)
            {
                bn.AddContextMenuItems(menuTreeNodes.Items);
            }

            // The designer's items are replaced by the node's own items. An empty menu is
            // cancelled so that no blank menu appears.
            if (0 >= menuTreeNodes.Items.Count)
            {
                e.Cancel = true;
            }
        }

        #endregion

        #region OnNodeEvent

        internal void OnNodeEvent(BaseNode bn, TreeNodeEvent tne)
        {
            if (null != NodeMenuEvent)
            {
                NodeMenuEvent(bn, tne);
            }
        }

        #endregion

        #region ShowInstanceView

        /// <summary>
        /// Show an instance-wide view. It is passed on to each node of the tree.
        /// </summary>
        /// <param name="v">View of this instance. See InstanceView.cs.</param>
        /// <param name="instance">The instance.</param>
        /// <param name="data">Data required for the view.</param>
        internal void ShowInstanceView(InstanceView v, String instance, Object data)
        {
            foreach (TreeNode tn in this.treeServers.Nodes)
            {
                BaseNode bn = tn as BaseNode;
                if (null != bn)
                {
                    bn.ShowInstanceView(v, instance, data);
                }
            }
        }

        #endregion

        #region ConnectionSettingsChanged

        internal void ConnectionSettingsChanged(String instance)
        {
            foreach (TreeNode tn in this.treeServers.Nodes)
            {
                BaseNode bn = tn as BaseNode;
                if (null != bn)
                {
                    bn.ConnectionSettingsChanged(instance);
                }
            }
        }

        #endregion

        #region DayChanged()

        /// <summary>
        /// Fires every minute. Watch for the day to change.
        /// </summary>
        private void timerMinutes_Tick(object sender, EventArgs e)
        {
            // Only the day of the year is compared. With one-minute ticks, a tick at 23:59:30 on
            // day 100 followed by one at 00:00:30 on day 101 triggers DayChanged.
            if (_current.DayOfYear != DateTime.Now.DayOfYear)
                DayChanged();
            _current = DateTime.Now;
        }

        private void DayChanged()
        {
            TreeNode tn = this.treeServers.SelectedNode;

            foreach (TreeNode tnr in this.treeServers.Nodes)
            {
                BaseNode bn = tnr as BaseNode;
                if (null != bn)
                {
                    bn.DayChanged();
                }
            }

            // If the day change caused a new selection, notify.
            if (tn != treeServers.SelectedNode)
                NodeSelected(treeServers.SelectedNode as BaseNode);
        }

        internal void RetentionChanged()
        {
            foreach (TreeNode tn in this.treeServers.Nodes)
            {
                BaseNode bn = tn as BaseNode;
                if (null != bn)
                {
                    bn.RetentionChanged();
                }
            }
        }

        #endregion

        #region BackgroundNodeResult

        /// <summary>
        /// Results of the background work of the queued nodes.
        /// </summary>
        private class BackgroundNodeResultList : List<BackgroundNodeResult>
        {
        }

        /// <summary>
        /// Result of the background work of one node.
        /// </summary>
        private class BackgroundNodeResult
        {
            public BaseNode Node;
            /// <summary>
            /// This is the value returned by DoBackgroundWork on the worker thread, handed to
            /// DoForegroundWork on the UI thread.
            /// </summary>
            public object Result;
        }

        #endregion

    }
}
