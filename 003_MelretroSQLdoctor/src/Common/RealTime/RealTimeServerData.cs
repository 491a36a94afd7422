namespace Melretro.SQLdoctor.Common.RealTime
{
    /// <summary>
    /// The categories of real-time data about a server's host that the real-time engine reads from WMI.
    /// </summary>
    public enum RealTimeServerData
    {
        Idle,
        WmiServiceState,
        ComputerSystem,
        CPUCache,
        DiskDrive,
        DiskPartitionInformation,
        HealthProperties,
        LogicalDisk,
        NetworkAdapter,
        PerfDiskPhysicalDisk,
        PerfNetNetworkInterface,
        PerfNetServer,
        PerfNetTCPv4,
        PerfNetWorkstation,
        PerfOSMemory,
        PerfOSProcessInformation,
        PerfOSSwapFile,
        PerfProcClockInfo,
        PerfRawDataPerfOSMemory,
        PerfRawDataPerfOSProcessor,
        PerfTcpSummary,
        PhysicalMemory,
        Processor,
        ServiceProperties,
        WindowsProcess,
    }
}
