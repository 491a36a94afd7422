using System;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;

namespace Melretro.SQLdoctor.Common.Recommendations
{
    /// <summary>How a recommendation's script ran: optimized, undone, or failed with an exception.</summary>
    [Serializable]
    public class RecommendationExecutionStatus
    {
        public RecommendationExecutionStatus(IRecommendation recommendation)
        {
            Recommendation = recommendation;
            Time = DateTime.Now;
        }

        public IRecommendation Recommendation { get; private set; }
        public DateTime Time { get; private set; }
        public bool OptimizationComplete { get; set; }
        public bool OptimizationUndone { get; set; }
        public Exception OptimizationException { get; set; }
    }

    /// <summary>The execution state of a failed script, as the recommendation list shows it (OptimizeState).</summary>
    public static class RecommendationExecutionStates
    {
        public const int Error = (int)OptimizeState.OptimizationFailed;
    }
}
