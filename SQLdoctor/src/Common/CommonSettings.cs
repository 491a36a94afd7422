/*
 * Keeps the configured servers in a lazily loaded, process-wide settings object, persisted to
 * Settings.xml in the persistence data folder. Default loads the file once and then hands out the
 * same instance. Each add or remove changes the list and saves it at once. One static lock guards
 * loading, lookups, changes and saving, so these steps never interleave across threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.SQLdoctor.Common.Persistence;

namespace Melretro.SQLdoctor.Common
{
    /// <summary>
    /// The configured servers, saved in the user's application data folder and read back at start.
    /// </summary>
    public class CommonSettings
    {
        private static CommonSettings _default;
        private static readonly object Sync = new object();

        public List<ServerConfiguration> Servers { get; set; }

        public CommonSettings()
        {
            Servers = new List<ServerConfiguration>();
        }

        public static string FileName
        {
            get { return Path.Combine(PersistenceManager.DataFolder, "Settings.xml"); }
        }

        public static CommonSettings Default
        {
            get
            {
                lock (Sync)
                {
                    if (_default == null)
                        _default = PersistenceManager.Load<CommonSettings>(FileName) ?? new CommonSettings();
                    return _default;
                }
            }
        }

        public void Save()
        {
            lock (Sync)
            {
                PersistenceManager.Save(FileName, this);
            }
        }

        public ServerConfiguration FindServer(string instance)
        {
            lock (Sync)
            {
                // Instance names match case-insensitively, and the first match wins.
                return Servers.FirstOrDefault(s => string.Equals(s.InstanceName, instance, StringComparison.OrdinalIgnoreCase));
            }
        }

        public bool ServerExists(string instance)
        {
            return FindServer(instance) != null;
        }

        public void AddServer(ServerConfiguration server)
        {
            lock (Sync)
            {
                // Nothing here checks for an existing entry with the same name. Save takes the
                // same lock again, which works because .NET monitors are re-entrant.
                Servers.Add(server);
                Save();
            }
        }

        public void RemoveServer(string instance)
        {
            lock (Sync)
            {
                // Removes every entry with that name, and saves even when none matched.
                Servers.RemoveAll(s => string.Equals(s.InstanceName, instance, StringComparison.OrdinalIgnoreCase));
                Save();
            }
        }

        /// <summary>
        /// Whether the keys have the form of AWS access keys for an RDS instance: an access key id of 20 upper-case
        /// letters and digits, and a secret of 40 characters.
        /// </summary>
        public bool IsValidAWS(string instance, string accessKey, string secretKey)
        {
            // Checks only the shape of the values, not whether they authenticate; null keys are
            // treated as empty and so fail.
            return !string.IsNullOrEmpty(instance) && instance.ToLowerInvariant().Contains("rds.amazonaws.com")
                   && Regex.IsMatch(accessKey ?? string.Empty, "^[A-Z0-9]{20}$")
                   && Regex.IsMatch(secretKey ?? string.Empty, "^[A-Za-z0-9/+=]{40}$");
        }
    }
}
