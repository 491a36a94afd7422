-- The server's cumulative waits (WaitStatsView takes it once as the baseline, then again for the change).
SELECT wait_type AS [Wait Type],
       waiting_tasks_count AS [Waiting Tasks Count],
       wait_time_ms AS [Wait Time],
       max_wait_time_ms AS [Max Wait Time],
       signal_wait_time_ms AS [Signal Wait Time]
FROM sys.dm_os_wait_stats
ORDER BY wait_time_ms DESC
