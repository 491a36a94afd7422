/*
 * Carries a scheduled task's completion notice, read from the mailslot by ApplicationModel, to UI
 * subscribers. The notice holds the task kind mapped to ScheduledTaskType, the instance name and
 * the results file name.
 */
using System;
using Melretro.SQLdoctor.Common.Recommendations;

namespace Melretro.SQLdoctor.DesktopClient
{
    /// <summary>
    /// Models a scheduled task's event arguments.
    /// </summary>
    class ScheduledTaskNotificationEventArgs : EventArgs
    {
        /// <summary>
        /// Type of the scheduled task.
        /// </summary>
        internal ScheduledTaskType ScheduledTaskType { get; private set; }

        /// <summary>
        /// Name of the instance on which the scheduled task ran.
        /// </summary>
        internal string Instance { get; private set; }

        /// <summary>
        /// Name of the file containing the results of the scheduled task.
        /// </summary>
        internal string FileName { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="analysisType">Kind of the scheduled task ("checkup" or "benchmark").</param>
        /// <param name="instance">Name of the instance on which the task ran.</param>
        /// <param name="fileName">Name of the file holding the task's results.</param>
        internal ScheduledTaskNotificationEventArgs(string analysisType, string instance, string fileName)
        {
            // The match is exact and case-sensitive, so "CheckUp" or "CHECKUP" maps to None.
            if (string.Equals("checkup", analysisType, StringComparison.InvariantCulture))
            {
                ScheduledTaskType = ScheduledTaskType.CheckUp;
            }
            else if (string.Equals("benchmark", analysisType, StringComparison.InvariantCulture))
            {
                ScheduledTaskType = ScheduledTaskType.Benchmark;
            }
            else
            {
                // Any other kind, including null, falls back to None instead of throwing.
                ScheduledTaskType = ScheduledTaskType.None;
            }            
            // The instance and file name are stored unchanged, with no checks, so they may be null
            // or empty.
            Instance = instance;
            FileName = fileName;
        }
    }
}
