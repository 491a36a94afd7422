using System;

namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration
{
    /// <summary>
    /// How the real-time engine reaches WMI on the monitored server's host: the machine, and the account to use
    /// (none for the current user's).
    /// </summary>
    [Serializable]
    public class WmiConnectionInfo
    {
        public string MachineName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        public WmiConnectionInfo Clone()
        {
            return (WmiConnectionInfo)MemberwiseClone();
        }
    }
}
