-- The statements in the plan cache, the most costly first (ActiveQueriesView).
SELECT TOP 100
       t.text AS [Query],
       qs.execution_count AS [Execution Count],
       qs.total_logical_reads AS [Total Logical Reads],
       qs.last_logical_reads AS [Last Logical Reads],
       qs.total_logical_writes AS [Total Logical Writes],
       qs.last_logical_writes AS [Last Logical Writes],
       qs.total_worker_time AS [Total Worker Time],
       qs.last_worker_time AS [Last Worker Time],
       qs.total_elapsed_time AS [Total Elapsed Time],
       qs.last_elapsed_time AS [Last Elapsed Time],
       qs.last_execution_time AS [Last Execution Time],
       t.text AS [Batch],
       qs.statement_start_offset AS [StatementStartOffset],
       qs.statement_end_offset AS [StatementEndOffset],
       qs.sql_handle AS [SqlHandle],
       qs.plan_handle AS [PlanHandle]
FROM sys.dm_exec_query_stats qs
CROSS APPLY sys.dm_exec_sql_text(qs.sql_handle) t
ORDER BY qs.total_worker_time DESC
