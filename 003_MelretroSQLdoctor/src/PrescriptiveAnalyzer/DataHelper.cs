using System;
using System.Data;

namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common
{
    /// <summary>Reading values from query results.</summary>
    public static class DataHelper
    {
        public static bool IsNull(object value)
        {
            return value == null || value is DBNull;
        }

        public static string ToString(IDataRecord record, int ordinal)
        {
            return record.IsDBNull(ordinal) ? null : Convert.ToString(record.GetValue(ordinal));
        }
    }
}
