/*
 * Maps SQL Server wait type names to a category, a description and a help link, using a fixed
 * table filled by the static constructor. Entries ending in an underscore stand for a whole family
 * of wait types sharing that prefix; the rest match one name exactly. Each lookup returns a fresh
 * copy carrying the caller's own wait type name.
 */
using System;
using System.Collections.Generic;

namespace Melretro.SQLdoctor.Common.Helpers
{
    /// <summary>What the wait types of sys.dm_os_wait_stats mean.</summary>
    public static class WaitStatsHelper
    {
        /// <summary>
        /// Every entry carries this same help link.
        /// </summary>
        private const string Docs = "http://learn.microsoft.com/sql/relational-databases/system-dynamic-management-views/sys-dm-os-wait-stats-transact-sql";

        public class WaitTypeInfo
        {
            public string WaitType { get; set; }
            public string Category { get; set; }
            public string Description { get; set; }
            public string HelpLink { get; set; }
        }

        /// <summary>
        /// Keyed by exact name or family prefix, ignoring case.
        /// </summary>
        private static readonly Dictionary<string, WaitTypeInfo> Known = new Dictionary<string, WaitTypeInfo>(StringComparer.OrdinalIgnoreCase);

        private static void Add(string prefix, string category, string description)
        {
            // Adding a key twice keeps the later entry.
            Known[prefix] = new WaitTypeInfo { WaitType = prefix, Category = category, Description = description, HelpLink = Docs };
        }

        static WaitStatsHelper()
        {
            Add("PAGEIOLATCH_", "I/O", "Waiting for a data page to be read from disk into the buffer pool.");
            Add("WRITELOG", "I/O", "Waiting for the transaction log to be written to disk at commit.");
            Add("CXPACKET", "Parallelism", "Threads of a parallel query waiting for each other.");
            Add("LCK_M_", "Locking", "Waiting for a lock that another session holds.");
            Add("SOS_SCHEDULER_YIELD", "CPU", "A task gave up the scheduler after its quantum and waits to run again.");
            Add("ASYNC_NETWORK_IO", "Network", "Waiting for the client to take the results it asked for.");
            Add("RESOURCE_SEMAPHORE", "Memory", "A query waiting for a memory grant.");
            Add("LAZYWRITER_SLEEP", "Idle", "The lazy writer sleeping between runs; a background wait.");
        }

        /// <summary>The information of the wait type, or of its family (LCK_M_X is LCK_M_); null when unknown.</summary>
        public static WaitTypeInfo GetWaitInfo(string waitType)
        {
            if (string.IsNullOrEmpty(waitType))
                return null;
            foreach (KeyValuePair<string, WaitTypeInfo> known in Known)
            {
                // A key ending in "_" matches any name that starts with it, so "LCK_M_X" and
                // "pageiolatch_sh" both match; other keys need the whole name, so "WRITELOG_X"
                // finds nothing. No exact key here begins with a prefix key, so the dictionary's
                // enumeration order never changes the result.
                if (known.Key.EndsWith("_", StringComparison.Ordinal) ? waitType.StartsWith(known.Key, StringComparison.OrdinalIgnoreCase)
                                                                       : string.Equals(waitType, known.Key, StringComparison.OrdinalIgnoreCase))
                    return new WaitTypeInfo { WaitType = waitType, Category = known.Value.Category, Description = known.Value.Description, HelpLink = known.Value.HelpLink };
            }
            return null;
        }
    }
}
