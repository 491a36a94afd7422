using System.IO;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;

namespace Melretro.SQLdoctor.StandardClient.Queries
{
    /// <summary>
    /// Reads the T-SQL queries that ship embedded in the program (Queries\*.sql); one query serves every supported
    /// SQL Server version.
    /// </summary>
    public static class QueryResourceReader
    {
        private const string Prefix = "Melretro.SQLdoctor.StandardClient.Queries.";

        /// <param name="required">whether a missing query is an error; otherwise it reads as empty</param>
        public static string GetQuery(string name, ServerVersion version, bool required)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;
            using (Stream stream = typeof(QueryResourceReader).Assembly.GetManifestResourceStream(Prefix + name + ".sql"))
            {
                if (stream == null && required)
                    throw new FileNotFoundException("There is no query named " + name + ".");
                if (stream == null)
                    return string.Empty;
                using (var reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            }
        }
    }
}
