using System;
using System.Collections.Generic;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.State;

namespace Melretro.SQLdoctor.Common.Configuration
{
    /// <summary>
    /// What an analysis is to do, and where it reports its status (AnalysisStatusChanged, with the request id).
    /// </summary>
    public class AnalysisConfiguration
    {
        private readonly Guid _requestId = Guid.NewGuid();

        public AnalysisConfiguration(SqlConnectionInfo connectionInfo)
        {
            ConnectionInfo = connectionInfo;
            BlockedRecommendationTypes = new List<string>();
            BlockedDatabases = new List<string>();
            Settings = new Dictionary<string, string>();
        }

        public event AnalysisStatusHandler AnalysisStatusChanged;

        public SqlConnectionInfo ConnectionInfo { get; private set; }

        public string InstanceName
        {
            get { return ConnectionInfo.InstanceName; }
        }

        /// <summary>Recommendation ids that are not reported.</summary>
        public List<string> BlockedRecommendationTypes { get; set; }

        /// <summary>Databases that are not analyzed.</summary>
        public List<string> BlockedDatabases { get; set; }

        /// <summary>The program's settings that the checks read, such as DaysSinceLastBackup.</summary>
        public Dictionary<string, string> Settings { get; private set; }

        /// <summary>T-SQL to analyze instead of the server (Diagnose Queries); null for a server analysis.</summary>
        public string Batch { get; set; }

        public Guid GetRequestId()
        {
            return _requestId;
        }

        internal void FireAnalysisStatusChanged(AnalysisStatus status, object data)
        {
            AnalysisStatusHandler handler = AnalysisStatusChanged;
            if (handler != null)
                handler(_requestId, status, data);
        }
    }
}
