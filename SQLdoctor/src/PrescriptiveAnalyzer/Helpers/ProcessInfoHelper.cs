using System;
using System.IO;

namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers
{
    /// <summary>
    /// Facts about the running process: where its files are.
    /// </summary>
    public static class ProcessInfoHelper
    {
        /// <summary>The TracerX configuration file that ships beside the program (TracerX.config).</summary>
        public static string GetTracerXConfig()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TracerX.config");
        }
    }
}
