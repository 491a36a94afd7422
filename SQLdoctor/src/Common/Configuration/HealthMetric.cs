using System;

namespace Melretro.SQLdoctor.Common.Configuration
{
    /// <summary>A server health metric: its name and category, and the baseline range that is normal for it.</summary>
    [Serializable]
    public class HealthMetric
    {
        public string Name { get; set; }
        public string Category { get; set; }
        public string BaselineUnits { get; set; }
        public bool BaselineUnitVisible { get; set; }
        public HealthMetricBaseline Baseline { get; set; }
    }

    /// <summary>The low and high ends of a metric's normal range; either may be unset.</summary>
    [Serializable]
    public class HealthMetricBaseline
    {
        public long? Min { get; set; }
        public long? Max { get; set; }

        public long? GetMin()
        {
            return Min;
        }

        public long? GetMax()
        {
            return Max;
        }
    }
}
