using System;

namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations
{
    /// <summary>
    /// A recommendation that an analysis check made. Where it can be fixed, it carries the optimize script and the
    /// undo script that reverses it.
    /// </summary>
    [Serializable]
    public class Recommendation : IRecommendation, IProvideDatabase
    {
        public string ID { get; set; }
        public string Category { get; set; }
        public RecommendationType RecommendationType { get; set; }
        public string Database { get; set; }
        public string FindingText { get; set; }
        public string ImpactExplanationText { get; set; }
        public string ProblemExplanationText { get; set; }
        public string RecommendationText { get; set; }
        public string AdditionalConsiderations { get; set; }

        /// <summary>How sure the check is, 1 to 5.</summary>
        public int ConfidenceFactor { get; set; }

        /// <summary>How much it matters, 1 to 5.</summary>
        public int ImpactFactor { get; set; }

        public string OptimizeScript { get; set; }
        public string UndoScript { get; set; }

        public float ComputedRankFactor
        {
            get { return ConfidenceFactor * ImpactFactor * 4f; }
        }

        public bool IsScriptGeneratorProvider
        {
            get { return !string.IsNullOrEmpty(OptimizeScript); }
        }

        public bool IsUndoScriptGeneratorProvider
        {
            get { return !string.IsNullOrEmpty(UndoScript); }
        }
    }
}
