/*
 * Describes one SQL Server instance and turns it into ADO.NET connection strings. Every
 * constructor starts from the parameterless one, so remote WMI is on by default. The instance-only
 * constructor selects Windows authentication, while the credentials constructor leaves it off, so
 * SQL Server authentication is used. ConnectionString is rebuilt from the current properties on
 * each read, so changes take effect at once, and GetConnection wraps it in a new, unopened
 * connection. Clone gives the copy its own WMI settings.
 */
using System;
using System.Data.SqlClient;

namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration
{
    /// <summary>
    /// A SQL Server instance and how to connect to it: Windows authentication when no password is given, SQL Server
    /// authentication otherwise; and how its host is reached for WMI data.
    /// </summary>
    [Serializable]
    public class SqlConnectionInfo
    {
        public const string ApplicationName = "SQL doctor";

        public SqlConnectionInfo()
        {
            UseRemoteWmi = true;
        }

        public SqlConnectionInfo(string instanceName)
            : this()
        {
            InstanceName = instanceName;
            UseIntegratedSecurity = true;
        }

        /// <summary>
        /// UseIntegratedSecurity stays false here, so ConnectionString logs in with this user name
        /// and password.
        /// </summary>
        public SqlConnectionInfo(string instanceName, string userName, string password)
            : this()
        {
            InstanceName = instanceName;
            UserName = userName;
            Password = password;
        }

        public string InstanceName { get; set; }
        public bool UseIntegratedSecurity { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string DatabaseName { get; set; }
        public bool AllowAsynchronousCommands { get; set; }

        /// <summary>WMI data comes from WMI on the host (true), or through OLE Automation in SQL Server (false).</summary>
        public bool UseRemoteWmi { get; set; }
        public WmiConnectionInfo WmiConnectionInfo { get; set; }

        public bool IsLinux { get; set; }
        public bool IsAmazon { get; set; }
        public bool IsAzure { get; set; }
        public string AccessKey { get; set; }
        public string SecretKey { get; set; }

        public string ConnectionString
        {
            get
            {
                var builder = new SqlConnectionStringBuilder
                {
                    DataSource = InstanceName,
                    ApplicationName = ApplicationName,
                    IntegratedSecurity = UseIntegratedSecurity,
                };
                if (!UseIntegratedSecurity)
                {
                    // User name and password are only written for SQL Server authentication; null
                    // values go in as empty strings.
                    builder.UserID = UserName ?? string.Empty;
                    builder.Password = Password ?? string.Empty;
                }
                // When DatabaseName is null or empty, Initial Catalog is left out, so the login's
                // default database is used.
                if (!string.IsNullOrEmpty(DatabaseName))
                    builder.InitialCatalog = DatabaseName;
                if (AllowAsynchronousCommands)
                    builder.AsynchronousProcessing = true;
                return builder.ConnectionString;
            }
        }

        /// <summary>A new, unopened connection to the instance.</summary>
        public SqlConnection GetConnection()
        {
            return new SqlConnection(ConnectionString);
        }

        public SqlConnectionInfo Clone()
        {
            // MemberwiseClone would share the WmiConnectionInfo object, so it is replaced by a
            // copy, and editing the clone's WMI settings leaves this object unchanged.
            var clone = (SqlConnectionInfo)MemberwiseClone();
            clone.WmiConnectionInfo = WmiConnectionInfo == null ? null : WmiConnectionInfo.Clone();
            return clone;
        }

        public override string ToString()
        {
            return InstanceName;
        }
    }
}
