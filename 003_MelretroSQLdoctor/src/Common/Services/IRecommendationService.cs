using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services;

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
    }
}
