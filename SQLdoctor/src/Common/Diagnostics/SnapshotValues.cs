using System;

namespace Melretro.SQLdoctor.Common.Diagnostics.Data.Snapshots.V2
{
    /// <summary>The server's facts at the time of an analysis.</summary>
    [Serializable]
    public class SnapshotValues
    {
        public string ProductVersion { get; set; }

        /// <summary>The operating system as @@VERSION names it.</summary>
        public string WindowsVersion { get; set; }
    }
}
