-- The server's sessions, with what each is running (SessionsView).
SELECT s.session_id AS [Session ID],
       s.is_user_process AS [User Process],
       COALESCE(r.status, s.status) AS [Status],
       r.command AS [Command],
       DB_NAME(COALESCE(r.database_id, s.database_id)) AS [Database],
       t.text AS [Query],
       r.blocking_session_id AS [Blocking Session ID],
       r.wait_type AS [Wait Type],
       r.wait_time AS [Wait Time],
       r.last_wait_type AS [Last Wait Type],
       r.wait_resource AS [Wait Resource],
       s.open_transaction_count AS [Open Transaction Count],
       r.open_resultset_count AS [Open Resultset Count],
       r.percent_complete AS [Percent Complete],
       s.cpu_time AS [CPU Time],
       s.total_elapsed_time AS [Total Elapsed Time],
       s.reads AS [Reads],
       s.writes AS [Writes],
       s.logical_reads AS [Logical Reads],
       t.text AS [Batch],
       r.statement_start_offset AS [StatementStartOffset],
       r.statement_end_offset AS [StatementEndOffset],
       r.sql_handle AS [SqlHandle],
       r.plan_handle AS [PlanHandle]
FROM sys.dm_exec_sessions s
LEFT OUTER JOIN sys.dm_exec_requests r ON r.session_id = s.session_id
OUTER APPLY sys.dm_exec_sql_text(r.sql_handle) t
ORDER BY s.session_id
