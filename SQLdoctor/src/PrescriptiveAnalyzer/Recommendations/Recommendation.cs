using System;
using System.Collections.Generic;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Objects;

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

        public int RankID { get; set; }
        public float Relevance { get; set; } = 1;
        public IEnumerable<DatabaseObjectName> SourceObjects { get; set; }
        public RecommendationLinks Links { get; set; }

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

namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations
{
    /// <summary>
    /// A recommendation about T-SQL: the statement that shows the problem, and for T-SQL that a session sent, the
    /// session's application, user and host.
    /// </summary>
    [Serializable]
    public class TSqlRecommendation : Recommendation, IProvideApplicationName, IProvideUserName, IProvideHostName
    {
        public Objects.SqlStatement Sql { get; set; }
        public string ApplicationName { get; set; }
        public string UserName { get; set; }
        public string HostName { get; set; }
    }

    /// <summary>A page to learn more, for SQL Server versions from MinimumMajorVersion on (0 for all).</summary>
    [Serializable]
    public class RecommendationLink
    {
        public string Title { get; set; }
        public string Link { get; set; }
        public int MinimumMajorVersion { get; set; }
    }

    [Serializable]
    public class RecommendationLinks : List<RecommendationLink>
    {
        /// <summary>The links that apply to a server of this product version ("15.0.4261.1"; null for any).</summary>
        public RecommendationLinks Filtered(IRecommendation r, string productVersion, string osVersion)
        {
            int major;
            var result = new RecommendationLinks();
            bool known = int.TryParse((productVersion ?? string.Empty).Split('.')[0], out major);
            result.AddRange(FindAll(l => !known || l.MinimumMajorVersion <= major));
            return result;
        }
    }
}
