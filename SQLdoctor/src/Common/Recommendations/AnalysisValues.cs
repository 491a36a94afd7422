using System;
using Melretro.SQLdoctor.Common.Diagnostics.Data.Snapshots.V2;

namespace Melretro.SQLdoctor.Common.Recommendations
{
    /// <summary>
    /// What an analysis measured on the server.
    /// </summary>
    [Serializable]
    public class AnalysisValues
    {
        public AnalysisValues()
        {
            SnapshotValues = new SnapshotValues();
        }

        public SnapshotValues SnapshotValues { get; set; }

        /// <summary>Whether the analysis was of T-SQL that the user gave (Diagnose Queries).</summary>
        public bool AdHocBatchAnalysis { get; set; }
    }


    /// <summary>How an analysis was started.</summary>
    public enum ScheduledTaskType
    {
        Analysis,
        Scheduled,
        Checkup,
        PerformanceBenchmark,
        Other,
    }
}
