using System.Collections.Generic;

namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Resources
{
    /// <summary>
    /// The texts of the recommendations that the analysis makes, by recommendation id.
    /// </summary>
    public static class SQLdoctorResources
    {
        private static readonly Dictionary<string, string> Descriptions = new Dictionary<string, string>
        {
            { "SDR-B1", "No recent full database backup" },
            { "SDR-B2", "No recent database integrity check" },
            { "SDR-D1", "Database auto-shrink is enabled" },
            { "SDR-D2", "Database auto-close is enabled" },
            { "SDR-Q1", "SELECT * in a query" },
            { "SDR-Q2", "NOLOCK table hint" },
        };

        /// <summary>The problem that a recommendation id stands for; the id itself when it is unknown.</summary>
        public static string GetDescription(string id)
        {
            string description;
            return id != null && Descriptions.TryGetValue(id, out description) ? description : id;
        }
    }
}
