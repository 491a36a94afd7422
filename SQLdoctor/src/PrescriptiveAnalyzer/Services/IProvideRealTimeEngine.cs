namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services
{
    /// <summary>
    /// Something that knows the real-time engine of its server.
    /// </summary>
    public interface IProvideRealTimeEngine
    {
        IRealTimeEngine GetRealTimeEngine();
    }
}
