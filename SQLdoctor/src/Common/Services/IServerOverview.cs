using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;

namespace Melretro.SQLdoctor.Common.Services
{
    /// <summary>
    /// What a connection learns about a server: its version, and whether the login is a sysadmin.
    /// </summary>
    public interface IServerOverview
    {
        ServerVersion ServerVersion { get; }
        bool IsSysAdmin { get; }
    }
}
