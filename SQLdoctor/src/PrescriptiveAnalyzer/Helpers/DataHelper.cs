/*
 * Reads typed values from data records and data rows, turning a NULL, or for rows a missing
 * column, into null, 0, false, DateTime.MinValue or a null array. Every DataRow reader goes
 * through Value, so a missing column and a NULL are treated the same way.
 */
using System;
using System.Data;

namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers
{
    /// <summary>Reading values from query results; a missing column or a NULL reads as the type's empty value.</summary>
    public static class DataHelper
    {
        public static bool IsNull(object value)
        {
            // Covers both the .NET null and the DBNull that ADO.NET uses for a database NULL.
            return value == null || value is DBNull;
        }

        public static string ToString(IDataRecord record, int ordinal)
        {
            return record.IsDBNull(ordinal) ? null : Convert.ToString(record.GetValue(ordinal));
        }

        private static object Value(DataRow row, string column)
        {
            // Checking the column first avoids the exception the indexer throws for an unknown
            // column name.
            return row.Table.Columns.Contains(column) && !IsNull(row[column]) ? row[column] : null;
        }

        public static string ToString(DataRow row, string column)
        {
            object value = Value(row, column);
            return value == null ? null : Convert.ToString(value);
        }

        public static long ToLong(DataRow row, string column)
        {
            object value = Value(row, column);
            return value == null ? 0 : Convert.ToInt64(value);
        }

        public static bool ToBoolean(DataRow row, string column)
        {
            object value = Value(row, column);
            return value != null && Convert.ToBoolean(value);
        }

        public static DateTime ToDateTime(DataRow row, string column)
        {
            object value = Value(row, column);
            // DateTime.MinValue stands for no value, so callers cannot tell a missing date from
            // that date itself.
            return value == null ? DateTime.MinValue : Convert.ToDateTime(value);
        }

        public static byte[] ToByteArray(DataRow row, string column)
        {
            // A value that is not a byte array, such as a string, also yields null here instead of
            // being converted.
            return Value(row, column) as byte[];
        }
    }
}
