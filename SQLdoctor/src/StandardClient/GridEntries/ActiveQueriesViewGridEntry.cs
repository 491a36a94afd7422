/*
 * Turns the first table of a DataSet into grid rows, one ActiveQueriesViewGridEntry per DataRow.
 * The collection constructor walks the table and hands each row to the entry constructor. That
 * constructor copies the row's values into properties through DataHelper by column name and keeps
 * no reference to the row. Metric columns become public properties, while the batch text, offsets
 * and handle bytes sit in private properties that callers reach only through the Get methods.
 */
using System.Collections.Generic;
using System.Data;

using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;

namespace Melretro.SQLdoctor.StandardClient.GridEntries
{
    class ActiveQueriesViewGridEntryCollection : List<ActiveQueriesViewGridEntry>
    {
        /// <summary>
        /// Any missing link from DataSet to rows leaves the list empty instead of throwing, so a
        /// null or table-less result gives no entries.
        /// </summary>
        internal ActiveQueriesViewGridEntryCollection(DataSet ds)
        {
            if (ds == null)
                return;

            if (ds.Tables == null)
                return;

            if (ds.Tables.Count <= 0)
                return;

            // Only the first table is read, and any further tables in the set are ignored.
            DataTable dt = ds.Tables[0];
            if (dt == null)
                return;

            if (dt.Rows == null)
                return;

            // Entries keep the table's row order.
            foreach (DataRow dr in dt.Rows)
            {
                Add(new ActiveQueriesViewGridEntry(dr));
            }
        }
    }

    class ActiveQueriesViewGridEntry
    {
        public string Query { get; set; }
        public long ExecutionCount { get; set; }
        public long TotalLogicalReads { get; set; }
        public long LastLogicalReads { get; set; }
        public long TotalLogicalWrites { get; set; }
        public long LastLogicalWrites { get; set; }
        public long TotalWorkerTime { get; set; }
        public long LastWorkerTime { get; set; }
        public long TotalElapsedTime { get; set; }
        public long LastElapsedTime { get; set; }
        public System.DateTime LastExecutionTime { get; set; }
        private string Batch { get; set; }
        private string Plan { get; set; }
        private long StatementStartOffset { get; set; }
        private long StatementEndOffset { get; set; }
        private byte[] SqlHandle { get; set; }
        private byte[] PlanHandle { get; set; }

        /// <summary>
        /// These return the stored values directly, so for the handles a caller gets the same byte
        /// array instance the entry holds.
        /// </summary>
        public string GetBatch() { return this.Batch; }
        public byte[] GetPlanHandle() { return this.PlanHandle; }
        public byte[] GetSqlHandle() { return this.SqlHandle; }
        public long GetStatementStartOffset() { return this.StatementStartOffset; }
        public long GetStatementEndOffset() { return this.StatementEndOffset; }

        /// <summary>
        /// Lookups use exact column names: metric columns have spaced names such as "Execution
        /// Count", while the offset and handle columns are unspaced, such as
        /// "StatementStartOffset", so the result set's column names must match these strings.
        /// </summary>
        internal ActiveQueriesViewGridEntry(DataRow dr)
        {
            this.Query = DataHelper.ToString(dr, "Query");
            this.ExecutionCount = DataHelper.ToLong(dr, "Execution Count");
            this.TotalLogicalReads = DataHelper.ToLong(dr, "Total Logical Reads");
            this.LastLogicalReads = DataHelper.ToLong(dr, "Last Logical Reads");
            this.TotalLogicalWrites = DataHelper.ToLong(dr, "Total Logical Writes");
            this.LastLogicalWrites = DataHelper.ToLong(dr, "Last Logical Writes");
            this.TotalWorkerTime = DataHelper.ToLong(dr, "Total Worker Time");
            this.LastWorkerTime = DataHelper.ToLong(dr, "Last Worker Time");
            this.TotalElapsedTime = DataHelper.ToLong(dr, "Total Elapsed Time");
            this.LastElapsedTime = DataHelper.ToLong(dr, "Last Elapsed Time");
            this.LastExecutionTime = DataHelper.ToDateTime(dr, "Last Execution Time");
            this.Batch = DataHelper.ToString(dr, "Batch");
            this.Plan = DataHelper.ToString(dr, "Plan");
            this.StatementStartOffset = DataHelper.ToLong(dr, "StatementStartOffset");
            this.StatementEndOffset = DataHelper.ToLong(dr, "StatementEndOffset");
            this.SqlHandle = DataHelper.ToByteArray(dr, "SqlHandle");
            this.PlanHandle = DataHelper.ToByteArray(dr, "PlanHandle");
        }
    }
}
