-- The files of the connection's database (DatabaseView).
SELECT f.name AS [File],
       f.type_desc AS [Type],
       f.physical_name AS [Path],
       CAST(f.size AS bigint) * 8 / 1024 AS [Size (MB)]
FROM sys.master_files f
WHERE f.database_id = DB_ID()
ORDER BY f.file_id
