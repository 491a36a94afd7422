namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services
{
    /// <summary>
    /// Live data about a server and its host, read when asked.
    /// </summary>
    public interface IRealTimeEngine
    {
        /// <summary>The rows of one category of host data (a Melretro.SQLdoctor.Common.RealTime.RealTimeServerData).</summary>
        object GetServerData(Melretro.SQLdoctor.Common.RealTime.RealTimeServerData category);

        /// <summary>Backups and suspect pages; null with the exception when they can't be read.</summary>
        DisasterRecoveryCheckListData GetDisasterRecoveryCheckListData(out System.Exception exception);

        /// <summary>The agent jobs that are running now; null with the exception when they can't be read.</summary>
        System.Collections.Generic.List<string> GetJobsChecklist(out System.Exception exception);

        /// <summary>The agent jobs that failed in the past hours; null with the exception when they can't be read.</summary>
        System.Collections.Generic.List<string> GetRecentFailedJobs(int hours, out System.Exception exception);
    }
}
