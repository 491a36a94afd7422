/*
 * Looks up fixed English texts for each recommendation id: a short description, the cases where
 * the finding is not a problem, and a page to read. The three tables share the same ids, so a new
 * id needs an entry in each. Without one, its description falls back to the id and its
 * considerations and links come back null. Keys compare case-sensitively with the default
 * comparer, so "sdr-b1" finds nothing.
 */
using System.Collections.Generic;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;

namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Resources
{
    /// <summary>
    /// The texts of the recommendations that the analysis makes, by recommendation id.
    /// </summary>
    public static class SQLdoctorResources
    {
        /// <summary>
        /// Short titles of each finding, shown in place of the raw id.
        /// </summary>
        private static readonly Dictionary<string, string> Descriptions = new Dictionary<string, string>
        {
            { "SDR-B1", "No recent full database backup" },
            { "SDR-B2", "No recent database integrity check" },
            { "SDR-D1", "Database auto-shrink is enabled" },
            { "SDR-D2", "Database auto-close is enabled" },
            { "SDR-Q1", "SELECT * in a query" },
            { "SDR-Q2", "NOLOCK table hint" },
        };

        /// <summary>
        /// Texts for the "When is this not a problem?" part of a recommendation's details.
        /// </summary>
        private static readonly Dictionary<string, string> Considerations = new Dictionary<string, string>
        {
            { "SDR-B1", "A database whose data can be rebuilt from elsewhere, or that is backed up by other means such as storage snapshots, may not need its own full backups." },
            { "SDR-B2", "A database that is checked on a restored copy elsewhere, or whose physical consistency is checked more often with PHYSICAL_ONLY, is already covered." },
            { "SDR-D1", "A database that is emptied and never grows back, such as a read-only archive, can shrink once without harm; leave the option on only while that happens." },
            { "SDR-D2", "On a desktop edition with many rarely used databases, closing them frees memory; on a server that applications use all day, it does not." },
            { "SDR-Q1", "An ad hoc query typed to look at a table, or SELECT * inside EXISTS, reads no more than it needs." },
            { "SDR-Q2", "Reports that may show approximate figures, over data that no one changes while they run, can accept dirty reads." },
        };

        /// <summary>
        /// Each id maps to exactly one title and page address; GetLinks wraps it in a collection on
        /// request.
        /// </summary>
        private static readonly Dictionary<string, RecommendationLink> LinkPages = new Dictionary<string, RecommendationLink>
        {
            { "SDR-B1", new RecommendationLink { Title = "Back up and restore of SQL Server databases", Link = "https://learn.microsoft.com/sql/relational-databases/backup-restore/back-up-and-restore-of-sql-server-databases" } },
            { "SDR-B2", new RecommendationLink { Title = "DBCC CHECKDB (Transact-SQL)", Link = "https://learn.microsoft.com/sql/t-sql/database-console-commands/dbcc-checkdb-transact-sql" } },
            { "SDR-D1", new RecommendationLink { Title = "ALTER DATABASE SET options: AUTO_SHRINK", Link = "https://learn.microsoft.com/sql/t-sql/statements/alter-database-transact-sql-set-options" } },
            { "SDR-D2", new RecommendationLink { Title = "ALTER DATABASE SET options: AUTO_CLOSE", Link = "https://learn.microsoft.com/sql/t-sql/statements/alter-database-transact-sql-set-options" } },
            { "SDR-Q1", new RecommendationLink { Title = "SELECT clause (Transact-SQL)", Link = "https://learn.microsoft.com/sql/t-sql/queries/select-clause-transact-sql" } },
            { "SDR-Q2", new RecommendationLink { Title = "Table hints (Transact-SQL)", Link = "https://learn.microsoft.com/sql/t-sql/queries/hints-transact-sql-table" } },
        };

        /// <summary>When the problem of a recommendation id is not one; null when it is unknown.</summary>
        public static string GetConsiderations(string id)
        {
            string text;
            // The null check comes first because Dictionary.TryGetValue throws on a null key.
            return id != null && Considerations.TryGetValue(id, out text) ? text : null;
        }

        /// <summary>Where to learn more about a recommendation id; null when it is unknown.</summary>
        public static RecommendationLinks GetLinks(string id)
        {
            RecommendationLink link;
            // A fresh RecommendationLinks holding the single link is built on every call, so a
            // caller that changes it leaves the table untouched.
            return id != null && LinkPages.TryGetValue(id, out link) ? new RecommendationLinks { link } : null;
        }

        /// <summary>The problem that a recommendation id stands for; the id itself when it is unknown.</summary>
        public static string GetDescription(string id)
        {
            string description;
            // Unknown or null ids come back unchanged, so "SDR-X9" still displays as "SDR-X9"
            // rather than as an empty line.
            return id != null && Descriptions.TryGetValue(id, out description) ? description : id;
        }
    }
}
