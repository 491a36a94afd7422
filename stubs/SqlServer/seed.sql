-- Stand-in for SQL Server: the instance description that the stand-in's catalog starts from (SQLite dialect).
-- Server-level catalog views are tables named sys_<view> in main (master); msdb and the user databases are attached.
-- Dates are relative to the start, so that ages (days since a backup, hours since a job failed) stay the same.

CREATE TABLE sys_serverproperties (name NVARCHAR(128) PRIMARY KEY, value NVARCHAR(4000));
INSERT INTO sys_serverproperties VALUES
 ('ProductVersion', '15.0.4261.1'),
 ('ProductLevel', 'RTM'),
 ('ProductUpdateLevel', 'CU18'),
 ('Edition', 'Developer Edition (64-bit)'),
 ('EngineEdition', '3'),
 ('IsClustered', '0'),
 ('IsHadrEnabled', '0'),
 ('Collation', 'SQL_Latin1_General_CP1_CI_AS'),
 ('VersionWindows', 'Microsoft SQL Server 2019 (RTM-CU18) (KB5017593) - 15.0.4261.1 (X64) 
	Sep 12 2022 15:07:06 
	Copyright (C) 2019 Microsoft Corporation
	Developer Edition (64-bit) on Windows Server 2019 Standard 10.0 <X64> (Build 17763: ) (Hypervisor)
'),
 ('VersionLinux', 'Microsoft SQL Server 2019 (RTM-CU18) (KB5017593) - 15.0.4261.1 (X64) 
	Sep 12 2022 15:07:06 
	Copyright (C) 2019 Microsoft Corporation
	Developer Edition (64-bit) on Linux (Ubuntu 20.04.5 LTS) <X64>
');

CREATE TABLE sys_sql_logins (name NVARCHAR(128) PRIMARY KEY, password NVARCHAR(128), is_sysadmin BIT, is_disabled BIT);
INSERT INTO sys_sql_logins VALUES ('sa', 'Doctor#2026', 1, 0), ('reader', 'Reader#2026', 0, 0);

CREATE TABLE sys_databases (
 database_id INT PRIMARY KEY, name NVARCHAR(128), create_date DATETIME, compatibility_level TINYINT,
 state_desc NVARCHAR(60), recovery_model_desc NVARCHAR(60), page_verify_option_desc NVARCHAR(60),
 is_read_only BIT, is_auto_close_on BIT, is_auto_shrink_on BIT, is_auto_create_stats_on BIT, is_auto_update_stats_on BIT,
 last_good_checkdb DATETIME);
INSERT INTO sys_databases VALUES
 (1, 'master', '2003-04-08 09:13:36', 150, 'ONLINE', 'SIMPLE', 'CHECKSUM', 0, 0, 0, 1, 1, datetime('now', 'localtime', '-1 days')),
 (2, 'tempdb', datetime('now', 'localtime', '-2 days'), 150, 'ONLINE', 'SIMPLE', 'CHECKSUM', 0, 0, 0, 1, 1, NULL),
 (3, 'model', '2003-04-08 09:13:36', 150, 'ONLINE', 'FULL', 'CHECKSUM', 0, 0, 0, 1, 1, datetime('now', 'localtime', '-1 days')),
 (4, 'msdb', '2022-10-08 20:39:02', 150, 'ONLINE', 'SIMPLE', 'CHECKSUM', 0, 0, 0, 1, 1, datetime('now', 'localtime', '-1 days')),
 (5, 'SalesDB', '2023-02-14 10:21:45', 150, 'ONLINE', 'FULL', 'CHECKSUM', 0, 0, 1, 1, 1, datetime('now', 'localtime', '-3 days')),
 (6, 'HRDB', '2023-05-02 08:05:11', 150, 'ONLINE', 'SIMPLE', 'TORN_PAGE_DETECTION', 0, 1, 0, 1, 1, datetime('now', 'localtime', '-20 days')),
 (7, 'ArchiveDB', '2021-11-30 16:40:00', 130, 'ONLINE', 'FULL', 'CHECKSUM', 0, 0, 0, 1, 1, NULL);

CREATE TABLE sys_master_files (database_id INT, file_id INT, type_desc NVARCHAR(60), name NVARCHAR(128), physical_name NVARCHAR(260), size INT, max_size INT, growth INT, is_percent_growth BIT);
INSERT INTO sys_master_files VALUES
 (1, 1, 'ROWS', 'master', 'C:\Program Files\Microsoft SQL Server\MSSQL15.MSSQLSERVER\MSSQL\DATA\master.mdf', 512, -1, 10, 1),
 (1, 2, 'LOG', 'mastlog', 'C:\Program Files\Microsoft SQL Server\MSSQL15.MSSQLSERVER\MSSQL\DATA\mastlog.ldf', 256, -1, 10, 1),
 (2, 1, 'ROWS', 'tempdev', 'D:\TempDB\tempdb.mdf', 1024, -1, 8192, 0),
 (2, 2, 'LOG', 'templog', 'D:\TempDB\templog.ldf', 1024, -1, 8192, 0),
 (5, 1, 'ROWS', 'SalesDB', 'E:\Data\SalesDB.mdf', 131072, -1, 10, 1),
 (5, 2, 'LOG', 'SalesDB_log', 'E:\Data\SalesDB_log.ldf', 65536, 268435456, 10, 1),
 (6, 1, 'ROWS', 'HRDB', 'E:\Data\HRDB.mdf', 16384, -1, 1024, 0),
 (6, 2, 'LOG', 'HRDB_log', 'E:\Data\HRDB_log.ldf', 8192, 268435456, 10, 1),
 (7, 1, 'ROWS', 'ArchiveDB', 'F:\Archive\ArchiveDB.mdf', 524288, -1, 65536, 0),
 (7, 2, 'LOG', 'ArchiveDB_log', 'F:\Archive\ArchiveDB_log.ldf', 32768, 268435456, 65536, 0);

CREATE TABLE sys_configurations (configuration_id INT, name NVARCHAR(35), minimum INT, maximum INT, value INT, value_in_use INT, is_advanced BIT);
INSERT INTO sys_configurations VALUES
 (518, 'show advanced options', 0, 1, 0, 0, 0),
 (16388, 'Ole Automation Procedures', 0, 1, 0, 0, 1);

-- Live views: filled from the stand-in's connections before each batch.
CREATE TABLE sys_dm_exec_sessions (session_id SMALLINT, login_time DATETIME, host_name NVARCHAR(128), program_name NVARCHAR(128), login_name NVARCHAR(128),
 status NVARCHAR(30), database_id SMALLINT, last_request_start_time DATETIME, is_user_process BIT, open_transaction_count INT, cpu_time INT,
 total_elapsed_time INT, reads BIGINT, writes BIGINT, logical_reads BIGINT);
CREATE TABLE sys_dm_exec_requests (session_id SMALLINT, start_time DATETIME, status NVARCHAR(30), command NVARCHAR(32), database_id SMALLINT,
 blocking_session_id SMALLINT, wait_type NVARCHAR(60), wait_time INT, last_wait_type NVARCHAR(60), wait_resource NVARCHAR(256),
 open_resultset_count INT, percent_complete REAL, statement_start_offset INT, statement_end_offset INT, sql_handle VARBINARY(64), plan_handle VARBINARY(64));
CREATE TABLE sys_dm_exec_connections (session_id SMALLINT, most_recent_sql_handle VARBINARY(64));
CREATE TABLE sys_dm_exec_sql_text (sql_handle VARBINARY(64) PRIMARY KEY, dbid SMALLINT, text NVARCHAR(4000));
-- The batches that the stand-in ran, with what they cost (times in microseconds, reads as rows returned).
CREATE TABLE sys_dm_exec_query_stats (sql_handle VARBINARY(64) PRIMARY KEY, plan_handle VARBINARY(64), statement_start_offset INT, statement_end_offset INT,
 execution_count BIGINT, last_execution_time DATETIME,
 total_worker_time BIGINT, last_worker_time BIGINT, min_worker_time BIGINT, max_worker_time BIGINT,
 total_elapsed_time BIGINT, last_elapsed_time BIGINT, min_elapsed_time BIGINT, max_elapsed_time BIGINT,
 total_logical_reads BIGINT, last_logical_reads BIGINT, min_logical_reads BIGINT, max_logical_reads BIGINT,
 total_logical_writes BIGINT, last_logical_writes BIGINT, min_logical_writes BIGINT, max_logical_writes BIGINT,
 total_physical_reads BIGINT, last_physical_reads BIGINT, min_physical_reads BIGINT, max_physical_reads BIGINT,
 total_clr_time BIGINT, last_clr_time BIGINT, min_clr_time BIGINT, max_clr_time BIGINT);

CREATE TABLE sys_dm_os_wait_stats (wait_type NVARCHAR(60), waiting_tasks_count BIGINT, wait_time_ms BIGINT, max_wait_time_ms BIGINT, signal_wait_time_ms BIGINT);
INSERT INTO sys_dm_os_wait_stats VALUES
 ('PAGEIOLATCH_SH', 184223, 2931870, 1422, 12554),
 ('PAGEIOLATCH_EX', 20911, 410233, 860, 1877),
 ('WRITELOG', 95012, 760114, 310, 9211),
 ('CXPACKET', 310442, 5120998, 5121, 402211),
 ('LCK_M_X', 1220, 322110, 30120, 410),
 ('LCK_M_S', 3344, 120877, 9877, 1020),
 ('SOS_SCHEDULER_YIELD', 902113, 450122, 22, 449870),
 ('ASYNC_NETWORK_IO', 55120, 380441, 2210, 3302),
 ('RESOURCE_SEMAPHORE', 210, 91200, 12033, 12),
 ('LAZYWRITER_SLEEP', 402331, 401122331, 1022, 3221),
 ('THREADPOOL', 0, 0, 0, 0);

-- msdb: backup history, suspect pages and SQL Agent jobs.
ATTACH DATABASE ':memory:' AS msdb;
CREATE TABLE msdb.backupset (backup_set_id INT PRIMARY KEY, database_name NVARCHAR(128), type CHAR(1), backup_start_date DATETIME, backup_finish_date DATETIME, backup_size DECIMAL(20,0));
INSERT INTO msdb.backupset VALUES
 (1, 'master', 'D', datetime('now', 'localtime', '-3 hours'), datetime('now', 'localtime', '-3 hours', '+2 minutes'), 5242880),
 (2, 'msdb', 'D', datetime('now', 'localtime', '-3 hours'), datetime('now', 'localtime', '-3 hours', '+3 minutes'), 20971520),
 (7, 'model', 'D', datetime('now', 'localtime', '-3 hours'), datetime('now', 'localtime', '-3 hours', '+1 minutes'), 2097152),
 (3, 'SalesDB', 'D', datetime('now', 'localtime', '-12 days'), datetime('now', 'localtime', '-12 days', '+40 minutes'), 1073741824),
 (4, 'SalesDB', 'L', datetime('now', 'localtime', '-3 days'), datetime('now', 'localtime', '-3 days', '+1 minutes'), 52428800),
 (5, 'HRDB', 'D', datetime('now', 'localtime', '-6 hours'), datetime('now', 'localtime', '-6 hours', '+5 minutes'), 134217728),
 (6, 'ArchiveDB', 'D', datetime('now', 'localtime', '-45 days'), datetime('now', 'localtime', '-45 days', '+90 minutes'), 4294967296);
CREATE TABLE msdb.suspect_pages (database_id INT, file_id INT, page_id BIGINT, event_type INT, error_count INT, last_update_date DATETIME);
INSERT INTO msdb.suspect_pages VALUES (7, 1, 88213, 1, 2, datetime('now', 'localtime', '-6 days'));
CREATE TABLE msdb.sysjobs (job_id UNIQUEIDENTIFIER PRIMARY KEY, name NVARCHAR(128), enabled TINYINT, description NVARCHAR(512), date_created DATETIME);
INSERT INTO msdb.sysjobs VALUES
 ('5E2F1A3C-7B44-4C1D-9A51-0D6E7F8A9B01', 'Nightly full backup', 1, 'Full backup of the user databases', '2023-02-14 11:00:00'),
 ('8C1D2E3F-4A5B-4C6D-8E7F-9A0B1C2D3E02', 'Index maintenance', 1, 'Rebuilds fragmented indexes', '2023-02-20 09:30:00'),
 ('1A2B3C4D-5E6F-4A7B-8C9D-0E1F2A3B4C03', 'Purge archive', 0, 'Deletes archived rows older than ten years', '2021-12-01 12:00:00');
CREATE TABLE msdb.sysjobactivity (session_id INT, job_id UNIQUEIDENTIFIER, start_execution_date DATETIME, stop_execution_date DATETIME);
-- Index maintenance runs past its usual 2h10m; the full backup, 5 minutes in, is within its usual 21 minutes.
INSERT INTO msdb.sysjobactivity VALUES (1, '8C1D2E3F-4A5B-4C6D-8E7F-9A0B1C2D3E02', datetime('now', 'localtime', '-5 hours'), NULL),
 (1, '5E2F1A3C-7B44-4C1D-9A51-0D6E7F8A9B01', datetime('now', 'localtime', '-5 minutes'), NULL);
CREATE TABLE msdb.sysjobhistory (instance_id INT PRIMARY KEY, job_id UNIQUEIDENTIFIER, step_id INT, step_name NVARCHAR(128), message NVARCHAR(4000), run_status INT, run_date INT, run_time INT, run_duration INT);
INSERT INTO msdb.sysjobhistory VALUES
 (1, '5E2F1A3C-7B44-4C1D-9A51-0D6E7F8A9B01', 0, '(Job outcome)', 'The job succeeded.', 1,
    CAST(strftime('%Y%m%d', 'now', 'localtime', '-2 days') AS INT), 10000, 4012),
 (2, '5E2F1A3C-7B44-4C1D-9A51-0D6E7F8A9B01', 0, '(Job outcome)', 'The job failed. The step failed: disk full.', 0,
    CAST(strftime('%Y%m%d', 'now', 'localtime', '-1 days') AS INT), 10000, 133),
 (3, '8C1D2E3F-4A5B-4C6D-8E7F-9A0B1C2D3E02', 0, '(Job outcome)', 'The job succeeded.', 1,
    CAST(strftime('%Y%m%d', 'now', 'localtime', '-7 days') AS INT), 230000, 21044);

-- The system databases' catalog views: their tables (master's are the server's views above, so it lists none), no procedures.
ATTACH DATABASE ':memory:' AS tempdb;
ATTACH DATABASE ':memory:' AS model;
CREATE VIEW main.sys_tables AS SELECT rowid AS object_id, name, 1 AS schema_id FROM main.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sys!_%' ESCAPE '!';
CREATE TABLE main.sys_procedures (object_id INT, name NVARCHAR(128), schema_id INT, create_date DATETIME, definition NVARCHAR(4000));
CREATE VIEW msdb.sys_tables AS SELECT rowid AS object_id, name, 1 AS schema_id FROM msdb.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sys!_%' ESCAPE '!';
CREATE TABLE msdb.sys_procedures (object_id INT, name NVARCHAR(128), schema_id INT, create_date DATETIME, definition NVARCHAR(4000));
CREATE VIEW tempdb.sys_tables AS SELECT rowid AS object_id, name, 1 AS schema_id FROM tempdb.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sys!_%' ESCAPE '!';
CREATE TABLE tempdb.sys_procedures (object_id INT, name NVARCHAR(128), schema_id INT, create_date DATETIME, definition NVARCHAR(4000));
CREATE VIEW model.sys_tables AS SELECT rowid AS object_id, name, 1 AS schema_id FROM model.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sys!_%' ESCAPE '!';
CREATE TABLE model.sys_procedures (object_id INT, name NVARCHAR(128), schema_id INT, create_date DATETIME, definition NVARCHAR(4000));

-- User databases: a few tables and procedures each. sys_tables reads SQLite's own catalog.
ATTACH DATABASE ':memory:' AS SalesDB;
CREATE TABLE SalesDB.Customers (CustomerID INT PRIMARY KEY, Name NVARCHAR(100), City NVARCHAR(60), CreatedOn DATETIME);
INSERT INTO SalesDB.Customers VALUES (1, 'Contoso Ltd', 'Seattle', '2023-02-15 09:00:00'), (2, 'Fabrikam Inc', 'Denver', '2023-03-01 14:30:00'), (3, 'Northwind Traders', 'Boston', '2023-04-11 11:12:00');
CREATE TABLE SalesDB.Orders (OrderID INT PRIMARY KEY, CustomerID INT, OrderDate DATETIME, Total DECIMAL(18,2));
INSERT INTO SalesDB.Orders VALUES (10, 1, '2024-01-05 10:00:00', 1520.50), (11, 2, '2024-01-06 12:00:00', 310.00), (12, 1, '2024-02-01 08:45:00', 77.25);
CREATE TABLE SalesDB.sys_procedures (object_id INT, name NVARCHAR(128), schema_id INT, create_date DATETIME, definition NVARCHAR(4000));
INSERT INTO SalesDB.sys_procedures VALUES
 (501, 'GetCustomerOrders', 1, '2023-03-02 10:00:00', 'CREATE PROCEDURE dbo.GetCustomerOrders @CustomerID int AS SELECT * FROM dbo.Orders WHERE CustomerID = @CustomerID'),
 (502, 'AddOrder', 1, '2023-03-02 10:05:00', 'CREATE PROCEDURE dbo.AddOrder @CustomerID int, @Total decimal(18,2) AS INSERT INTO dbo.Orders (CustomerID, Total) VALUES (@CustomerID, @Total)');
CREATE VIEW SalesDB.sys_tables AS SELECT rowid AS object_id, name, 1 AS schema_id FROM SalesDB.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sys_%';

ATTACH DATABASE ':memory:' AS HRDB;
CREATE TABLE HRDB.Employees (EmployeeID INT PRIMARY KEY, FirstName NVARCHAR(50), LastName NVARCHAR(50), HireDate DATETIME, Salary DECIMAL(18,2));
INSERT INTO HRDB.Employees VALUES (1, 'Ana', 'Trujillo', '2019-06-01 00:00:00', 72000), (2, 'Hanna', 'Moos', '2021-09-15 00:00:00', 65000);
CREATE TABLE HRDB.Departments (DepartmentID INT PRIMARY KEY, Name NVARCHAR(60));
INSERT INTO HRDB.Departments VALUES (1, 'Finance'), (2, 'Engineering');
CREATE TABLE HRDB.sys_procedures (object_id INT, name NVARCHAR(128), schema_id INT, create_date DATETIME, definition NVARCHAR(4000));
INSERT INTO HRDB.sys_procedures VALUES (601, 'GiveRaise', 1, '2023-05-03 09:00:00', 'CREATE PROCEDURE dbo.GiveRaise @EmployeeID int, @Percent float AS UPDATE dbo.Employees SET Salary = Salary * (1 + @Percent / 100) WHERE EmployeeID = @EmployeeID');
CREATE VIEW HRDB.sys_tables AS SELECT rowid AS object_id, name, 1 AS schema_id FROM HRDB.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sys_%';

ATTACH DATABASE ':memory:' AS ArchiveDB;
CREATE TABLE ArchiveDB.OrdersArchive (OrderID INT PRIMARY KEY, CustomerID INT, OrderDate DATETIME, Total DECIMAL(18,2));
CREATE TABLE ArchiveDB.sys_procedures (object_id INT, name NVARCHAR(128), schema_id INT, create_date DATETIME, definition NVARCHAR(4000));
CREATE VIEW ArchiveDB.sys_tables AS SELECT rowid AS object_id, name, 1 AS schema_id FROM ArchiveDB.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sys_%';
