using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Microsoft.Win32;

namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers
{
    /// <summary>
    /// Connections to SQL Server and the facts about an instance that the client reads directly.
    /// </summary>
    public static class SQLHelper
    {
        private const string InstalledInstancesKey = @"SOFTWARE\Microsoft\Microsoft SQL Server";
        private const string DefaultInstance = "MSSQLSERVER";
        private const string LocalServer = "(local)";

        /// <summary>An opened connection to the instance.</summary>
        public static SqlConnection GetConnection(SqlConnectionInfo info)
        {
            SqlConnection connection = info.GetConnection();
            try
            {
                connection.Open();
            }
            catch
            {
                connection.Dispose();
                throw;
            }
            return connection;
        }

        private static object Scalar(SqlConnection connection, string sql, params SqlParameter[] parameters)
        {
            using (var command = new SqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                return command.ExecuteScalar();
            }
        }

        public static string GetSqlVersionString(SqlConnection connection)
        {
            return Convert.ToString(Scalar(connection, "SELECT @@VERSION"));
        }

        /// <summary>The name of the machine that the instance runs on.</summary>
        public static string GetMachineName(SqlConnection connection)
        {
            return Convert.ToString(Scalar(connection, "SELECT CONVERT(nvarchar(128), SERVERPROPERTY('MachineName'))"));
        }

        /// <summary>Whether the 'Ole Automation Procedures' option is in use.</summary>
        public static bool IsOleEnabled(SqlConnection connection)
        {
            object value = Scalar(connection, "SELECT CONVERT(int, value_in_use) FROM sys.configurations WHERE name = @name",
                                  new SqlParameter("@name", "Ole Automation Procedures"));
            return value != null && value != DBNull.Value && Convert.ToInt32(value) == 1;
        }

        /// <summary>Turns the 'Ole Automation Procedures' option on or off (it is an advanced option).</summary>
        public static void SetOleAutomationConfig(SqlConnection connection, bool enable)
        {
            Scalar(connection, "EXEC sp_configure 'show advanced options', 1; RECONFIGURE WITH OVERRIDE;");
            Scalar(connection, "EXEC sp_configure 'Ole Automation Procedures', @value; RECONFIGURE WITH OVERRIDE;",
                   new SqlParameter("@value", SqlDbType.Int) { Value = enable ? 1 : 0 });
        }

        /// <summary>
        /// The SQL Server instances installed on this machine, as registered by their setup: the default instance
        /// as (local), named instances as (local)\instance.
        /// </summary>
        public static IEnumerable<string> GetLocalServerInstances()
        {
            var result = new List<string>();
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(InstalledInstancesKey))
            {
                string[] instances = key == null ? null : key.GetValue("InstalledInstances") as string[];
                if (instances == null)
                    return result;
                foreach (string instance in instances)
                {
                    result.Add(string.Equals(instance, DefaultInstance, StringComparison.OrdinalIgnoreCase)
                                   ? LocalServer
                                   : LocalServer + "\\" + instance);
                }
            }
            return result;
        }
    }
}
