/*
 * Copies the summary figures of an AnalysisResults when it is constructed, so the header holds the
 * instance, start and completion times, task type, ad hoc batch flag, number of recommendations
 * and highest rank factor without the recommendations themselves.
 */
using System;
using System.Linq;

namespace Melretro.SQLdoctor.Common.Recommendations
{
    /// <summary>
    /// The summary of an analysis, kept at the start of its results file: listed without loading the whole file.
    /// </summary>
    [Serializable]
    public class AnalysisResultsHeader
    {
        public AnalysisResultsHeader(AnalysisResults results)
        {
            InstanceName = results.InstanceName;
            AnalysisStartTime = results.StartTime;
            AnalysisCompleteTime = results.CompleteTime;
            RecommendationCount = results.Recommendations.Count;
            // Max over an empty sequence throws, so an analysis with no recommendations gets 0
            // here; otherwise this is the largest ComputedRankFactor, so factors 2.5, 4 and 3 give
            // 4.
            HighestPriority = results.Recommendations.Count == 0 ? 0 : results.Recommendations.Max(r => r.ComputedRankFactor);
            TaskType = results.TaskType;
            AdHocBatchAnalysis = results.AdHocBatchAnalysis;
        }

        public string InstanceName { get; set; }
        public DateTime AnalysisStartTime { get; set; }
        public DateTime AnalysisCompleteTime { get; set; }
        public int RecommendationCount { get; set; }
        public float HighestPriority { get; set; }
        public string TargetCategory { get; set; }
        public ScheduledTaskType TaskType { get; set; }
        public bool AdHocBatchAnalysis { get; set; }
    }
}
