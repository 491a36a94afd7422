/*
 * Binds recommendations to the recommendations list grid by pairing each IRecommendation with the
 * AnalysisResults that holds its flag and optimization status. State and Flagged query those
 * results on every read instead of caching them, so the grid reflects changes made through
 * ToggleFlag or elsewhere. Without a results object, an entry reads as not optimized and
 * unflagged.
 */
using System.Collections.Generic;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;

namespace Melretro.SQLdoctor.StandardClient.GridEntries
{
    /// <summary>
    /// Stores a collection of RecommendationListGridEntry objects used
    /// to populate the recommendations list grid.
    /// </summary>
    internal class RecommendationListGridEntryCollection : List<RecommendationListGridEntry>
    {
        public RecommendationListGridEntryCollection()
        {
        }
    }

    /// <summary>
    /// Stores a recommendation's optimization progress as well as
    /// the recommendation itself.  This information is used to
    /// populate the recommendations list grid.
    /// </summary>
    internal class RecommendationListGridEntry
    {
        private IRecommendation _r = null;
        private Common.Recommendations.AnalysisResults _ar = null;

        public int State
        {
            get
            {
                if (_ar != null)
                {
                    // The checks run in a fixed order: a recorded exception wins over undone, and
                    // undone wins over complete. So an optimization that completed and was then
                    // undone reports OptimizedAndUndone. A status with none of these set falls
                    // through to NotOptimized.
                    Common.Recommendations.RecommendationExecutionStatus status = _ar.GetExecutionStatus(_r);
                    if (status == null) return (int)OptimizeState.NotOptimized;
                    if (status.OptimizationException != null) return (int)OptimizeState.OptimizationFailed;
                    if (status.OptimizationUndone) return (int)OptimizeState.OptimizedAndUndone;
                    if (status.OptimizationComplete) return (int)OptimizeState.OptimizedAndKept;
                }

                return (int)OptimizeState.NotOptimized;
            }
        }

        public bool Flagged
        {
            get
            {
                if (_ar == null) return false;
                return _ar.IsFlagged(_r);
            }
            set
            {
            }
        }

        public string Finding
        {
            get
            {
                // Finding and Priority read the recommendation directly, so they require that the
                // constructor was given a non-null r.
                return _r.FindingText;
            }
        }

        public float Priority
        {
            get
            {
                return _r.ComputedRankFactor;
            }
        }

        public void ToggleFlag()
        {
            if (_ar != null)
            {
                // Reads the current flag and stores its negation, so two calls return the flag to
                // its starting value. Without an AnalysisResults, nothing happens.
                bool flagged = _ar.IsFlagged(_r);
                _ar.SetFlagged(_r, !flagged);
            }
        }

        public RecommendationListGridEntry(IRecommendation r, Common.Recommendations.AnalysisResults ar)
        {
            _r = r;
            _ar = ar;
        }

        internal IRecommendation GetRecommendation()
        {
            return _r;
        }
    }
}
