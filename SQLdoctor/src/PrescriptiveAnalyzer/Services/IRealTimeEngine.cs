namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services
{
    /// <summary>
    /// Live data about a server and its host, read when asked.
    /// </summary>
    public interface IRealTimeEngine
    {
        /// <summary>The rows of one category of host data (a Melretro.SQLdoctor.Common.RealTime.RealTimeServerDataResults).</summary>
        object GetServerData(RealTimeServerData category);

        /// <summary>Backups and suspect pages; null with the exception when they can't be read.</summary>
        DisasterRecoveryCheckListData GetDisasterRecoveryCheckListData(out System.Exception exception);

        /// <summary>The agent jobs that are running now; null with the exception when they can't be read.</summary>
        System.Collections.Generic.List<string> GetJobsChecklist(out System.Exception exception);

        /// <summary>The agent jobs that failed in the past hours; null with the exception when they can't be read.</summary>
        System.Collections.Generic.List<string> GetRecentFailedJobs(int hours, out System.Exception exception);

        /// <summary>The host's fixed disks with less free space than the percent; null with the exception when they can't be read.</summary>
        System.Collections.Generic.List<string> GetDiskSpaceChecklist(int threshold, out System.Exception exception);

        /// <summary>
        /// CPU usage (percent), available memory (MB), blocked requests and TCP retransmits (percent of the segments),
        /// keyed processor, memory, blocking and network; null with the exception when they can't be read.
        /// </summary>
        System.Collections.Generic.Dictionary<string, int> GetPerformanceCheckListData(out System.Exception exception);
    }
}
