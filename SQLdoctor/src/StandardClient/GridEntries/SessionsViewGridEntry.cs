/*
 * Turns the first table of a session snapshot DataSet into grid entries, one per row. The
 * collection constructor walks the rows, and each SessionsViewGridEntry constructor reads the
 * named columns through DataHelper into typed properties. The public properties are the grid's
 * display values. The batch text, statement offsets and SQL and plan handles are private and
 * reached only through Get methods, so they do not show as grid columns. Only Tables[0] is read;
 * any further tables in the set are ignored.
 */
using System;
using System.Collections.Generic;
using Melretro.SQLdoctor.Common.Diagnostics.Data.Snapshots.V2;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;

namespace Melretro.SQLdoctor.StandardClient.GridEntries
{
    /// <summary>
    /// Stores a collection of SessionsViewGridEntry objects used
    /// to populate the sessions view grid.
    /// </summary>
    internal class SessionsViewGridEntryCollection : List<SessionsViewGridEntry>
    {
        internal SessionsViewGridEntryCollection(System.Data.DataSet ds)
        {
            // Each guard returns early and leaves an empty collection. A null set, a set with no
            // tables, a null first table or a null row collection all produce zero entries.
            if (ds == null) return;
            if (ds.Tables == null) return;
            if (ds.Tables.Count <= 0) return;
            System.Data.DataTable dt = ds.Tables[0];
            if (dt == null) return;
            if (dt.Rows == null) return;
            foreach (System.Data.DataRow dr in dt.Rows) this.Add(new SessionsViewGridEntry(dr));
        }
    }

    /// <summary>
    /// Stores information about a particular session.  Used to populate
    /// the sessions view grid.
    /// </summary>
    internal class SessionsViewGridEntry
    {
        /// <summary>
        /// Each value is set once by the constructor from the column of the matching name; the
        /// setters are public, so grid code can change them later.
        /// </summary>
        public long SessionID { get; set; }
        public bool UserProcess { get; set; }
        public string Status { get; set; }
        public string Command { get; set; }
        public string Database { get; set; }
        public string Query { get; set; }
        public long BlockingSessionID { get; set; }
        public string WaitType { get; set; }
        public long WaitTime { get; set; }
        public string LastWaitType { get; set; }
        public string WaitResource { get; set; }
        public long OpenTransactionCount { get; set; }
        public long OpenResultsetCount { get; set; }
        public long PercentComplete { get; set; }
        public long CPUTime { get; set; }
        public long TotalElapsedTime { get; set; }
        public long Reads { get; set; }
        public long Writes { get; set; }
        public long LogicalReads { get; set; }

        private string Batch { get; set; }
        private string Plan { get; set; }
        private long StatementStartOffset { get; set; }
        private long StatementEndOffset { get; set; }
        /// <summary>
        /// These arrays are returned by reference from the getters, so changing an array obtained
        /// from GetSqlHandle or GetPlanHandle changes this entry's stored value.
        /// </summary>
        private byte[] SqlHandle { get; set; }
        private byte[] PlanHandle { get; set; }

        /// <summary>
        /// Returns the Batch column text as read at construction.
        /// </summary>
        public string GetBatch()
        {
            return Batch;
        }

        public byte[] GetPlanHandle()
        {
            return PlanHandle;
        }

        public byte[] GetSqlHandle()
        {
            return SqlHandle;
        }

        public long GetStatementStartOffset()
        {
            return StatementStartOffset;
        }

        public long GetStatementEndOffset()
        {
            return StatementEndOffset;
        }

        /// <summary>
        /// The entry keeps no reference to dr, so the row may be discarded after construction.
        /// </summary>
        internal SessionsViewGridEntry(System.Data.DataRow dr)
        {
            SessionID = DataHelper.ToLong(dr, "Session ID");
            // User Process is the only column read as a boolean.
            UserProcess = DataHelper.ToBoolean(dr, "User Process");
            Status = DataHelper.ToString(dr, "Status");
            Command = DataHelper.ToString(dr, "Command");
            Database = DataHelper.ToString(dr, "Database");
            Query = DataHelper.ToString(dr, "Query");
            BlockingSessionID = DataHelper.ToLong(dr, "Blocking Session ID");
            WaitType = DataHelper.ToString(dr, "Wait Type");
            WaitTime = DataHelper.ToLong(dr, "Wait Time");
            LastWaitType = DataHelper.ToString(dr, "Last Wait Type");
            WaitResource = DataHelper.ToString(dr, "Wait Resource");
            OpenTransactionCount = DataHelper.ToLong(dr, "Open Transaction Count");
            OpenResultsetCount = DataHelper.ToLong(dr, "Open Resultset Count");
            PercentComplete = DataHelper.ToLong(dr, "Percent Complete");
            CPUTime = DataHelper.ToLong(dr, "CPU Time");
            TotalElapsedTime = DataHelper.ToLong(dr, "Total Elapsed Time");
            Reads = DataHelper.ToLong(dr, "Reads");
            Writes = DataHelper.ToLong(dr, "Writes");
            LogicalReads = DataHelper.ToLong(dr, "Logical Reads");
            // The remaining columns use names without spaces and fill the private members rather
            // than the display properties.
            Batch = DataHelper.ToString(dr, "Batch");
            Plan = DataHelper.ToString(dr, "Plan");
            StatementStartOffset = DataHelper.ToLong(dr, "StatementStartOffset");
            StatementEndOffset = DataHelper.ToLong(dr, "StatementEndOffset");
            SqlHandle = DataHelper.ToByteArray(dr, "SqlHandle");
            PlanHandle = DataHelper.ToByteArray(dr, "PlanHandle");
        }
    }
}
