-- The server's databases (DatabasesGroupView).
SELECT d.name AS [Database],
       d.state_desc AS [State],
       d.recovery_model_desc AS [Recovery Model],
       d.compatibility_level AS [Compatibility Level],
       d.create_date AS [Created],
       (SELECT SUM(CAST(f.size AS bigint)) * 8 / 1024 FROM sys.master_files f WHERE f.database_id = d.database_id) AS [Size (MB)]
FROM sys.databases d
ORDER BY d.name
