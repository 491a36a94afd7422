/*
 * Holds one server's checklist thresholds, where -1 or a null priority marks a value as unset,
 * along with a factory for the fallback values.
 */
using System;

namespace Melretro.SQLdoctor.Common.Configuration
{
    /// <summary>
    /// The thresholds of the server overview's checklists. -1 (or no priority) means "not set": the defaults apply.
    /// </summary>
    [Serializable]
    public class CheckListThresholds
    {
        public const int NotSet = -1;

        /// <summary>
        /// Every numeric threshold starts unset, so a new instance overrides nothing;
        /// PriorityThreshold starts null for the same reason.
        /// </summary>
        public int FullBackupThreshold { get; set; } = NotSet;
        public int LogBackupThreshold { get; set; } = NotSet;
        public int DiskSpaceThreshold { get; set; } = NotSet;
        public int DatabaseSpaceThreshold { get; set; } = NotSet;
        public int LogSpaceThreshold { get; set; } = NotSet;
        public int CPUUsageThreshold { get; set; } = NotSet;
        public int MemoryThreshold { get; set; } = NotSet;
        public int BlockingThreshold { get; set; } = NotSet;
        public int NetworkThreshold { get; set; } = NotSet;
        public int FailedJobsThreshold { get; set; } = NotSet;
        public int MostRecentAnalysisThreshold { get; set; } = NotSet;
        /// <summary>
        /// Held as text, such as "High" in Defaults, rather than as a number like the others.
        /// </summary>
        public string PriorityThreshold { get; set; }
        public int RecommendationThreshold { get; set; } = NotSet;

        /// <summary>The thresholds that apply where a server sets none.</summary>
        public static CheckListThresholds Defaults
        {
            get
            {
                // Builds a new object on every call, so a caller that changes the result does not
                // alter the defaults others see.
                return new CheckListThresholds
                {
                    FullBackupThreshold = 7,
                    LogBackupThreshold = 1,
                    DiskSpaceThreshold = 10,
                    DatabaseSpaceThreshold = 10,
                    LogSpaceThreshold = 10,
                    CPUUsageThreshold = 80,
                    MemoryThreshold = 512,
                    BlockingThreshold = 1,
                    NetworkThreshold = 5,
                    FailedJobsThreshold = 24,
                    MostRecentAnalysisThreshold = 30,
                    PriorityThreshold = "High",
                    RecommendationThreshold = 10,
                };
            }
        }
    }
}
