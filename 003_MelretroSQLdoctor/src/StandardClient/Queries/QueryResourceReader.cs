using System.IO;
using System.Reflection;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;

namespace Melretro.SQLdoctor.StandardClient.Queries
{
    /// <summary>
    /// Reads the T-SQL queries that ship embedded in the program (Queries\*.sql). A query can have a variant for a
    /// SQL Server version, named Name.Major.sql (as Sessions.9.sql); the newest one the server has is taken.
    /// </summary>
    public static class QueryResourceReader
    {
        private const string Prefix = "Melretro.SQLdoctor.StandardClient.Queries.";

        /// <param name="required">whether a missing query is an error; otherwise it reads as empty</param>
        public static string GetQuery(string name, ServerVersion version, bool required)
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;
            Assembly assembly = typeof(QueryResourceReader).Assembly;
            for (int major = version == null ? 0 : version.Major; major >= 9; major--)
            {
                string text = Read(assembly, Prefix + name + "." + major + ".sql");
                if (text != null)
                    return text;
            }
            string query = Read(assembly, Prefix + name + ".sql");
            if (query == null && required)
                throw new FileNotFoundException("There is no query named " + name + ".");
            return query ?? string.Empty;
        }

        private static string Read(Assembly assembly, string resource)
        {
            using (Stream stream = assembly.GetManifestResourceStream(resource))
            {
                if (stream == null)
                    return null;
                using (var reader = new StreamReader(stream))
                    return reader.ReadToEnd();
            }
        }
    }
}
