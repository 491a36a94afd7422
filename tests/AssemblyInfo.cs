using Xunit;

// The tests share one GUI thread, the settings and the SQL Server stand-in.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
