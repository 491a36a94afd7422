// Stand-in for SQL Server, for running SQLdoctor here: listens on 127.0.0.1 (port 1433, or --port N), speaks the
// part of TDS that SqlClient uses, and runs the SQL on SQLite after rewriting the T-SQL forms that SQLdoctor sends.
// Its catalog starts from seed.sql (the instance description) and changes with the statements it runs; sessions,
// requests, the login, host and program names come from its real connections. --os Windows|Linux sets the OS that
// @@VERSION reports. It registers itself as an installed default instance in Mono's registry.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        int port = 1433;
        string os = "Windows";
        string seed = Path.Combine(AppContext.BaseDirectory, "seed.sql");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--os": os = args[i + 1]; break;
                case "--seed": seed = args[i + 1]; break;
                default: Console.Error.WriteLine("usage: SqlServerStandIn [--port N] [--os Windows|Linux] [--seed file]"); return 2;
            }
        }
        var instance = new Instance(File.ReadAllText(seed), os);
        Registration.Register();
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in ({os}) listening on 127.0.0.1:{port}");
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            var thread = new Thread(() => new Session(instance, client).Run()) { IsBackground = true };
            thread.Start();
        }
    }
}

/// <summary>Writes the keys that an installed default instance writes, in Mono's file-based registry.</summary>
public static class Registration
{
    public static void Register()
    {
        try
        {
            string root = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") ?? "/etc/mono/registry";
            string dir = Path.Combine(root, "LocalMachine", "software", "microsoft", "microsoft sql server");
            Directory.CreateDirectory(dir);
            // Only the InstalledInstances value for the default instance is written, not the other
            // keys that a SQL Server installation creates.
            File.WriteAllText(Path.Combine(dir, "values.xml"),
                "<values>\n<value name=\"InstalledInstances\" type=\"string-array\"><string>MSSQLSERVER</string></value>\n</values>\n");
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("Could not register the instance: " + ex.Message);
        }
    }
}

/// <summary>One client connection.</summary>
public class Session
{
    private static int _nextSpid = 51;
    private readonly Instance _instance;
    private readonly TcpClient _client;
    private readonly TdsStream _tds;

    /// <summary>
    /// Session ids count up from 52 and are never reused, unlike SQL Server, which gives freed ids
    /// out again.
    /// </summary>
    public int Spid { get; } = Interlocked.Increment(ref _nextSpid);
    public string Login = "", HostName = "", ProgramName = "", Database = "master";
    public bool Sysadmin;
    public DateTime LoginTime = DateTime.Now, LastBatch = DateTime.Now;
    public string Status = "sleeping", Command = "AWAITING COMMAND";
    public string? SqlText;
    public int Batches;
    public long BatchMilliseconds;
    public bool LoggedIn;

    public Session(Instance instance, TcpClient client)
    {
        _instance = instance;
        _client = client;
        _tds = new TdsStream(client.GetStream());
    }

    public void Run()
    {
        try
        {
            while (true)
            {
                var message = _tds.ReadMessage();
                if (message == null)
                    break;
                var (type, data) = message.Value;
                switch (type)
                {
                    // The client's PRELOGIN options are not read, so every client gets the same
                    // fixed answer, whereas SQL Server answers from what the client asked for.
                    case 0x12: PreLogin(); break;
                    case 0x10: if (!LoginRequest(data)) return; break;
                    case 0x01: Batch(data, false); break;
                    case 0x03: Batch(data, true); break;
                    case 0x06: Attention(); break;
                    case 0x0E: Transaction(); break;
                    default: return;
                }
            }
        }
        catch (IOException) { }
        catch (SocketException) { }
        finally
        {
            _instance.Remove(this);
            _client.Close();
        }
    }

