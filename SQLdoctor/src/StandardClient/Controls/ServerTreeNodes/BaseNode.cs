/*
 * Base tree node in which most lookups (connection, instance, database, object names, analysis
 * results and filter) climb to the nearest parent that overrides them. Most notifications (added
 * or removed results, server and setting changes) update this node's view if it exists and then go
 * down to every BaseNode child. Nodes whose children are built later set IsBackgroundWorkNeeded. A
 * show request that reaches such a node is stored and the node expanded, and RunContinuation
 * replays it once the children exist. Instance-scoped calls stop at nodes of a different instance.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient.Views;
using BBS.TracerX;
using Wintellect.PowerCollections;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes
{
    public class BaseNode : TreeNode, IProvideRealTimeEngine
    {
        /// <summary>
        /// Holds the arguments of one ShowAnalysisResult call so that RunContinuation can replay
        /// it.
        /// </summary>
        private class AnalysisResultsRequest
        {
            public string Instance;
            public string File;
            public AnalysisResultsHeader Header;
            public FilterAnalysisResults Filter;
            public string FilterValue;
        }

        public bool AutoExpand { get; protected set; }

        /// <summary>
        /// True while the children are only a placeholder; requests that arrive then are stored
        /// instead of passed to the children.
        /// </summary>
        public bool IsBackgroundWorkNeeded { get; protected set; }

        private AnalysisResultsRequest ContinueAnalysisResults { get; set; }
        /// <summary>
        /// A boxed Triple of view, instance and data. Only SetContinueInstanceView writes a
        /// non-null value, which the cast in RunContinuation relies on.
        /// </summary>
        public object ContinueInstanceView { get; private set; }

        public bool HasAnalysisResults { get; protected set; }

        /// <summary>
        /// True while either kind of stored request is waiting for RunContinuation.
        /// </summary>
        public bool IsContinuationNeeded
        {
            get { return (ContinueAnalysisResults != null) || (null != ContinueInstanceView); }
        }

        /// <summary>
        /// Null means this node has no view of its own; subclasses that own a view return it,
        /// creating it only when create is true.
        /// </summary>
        public virtual BaseView GetView(bool create)
        {
            return null;
        }

        public static void SetNodeImage(TreeNode tn, string imageKey)
        {
            tn.ImageKey = tn.SelectedImageKey = imageKey;
        }

        /// <summary>
        /// Returns the parent's view, which may itself come from further up; a root node, or a
        /// parent that is not a BaseNode, gives null.
        /// </summary>
        public virtual BaseView GetParentView(bool create)
        {
            var bn = Parent as BaseNode;
            if (bn != null)
                return bn.GetView(create);
            else
                return null;
        }

        /// <summary>
        /// This and the getters below follow one pattern: ask the parent BaseNode, and at the top
        /// of the chain return a default (null, zero, String.Empty or FilterAnalysisResults.None).
        /// A subclass that knows the value overrides the getter and ends the climb.
        /// </summary>
        public virtual SqlConnectionInfo GetConnectionInfo()
        {
            var bn = Parent as BaseNode;
            if (bn != null)
                return bn.GetConnectionInfo();
            else
                return null;
        }

        public virtual string GetInstanceName()
        {
            var bn = Parent as BaseNode;
            if (bn != null)
                return bn.GetInstanceName();
            else
                return null;
        }

        public virtual IRealTimeEngine GetRealTimeEngine()
        {
            var bn = Parent as BaseNode;
            if (bn != null)
                return bn.GetRealTimeEngine();
            else
                return null;
        }

        public virtual string GetDatabaseName()
        {
            var bn = Parent as BaseNode;
            if (bn != null)
                return bn.GetDatabaseName();
            else
                return null;
        }

        public virtual string GetSchemaName()
        {
            var bn = Parent as BaseNode;
            if (bn != null)
                return bn.GetSchemaName();
            else
                return null;
        }

        public virtual string GetTableName()
        {
            var bn = Parent as BaseNode;
            if (bn != null)
                return bn.GetTableName();
            else
                return null;
        }

        public virtual string GetStoredProcedureName()
        {
            var bn = Parent as BaseNode;
            if (bn != null)
                return bn.GetStoredProcedureName();
            else
                return null;
        }

        public virtual int GetObjectId()
        {
            var bn = Parent as BaseNode;
            if (bn != null)
                return bn.GetObjectId();
            else
                return 0;
        }

        /// <summary>
        /// Falls back to String.Empty rather than null, unlike the other getters.
        /// </summary>
        public virtual string GetAnalysisResultFilename()
        {
            var bn = Parent as BaseNode;
            if (bn != null)
                return bn.GetAnalysisResultFilename();
            else
                return String.Empty;
        }

        internal virtual AnalysisResultsHeader GetAnalysisResultHeader()
        {
            var bn = Parent as BaseNode;
            if (bn != null)
                return bn.GetAnalysisResultHeader();
            else
                return null;
        }

        internal virtual Common.Recommendations.AnalysisResults GetAnalysisResults()
        {
            var bn = Parent as BaseNode;
            if (bn != null)
                return bn.GetAnalysisResults();
            else
                return null;
        }

        /// <summary>
        /// Returns null by default; nodes that set IsBackgroundWorkNeeded override this to gather
        /// data, and override DoForegroundWork to build children from it.
        /// </summary>
        public virtual object DoBackgroundWork()
        {
            return null;
        }

        public virtual void DoForegroundWork(object o)
        {
        }


        /// <summary>
        /// Pushes a new result to this node's existing view and then to every BaseNode child. A
        /// node of another instance stops the walk, while a node with no instance name passes the
        /// result on.
        /// </summary>
        internal virtual void AddAnalysisResult(string instance, string file, AnalysisResultsHeader header)
        {
            var inst = GetInstanceName();
            if (!string.IsNullOrEmpty(inst) && 0 != String.Compare(inst, instance, true))
                return;

            var v = GetView(false);
            if (v != null)
                v.AddAnalysisResult(instance, file, header);

            foreach (TreeNode tn in this.Nodes)
            {
                var bn = tn as BaseNode;
                if (bn != null) bn.AddAnalysisResult(instance, file, header);
            }
        }

        /// <summary>
        /// Expands this node and offers the request to each BaseNode child; each child decides on
        /// its own whether the request matches.
        /// </summary>
        private void ShowAnalysisResultNow(string instance, string file, AnalysisResultsHeader header,
                                           FilterAnalysisResults filter, string filterValue)
        {
            if (!IsExpanded) Expand();

            foreach (TreeNode tn in this.Nodes)
            {
                var bn = tn as BaseNode;
                if (bn != null) bn.ShowAnalysisResult(instance, file, header, filter, filterValue);
            }
        }

        /// <summary>
        /// The request is dropped at nodes of another instance and at nodes without analysis
        /// results, so only the analysis branch is searched. If the children are still a
        /// placeholder, the request is stored, replacing any earlier one, and the node is expanded;
        /// otherwise it is passed down at once.
        /// </summary>
        internal virtual void ShowAnalysisResult(string instance, string file, AnalysisResultsHeader header,
                                                 FilterAnalysisResults filter, string filterValue)
        {
            var inst = GetInstanceName();
            if (!string.IsNullOrEmpty(inst) && 0 != String.Compare(inst, instance, true))
                return;

            // see if we have analysis results
            if (!HasAnalysisResults) return;

            if (IsBackgroundWorkNeeded)
            {
                SetContinueAnalysisResults(instance, file, header, filter, filterValue);
                if (!IsExpanded) Expand();
            }
            else
            {
                ShowAnalysisResultNow(instance, file, header, filter, filterValue);
            }
        }

        private void SetContinueAnalysisResults(string instance, string file, AnalysisResultsHeader header,
                                                FilterAnalysisResults filter, string filterValue)
        {
            ContinueAnalysisResults = new AnalysisResultsRequest
                                          {
                                              Instance = instance,
                                              File = file,
                                              Header = header,
                                              Filter = filter,
                                              FilterValue = filterValue
                                          };
        }

        private void SetContinueInstanceView(InstanceView v, string instance, object data)
        {
            ContinueInstanceView = new Triple<InstanceView, string, object>(v, instance, data);
        }

        /// <summary>
        /// Clears each stored request before replaying it, so a replay that stores a new request,
        /// or throws, is not run again on the next call. Exceptions from a replay are swallowed. A
        /// stored result request runs before a stored view request.
        /// </summary>
        internal void RunContinuation()
        {
            if (ContinueAnalysisResults != null)
            {
                try
                {
                    var ar = ContinueAnalysisResults;
                    ContinueAnalysisResults = null;
                    if (ar == null) return;
                    ShowAnalysisResultNow(ar.Instance, ar.File, ar.Header, ar.Filter, ar.FilterValue);
                }
                catch
                {
                }
            }

            if (ContinueInstanceView != null)
            {
                try
                {
                    var civ = (Triple<InstanceView, string, object>) ContinueInstanceView;
                    ContinueInstanceView = null;
                    ShowInstanceViewNow(civ.First, civ.Second, civ.Third);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Same instance check and downward walk as AddAnalysisResult, applied to a removed result
        /// file.
        /// </summary>
        internal virtual void RemoveAnalysisResult(string instance, string file)
        {
            var inst = GetInstanceName();
            if (!string.IsNullOrEmpty(inst) && 0 != String.Compare(inst, instance, true))
                return;

            var v = GetView(false);
            if (v != null)
                v.RemoveAnalysisResult(instance, file);

            foreach (TreeNode tn in this.Nodes)
            {
                var bn = tn as BaseNode;
                if (bn != null) bn.RemoveAnalysisResult(instance, file);
            }
        }

        internal virtual void AddContextMenuItems(ToolStripItemCollection toolStripItemCollection)
        {
        }

        /// <summary>
        /// Forwards the event to the ServerTree that hosts the TreeView; a node without a TreeView,
        /// or hosted by another control, does nothing.
        /// </summary>
        internal virtual void OnNodeEvent(TreeNodeEvent tne)
        {
            if (null != TreeView)
            {
                var serverTree = TreeView.Parent as ServerTree;
                if (null != serverTree)
                {
                    serverTree.OnNodeEvent(this, tne);
                }
            }
        }

        /// <summary>
        /// Expands and asks every BaseNode child to show the view; called directly by
        /// ShowInstanceView and later by RunContinuation.
        /// </summary>
        internal virtual void ShowInstanceViewNow(InstanceView v, string instance, object data)
        {
            if (!IsExpanded) Expand();

            foreach (TreeNode tn in this.Nodes)
            {
                var bn = tn as BaseNode;
                if (bn != null) bn.ShowInstanceView(v, instance, data);
            }
        }

        /// <summary>
        /// Dropped at nodes of another instance and at nodes whose IsChildInstanceView returns
        /// false, which subclasses use to mark the views that lie beneath them. When the children
        /// are not built yet, the request is stored as in ShowAnalysisResult.
        /// </summary>
        internal virtual void ShowInstanceView(InstanceView v, string instance, object data)
        {
            var inst = GetInstanceName();
            if (!string.IsNullOrEmpty(inst) && 0 != String.Compare(inst, instance, true))
                return;

            if (!IsChildInstanceView(v, instance, data))
                return;

            if (IsBackgroundWorkNeeded)
            {
                SetContinueInstanceView(v, instance, data);
                if (!IsExpanded) Expand();
            }
            else
            {
                ShowInstanceViewNow(v, instance, data);
            }
        }

        /// <summary>
        /// False by default, so ShowInstanceView stops at any node that does not override this.
        /// </summary>
        internal virtual bool IsChildInstanceView(InstanceView v, string instance, object data)
        {
            return false;
        }

        internal virtual FilterAnalysisResults GetAnalysisResultFilter()
        {
            var bn = Parent as BaseNode;
            if (bn != null)
                return bn.GetAnalysisResultFilter();
            else
                return FilterAnalysisResults.None;
        }


        internal virtual string GetAnalysisResultFilterValue()
        {
            var bn = Parent as BaseNode;
            if (bn != null)
                return bn.GetAnalysisResultFilterValue();
            else
                return null;
        }

        /// <summary>
        /// ServerAdded and RemovedServers reach every node, without the instance check the other
        /// notifications use.
        /// </summary>
        internal virtual void ServerAdded(ServerConfiguration sc)
        {
            var v = GetView(false);
            if (v != null)
                v.ServerAdded(sc);

            foreach (TreeNode tn in this.Nodes)
            {
                var bn = tn as BaseNode;
                if (bn != null) bn.ServerAdded(sc);
            }
        }

        internal virtual void RemovedServers()
        {
            var v = GetView(false);
            if (v != null)
                v.RemovedServers();

            foreach (TreeNode tn in this.Nodes)
            {
                var bn = tn as BaseNode;
                if (bn != null) bn.RemovedServers();
            }
        }

        internal virtual void ConnectionSettingsChanged(string instance)
        {
            var inst = GetInstanceName();
            if (!string.IsNullOrEmpty(inst) && 0 != String.Compare(inst, instance, true))
                return;

            var v = GetView(false);
            if (v != null)
                v.ConnectionSettingsChanged(instance);

            foreach (TreeNode tn in this.Nodes)
            {
                var bn = tn as BaseNode;
                if (bn != null) bn.ConnectionSettingsChanged(instance);
            }
        }

        /// <summary>
        /// Only the children are told; this node has no view update here, and subclasses override
        /// it to reset themselves.
        /// </summary>
        internal virtual void DayChanged()
        {
            foreach (TreeNode tn in this.Nodes)
            {
                var bn = tn as BaseNode;
                if (bn != null) bn.DayChanged();
            }
        }

        /// <summary>
        /// Reaches every node whatever its instance, updating existing views on the way down.
        /// </summary>
        internal virtual void RetentionChanged()
        {
            var v = GetView(false);
            if (v != null)
                v.RetentionChanged();

            foreach (TreeNode tn in this.Nodes)
            {
                var bn = tn as BaseNode;
                if (bn != null) bn.RetentionChanged();
            }
        }
    }
}
