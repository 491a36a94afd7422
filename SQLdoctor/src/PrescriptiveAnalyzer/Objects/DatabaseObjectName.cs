/*
 * Holds a three-part object name that prints as a bracketed dotted name, plus a plain holder for a
 * T-SQL script.
 */
using System;
using System.Linq;

namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Objects
{
    /// <summary>A database object's three-part name.</summary>
    [Serializable]
    public class DatabaseObjectName
    {
        public string DatabaseName { get; set; }
        public string SchemaName { get; set; }
        public string ObjectName { get; set; }

        public override string ToString()
        {
            // Null or empty parts are dropped, so a null DatabaseName with SchemaName "dbo" and
            // ObjectName "Orders" prints as "[dbo].[Orders]".
            return string.Join(".", new[] { DatabaseName, SchemaName, ObjectName }.Where(p => !string.IsNullOrEmpty(p)).Select(p => "[" + p + "]"));
        }
    }

    /// <summary>A T-SQL statement, as it was given.</summary>
    [Serializable]
    public class SqlStatement
    {
        public string Script { get; set; }
    }
}
