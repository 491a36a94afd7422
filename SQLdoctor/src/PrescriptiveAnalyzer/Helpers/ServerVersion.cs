/*
 * Parses a dotted product version string each time it is asked and judges support from its first
 * number. Nothing is cached, so setting Version changes Major and IsSupported at once.
 */
using System;

namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers
{
    /// <summary>
    /// A SQL Server product version such as "15.0.4261.1". SQL Server 2005 (9.0) and later are supported.
    /// </summary>
    [Serializable]
    public class ServerVersion
    {
        public ServerVersion()
        {
        }

        public ServerVersion(string version)
        {
            Version = version;
        }

        public string Version { get; set; }

        /// <summary>
        /// Splits the string again on every call. A missing or non-numeric part reads as 0, so
        /// "15.0.4261.1" gives 15 at index 0, and a null Version gives 0, which is unsupported.
        /// </summary>
        private int Part(int index)
        {
            string[] parts = (Version ?? string.Empty).Split('.');
            int value;
            return index < parts.Length && int.TryParse(parts[index], out value) ? value : 0;
        }

        public int Major { get { return Part(0); } }

        public bool IsSupported { get { return Major >= 9; } }

        public override string ToString()
        {
            return Version;
        }
    }
}