    private void PreLogin()
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS; then the terminator.
        var options = new (byte Token, byte[] Data)[]
        {
            (0, new byte[] { 15, 0, 0x10, 0xA5, 0, 0 }),
            (1, new byte[] { 2 }),
            (2, new byte[] { 0 }),
            (3, Array.Empty<byte>()),
            (4, new byte[] { 0 }),
        };
        var ms = new MemoryStream();
        int offset = options.Length * 5 + 1;
        foreach (var o in options)
        {
            ms.WriteByte(o.Token);
            ms.WriteByte((byte)(offset >> 8)); ms.WriteByte((byte)offset);
            ms.WriteByte((byte)(o.Data.Length >> 8)); ms.WriteByte((byte)o.Data.Length);
            offset += o.Data.Length;
        }
        ms.WriteByte(0xFF);
        foreach (var o in options)
            ms.Write(o.Data);
        _tds.WriteMessage(0x04, ms.ToArray());
    }

    private bool LoginRequest(byte[] data)
    {
        var r = new TdsReader(data);
        string Field(int index)
        {
            int at = 36 + index * 4;
            int offset = BitConverter.ToUInt16(data, at), length = BitConverter.ToUInt16(data, at + 2);
            return Encoding.Unicode.GetString(data, offset, length * 2);
        }
        int packetSize = BitConverter.ToInt32(data, 8);
        HostName = Field(0);
        Login = Field(1);
        // The password is sent with each byte's nibbles swapped and XORed with 0xA5.
        int pOffset = BitConverter.ToUInt16(data, 44), pLength = BitConverter.ToUInt16(data, 46) * 2;
        byte[] pw = new byte[pLength];
        for (int i = 0; i < pLength; i++)
        {
            byte b = (byte)(data[pOffset + i] ^ 0xA5);
            pw[i] = (byte)((b << 4) | (b >> 4));
        }
        string password = Encoding.Unicode.GetString(pw);
        ProgramName = Field(3);
        string database = Field(8);
        // Integrated (Windows) authentication is always refused here with error 18452, unlike SQL
        // Server, which accepts it for Windows logins it can verify.
        bool integrated = (data[25] & 0x80) != 0;
        var t = new TokenWriter();
        string? error = integrated
            ? "Login failed. The login is from an untrusted domain and cannot be used with Integrated authentication."
            : _instance.Authenticate(Login, password, out Sysadmin);
        if (error == null && database.Length > 0 && !_instance.DatabaseExists(database))
            error = $"Cannot open database \"{database}\" requested by the login. The login failed.";
        if (error != null)
        {
            t.Message(true, integrated ? 18452 : error.StartsWith("Cannot open") ? 4060 : 18456, 14, error, _instance.MachineName);
            t.Done(TokenWriter.DoneError, 0, 0xFD, 0);
            _tds.WriteMessage(0x04, t.ToArray());
            return false;
        }
        if (database.Length > 0)
            Database = _instance.CanonicalDatabase(database);
        LoggedIn = true;
        _instance.Add(this);
        t.EnvChange(1, Database, "master");
        t.Message(false, 5701, 0, $"Changed database context to '{Database}'.", _instance.MachineName);
        t.CollationChange();
        t.EnvChange(2, "us_english", "");
        t.Message(false, 5703, 0, "Changed language setting to us_english.", _instance.MachineName);
        t.LoginAck("Microsoft SQL Server", _instance.ProductVersion);
        string size = Math.Clamp(packetSize, 512, 32767).ToString();
        t.EnvChange(4, size, "4096");
        t.Done(0, 0, 0xFD, 0);
        _tds.WriteMessage(0x04, t.ToArray());
        _tds.PacketSize = int.Parse(size);
        return true;
    }

    private void Batch(byte[] data, bool rpc)
    {
        var r = new TdsReader(data);
        r.SkipAllHeaders();
        var t = new TokenWriter();
        string sql;
        var parameters = new Dictionary<string, object?>(StringComparer.OrdinalIgnoreCase);
        try
        {
            if (rpc)
            {
                ushort nameLength = r.UShort();
                string proc = nameLength == 0xFFFF ? (r.UShort() == 10 ? "sp_executesql" : "?") : r.Unicode(nameLength);
                r.UShort(); // option flags
                var values = new List<(string Name, object? Value)>();
                while (!r.AtEnd && r.Position < data.Length)
                {
                    string name = r.BVarChar();
                    r.Byte(); // status flags
                    values.Add((name, r.Value()));
                }
                // Only sp_executesql is run; any other procedure name gets error 2812, whereas SQL
                // Server runs whatever stored procedure exists.
                if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                    throw new SqlError(2812, $"Could not find stored procedure '{proc}'.");
                sql = values.Count > 0 ? values[0].Value as string ?? "" : "";
                foreach (var (name, value) in values.Skip(2))
                    parameters[name] = value;
            }
            else
            {
                sql = Encoding.Unicode.GetString(data, r.Position, data.Length - r.Position);
            }
            SqlText = sql;
            Status = "running";
            // Every batch is reported with the command SELECT, whatever its statements are, while
            // SQL Server reports the command actually running.
            Command = "SELECT";
            LastBatch = DateTime.Now;
            var watch = System.Diagnostics.Stopwatch.StartNew();
            _instance.Execute(this, sql, parameters, t);
            Batches++;
            BatchMilliseconds += watch.ElapsedMilliseconds;
        }
        catch (SqlError e)
        {
            t.Message(true, e.Number, e.Class, e.Message, _instance.MachineName);
            t.Done(TokenWriter.DoneError, 0);
        }
        finally
        {
            Status = "sleeping";
            Command = "AWAITING COMMAND";
        }
        if (rpc)
        {
            t.ReturnStatus(0);
            t.Done(0, 0, 0xFE, 0xE0);
        }
        var sending = System.Diagnostics.Stopwatch.StartNew();
        _tds.WriteMessage(0x04, t.ToArray());
        _instance.AddWait("ASYNC_NETWORK_IO", sending.ElapsedMilliseconds);
    }

    /// <summary>Answers a cancel. The batch that it cancels has already been answered, so only the acknowledgement is left.</summary>
    private void Attention()
    {
        var t = new TokenWriter();
        t.Done(TokenWriter.DoneAttention, 0);
        _tds.WriteMessage(0x04, t.ToArray());
    }

    /// <summary>Transaction manager requests (begin, commit, rollback) are acknowledged; the stand-in does not isolate them.</summary>
    private void Transaction()
    {
        var t = new TokenWriter();
        t.Done(0, 0);
        _tds.WriteMessage(0x04, t.ToArray());
    }
}
