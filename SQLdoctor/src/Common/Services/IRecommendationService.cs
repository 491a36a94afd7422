using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services;

using System.Collections.Generic;

namespace Melretro.SQLdoctor.Common.Services
{
    /// <summary>
    /// The prescriptive analyzer service: server overviews, analysis, optimization and the real-time engine.
    /// </summary>
    public interface IRecommendationService
    {
        IServerOverview GetServerOverview(SqlConnectionInfo connectionInfo);
        IServerOverview GetServerOverviewAzure(SqlConnectionInfo connectionInfo);
        IRealTimeEngine GetRealTimeEngine(SqlConnectionInfo connectionInfo);

        /// <summary>Starts an analysis on a worker thread.</summary>
        IRecommendationEngine BeginAnalysis(AnalysisConfiguration configuration);

        /// <summary>Starts running the recommendations' optimize (or undo) scripts on a worker thread.</summary>
        IOptimizationEngine BeginOptimization(OptimizationConfiguration configuration, List<PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations.IRecommendation> recommendations);
    }
}
