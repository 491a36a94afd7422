/*
 * Tree node that groups one analysis result's recommendations by a single filter kind and shows
 * one child per distinct value with its count. It starts with an empty placeholder child.
 * DoBackgroundWork tallies the results reached through the parent chain into counts, plus the
 * highest rank factor per problem for the priority filter. DoForegroundWork turns that pair into
 * child nodes, ordered alphabetically when no priority data exists and by descending rank factor
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Melretro.SQLdoctor.Common.Helpers;
using Melretro.SQLdoctor.Common.Recommendations;
using Melretro.SQLdoctor.StandardClient.Views;
using BBS.TracerX;
using Wintellect.PowerCollections; 

namespace Melretro.SQLdoctor.StandardClient.Controls.ServerTreeNodes
{
    public class AnalysisResultsFilteredGroupNode : BaseNode
    {
        /// <summary>
        /// The attribute of a recommendation that is counted; it is also matched against requests
        /// in ShowAnalysisResult and returned to descendants by GetAnalysisResultFilter.
        /// </summary>
        private FilterAnalysisResults _filter;

        public AnalysisResultsFilteredGroupNode(FilterAnalysisResults filter)
        {
            _filter = filter;

            HasAnalysisResults = true;
            IsBackgroundWorkNeeded = true;

            Text = ApplicationHelper.GetEnumDescription(_filter);
            SetNodeImage(this, "FolderClosed");

            // Placeholder child so the tree shows an expand marker before the real children are
            // built; DoForegroundWork clears it.
            Nodes.Add("");
        }

        public override BaseView GetView(bool create)
        {
            return GetParentView(create);
        }

        /// <summary>
        /// Adds one to the count for key, starting from zero when the key is absent, because
        /// TryGetValue leaves count at 0 on a miss. Null or empty keys are dropped, so
        /// recommendations lacking the value go uncounted. Example: keys A, A, B give {A:2, B:1}.
        /// </summary>
        private void CountEntry(Dictionary<string, int> map, string key)
        {
            if (string.IsNullOrEmpty(key))
                return;

            int count = 0;
            map.TryGetValue(key, out count);
            map[key] = ++count;
        }

        public override object DoBackgroundWork()
        {
            var ar = GetAnalysisResults();
            // Null here reaches DoForegroundWork as no data, so the node ends up with no children.
            if (null == ar) return null;
            if (ar.Recommendations == null) return null;

            Dictionary<string, int> data = new Dictionary<string, int>();
            Dictionary<string, float> priorityMap = new Dictionary<string, float>();

            // Recommendations that do not implement the provider interface for the chosen filter
            // are skipped, so the counts can add up to less than the number of recommendations.
            foreach (var r in ar.Recommendations)
            {
                switch (_filter)
                {
                    case FilterAnalysisResults.Application:
                        var applicationProvider = r as Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations.IProvideApplicationName;
                        if (null != applicationProvider) CountEntry(data, applicationProvider.ApplicationName);
                        break;
                    case FilterAnalysisResults.Category:
                        CountEntry(data, r.Category);
                        break;
                    case FilterAnalysisResults.Database:
                        var databaseProvider = r as Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations.IProvideDatabase;
                        if (null != databaseProvider) CountEntry(data, databaseProvider.Database);
                        break;
                    case FilterAnalysisResults.User:
                        var userProvider = r as Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations.IProvideUserName;
                        if (null != userProvider) CountEntry(data, userProvider.UserName);
                        break;
                    case FilterAnalysisResults.Problem:
                        CountEntry(data, Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Resources.SQLdoctorResources.GetDescription(r.ID));
                        break;
                    case FilterAnalysisResults.Priority:
                        var problem = Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Resources.SQLdoctorResources.GetDescription(r.ID);
                        // Only this case fills priorityMap; for every other filter it stays empty,
                        // and InsertNode uses that to pick alphabetical order.
                        UpdatePriorityMap(priorityMap, problem, r.ComputedRankFactor);
                        CountEntry(data, problem);
                        break;
                    case FilterAnalysisResults.Host:
                        var hostProvider = r as Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations.IProvideHostName;
                        if (null != hostProvider) CountEntry(data, hostProvider.HostName);
                        break;
                    default:
                        break;
                }
            }


            return new Pair<Dictionary<string, int>, Dictionary<string, float>>(data, priorityMap);
        }

        /// <summary>
        /// Keeps the highest rank factor seen per problem. Example: factors 0.4, 0.9 and 0.7 for
        /// one problem leave 0.9.
        /// </summary>
        private void UpdatePriorityMap(Dictionary<string, float> priorityMap, string problem, float priority)
        {
            float highest;
            if (priorityMap.TryGetValue(problem, out highest))
            {
                if (highest < priority)
                    priorityMap[problem] = priority;
            }
            else
            {
                priorityMap.Add(problem, priority);
            }
        }

        /// <summary>
        /// o is the Pair from DoBackgroundWork, or null; the placeholder is replaced and the flag
        /// cleared before children are added.
        /// </summary>
        public override void DoForegroundWork(object o)
        {
            var data = o == null ? null : ((Pair<Dictionary<string, int>, Dictionary<string, float>>)o).First;
            var priorityMap = o == null ? null : ((Pair<Dictionary<string, int>, Dictionary<string, float>>)o).Second;

            Text = ApplicationHelper.GetEnumDescription(_filter);
            Nodes.Clear();
            // The flag is cleared before children are added, so later ShowAnalysisResult and
            // ShowInstanceView calls act at once instead of being stored as continuations.
            IsBackgroundWorkNeeded = false;
            if (data == null) return;

            foreach (var x in data)
            {
                InsertNode(priorityMap, x.Key, x.Value);
            }
            // Reached only when there was data; with null the node keeps no children and is not
            // expanded.
            Expand();
        }

        /// <summary>
        /// Inserts before the first existing child that should follow key, or at the end when none
        /// does, so the list stays sorted as children arrive one at a time. A key already present,
        /// compared ignoring case, is not added again. Example, alphabetical: children B, D and key
        /// C give toAdd 1, so C lands between them. With priorities {B:0.5, D:0.2, C:0.3}, D is the
        /// first child lower than C, again index 1.
        /// </summary>
        private void InsertNode(Dictionary<string, float> priorityMap, string key, int count)
        {
            var toAdd = -1;

            for (int i = 0; i < Nodes.Count; i++)
            {
                var node = Nodes[i] as AnalysisResultsFilteredNode;
                if (node == null) continue;

                if (0 == String.Compare(node.Key, key, true))
                    return;

                if (priorityMap.Count == 0)
                {
                    if ( toAdd < 0 && 0 < String.Compare(node.Key, key, true))
                        toAdd = i;
                }
                else
                {
                    if (toAdd < 0 && priorityMap[node.Key] < priorityMap[key])
                        toAdd = i;
                }
            }

            Nodes.Insert(toAdd >= 0 ? toAdd : Nodes.Count, new AnalysisResultsFilteredNode(key, count));
        }

        internal override bool IsChildInstanceView(InstanceView v, string instance, object data)
        {
            return InstanceView.FilteredResults == v;
        }

        internal override FilterAnalysisResults GetAnalysisResultFilter()
        {
            return _filter;
        }

        /// <summary>
        /// Passes the request down only in the sibling group whose filter kind matches, so only
        /// that group expands and reaches its value nodes.
        /// </summary>
        internal override void ShowAnalysisResult(string instance, string file, AnalysisResultsHeader header, FilterAnalysisResults filter, string filterValue)
        {
            if (filter == _filter)
                base.ShowAnalysisResult(instance, file, header, filter, filterValue);
        }
    }
}
