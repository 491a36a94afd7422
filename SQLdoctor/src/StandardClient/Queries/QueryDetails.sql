-- The statistics of one cached statement (@SqlHandle), for the query details dialog.
SELECT t.text AS [Query],
       DB_NAME(t.dbid) AS [Database],
       qs.execution_count AS [Execution Count],
       qs.total_logical_reads AS [Total Logical Reads], qs.last_logical_reads AS [Last Logical Reads],
       qs.min_logical_reads AS [Min Logical Reads], qs.max_logical_reads AS [Max Logical Reads],
       qs.total_logical_writes AS [Total Logical Writes], qs.last_logical_writes AS [Last Logical Writes],
       qs.min_logical_writes AS [Min Logical Writes], qs.max_logical_writes AS [Max Logical Writes],
       qs.total_physical_reads AS [Total Physical Reads], qs.last_physical_reads AS [Last Physical Reads],
       qs.min_physical_reads AS [Min Physical Reads], qs.max_physical_reads AS [Max Physical Reads],
       qs.total_worker_time AS [Total Worker Time], qs.last_worker_time AS [Last Worker Time],
       qs.min_worker_time AS [Min Worker Time], qs.max_worker_time AS [Max Worker Time],
       qs.total_elapsed_time AS [Total Elapsed Time], qs.last_elapsed_time AS [Last Elapsed Time],
       qs.min_elapsed_time AS [Min Elapsed Time], qs.max_elapsed_time AS [Max Elapsed Time],
       qs.total_clr_time AS [Total CLR Time], qs.last_clr_time AS [Last CLR Time],
       qs.min_clr_time AS [Min CLR Time], qs.max_clr_time AS [Max CLR Time],
       qs.last_execution_time AS [Last Execution Time],
       t.text AS [Batch],
       qs.statement_start_offset AS [StatementStartOffset],
       qs.statement_end_offset AS [StatementEndOffset],
       qs.sql_handle AS [SqlHandle],
       qs.plan_handle AS [PlanHandle]
FROM sys.dm_exec_query_stats qs
CROSS APPLY sys.dm_exec_sql_text(qs.sql_handle) t
WHERE qs.sql_handle = @SqlHandle
