/*
 * Collects live host and server health data for one SQL Server connection. Host data comes from
 * WMI queries, run either directly against the machine or, when remote WMI is off, inside SQL
 * Server through OLE Automation. QueryHost makes that choice, and both paths return rows as
 * property-name dictionaries. Server data comes from T-SQL over connections from SQLHelper. Every
 * public method catches its own failures: GetServerData records them in its results, and the
 * checklist methods return null and pass the exception out.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Management;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Configuration;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Helpers;
using Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services;
using Melretro.SQLdoctor.Common.RealTime.GridData;

namespace Melretro.SQLdoctor.Common.RealTime
{
    /// <summary>
    /// Reads live data about a server's host from WMI: directly (remote WMI), or through the OLE Automation
    /// procedures of the SQL Server instance.
    /// </summary>
    public class RealTimeEngine : IRealTimeEngine
    {
        /// <summary>The WQL query of each category.</summary>
        private static readonly Dictionary<RealTimeServerData, string> Queries = new Dictionary<RealTimeServerData, string>
        {
            { RealTimeServerData.WmiServiceState, "SELECT CSName, Caption, Status FROM Win32_OperatingSystem" },
            { RealTimeServerData.ComputerSystem, "SELECT Name, Manufacturer, Model, NumberOfProcessors, NumberOfLogicalProcessors, TotalPhysicalMemory FROM Win32_ComputerSystem" },
            { RealTimeServerData.LogicalDisk, "SELECT DeviceID, FileSystem, FreeSpace, Size FROM Win32_LogicalDisk" },
            { RealTimeServerData.DiskDrive, "SELECT DeviceID, Model, Size FROM Win32_DiskDrive" },
            { RealTimeServerData.Processor, "SELECT DeviceID, Name, NumberOfCores, NumberOfLogicalProcessors, CurrentClockSpeed FROM Win32_Processor" },
            { RealTimeServerData.PerfRawDataPerfOSProcessor, "SELECT Name, PercentProcessorTime, PercentIdleTime FROM Win32_PerfRawData_PerfOS_Processor" },
            { RealTimeServerData.NetworkAdapter, "SELECT DeviceID, Name, MACAddress, Speed FROM Win32_NetworkAdapter" },
            { RealTimeServerData.WindowsProcess, "SELECT ProcessId, Name, ThreadCount, WorkingSetSize FROM Win32_Process" },
            { RealTimeServerData.DiskPartitionInformation, "SELECT Name, Size FROM Win32_DiskPartition" },
            { RealTimeServerData.PerfRawDataPerfOSMemory, "SELECT Name, AvailableBytes, CommittedBytes, CacheBytes FROM Win32_PerfRawData_PerfOS_Memory" },
            { RealTimeServerData.PhysicalMemory, "SELECT Tag, Capacity FROM Win32_PhysicalMemory" },
            { RealTimeServerData.CPUCache, "SELECT DeviceID, Purpose, Level, InstalledSize FROM Win32_CacheMemory" },
        };

        /// <summary>
        /// Supplies the SQL connection for every query, plus the WMI choice and credentials.
        /// </summary>
        private readonly SqlConnectionInfo _connectionInfo;

        public RealTimeEngine(SqlConnectionInfo connectionInfo)
        {
            _connectionInfo = connectionInfo;
        }

        public object GetServerData(RealTimeServerData category)
        {
            var results = new RealTimeServerDataResults();
            string query;
            // A category with no query returns empty results with no exception.
            if (!Queries.TryGetValue(category, out query))
                return results;
            try
            {
                // Column names are parsed from the query text itself, so the grid's columns follow
                // the SELECT list. The first one, such as DeviceID for logical disks, keys each
                // row.
                results.Data = new RealTimeGridDataList(SelectedProperties(query), QueryHost(query));
            }
            catch (Exception ex)
            {
                // Failures are kept in the results instead of being thrown, and Data stays unset.
                results.Exceptions.Add(ex);
            }
            return results;
        }

        /// <summary>
        /// Returns two result sets. The first holds each database except tempdb with its latest
        /// full ('D') and log ('L') backup finish times, null when none exists. The second holds
        /// the distinct databases that have rows in suspect_pages.
        /// </summary>
        private const string BackupsQuery = @"
SELECT d.name, d.recovery_model_desc,
       (SELECT MAX(b.backup_finish_date) FROM msdb.dbo.backupset b WHERE b.database_name = d.name AND b.type = 'D') AS last_full,
       (SELECT MAX(b.backup_finish_date) FROM msdb.dbo.backupset b WHERE b.database_name = d.name AND b.type = 'L') AS last_log
FROM sys.databases d
WHERE d.name <> 'tempdb'
ORDER BY d.name;
SELECT DISTINCT DB_NAME(p.database_id) FROM msdb.dbo.suspect_pages p;";

        /// <summary>
        /// The running jobs that have run longer than the average run_duration (hhmmss) of their completed runs.
        /// </summary>
        private const string RunningJobsQuery = @"
SELECT j.name
FROM msdb.dbo.sysjobactivity a
JOIN msdb.dbo.sysjobs j ON j.job_id = a.job_id
WHERE a.start_execution_date IS NOT NULL AND a.stop_execution_date IS NULL
  AND DATEDIFF(second, a.start_execution_date, GETDATE()) >
      (SELECT AVG(h.run_duration / 10000 * 3600 + h.run_duration / 100 % 100 * 60 + h.run_duration % 100)
       FROM msdb.dbo.sysjobhistory h
       WHERE h.job_id = a.job_id AND h.step_id = 0)
ORDER BY j.name";

        /// <summary>run_status 0 is failed; run_date and run_time are yyyymmdd and hhmmss numbers.</summary>
        private const string FailedJobsQuery = @"
SELECT DISTINCT j.name
FROM msdb.dbo.sysjobhistory h
JOIN msdb.dbo.sysjobs j ON j.job_id = h.job_id
WHERE h.step_id = 0 AND h.run_status = 0
  AND h.run_date * 1000000 + h.run_time >= @since
ORDER BY j.name";

        public DisasterRecoveryCheckListData GetDisasterRecoveryCheckListData(out Exception exception)
        {
            exception = null;
            try
            {
                var data = new DisasterRecoveryCheckListData();
                using (SqlConnection connection = SQLHelper.GetConnection(_connectionInfo))
                using (var command = new SqlCommand(BackupsQuery, connection))
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string name = reader.GetString(0);
                        // A database that was never fully backed up maps to null rather than being
                        // left out.
                        data.FullBackups[name] = reader.IsDBNull(2) ? (DateTime?)null : Convert.ToDateTime(reader[2]);
                        // Log backup times are recorded only for databases in the FULL recovery
                        // model; other databases have no LogBackups entry at all.
                        if (string.Equals(Convert.ToString(reader[1]), "FULL", StringComparison.OrdinalIgnoreCase))
                            data.LogBackups[name] = reader.IsDBNull(3) ? (DateTime?)null : Convert.ToDateTime(reader[3]);
                    }
                    // Moves on to the suspect-page result set of the same batch.
                    reader.NextResult();
                    while (reader.Read())
                        data.SuspectPages.Add(reader.GetString(0));
                }
                return data;
            }
            catch (Exception ex)
            {
                // On any failure the caller gets null and the exception, never partial data.
                exception = ex;
                return null;
            }
        }

        /// <summary>
        /// Lists running jobs that have run longer than their average completed duration.
        /// run_duration packs hhmmss into an integer, so 13025 becomes 1*3600 + 30*60 + 25 = 5425
        /// seconds. A job with no completed history has a null average and is never listed.
        /// </summary>
        public List<string> GetJobsChecklist(out Exception exception)
        {
            return ReadNames(RunningJobsQuery, null, out exception);
        }

        public List<string> GetRecentFailedJobs(int hours, out Exception exception)
        {
            DateTime since = DateTime.Now.AddHours(-hours);
            // Packs the cutoff in the same yyyymmddhhmmss form as run_date * 1000000 + run_time. A
            // cutoff at 9:05:07 becomes that day's yyyymmdd followed by 090507, so plain numeric
            // comparison orders the times correctly. The long arithmetic keeps the 14-digit value
            // from overflowing int.
            long value = (since.Year * 10000L + since.Month * 100 + since.Day) * 1000000L + since.Hour * 10000 + since.Minute * 100 + since.Second;
            return ReadNames(FailedJobsQuery, new SqlParameter("@since", SqlDbType.BigInt) { Value = value }, out exception);
        }

        public List<string> GetDiskSpaceChecklist(int threshold, out Exception exception)
        {
            exception = null;
            try
            {
                var drives = new List<string>();
                foreach (Dictionary<string, object> disk in QueryHost("SELECT DeviceID, FreeSpace, Size FROM Win32_LogicalDisk WHERE DriveType = '3'"))
                {
                    double size = Convert.ToDouble(disk["Size"]);
                    // Only drives that report a positive size are considered. A free-space
                    // percentage below the threshold lists the drive, e.g. 8 GB free of 100 GB is
                    // 8%, listed for a threshold of 10.
                    if (size > 0 && Convert.ToDouble(disk["FreeSpace"]) * 100 / size < threshold)
                        drives.Add(Convert.ToString(disk["DeviceID"]));
                }
                return drives;
            }
            catch (Exception ex)
            {
                exception = ex;
                return null;
            }
        }

        public Dictionary<string, int> GetPerformanceCheckListData(out Exception exception)
        {
            exception = null;
            try
            {
                // Each query is expected to return at least one row; an empty result throws on [0]
                // and is reported through exception like any other failure.
                Dictionary<string, object> cpu = QueryHost("SELECT PercentProcessorTime FROM Win32_PerfFormattedData_PerfOS_Processor WHERE Name = '_Total'")[0];
                Dictionary<string, object> os = QueryHost("SELECT FreePhysicalMemory FROM Win32_OperatingSystem")[0];
                Dictionary<string, object> tcp = QueryHost("SELECT SegmentsPersec, SegmentsRetransmittedPersec FROM Win32_PerfFormattedData_Tcpip_TCPv4")[0];
                double segments = Convert.ToDouble(tcp["SegmentsPersec"]);
                int blocking;
                using (SqlConnection connection = SQLHelper.GetConnection(_connectionInfo))
                using (var command = new SqlCommand("SELECT COUNT(*) FROM sys.dm_exec_requests WHERE blocking_session_id <> 0", connection))
                    blocking = Convert.ToInt32(command.ExecuteScalar());
                // All values are whole numbers. Processor is a percentage. Memory is free
                // megabytes from WMI's kilobytes, so 2,097,152 KB gives 2048. Blocking counts
                // requests blocked by another session. Network is retransmitted segments as a
                // truncated percentage of all segments, so 3 of 200 gives 1 and no traffic gives
                // 0.
                return new Dictionary<string, int>
                {
                    { "processor", Convert.ToInt32(cpu["PercentProcessorTime"]) },
                    { "memory", (int)(Convert.ToInt64(os["FreePhysicalMemory"]) / 1024) },
                    { "blocking", blocking },
                    { "network", segments == 0 ? 0 : (int)(Convert.ToDouble(tcp["SegmentsRetransmittedPersec"]) * 100 / segments) },
                };
            }
            catch (Exception ex)
            {
                exception = ex;
                return null;
            }
        }

        private List<Dictionary<string, object>> QueryHost(string query)
        {
            // Remote WMI queries the configured machine directly. Otherwise the query runs inside
            // SQL Server against its own host, and the WMI credentials go unused.
            return _connectionInfo.UseRemoteWmi ? QueryWmi(query) : QueryWmiThroughOle(query);
        }

        /// <summary>
        /// Shared by the job checklists. It returns the first column of every row as a string, an
        /// empty list when there are no rows, or null with the exception on failure.
        /// </summary>
        private List<string> ReadNames(string sql, SqlParameter parameter, out Exception exception)
        {
            exception = null;
            try
            {
                var names = new List<string>();
                using (SqlConnection connection = SQLHelper.GetConnection(_connectionInfo))
                using (var command = new SqlCommand(sql, connection))
                {
                    // The parameter is added only when given, because the running-jobs query takes
                    // none.
                    if (parameter != null)
                        command.Parameters.Add(parameter);
                    using (SqlDataReader reader = command.ExecuteReader())
                        while (reader.Read())
                            names.Add(reader.GetString(0));
                }
                return names;
            }
            catch (Exception ex)
            {
                exception = ex;
                return null;
            }
        }

        private static string[] SelectedProperties(string query)
        {
            // Assumes the query begins with "SELECT " and contains " FROM ". Skipping six
            // characters drops "SELECT", so "SELECT Name, Size FROM Win32_DiskPartition" yields
            // "Name" and "Size". Without " FROM ", the length is negative and Substring throws.
            string list = query.Substring(6, query.IndexOf(" FROM ", StringComparison.OrdinalIgnoreCase) - 6);
            return Array.ConvertAll(list.Split(','), p => p.Trim());
        }

        /// <summary>Each row as property name and value.</summary>
        private List<Dictionary<string, object>> QueryWmi(string query)
        {
            // With no WMI settings or no machine name, "." targets the local machine.
            WmiConnectionInfo wmi = _connectionInfo.WmiConnectionInfo ?? new WmiConnectionInfo();
            string machine = string.IsNullOrEmpty(wmi.MachineName) ? "." : wmi.MachineName;
            var options = new ConnectionOptions { Username = wmi.UserName, Password = wmi.Password };
            var scope = new ManagementScope(@"\\" + machine + @"\root\cimv2", options);
            var rows = new List<Dictionary<string, object>>();
            using (var searcher = new ManagementObjectSearcher(scope, new ObjectQuery(query)))
            using (ManagementObjectCollection objects = searcher.Get())
            {
                foreach (ManagementBaseObject o in objects)
                {
                    var row = new Dictionary<string, object>();
                    // Each row gets exactly the selected properties, keyed by their names as
                    // written in the query, with their typed WMI values.
                    foreach (string p in SelectedProperties(query))
                        row[p] = o[p];
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <summary>
        /// Runs the query in SQL Server through WbemScripting (sp_OACreate), which needs the 'Ole Automation
        /// Procedures' option.
        /// </summary>
        private List<Dictionary<string, object>> QueryWmiThroughOle(string query)
        {
            // The batch builds a property list from the XML parameter, creates the WMI objects
            // with sp_OACreate, and reads each selected property of each item into a (row_index,
            // name, value) table. Every value arrives as nvarchar text, unlike the typed values
            // from direct WMI. Any failing call stops the loops and the created objects are
            // released; RAISERROR then raises an error that surfaces here as an exception.
            const string sql = @"
DECLARE @hr int, @locator int, @services int, @set int, @item int, @count int, @i int, @p int, @value nvarchar(4000), @name nvarchar(128);
DECLARE @result TABLE (row_index int, name nvarchar(128), value nvarchar(4000));
DECLARE @props TABLE (n int IDENTITY(1,1), name nvarchar(128));
DECLARE @x xml;
SET @x = @properties;
INSERT INTO @props (name) SELECT p.value('.', 'nvarchar(128)') FROM @x.nodes('/p') AS t(p);
EXEC @hr = sp_OACreate 'WbemScripting.SWbemLocator', @locator OUT;
IF @hr = 0 EXEC @hr = sp_OAMethod @locator, 'ConnectServer', @services OUT, '.', 'root\cimv2';
IF @hr = 0 EXEC @hr = sp_OAMethod @services, 'ExecQuery', @set OUT, @query;
IF @hr = 0 EXEC @hr = sp_OAGetProperty @set, 'Count', @count OUT;
SET @i = 0;
WHILE @hr = 0 AND @i < @count
BEGIN
    EXEC @hr = sp_OAMethod @set, 'ItemIndex', @item OUT, @i;
    SET @p = 1;
    WHILE @hr = 0 AND @p <= (SELECT COUNT(*) FROM @props)
    BEGIN
        SELECT @name = name FROM @props WHERE n = @p;
        EXEC @hr = sp_OAGetProperty @item, @name, @value OUT;
        INSERT INTO @result VALUES (@i, @name, @value);
        SET @p = @p + 1;
    END
    EXEC sp_OADestroy @item;
    SET @i = @i + 1;
END
IF @set IS NOT NULL EXEC sp_OADestroy @set;
IF @services IS NOT NULL EXEC sp_OADestroy @services;
IF @locator IS NOT NULL EXEC sp_OADestroy @locator;
IF @hr <> 0 RAISERROR('WMI through OLE Automation failed (HRESULT 0x%08X).', 16, 1, @hr);
SELECT row_index, name, value FROM @result ORDER BY row_index;";
            var rows = new List<Dictionary<string, object>>();
            using (SqlConnection connection = SQLHelper.GetConnection(_connectionInfo))
            using (var command = new SqlCommand(sql, connection))
            {
                command.Parameters.Add("@query", SqlDbType.NVarChar, 4000).Value = query;
                // Sends the property names as "<p>Name</p><p>Size</p>" for the batch to split with
                // nodes('/p').
                command.Parameters.Add("@properties", SqlDbType.NVarChar, 4000).Value =
                    string.Concat(Array.ConvertAll(SelectedProperties(query), p => "<p>" + p + "</p>"));
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        int index = reader.GetInt32(0);
                        // Rows come back ordered by row_index, and the list is padded so that an
                        // index always exists before its values are stored.
                        while (rows.Count <= index)
                            rows.Add(new Dictionary<string, object>());
                        // A null value stays null; every other value is kept as the returned
                        // string.
                        rows[index][reader.GetString(1)] = reader.IsDBNull(2) ? null : reader.GetString(2);
                    }
                }
            }
            return rows;
        }
    }
}
