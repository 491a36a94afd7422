/*
 * Adapts recommendations for the real-time grid. The collection constructor wraps each
 * IRecommendation in a RealTimeRecommendationGridEntry. Each entry shows only the recommendation's
 * finding text and hands back the wrapped object through GetRecommendation.
 */
using System.Collections.Generic;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;

namespace Melretro.SQLdoctor.StandardClient.GridEntries
{
    /// <summary>
    /// Stores a collection of RealTimeRecommendationGridEntry objects used
    /// to populate the real-time recommendations grid.
    /// </summary>
    internal class RealTimeRecommendationGridEntryCollection : List<RealTimeRecommendationGridEntry>
    {
        internal RealTimeRecommendationGridEntryCollection()
        {
        }

        internal RealTimeRecommendationGridEntryCollection(IEnumerable<IRecommendation> recs)
        {
            // A null sequence yields an empty collection rather than an exception.
            if (recs == null) return;
            foreach (IRecommendation r in recs) this.Add(new RealTimeRecommendationGridEntry(r));
        }
    }

    internal class RealTimeRecommendationGridEntry
    {
        private IRecommendation _r = null;

        public string Finding
        {
            get
            {
                // An entry built with the parameterless constructor, or from a null
                // recommendation, shows an empty string instead of throwing.
                if (_r != null) return _r.FindingText;
                return "";
            }
        }

        internal RealTimeRecommendationGridEntry()
        {
        }

        internal RealTimeRecommendationGridEntry(IRecommendation r)
        {
            _r = r;
        }

        internal IRecommendation GetRecommendation()
        {
            return _r;
        }
    }
}
