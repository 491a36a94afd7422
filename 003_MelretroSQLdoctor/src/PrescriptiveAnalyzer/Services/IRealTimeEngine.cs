namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services
{
    /// <summary>
    /// Live data about a server and its host, read when asked.
    /// </summary>
    public interface IRealTimeEngine
    {
        /// <summary>The rows of one category of host data (a Melretro.SQLdoctor.Common.RealTime.RealTimeServerData).</summary>
        object GetServerData(Melretro.SQLdoctor.Common.RealTime.RealTimeServerData category);
    }
}
