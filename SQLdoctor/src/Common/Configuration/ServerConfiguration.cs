using System;
using System.Collections.Generic;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;

namespace Melretro.SQLdoctor.Common.Configuration
{
    /// <summary>
    /// A configured server: how to connect to it, and what kind of server it is.
    /// </summary>
    [Serializable]
    public class ServerConfiguration
    {
        public ServerConfiguration()
        {
        }

        public ServerConfiguration(SqlConnectionInfo connectionInfo)
        {
            ConnectionInfo = connectionInfo;
        }

        public SqlConnectionInfo ConnectionInfo { get; set; }

        public string InstanceName
        {
            get { return ConnectionInfo == null ? null : ConnectionInfo.InstanceName; }
        }

        public bool IsProductionServer { get; set; }
        public bool IsTransactionServer { get; set; }
        public bool IsCloudServer { get; set; }
        public bool IsAmazonServer { get; set; }
        public bool IsAzureServer { get; set; }
        public bool IsLinux { get; set; }
        public bool ISExtendedEventsEnable { get; set; }
        public bool EnableOleAutomation { get; set; }

        /// <summary>Recommendation ids that analyses of this server leave out.</summary>
        public List<string> BlockedRecommendations { get; set; } = new List<string>();

        /// <summary>Databases that analyses of this server leave out.</summary>
        public List<string> BlockedDatabases { get; set; } = new List<string>();

        /// <summary>The server's own checklist thresholds (-1 where the defaults apply).</summary>
        public CheckListThresholds CheckListThreshold { get; set; } = new CheckListThresholds();

        public List<string> GetBlockedRecommendationTypes()
        {
            return new List<string>(BlockedRecommendations);
        }
    }
}
