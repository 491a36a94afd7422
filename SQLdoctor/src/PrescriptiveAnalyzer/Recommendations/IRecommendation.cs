using System;
using System.Collections.Generic;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Objects;

namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations
{
    /// <summary>The kinds of recommendation: about the server's configuration, or about T-SQL.</summary>
    public enum RecommendationType
    {
        Configuration,
        TSql,
    }

    /// <summary>
    /// A finding of an analysis: what was found, why it matters and what to do. ID is "SDR-" followed by the
    /// category's letters and a number, as SDR-B1.
    /// </summary>
    public interface IRecommendation
    {
        string ID { get; }
        string Category { get; }
        RecommendationType RecommendationType { get; }
        string FindingText { get; }
        string ImpactExplanationText { get; }
        string ProblemExplanationText { get; }
        string RecommendationText { get; }
        string AdditionalConsiderations { get; }
        int ConfidenceFactor { get; }
        int ImpactFactor { get; }

        /// <summary>The priority, 0 to 100, from the impact and the confidence.</summary>
        float ComputedRankFactor { get; }
        bool IsScriptGeneratorProvider { get; }
        bool IsUndoScriptGeneratorProvider { get; }

        /// <summary>The position in the analysis's ranking, 1 for the first.</summary>
        int RankID { get; }

        /// <summary>How much the finding applies to this server, 0 to 1.</summary>
        float Relevance { get; }

        /// <summary>The database objects that the recommendation is about.</summary>
        IEnumerable<DatabaseObjectName> SourceObjects { get; }

        /// <summary>Where to learn more.</summary>
        RecommendationLinks Links { get; }
    }

    /// <summary>A recommendation about a database.</summary>
    public interface IProvideDatabase
    {
        string Database { get; }
    }

    /// <summary>A recommendation about what an application sent.</summary>
    public interface IProvideApplicationName
    {
        string ApplicationName { get; }
    }

    /// <summary>A recommendation about what a user sent.</summary>
    public interface IProvideUserName
    {
        string UserName { get; }
    }

    /// <summary>A recommendation about what a host sent.</summary>
    public interface IProvideHostName
    {
        string HostName { get; }
    }
}

namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations
{
    /// <summary>Where a recommendation's scripts stand; the values of the list's RecommendationState value list.</summary>
    public enum OptimizeState
    {
        NotOptimized = 0,
        OptimizedAndKept = 1,
        OptimizedAndUndone = 2,
        OptimizationFailed = 3,
    }
}

namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations
{
    /// <summary>A recommendation about a table.</summary>
    public interface IProvideTableName
    {
        string Database { get; }
        string Schema { get; }
        string Table { get; }
    }
}
