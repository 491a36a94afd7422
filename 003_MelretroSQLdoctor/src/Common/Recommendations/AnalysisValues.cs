using System;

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
        public int DatabaseCount { get; set; }
    }

    /// <summary>The server's facts at the time of the analysis.</summary>
    [Serializable]
    public class SnapshotValues
    {
        public string ProductVersion { get; set; }

        /// <summary>The operating system as @@VERSION names it.</summary>
        public string WindowsVersion { get; set; }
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
