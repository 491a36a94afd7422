using System;
using System.Collections.Generic;

namespace Melretro.SQLdoctor.Common.Recommendations
{
    /// <summary>
    /// What an analysis measured on the server, by name (for example ServerVersion, DatabaseCount).
    /// </summary>
    [Serializable]
    public class AnalysisValues : Dictionary<string, object>
    {
        public AnalysisValues()
        {
        }

        protected AnalysisValues(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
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
