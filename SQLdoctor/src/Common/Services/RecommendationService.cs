/*
 * Gives the client, in its own process, a summary of a server (its version and whether the login
 * has administrator rights), and starts analysis and optimization engines. The two overview
 * methods share ReadOverview and differ only in the query that decides administrator rights.
 * BeginAnalysis and BeginOptimization start the engine's worker thread before returning it, so the
 * caller only listens for status changes and polls or cancels it.
 */
using System;
using System.Data.SqlClient;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services;
using Melretro.SQLdoctor.Common.RealTime;

namespace Melretro.SQLdoctor.Common.Services
{
    /// <summary>
    /// The prescriptive analyzer service, run in the client's process.
    /// </summary>
    internal class RecommendationService : IRecommendationService
    {
        private class ServerOverview : IServerOverview
        {
            public ServerVersion ServerVersion { get; set; }
            public bool IsSysAdmin { get; set; }
        }

        /// <summary>
        /// Opens its own connection for a single query and reads only the first row: the product
        /// version from column 0, and administrator rights when column 1 is 1.
        /// </summary>
        private static IServerOverview ReadOverview(SqlConnectionInfo connectionInfo, string sql)
        {
            using (SqlConnection connection = SQLHelper.GetConnection(connectionInfo))
            using (var command = new SqlCommand(sql, connection))
            using (SqlDataReader reader = command.ExecuteReader())
            {
                reader.Read();
                return new ServerOverview
                {
                    ServerVersion = new ServerVersion(Convert.ToString(reader[0])),
                    IsSysAdmin = Convert.ToInt32(reader[1]) == 1,
                };
            }
        }

        public IServerOverview GetServerOverview(SqlConnectionInfo connectionInfo)
        {
            // IS_SRVROLEMEMBER returns 1 when the login is in the sysadmin role, and ReadOverview
            // treats only 1 as administrator.
            return ReadOverview(connectionInfo,
                "SELECT CONVERT(nvarchar(128), SERVERPROPERTY('ProductVersion')), IS_SRVROLEMEMBER('sysadmin')");
        }

        /// <summary>Azure SQL Database has no sysadmin role: the server's administrator owns master (dbo).</summary>
        public IServerOverview GetServerOverviewAzure(SqlConnectionInfo connectionInfo)
        {
            // The login counts as administrator when it is dbo in the database it connects to.
            return ReadOverview(connectionInfo,
                "SELECT CONVERT(nvarchar(128), SERVERPROPERTY('ProductVersion')), CASE WHEN USER_NAME() = 'dbo' THEN 1 ELSE 0 END");
        }

        public IRecommendationEngine BeginAnalysis(AnalysisConfiguration configuration)
        {
            var engine = new AnalysisEngine(configuration);
            // The engine is started before it is returned, so events may arrive before the caller
            // holds the reference.
            engine.Start();
            return engine;
        }

        public IOptimizationEngine BeginOptimization(OptimizationConfiguration configuration, System.Collections.Generic.List<PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations.IRecommendation> recommendations)
        {
            var engine = new OptimizationEngine(configuration, recommendations);
            engine.Start();
            return engine;
        }

        public IRealTimeEngine GetRealTimeEngine(SqlConnectionInfo connectionInfo)
        {
            // The real-time engine is only created here, not started.
            return new RealTimeEngine(connectionInfo);
        }
    }
}
