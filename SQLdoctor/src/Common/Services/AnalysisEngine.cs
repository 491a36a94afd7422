/*
 * Runs a server analysis on its own background thread and keeps the states, recommendations and
 * exceptions that callers read through the Get methods. Run reports Started, then Completed,
 * Cancelled or Error around Analyze. Analyze takes the batch-only path when the configuration has
 * a batch. Otherwise it connects once, reads the databases and the session T-SQL into memory, and
 * closes the connection before the backup, option and T-SQL checks walk those lists and the
 * results are ranked. Cancel sets the shared _cancel flag, which Step tests after each step, and
 * can abort the query held in _command.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.SQLdoctor.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Recommendations;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Resources;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.State;
using Melretro.SQLdoctor.Common.Recommendations;

namespace Melretro.SQLdoctor.Common.Services
{
    /// <summary>
    /// Analyzes a server on a worker thread: reads its databases, their backup and integrity-check history and
    /// their options, and the T-SQL that its sessions sent last, and makes a recommendation for each check that
    /// fails. Reports each stage through the configuration's AnalysisStatusChanged.
    /// </summary>
    internal class AnalysisEngine : IRecommendationEngine
    {
        /// <summary>
        /// One row per online database other than tempdb, in name order: the latest finish time of
        /// a full backup ('D') from msdb and the last good CHECKDB time. ReadDatabases reads these
        /// columns by position, so their order must stay as written.
        /// </summary>
        private const string DatabasesQuery = @"
SELECT d.name, d.is_auto_shrink_on, d.is_auto_close_on,
       (SELECT MAX(b.backup_finish_date) FROM msdb.dbo.backupset b WHERE b.database_name = d.name AND b.type = 'D') AS last_full_backup,
       CONVERT(datetime, DATABASEPROPERTYEX(d.name, 'LastGoodCheckDbTime')) AS last_good_checkdb
FROM sys.databases d
WHERE d.name <> 'tempdb' AND d.state_desc = 'ONLINE'
ORDER BY d.name";

        // The T-SQL that each session sent last, with who sent it; SQLdoctor's own sessions are left out.
        private const string SessionsQuery = @"
SELECT s.program_name, s.login_name, s.host_name, DB_NAME(s.database_id), t.text
FROM sys.dm_exec_connections c
JOIN sys.dm_exec_sessions s ON s.session_id = c.session_id
CROSS APPLY sys.dm_exec_sql_text(c.most_recent_sql_handle) t
WHERE ISNULL(s.program_name, '') <> @application";

        /// <summary>
        /// What ReadDatabases keeps of a row; a null time means no full backup or no good check was
        /// found.
        /// </summary>
        private class DatabaseInfo
        {
            public string Name;
            public bool AutoShrink;
            public bool AutoClose;
            public DateTime? LastFullBackup;
            public DateTime? LastGoodCheckDb;
        }

        /// <summary>
        /// One row of SessionsQuery: who sent the T-SQL, from where, in which database, and the
        /// text. Text is never null, because ReadSessions replaces a NULL text with an empty
        /// string.
        /// </summary>
        private class SessionBatch
        {
            public string Application;
            public string User;
            public string Host;
            public string Database;
            public string Text;
        }

        private readonly AnalysisConfiguration _config;
        /// <summary>
        /// The three collections are written on the worker thread and read from others. Every
        /// access takes a lock on the collection, and the Get methods hand out copies, so callers
        /// never see a list while it is being changed.
        /// </summary>
        private readonly AnalysisStateInfoCollection _states = new AnalysisStateInfoCollection();
        private readonly List<IRecommendation> _recommendations = new List<IRecommendation>();
        private readonly List<Exception> _exceptions = new List<Exception>();
        /// <summary>
        /// Written on the worker thread and returned as the same object by GetAnalysisValues, so
        /// readers see its values fill in while the analysis runs.
        /// </summary>
        private readonly AnalysisValues _values = new AnalysisValues();
        private readonly Thread _thread;
        /// <summary>
        /// Volatile, so the flag set by Cancel on another thread is seen by the worker at its next
        /// Step.
        /// </summary>
        private volatile bool _cancel;
        /// <summary>
        /// The command whose reader is being read, or null between reads; Cancel reads it to abort
        /// a running query.
        /// </summary>
        private volatile SqlCommand _command;

        public AnalysisEngine(AnalysisConfiguration config)
        {
            _config = config;
            // A background thread does not keep the process alive once the client exits; the name
            // carries the instance for diagnostics.
            _thread = new Thread(Run) { IsBackground = true, Name = "Analysis " + config.InstanceName };
        }

        public void Start()
        {
            // A Thread can be started only once, so each engine runs a single analysis.
            _thread.Start();
        }

        /// <summary>
        /// Stops the analysis at its next step; immediately also cancels the command that is running. It doesn't
        /// wait: the engine reports Cancelled when it has stopped.
        /// </summary>
        public void Cancel(bool immediately)
        {
            _cancel = true;
            // The field is copied to a local before testing it, because the worker can set it to
            // null between the test and the call.
            SqlCommand command = _command;
            if (immediately && command != null)
                command.Cancel();
        }

        public AnalysisStateInfoCollection GetAnalysisState()
        {
            // Copies under the lock, so the copy is consistent with a Stage that adds
            // concurrently.
            lock (_states)
                return new AnalysisStateInfoCollection(_states);
        }

        public List<IRecommendation> GetRecommendations()
        {
            lock (_recommendations)
                return new List<IRecommendation>(_recommendations);
        }

        public List<Exception> GetExceptions()
        {
            lock (_exceptions)
                return new List<Exception>(_exceptions);
        }

        public AnalysisValues GetAnalysisValues()
        {
            return _values;
        }

        /// <summary>A threshold from the program's settings, or its default.</summary>
        private double Setting(string name, double defaultValue)
        {
            string text;
            double value;
            // Parses with the invariant culture, so "2.5" gives 2.5 on any machine. A missing
            // setting, or text like "2,5" that Float parsing rejects, falls back to the default.
            return _config.Settings.TryGetValue(name, out text) && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                       ? value : defaultValue;
        }

        private AnalysisStateInfo Stage(AnalysisStateType type, int max)
        {
            // Each stage has at least one step, so a stage over an empty list, such as zero
            // sessions, still has a maximum of 1 and never 0.
            var state = new AnalysisStateInfo(type, Math.Max(1, max));
            lock (_states)
                _states.Add(state);
            return state;
        }

        /// <summary>Records a step of a stage and reports it; false once the analysis is cancelled.</summary>
        private bool Step(AnalysisStateInfo state, int current, string status)
        {
            // The step is recorded and reported even when cancelled, with Cancelled set on the
            // state, so the listener sees which stage the cancel stopped before the final
            // Cancelled status arrives.
            state.Update(current, status);
            if (_cancel)
                state.Cancelled = true;
            _config.FireAnalysisStatusChanged(AnalysisStatus.StateChanged, state);
            return !_cancel;
        }

        private void Run()
        {
            try
            {
                // Exactly one of Completed, Cancelled or Error follows Started, whichever way
                // Analyze ends.
                _config.FireAnalysisStatusChanged(AnalysisStatus.Started, null);
                if (Analyze())
                    _config.FireAnalysisStatusChanged(AnalysisStatus.Completed, null);
                else
                    _config.FireAnalysisStatusChanged(AnalysisStatus.Cancelled, null);
            }
            catch (Exception) when (_cancel)
            {
                // Cancelling the running command fails it; that is the cancel, not an error.
                _config.FireAnalysisStatusChanged(AnalysisStatus.Cancelled, null);
            }
            catch (Exception ex)
            {
                // Only errors raised while no cancel was requested are kept; the filter above
                // turns any exception raised after Cancel into a Cancelled report.
                lock (_exceptions)
                    _exceptions.Add(ex);
                _config.FireAnalysisStatusChanged(AnalysisStatus.Error, ex);
            }
        }

        /// <summary>Runs the checks; false when cancelled.</summary>
        private bool Analyze()
        {
            // An ad hoc batch skips the server entirely: no connection is opened and no database
            // or session is read.
            if (_config.Batch != null)
                return AnalyzeBatch();
            AnalysisStateInfo connecting = Stage(AnalysisStateType.Connecting, 1);
            List<DatabaseInfo> databases;
            List<SessionBatch> sessions;
            // The connection lives only for the reads; everything after it runs on the in-memory
            // lists, so cancelling later never has a query to abort.
            using (SqlConnection connection = SQLHelper.GetConnection(_config.ConnectionInfo))
            {
                using (var command = new SqlCommand("SELECT CONVERT(nvarchar(128), SERVERPROPERTY('ProductVersion')), @@VERSION", connection))
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // SERVERPROPERTY and @@VERSION always return one row, so the result of Read is
                    // not checked.
                    reader.Read();
                    _values.SnapshotValues.ProductVersion = reader.GetString(0);
                    string version = reader.GetString(1);
                    // The operating system is taken as the text after the last " on " in
                    // @@VERSION, so "X on Y " gives "Y"; without that marker the version stays
                    // null.
                    int on = version.LastIndexOf(" on ", StringComparison.Ordinal);
                    _values.SnapshotValues.WindowsVersion = on < 0 ? null : version.Substring(on + 4).Trim();
                }
                // A cancel here returns before the databases are read; Analyze returning false
                // makes Run report Cancelled.
                if (!Step(connecting, 1, "Connected to " + _config.InstanceName))
                    return false;
                AnalysisStateInfo collecting = Stage(AnalysisStateType.CollectingDatabases, 1);
                databases = ReadDatabases(connection);
                if (!Step(collecting, 1, string.Format("{0} databases to analyze", databases.Count)))
                    return false;
                // Sessions are read after the collecting step, so a cancel reported there stops
                // the analysis before this query runs.
                sessions = ReadSessions(connection);
            }

            // Thresholds in days, read once per analysis; with no settings a backup older than 1
            // day or a CHECKDB older than 14 days is reported.
            double backupDays = Setting("DaysSinceLastBackup", 1);
            double checkDbDays = Setting("DaysSinceLastCheckDB", 14);
            AnalysisStateInfo backups = Stage(AnalysisStateType.CheckingBackups, databases.Count);
            for (int i = 0; i < databases.Count; i++)
            {
                DatabaseInfo db = databases[i];
                // Both age checks run for every database before its step is reported, so a cancel
                // never leaves a database half checked.
                CheckAge(db, "SDR-B1", db.LastFullBackup, backupDays, "full backup",
                         "Back up the database, and schedule full backups at least every {0} day(s).");
                CheckAge(db, "SDR-B2", db.LastGoodCheckDb, checkDbDays, "successful DBCC CHECKDB",
                         "Run DBCC CHECKDB on the database, and schedule it at least every {0} day(s).");
                if (!Step(backups, i + 1, "Checked " + db.Name))
                    return false;
            }

            AnalysisStateInfo options = Stage(AnalysisStateType.CheckingDatabaseOptions, databases.Count);
            for (int i = 0; i < databases.Count; i++)
            {
                DatabaseInfo db = databases[i];
                if (db.AutoShrink)
                    AddOption(db, "SDR-D1", "AUTO_SHRINK", 4,
                              "Shrinking and regrowing the files fragments indexes and costs I/O and CPU while it runs.");
                if (db.AutoClose)
                    AddOption(db, "SDR-D2", "AUTO_CLOSE", 3,
                              "Each first connection after the database closed waits while it is opened and its caches are cold.");
                if (!Step(options, i + 1, "Checked " + db.Name))
                    return false;
            }

            // The T-SQL stage counts one step per session that survived the blocked-database
            // filter.
            AnalysisStateInfo tsql = Stage(AnalysisStateType.AnalyzingBatch, sessions.Count);
            for (int i = 0; i < sessions.Count; i++)
            {
                SessionBatch session = sessions[i];
                List<Recommendation> found;
                try
                {
                    // A parse failure shows up as InvalidDataException and only skips this
                    // session; any other exception ends the analysis with Error.
                    found = BatchAnalyzer.Analyze(session.Text, IncludeTempTables);
                }
                catch (InvalidDataException)
                {
                    // T-SQL that doesn't parse has nothing to report.
                    found = new List<Recommendation>();
                }
                // The explicit type casts each element; BatchAnalyzer builds its recommendations
                // as TSqlRecommendation, so the cast holds for every item it returns.
                foreach (TSqlRecommendation r in found)
                {
                    r.ApplicationName = session.Application;
                    r.UserName = session.User;
                    r.HostName = session.Host;
                    r.Database = session.Database;
                    Add(r);
                }
                if (!Step(tsql, i + 1, "Analyzed the T-SQL of " + session.Application))
                    return false;
            }
            // The ranking: the highest priority first.
            lock (_recommendations)
            {
                // OrderByDescending is stable, so ties keep the order they were found in: factors
                // 5, 8 and 5 get ranks 2, 1 and 3.
                List<IRecommendation> ranked = _recommendations.OrderByDescending(r => r.ComputedRankFactor).ToList();
                for (int i = 0; i < ranked.Count; i++)
                    ((Recommendation)ranked[i]).RankID = i + 1;
            }
            return true;
        }

        /// <summary>
        /// Diagnose Queries: parses the T-SQL and reports SELECT * (over temp tables only when the setting
        /// BP_SelectStarAbuseIncludeTempTables says so) and NOLOCK hints.
        /// </summary>
        private bool AnalyzeBatch()
        {
            // Marks the values so that the saved results and their header can tell an ad hoc batch
            // from a server analysis.
            _values.AdHocBatchAnalysis = true;
            AnalysisStateInfo state = Stage(AnalysisStateType.AnalyzingBatch, 1);
            foreach (Recommendation r in BatchAnalyzer.Analyze(_config.Batch, IncludeTempTables))
                Add(r);
            if (!Step(state, 1, "Analyzed the T-SQL"))
                return false;
            // A batch's recommendations are ranked in the order they were found, not by their rank
            // factor.
            lock (_recommendations)
                for (int i = 0; i < _recommendations.Count; i++)
                    ((Recommendation)_recommendations[i]).RankID = i + 1;
            return true;
        }

        /// <summary>SELECT * over temp tables is reported only when the setting BP_SelectStarAbuseIncludeTempTables says so.</summary>
        private bool IncludeTempTables
        {
            // Only the text "True", in any case, turns it on; a missing setting or any other value
            // leaves temp tables out.
            get { return string.Equals(_config.Settings.ContainsKey("BP_SelectStarAbuseIncludeTempTables") ? _config.Settings["BP_SelectStarAbuseIncludeTempTables"] : null, "True", StringComparison.OrdinalIgnoreCase); }
        }

        private List<SessionBatch> ReadSessions(SqlConnection connection)
        {
            var result = new List<SessionBatch>();
            using (var command = new SqlCommand(SessionsQuery, connection))
            {
                // The engine's own sessions are left out by program name. ISNULL makes sessions
                // with a NULL program name compare as empty text instead of being dropped by a
                // NULL comparison.
                command.Parameters.AddWithValue("@application", SqlConnectionInfo.ApplicationName);
                // Storing the command before it runs lets Cancel(true) abort this query while its
                // rows are read.
                using (SqlDataReader reader = (_command = command).ExecuteReader())
                    while (reader.Read())
                        result.Add(new SessionBatch
                        {
                            Application = reader[0] as string,
                            User = reader[1] as string,
                            Host = reader[2] as string,
                            Database = reader[3] as string,
                            Text = reader[4] as string ?? string.Empty,
                        });
            }
            // Cleared once the reader is closed, so a later cancel does not act on a finished
            // command.
            _command = null;
            // Blocked databases are compared case-insensitively, after all rows are read, so their
            // sessions never reach the T-SQL checks.
            return result.Where(b => !_config.BlockedDatabases.Contains(b.Database, StringComparer.OrdinalIgnoreCase)).ToList();
        }

        private List<DatabaseInfo> ReadDatabases(SqlConnection connection)
        {
            var result = new List<DatabaseInfo>();
            using (var command = new SqlCommand(DatabasesQuery, connection))
            using (SqlDataReader reader = (_command = command).ExecuteReader())
            {
                while (reader.Read())
                {
                    // LastFullBackup is null when msdb has no full backup row for the name. Both
                    // times are read as the server reports them and are later compared with the
                    // local clock in CheckAge.
                    result.Add(new DatabaseInfo
                    {
                        Name = reader.GetString(0),
                        AutoShrink = Convert.ToBoolean(reader[1]),
                        AutoClose = Convert.ToBoolean(reader[2]),
                        LastFullBackup = reader.IsDBNull(3) ? (DateTime?)null : Convert.ToDateTime(reader[3]),
                        // A database that was never checked reports 1900-01-01.
                        LastGoodCheckDb = reader.IsDBNull(4) || Convert.ToDateTime(reader[4]).Year <= 1900 ? (DateTime?)null : Convert.ToDateTime(reader[4]),
                    });
                }
            }
            _command = null;
            // Blocked databases are left out.
            return result.Where(d => !_config.BlockedDatabases.Contains(d.Name, StringComparer.OrdinalIgnoreCase)).ToList();
        }

        private void Add(Recommendation r)
        {
            // A blocked ID is dropped before its resources are looked up, and the comparison
            // ignores case.
            if (_config.BlockedRecommendationTypes.Contains(r.ID, StringComparer.OrdinalIgnoreCase))
                return;
            // Keeps an explanation the recommendation already has and otherwise takes the resource
            // text for its ID; the considerations and links are always taken from the resources.
            r.ProblemExplanationText = r.ProblemExplanationText ?? SQLdoctorResources.GetDescription(r.ID);
            r.AdditionalConsiderations = SQLdoctorResources.GetConsiderations(r.ID);
            r.Links = SQLdoctorResources.GetLinks(r.ID);
            lock (_recommendations)
                _recommendations.Add(r);
        }

        /// <summary>A recommendation when the last time is missing or older than the threshold in days.</summary>
        private void CheckAge(DatabaseInfo db, string id, DateTime? last, double days, string what, string advice)
        {
            // Example: with a threshold of 1 day, a backup 30 hours old is 1.25 days old and is
            // reported, while one 20 hours old is not. A missing time is always reported, with a
            // higher impact than an old one.
            if (last.HasValue && (DateTime.Now - last.Value).TotalDays <= days)
                return;
            Add(new Recommendation
            {
                ID = id,
                Category = id == "SDR-B1" ? "Backup and Recovery" : "Integrity",
                Database = db.Name,
                FindingText = last.HasValue
                                  ? string.Format("The last {0} of database {1} was on {2:g}, more than {3} day(s) ago.", what, db.Name, last.Value, days)
                                  : string.Format("Database {0} has no {1}.", db.Name, what),
                ImpactExplanationText = id == "SDR-B1"
                                            ? "If the database is lost or damaged, everything since the last backup is lost with it."
                                            : "Corruption that goes undetected spreads into the backups, until no good copy is left.",
                RecommendationText = string.Format(advice, days),
                ConfidenceFactor = 5,
                ImpactFactor = last.HasValue ? 4 : 5,
            });
        }

        /// <summary>A database option that should be off: the optimize script turns it off, the undo script on.</summary>
        private void AddOption(DatabaseInfo db, string id, string option, int impact, string impactText)
        {
            // Brackets the name and doubles any closing bracket, so a database named a]b appears
            // in the scripts as [a]]b].
            string name = "[" + db.Name.Replace("]", "]]") + "]";
            Add(new Recommendation
            {
                ID = id,
                Category = "Database Configuration",
                Database = db.Name,
                FindingText = string.Format("Database {0} has {1} turned on.", db.Name, option),
                ImpactExplanationText = impactText,
                RecommendationText = string.Format("Turn {0} off for database {1}.", option, db.Name),
                ConfidenceFactor = 5,
                ImpactFactor = impact,
                OptimizeScript = string.Format("ALTER DATABASE {0} SET {1} OFF WITH NO_WAIT;", name, option),
                UndoScript = string.Format("ALTER DATABASE {0} SET {1} ON WITH NO_WAIT;", name, option),
            });
        }
    }
}
