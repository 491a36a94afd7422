namespace Melretro.PrescriptiveAnalytics.PrescriptiveAnalyzer.Common.Services
{
    /// <summary>
    /// The categories of real-time data about a server's host that the real-time engine reads from WMI.
    /// </summary>
    public enum RealTimeServerData
    {
        Idle,
        HealthProperties,
        ServiceProperties,
        PerfProcClockInfo,
        PerfNetTCPv4,
        PerfNetServer,
        PerfNetWorkstation,
        PerfDiskPhysicalDisk,
        PerfOSMemory,
        PerfOSProcessInformation,
        PerfOSSwapFile,
        PerfNetNetworkInterface,
        PerfTcpSummary,
        WmiServiceState,
        ComputerSystem,
        CPUCache,
        DiskDrive,
        DiskPartitionInformation,
        LogicalDisk,
        NetworkAdapter,
        PerfRawDataPerfOSMemory,
        PerfRawDataPerfOSProcessor,
        PhysicalMemory,
        Processor,
        WindowsProcess,
    }
}
