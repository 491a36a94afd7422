/*
 * Tree node that lists every saved analysis result for its instance, grouped under range child
 * nodes by start time. DoBackgroundWork reads the existing results and keeps those whose instance
 * key matches, newest completion first. DoForegroundWork puts each result into the first range
 * node covering its start time, creating ranges as needed. After that first build,
 * AddAnalysisResult routes new results straight into the range nodes, and DayChanged resets the
 * node to its placeholder so the ranges are rebuilt on the next expansion.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient.Views;
using BBS.TracerX;
using Wintellect.PowerCollections;

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes
{
    public class AnalysisResultsGroupNode : BaseNode
    {
        /// <summary>
        /// Kept sorted by AddRangeGroup using the range nodes' own comparison; null until the first
        /// DoForegroundWork.
        /// </summary>
        private List<AnalysisResultsGroupRangeNode> _rangeNodes;

        private static object _viewLock = new object();
        private static AnalysisResultsGroupView _view = null;

        public AnalysisResultsGroupNode()
        {
            IsBackgroundWorkNeeded = true;
            HasAnalysisResults = true;

            Text = "All Analyses";
            SetNodeImage(this, "FolderClosed");
            Nodes.Add("");
        }

        /// <summary>
        /// Only a node that was already built is reset to the placeholder and flagged, so its
        /// ranges are rebuilt on the next expansion; a node still on its placeholder is left as is.
        /// </summary>
        internal override void DayChanged()
        {
            if (!IsBackgroundWorkNeeded)
            {
                IsBackgroundWorkNeeded = true;
                Collapse();
                Nodes.Clear();
                Nodes.Add("");
            }

            base.DayChanged();
        }

        public override BaseView GetView(bool create)
        {
            try
            {
                Monitor.Enter(_viewLock);

                if (_view == null)
                {
                    if (create) _view = new AnalysisResultsGroupView();
                }
            }
            finally
            {
                Monitor.Exit(_viewLock);
            }
            return _view;
        }

        public override object DoBackgroundWork()
        {
            var ars = Common.Recommendations.AnalysisResults.GetExistingResults();
            var instanceName = GetInstanceName();

            List<AnalysisResultInfo> results = new List<AnalysisResultInfo>();

            // Null from GetExistingResults means no list at all, which DoForegroundWork treats as
            // an empty node.
            if (null == ars) return null;

            foreach (var x in ars)
            {
                // Instance names are matched ignoring case; each value holds pairs of file and
                // header.
                if (0 == String.Compare(instanceName, x.Key, true))
                {
                    foreach (var y in x.Value)
                    {
                        results.Add(new AnalysisResultInfo { File = y.First, Header = y.Second });
                    }
                }
            }

            // Comparing h2 to h1 sorts in descending order, so the newest completed analysis comes
            // first and is the first added to its range.
            results.Sort((AnalysisResultInfo h1, AnalysisResultInfo h2) =>
                                                  { return h2.Header.AnalysisCompleteTime.CompareTo(h1.Header.AnalysisCompleteTime); });

            return results;
        }

        public override void DoForegroundWork(object o)
        {
            var results = o as List<AnalysisResultInfo>;

            // The list is replaced before the null check, so AddAnalysisResult finds a list
            // whenever the flag says the children are built.
            _rangeNodes = new List<AnalysisResultsGroupRangeNode>();
            Text = "All Analyses";
            Nodes.Clear();
            IsBackgroundWorkNeeded = false;

            if (null == results) return;

            BaseNode node = null;
            foreach (var r in results)
            {
                node = GetRangeNode(r.Header.AnalysisStartTime);
                if (null != node)
                {
                    node.AddAnalysisResult(r.Header.InstanceName, r.File, r.Header);
                }
            }

            // Range nodes are attached only after all results are filled in, in the sorted order
            // of _rangeNodes rather than the order they were created.
            foreach (var rn in _rangeNodes)
            {
                Nodes.Add(rn);
            }

            Expand();
        }

        private BaseNode GetRangeNode(DateTime dateTime)
        {
            foreach (var rn in _rangeNodes)
            {
                if (rn.IsWithinRange(dateTime))
                {
                    return rn;
                }
            }

            return AddRangeGroup(dateTime);
        }

        private AnalysisResultsGroupRangeNode AddRangeGroup(DateTime dateTime)
        {
            var rn = new AnalysisResultsGroupRangeNode(dateTime);
            _rangeNodes.Add(rn);
            _rangeNodes.Sort();
            return rn;
        }

        internal override void AddAnalysisResult(string instance, string file, AnalysisResultsHeader header)
        {
            // The shared view is updated first, even while the tree children are not yet built.
            var v = GetView(false);
            if (v != null)
                v.AddAnalysisResult(instance, file, header);

            // Returns when the children are still the placeholder.
            if (IsBackgroundWorkNeeded)
                return;

            foreach (var rn in _rangeNodes)
            {
                if (rn.IsWithinRange(header.AnalysisStartTime))
                {
                    rn.AddAnalysisResult(instance, file, header);
                    return;
                }
            }

            // A result outside every existing range gets a new range node placed at the top of the
            // tree, while _rangeNodes itself is re-sorted.
            var newRn = AddRangeGroup(header.AnalysisStartTime);
            if (null != newRn)
            {
                newRn.AddAnalysisResult(instance, file, header);
                Nodes.Insert(0, newRn);
            }
        }

        internal override bool IsChildInstanceView(InstanceView v, string instance, object data)
        {
            return InstanceView.FilteredResults == v;
        }

        internal override void ShowInstanceView(InstanceView v, string instance, object data)
        {
            if (v == InstanceView.AnalysisResults)
            {
                TreeView.SelectedNode = this;
            }
            
            base.ShowInstanceView(v, instance, data);
        }

        private class AnalysisResultInfo
        {
            public string File { get; set; }
            public AnalysisResultsHeader Header { get; set; }
        }
    }
}
