/*
 * Wraps one row of per-query execution statistics as a grid entry. The constructor reads each
 * named column of the DataRow through DataHelper into a typed property, and the public properties
 * are the values the dialog's grid displays. The batch text, statement offsets and SQL and plan
 * handles are kept in private properties and reached only through Get methods, so they do not
 * appear among grid columns built from public properties. Each column name passed to DataHelper
 * must match the row's column name exactly, spaces and case included.
 */
using System;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;

namespace Melretro.SQLdoctor.StandardClient.GridEntries
{
    internal class QueryDetailsDialogGridEntry
    {
        /// <summary>
        /// Each public value is set once by the constructor from the column of the matching spelled
        /// name; the setters are public, so other code may overwrite them later.
        /// </summary>
        public string Query { get; set; }
        public long ExecutionCount { get; set; }
        public string Database { get; set; }
        public long TotalLogicalReads { get; set; }
        public long LastLogicalReads { get; set; }
        public long TotalLogicalWrites { get; set; }
        public long LastLogicalWrites { get; set; }
        public long TotalWorkerTime { get; set; }
        public long LastWorkerTime { get; set; }
        public long TotalElapsedTime { get; set; }
        public long LastElapsedTime { get; set; }
        public long MinWorkerTime { get; set; }
        public long MaxWorkerTime { get; set; }
        public long TotalPhysicalReads { get; set; }
        public long LastPhysicalReads { get; set; }
        public long MinPhysicalReads { get; set; }
        public long MaxPhysicalReads { get; set; }
        public long MinLogicalWrites { get; set; }
        public long MaxLogicalWrites { get; set; }
        public long MinLogicalReads { get; set; }
        public long MaxLogicalReads { get; set; }
        public long TotalCLRTime { get; set; }
        public long LastCLRTime { get; set; }
        public long MinCLRTime { get; set; }
        public long MaxCLRTime { get; set; }
        public long MinElapsedTime { get; set; }
        public long MaxElapsedTime { get; set; }
        public DateTime LastExecutionTime { get; set; }

        /// <summary>
        /// These are private so they stay out of the grid's columns. Callers read them through the
        /// Get methods below.
        /// </summary>
        private string Batch { get; set; }
        private string Plan { get; set; }
        private long StatementStartOffset { get; set; }
        private long StatementEndOffset { get; set; }
        /// <summary>
        /// The handle arrays are returned by reference from their getters, so changing an array
        /// obtained from GetSqlHandle or GetPlanHandle changes this entry's stored value.
        /// </summary>
        private byte[] SqlHandle { get; set; }
        private byte[] PlanHandle { get; set; }

        /// <summary>
        /// Returns the Batch column value exactly as DataHelper produced it at construction.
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

        /// <summary>
        /// Returns the StatementStartOffset column value read at construction; it is not recomputed
        /// or checked against the batch length.
        /// </summary>
        public long GetStatementStartOffset()
        {
            return StatementStartOffset;
        }

        public long GetStatementEndOffset()
        {
            return StatementEndOffset;
        }

        /// <summary>
        /// Reads every column once, in the order listed below. The entry keeps no reference to dr
        /// itself, so the row may be discarded after construction.
        /// </summary>
        internal QueryDetailsDialogGridEntry(System.Data.DataRow dr)
        {
            Query = DataHelper.ToString(dr, "Query");
            Database = DataHelper.ToString(dr, "Database");
            ExecutionCount = DataHelper.ToLong(dr, "Execution Count");
            TotalLogicalReads = DataHelper.ToLong(dr, "Total Logical Reads");
            LastLogicalReads = DataHelper.ToLong(dr, "Last Logical Reads");
            TotalLogicalWrites = DataHelper.ToLong(dr, "Total Logical Writes");
            LastLogicalWrites = DataHelper.ToLong(dr, "Last Logical Writes");
            TotalWorkerTime = DataHelper.ToLong(dr, "Total Worker Time");
            LastWorkerTime = DataHelper.ToLong(dr, "Last Worker Time");
            TotalElapsedTime = DataHelper.ToLong(dr, "Total Elapsed Time");
            LastElapsedTime = DataHelper.ToLong(dr, "Last Elapsed Time");
            MinWorkerTime = DataHelper.ToLong(dr, "Min Worker Time");
            MaxWorkerTime = DataHelper.ToLong(dr, "Max Worker Time");
            TotalPhysicalReads = DataHelper.ToLong(dr, "Total Physical Reads");
            LastPhysicalReads = DataHelper.ToLong(dr, "Last Physical Reads");
            MinPhysicalReads = DataHelper.ToLong(dr, "Min Physical Reads");
            MaxPhysicalReads = DataHelper.ToLong(dr, "Max Physical Reads");
            MinLogicalWrites = DataHelper.ToLong(dr, "Min Logical Writes");
            MaxLogicalWrites = DataHelper.ToLong(dr, "Max Logical Writes");
            MinLogicalReads = DataHelper.ToLong(dr, "Min Logical Reads");
            MaxLogicalReads = DataHelper.ToLong(dr, "Max Logical Reads");
            TotalCLRTime = DataHelper.ToLong(dr, "Total CLR Time");
            LastCLRTime = DataHelper.ToLong(dr, "Last CLR Time");
            MinCLRTime = DataHelper.ToLong(dr, "Min CLR Time");
            MaxCLRTime = DataHelper.ToLong(dr, "Max CLR Time");
            MinElapsedTime = DataHelper.ToLong(dr, "Min Elapsed Time");
            MaxElapsedTime = DataHelper.ToLong(dr, "Max Elapsed Time");
            // Last Execution Time is the only column read as a DateTime, through
            // DataHelper.ToDateTime.
            LastExecutionTime = DataHelper.ToDateTime(dr, "Last Execution Time");
            // The columns from here on have names without spaces and fill the private members
            // rather than the displayed properties.
            Batch = DataHelper.ToString(dr, "Batch");
            Plan = DataHelper.ToString(dr, "Plan");
            StatementStartOffset = DataHelper.ToLong(dr, "StatementStartOffset");
            StatementEndOffset = DataHelper.ToLong(dr, "StatementEndOffset");
            SqlHandle = DataHelper.ToByteArray(dr, "SqlHandle");
            PlanHandle = DataHelper.ToByteArray(dr, "PlanHandle");


        }

    }
}
