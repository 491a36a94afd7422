// Stand-in for WMI (System.Management) on a monitored server's host, which Mono doesn't provide. It answers the WQL
// queries of SQLdoctor's real-time engine from this machine's /proc, /sys and disks; another machine can't be
// reached, as WMI on a host that doesn't answer RPC.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message) { }
    }

    public class ConnectionOptions
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }

    public class ManagementScope
    {
        public ManagementScope(string path, ConnectionOptions options)
        {
            Path = path;
            Options = options ?? new ConnectionOptions();
        }

        public string Path { get; private set; }
        public ConnectionOptions Options { get; private set; }

        /// <summary>\\machine\root\cimv2: the machine must be this one; credentials are refused for it, as by WMI.</summary>
        public void Connect()
        {
            Match m = Regex.Match(Path ?? string.Empty, @"^\\\\([^\\]+)\\root\\cimv2$", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new ManagementException("Invalid namespace");
            // A name counts as this machine only when it is ".", localhost, the machine name or a
            // host that resolves to a loopback address; any other name, and any name that fails to
            // resolve, gets the RPC error, while WMI would connect to a remote host that answers.
            if (!IsLocal(m.Groups[1].Value))
                throw new COMException("The RPC server is unavailable. (Exception from HRESULT: 0x800706BA)", unchecked((int)0x800706BA));
            if (!string.IsNullOrEmpty(Options.Username))
                throw new ManagementException("User credentials cannot be used for local connections");
        }

        private static bool IsLocal(string machine)
        {
            if (machine == "." || string.Equals(machine, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(machine, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
                return true;
            try
            {
                return Dns.GetHostAddresses(machine).Any(IPAddress.IsLoopback);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }

        public string QueryString { get; private set; }
    }

    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> _properties;

        internal ManagementBaseObject(Dictionary<string, object> properties)
        {
            _properties = properties;
        }

        public object this[string propertyName]
        {
            get
            {
                object value;
                if (!_properties.TryGetValue(propertyName, out value))
                    throw new ManagementException("Not found");
                return value;
            }
        }
    }

    public class ManagementObjectCollection : IEnumerable<ManagementBaseObject>, IDisposable
    {
        private readonly List<ManagementBaseObject> _items;

        internal ManagementObjectCollection(List<ManagementBaseObject> items)
        {
            _items = items;
        }

        public int Count { get { return _items.Count; } }
        public IEnumerator<ManagementBaseObject> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        /// <summary>
        /// Dispose does nothing here, while the WMI collection releases the COM objects it holds.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>Runs "SELECT p1, p2 | * FROM Class [WHERE Property = 'value' [AND ...]]" on this machine's classes.</summary>
    public class ManagementObjectSearcher : IDisposable
    {
        private readonly ManagementScope _scope;
        private readonly ObjectQuery _query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            _scope = scope;
            _query = query;
        }

        public ManagementObjectCollection Get()
        {
            _scope.Connect();
            // WQL is only partly parsed: in WHERE, only Property = 'value' pairs are applied, each
            // compared as text ignoring case; any other condition, such as OR, <, LIKE or an
            // unquoted number, is dropped without error, where WMI would filter by it.
            Match m = Regex.Match(_query.QueryString, @"^\s*SELECT\s+(.+?)\s+FROM\s+(\w+)(?:\s+WHERE\s+(.+))?\s*$", RegexOptions.IgnoreCase);
            if (!m.Success)
                throw new ManagementException("Invalid query");
            string[] selected = m.Groups[1].Value.Split(',').Select(p => p.Trim()).ToArray();
            List<Dictionary<string, object>> rows = Win32Classes.Get(m.Groups[2].Value);
            if (rows == null)
                throw new ManagementException("Invalid class");
            if (m.Groups[3].Success)
            {
                foreach (Match c in Regex.Matches(m.Groups[3].Value, @"(\w+)\s*=\s*'([^']*)'"))
                    rows = rows.Where(r => r.ContainsKey(c.Groups[1].Value) && string.Equals(Convert.ToString(r[c.Groups[1].Value]), c.Groups[2].Value, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            var result = new List<ManagementBaseObject>();
            foreach (Dictionary<string, object> row in rows)
            {
                if (selected.Length == 1 && selected[0] == "*")
                {
                    result.Add(new ManagementBaseObject(row));
                    continue;
                }
                var props = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (string p in selected)
                {
                    // Each class here fills only a few of its WMI properties; selecting any other
                    // fails as an invalid query, where WMI would return its value.
                    if (!row.ContainsKey(p))
                        throw new ManagementException("Invalid query");
                    props[p] = row[p];
                }
                result.Add(new ManagementBaseObject(props));
            }
            return new ManagementObjectCollection(result);
        }

        public void Dispose() { }
    }

    /// <summary>The WMI classes, read from this machine.</summary>
    internal static class Win32Classes
    {
        private static Dictionary<string, object> Row(params object[] pairs)
        {
            var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i + 1 < pairs.Length; i += 2)
                row[(string)pairs[i]] = pairs[i + 1];
            return row;
        }

        private static string Read(string file)
        {
            try { return File.ReadAllText(file).Trim(); }
            catch (Exception) { return string.Empty; }
        }

        private static Dictionary<string, string> MemInfo()
        {
            var result = new Dictionary<string, string>();
            foreach (string line in Read("/proc/meminfo").Split('\n'))
            {
                string[] parts = line.Split(new[] { ':' }, 2);
                if (parts.Length == 2)
                    result[parts[0].Trim()] = parts[1].Replace("kB", string.Empty).Trim();
            }
            return result;
        }

        private static ulong Kb(Dictionary<string, string> info, string key)
        {
            string value;
            ulong kb;
            return info.TryGetValue(key, out value) && ulong.TryParse(value, out kb) ? kb : 0;
        }

        /// <summary>The processors of /proc/cpuinfo, each as its fields.</summary>
        private static List<Dictionary<string, string>> CpuInfo()
        {
            return Read("/proc/cpuinfo").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries).Select(block => block.Split('\n')
                .Select(l => l.Split(new[] { ':' }, 2)).Where(p => p.Length == 2).GroupBy(p => p[0].Trim()).ToDictionary(g => g.Key, g => g.First()[1].Trim())).ToList();
        }

        private static string Value(Dictionary<string, string> fields, string name)
        {
            string value;
            return fields.TryGetValue(name, out value) ? value : string.Empty;
        }

        private static long[] Numbers(string line)
        {
            return line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(long.Parse).ToArray();
        }

        /// <summary>How much the counters grew in a second, as the formatted performance classes give them.</summary>
        private static long[] Change(Func<long[]> read)
        {
            long[] before = read();
            System.Threading.Thread.Sleep(1000);
            long[] after = read();
            return after.Select((v, i) => v - before[i]).ToArray();
        }

        public static List<Dictionary<string, object>> Get(string className)
        {
            switch (className.ToLowerInvariant())
            {
                case "win32_operatingsystem":
                {
                    Dictionary<string, string> mem = MemInfo();
                    double uptime = double.Parse(Read("/proc/uptime").Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture);
                    string os = Regex.Match(Read("/etc/os-release"), "PRETTY_NAME=\"?([^\"\\n]*)").Groups[1].Value;
                    // LastBootUpTime is a DateTime here, while WMI gives it as a CIM datetime
                    // string of the form yyyymmddHHMMSS.mmmmmm+UUU that has to be converted.
                    return new List<Dictionary<string, object>>
                    {
                        Row("CSName", Environment.MachineName, "Caption", os.Length > 0 ? os : "Linux", "Version", Read("/proc/sys/kernel/osrelease"),
                            "Status", "OK", "LastBootUpTime", DateTime.Now.AddSeconds(-uptime),
                            "TotalVisibleMemorySize", Kb(mem, "MemTotal"), "FreePhysicalMemory", Kb(mem, "MemAvailable"),
                            "NumberOfProcesses", (uint)Directory.GetDirectories("/proc").Count(d => Path.GetFileName(d).All(char.IsDigit))),
                    };
                }
                case "win32_logicaldisk":
                    // Only fixed, ready drives are listed, all with DriveType 3, and DeviceID is a
                    // mount point such as "/"; WMI also lists removable, network and optical
                    // drives, and uses letters such as "C:".
                    return DriveInfo.GetDrives().Where(d => d.DriveType == DriveType.Fixed && d.IsReady)
                        .Select(d => Row("DeviceID", d.Name, "DriveType", 3u, "FileSystem", d.DriveFormat, "FreeSpace", (ulong)d.AvailableFreeSpace, "Size", (ulong)d.TotalSize)).ToList();
                case "win32_perfformatteddata_perfos_processor":
                {
                    // Busy time over all time, between two reads of /proc/stat's cpu line.
                    long[] change = Change(() => Numbers(Read("/proc/stat").Split('\n')[0]));
                    long all = change.Sum(), idle = change[3] + (change.Length > 4 ? change[4] : 0);
                    // Only the _Total row is returned; WMI also gives one row per processor, named
                    // "0", "1" and so on.
                    return new List<Dictionary<string, object>> { Row("Name", "_Total", "PercentProcessorTime", (ulong)(all == 0 ? 0 : (all - idle) * 100 / all)) };
                }
                case "win32_perfformatteddata_tcpip_tcpv4":
                {
                    // InSegs + OutSegs and RetransSegs of /proc/net/snmp, per second.
                    long[] change = Change(() =>
                    {
                        string[] tcp = Read("/proc/net/snmp").Split('\n').Where(l => l.StartsWith("Tcp:")).ToArray();
                        List<string> names = tcp[0].Split(' ').ToList();
                        long[] values = Numbers(tcp[1]);
                        Func<string, long> value = n => values[names.IndexOf(n) - 1];
                        return new[] { value("InSegs") + value("OutSegs"), value("RetransSegs") };
                    });
                    return new List<Dictionary<string, object>> { Row("SegmentsPersec", (uint)change[0], "SegmentsRetransmittedPersec", (uint)change[1]) };
                }
                case "win32_computersystem":
                    return new List<Dictionary<string, object>>
                    {
                        Row("Name", Environment.MachineName, "Manufacturer", Read("/sys/class/dmi/id/sys_vendor"), "Model", Read("/sys/class/dmi/id/product_name"),
                            "NumberOfProcessors", (uint)CpuInfo().Select(c => c.ContainsKey("physical id") ? c["physical id"] : "0").Distinct().Count(),
                            "NumberOfLogicalProcessors", (uint)Environment.ProcessorCount, "TotalPhysicalMemory", Kb(MemInfo(), "MemTotal") * 1024),
                    };
                case "win32_diskdrive":
                    // DeviceID is the kernel's block device name, such as sda, where WMI gives a
                    // name such as \\.\PHYSICALDRIVE0.
                    return Directory.GetDirectories("/sys/block").Where(d => File.Exists(Path.Combine(d, "device/model")) || Directory.Exists(Path.Combine(d, "device")))
                        .Select(d => Row("DeviceID", Path.GetFileName(d), "Model", Read(Path.Combine(d, "device/model")), "Size", ulong.Parse("0" + Read(Path.Combine(d, "size"))) * 512)).ToList();
                case "win32_processor":
                    return CpuInfo().GroupBy(c => c.ContainsKey("physical id") ? c["physical id"] : "0").Select(g => Row("DeviceID", "CPU" + g.Key,
                        "Name", Value(g.First(), "model name"), "NumberOfCores", uint.Parse("0" + Value(g.First(), "cpu cores")), "NumberOfLogicalProcessors", (uint)g.Count(),
                        "CurrentClockSpeed", (uint)double.Parse("0" + Value(g.First(), "cpu MHz"), System.Globalization.CultureInfo.InvariantCulture))).ToList();
                case "win32_perfrawdata_perfos_processor":
                    // The cpu lines of /proc/stat in 100 ns units, as the raw counters count; USER_HZ is 100.
                    return Read("/proc/stat").Split('\n').Where(l => l.StartsWith("cpu")).Select(l =>
                    {
                        long[] n = Numbers(l);
                        long idle = n[3] + (n.Length > 4 ? n[4] : 0);
                        string name = l.Split(' ')[0].Substring(3);
                        return Row("Name", name.Length == 0 ? "_Total" : name, "PercentProcessorTime", (ulong)(n.Sum() - idle) * 100000, "PercentIdleTime", (ulong)idle * 100000);
                    }).ToList();
                case "win32_networkadapter":
                    return Directory.GetDirectories("/sys/class/net").Select(d => Row("DeviceID", Read(Path.Combine(d, "ifindex")), "Name", Path.GetFileName(d),
                        "MACAddress", Read(Path.Combine(d, "address")).ToUpperInvariant().Replace('-', ':'), "Speed", (ulong)Math.Max(0L, long.TryParse(Read(Path.Combine(d, "speed")), out long mbps) ? mbps : 0) * 1000000)).ToList();
                case "win32_process":
                    return Directory.GetDirectories("/proc").Where(d => Path.GetFileName(d).All(char.IsDigit)).Select(d =>
                    {
                        // /proc/<pid>/stat: pid (comm) state ...; the fields after the name count from 3.
                        string stat = Read(Path.Combine(d, "stat"));
                        int close = stat.LastIndexOf(')');
                        if (close < 0)
                            return null;
                        string[] f = stat.Substring(close + 2).Split(' ');
                        return Row("ProcessId", uint.Parse(Path.GetFileName(d)), "Name", stat.Substring(stat.IndexOf('(') + 1, close - stat.IndexOf('(') - 1),
                            "ThreadCount", uint.Parse(f[17]), "WorkingSetSize", ulong.Parse(f[21]) * 4096);
                    }).Where(r => r != null).ToList();
                case "win32_diskpartition":
                    // Name is the kernel name from /proc/partitions, such as sda1, and whole disks
                    // are listed too; WMI names partitions like "Disk #0, Partition #0" and lists
                    // partitions only.
                    return Read("/proc/partitions").Split('\n').Skip(2).Select(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                        .Where(f => f.Length == 4).Select(f => Row("Name", f[3], "Size", ulong.Parse(f[2]) * 1024)).ToList();
                case "win32_perfrawdata_perfos_memory":
                {
                    Dictionary<string, string> mem = MemInfo();
                    return new List<Dictionary<string, object>>
                    {
                        Row("Name", null, "AvailableBytes", Kb(mem, "MemAvailable") * 1024, "CommittedBytes", Kb(mem, "Committed_AS") * 1024, "CacheBytes", Kb(mem, "Cached") * 1024),
                    };
                }
                case "win32_physicalmemory":
                    // The memory modules can't be read without privileges; the memory is given as one.
                    return new List<Dictionary<string, object>> { Row("Tag", "Physical Memory 0", "Capacity", Kb(MemInfo(), "MemTotal") * 1024) };
                case "win32_cachememory":
                    if (!Directory.Exists("/sys/devices/system/cpu/cpu0/cache"))
                        return new List<Dictionary<string, object>>();
                    return Directory.GetDirectories("/sys/devices/system/cpu/cpu0/cache", "index*").Select((d, i) => Row("DeviceID", "Cache Memory " + i,
                        "Purpose", "L" + Read(Path.Combine(d, "level")) + " " + Read(Path.Combine(d, "type")), "Level", uint.Parse("0" + Read(Path.Combine(d, "level"))) + 2,
                        "InstalledSize", uint.Parse("0" + Read(Path.Combine(d, "size")).TrimEnd('K')))).ToList();
                default:
                    return null;
            }
        }
    }
}
