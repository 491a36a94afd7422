// Stand-in for SQL Server: the TDS side. Reads packets (pre-login, LOGIN7, SQL batch, RPC, attention) and writes
// token streams (LOGINACK, ENVCHANGE, COLMETADATA, ROW, DONE, ERROR), as far as SqlClient needs them.
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

/// <summary>A SQL Server type as it is sent in COLMETADATA.</summary>
public enum SqlType { Int, BigInt, SmallInt, TinyInt, Bit, Float, Decimal, NVarChar, VarChar, DateTime, Guid, VarBinary }

public record Column(string Name, SqlType Type, bool Long = false);

public class ResultSet
{
    public List<Column> Columns = new();
    public List<object?[]> Rows = new();
}

/// <summary>An error that is sent as an ERROR token.</summary>
public class SqlError : Exception
{
    public int Number { get; }
    public byte Class { get; }
    public SqlError(int number, string message, byte @class = 16) : base(message) { Number = number; Class = @class; }
}

/// <summary>Reads and writes TDS packets on one connection.</summary>
public class TdsStream
{
    private readonly NetworkStream _stream;
    public int PacketSize = 4096;

    public TdsStream(NetworkStream stream) { _stream = stream; }

    /// <summary>Reads one whole message (all its packets); null at the end of the connection.</summary>
    public (byte Type, byte[] Data)? ReadMessage()
    {
        var data = new MemoryStream();
        byte type = 0;
        while (true)
        {
            byte[] header = new byte[8];
            if (!ReadExactly(header))
                return null;
            type = header[0];
            int length = (header[2] << 8) | header[3];
            byte[] body = new byte[length - 8];
            if (!ReadExactly(body))
                return null;
            data.Write(body);
            if ((header[1] & 0x01) != 0)
                return (type, data.ToArray());
        }
    }

    private bool ReadExactly(byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = _stream.Read(buffer, read, buffer.Length - read);
            if (n == 0)
                return false;
            read += n;
        }
        return true;
    }

    public void WriteMessage(byte type, byte[] data)
    {
        int offset = 0, id = 1, max = PacketSize - 8;
        do
        {
            int n = Math.Min(max, data.Length - offset);
            bool last = offset + n >= data.Length;
            var packet = new byte[n + 8];
            packet[0] = type;
            packet[1] = (byte)(last ? 1 : 0);
            packet[2] = (byte)((n + 8) >> 8);
            packet[3] = (byte)(n + 8);
            // Bytes 4 and 5 of the packet header always stay zero in this stub, unlike SQL Server,
            // which puts the session's SPID there.
            packet[6] = (byte)id++;
            Array.Copy(data, offset, packet, 8, n);
            _stream.Write(packet);
            offset += n;
        } while (offset < data.Length);
    }
}

/// <summary>Builds a token stream.</summary>
public class TokenWriter
{
    public const ushort DoneMore = 0x1, DoneError = 0x2, DoneCount = 0x10, DoneAttention = 0x20;
    private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // Latin1_General_CI_AS
    public readonly MemoryStream Buffer = new();
    private readonly BinaryWriter _w;

    public TokenWriter() { _w = new BinaryWriter(Buffer, Encoding.Unicode); }

    public byte[] ToArray() => Buffer.ToArray();

    private void BVarChar(string s) { _w.Write((byte)s.Length); _w.Write(Encoding.Unicode.GetBytes(s)); }
    private void USVarChar(string s) { _w.Write((ushort)s.Length); _w.Write(Encoding.Unicode.GetBytes(s)); }

    public void EnvChange(byte type, string newValue, string oldValue)
    {
        byte[] n = Encoding.Unicode.GetBytes(newValue), o = Encoding.Unicode.GetBytes(oldValue);
        _w.Write((byte)0xE3);
        _w.Write((ushort)(3 + n.Length + o.Length));
        _w.Write(type);
        _w.Write((byte)newValue.Length); _w.Write(n);
        _w.Write((byte)oldValue.Length); _w.Write(o);
    }

    public void CollationChange()
    {
        _w.Write((byte)0xE3);
        _w.Write((ushort)8);
        _w.Write((byte)7);
        _w.Write((byte)5); _w.Write(Collation);
        _w.Write((byte)0);
    }

    public void LoginAck(string program, Version version)
    {
        _w.Write((byte)0xAD);
        _w.Write((ushort)(1 + 4 + 1 + program.Length * 2 + 4));
        _w.Write((byte)1);
        // The TDS version sent here is a fixed value, whatever the client asked for in LOGIN7,
        // unlike SQL Server, which replies with the version it agreed on with the client.
        _w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
        BVarChar(program);
        _w.Write((byte)version.Major); _w.Write((byte)version.Minor);
        _w.Write((byte)(version.Build >> 8)); _w.Write((byte)version.Build);
    }

    public void Message(bool error, int number, byte @class, string message, string server, int line = 1)
    {
        _w.Write((byte)(error ? 0xAA : 0xAB));
        _w.Write((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4));
        _w.Write(number);
        // The message state is always 1 and the procedure name is always empty in this stub,
        // whereas SQL Server sends the real state and names the procedure that raised the message.
        _w.Write((byte)1);
        _w.Write(@class);
        USVarChar(message);
        BVarChar(server);
        BVarChar(string.Empty);
        _w.Write(line);
    }

    public void Done(ushort status, long count, byte token = 0xFD, ushort command = 0xC1)
    {
        _w.Write(token);
        _w.Write(status);
        _w.Write(command);
        _w.Write(count);
    }

    public void ReturnStatus(int value) { _w.Write((byte)0x79); _w.Write(value); }

    public void Result(ResultSet rs)
    {
        _w.Write((byte)0x81);
        _w.Write((ushort)rs.Columns.Count);
        foreach (Column c in rs.Columns)
        {
            _w.Write(0); // user type
            // Every column is reported with user type 0 and as nullable in this stub, while SQL
            // Server reports each column's real nullability.
            _w.Write((ushort)0x0001); // nullable
            TypeInfo(c);
            BVarChar(c.Name);
        }
        foreach (object?[] row in rs.Rows)
        {
            _w.Write((byte)0xD1);
            for (int i = 0; i < rs.Columns.Count; i++)
                Value(rs.Columns[i], row[i]);
        }
    }

    private void TypeInfo(Column c)
    {
        switch (c.Type)
        {
            case SqlType.Int: _w.Write((byte)0x26); _w.Write((byte)4); break;
            case SqlType.BigInt: _w.Write((byte)0x26); _w.Write((byte)8); break;
            case SqlType.SmallInt: _w.Write((byte)0x26); _w.Write((byte)2); break;
            case SqlType.TinyInt: _w.Write((byte)0x26); _w.Write((byte)1); break;
            case SqlType.Bit: _w.Write((byte)0x68); _w.Write((byte)1); break;
            case SqlType.Float: _w.Write((byte)0x6D); _w.Write((byte)8); break;
            // Decimal columns are always described with precision 38 and scale 6 here, and Value
            // rounds their values to six places, while SQL Server sends each column's declared
            // precision and scale.
            case SqlType.Decimal: _w.Write((byte)0x6A); _w.Write((byte)17); _w.Write((byte)38); _w.Write((byte)6); break;
            case SqlType.DateTime: _w.Write((byte)0x6F); _w.Write((byte)8); break;
            case SqlType.Guid: _w.Write((byte)0x24); _w.Write((byte)16); break;
            case SqlType.VarBinary: _w.Write((byte)0xA5); _w.Write((ushort)(c.Long ? 0xFFFF : 8000)); break;
            case SqlType.VarChar: _w.Write((byte)0xA7); _w.Write((ushort)(c.Long ? 0xFFFF : 8000)); _w.Write(Collation); break;
            default: _w.Write((byte)0xE7); _w.Write((ushort)(c.Long ? 0xFFFF : 8000)); _w.Write(Collation); break;
        }
    }

    private void Value(Column c, object? v)
    {
        bool variable = c.Type is SqlType.NVarChar or SqlType.VarChar or SqlType.VarBinary;
        if (v == null)
        {
            if (variable && c.Long) _w.Write(ulong.MaxValue);
            else if (variable) _w.Write((ushort)0xFFFF);
            else _w.Write((byte)0);
            return;
        }
        switch (c.Type)
        {
            case SqlType.Int: _w.Write((byte)4); _w.Write(Convert.ToInt32(v)); return;
            case SqlType.BigInt: _w.Write((byte)8); _w.Write(Convert.ToInt64(v)); return;
            case SqlType.SmallInt: _w.Write((byte)2); _w.Write(Convert.ToInt16(v)); return;
            case SqlType.TinyInt: _w.Write((byte)1); _w.Write(Convert.ToByte(v)); return;
            case SqlType.Bit: _w.Write((byte)1); _w.Write((byte)(Convert.ToBoolean(v) ? 1 : 0)); return;
            case SqlType.Float: _w.Write((byte)8); _w.Write(Convert.ToDouble(v)); return;
            case SqlType.Decimal:
            {
                decimal d = Math.Round(Convert.ToDecimal(v), 6);
                int[] bits = decimal.GetBits(decimal.Truncate(Math.Abs(d) * 1_000_000m));
                _w.Write((byte)17);
                _w.Write((byte)(d < 0 ? 0 : 1));
                _w.Write(bits[0]); _w.Write(bits[1]); _w.Write(bits[2]); _w.Write(0);
                return;
            }
            case SqlType.DateTime:
            {
                DateTime t = (DateTime)v;
                var epoch = new DateTime(1900, 1, 1);
                _w.Write((byte)8);
                _w.Write((int)(t.Date - epoch).TotalDays);
                _w.Write((uint)Math.Round(t.TimeOfDay.TotalMilliseconds * 3 / 10));
                return;
            }
            case SqlType.Guid: _w.Write((byte)16); _w.Write(((Guid)v).ToByteArray()); return;
        }
        byte[] bytes = c.Type == SqlType.VarBinary ? (byte[])v
            : c.Type == SqlType.VarChar ? Encoding.Latin1.GetBytes(v.ToString()!) : Encoding.Unicode.GetBytes(v.ToString()!);
        if (c.Long)
        {
            _w.Write((ulong)bytes.Length);
            if (bytes.Length > 0) { _w.Write(bytes.Length); _w.Write(bytes); }
            _w.Write(0);
        }
        else
        {
            _w.Write((ushort)bytes.Length);
            _w.Write(bytes);
        }
    }
}

/// <summary>Reads the parts of client messages.</summary>
public class TdsReader
{
    private readonly byte[] _data;
    public int Position;

    public TdsReader(byte[] data, int position = 0) { _data = data; Position = position; }

    public bool AtEnd => Position >= _data.Length;
    public byte Byte() => _data[Position++];
    public ushort UShort() { ushort v = BitConverter.ToUInt16(_data, Position); Position += 2; return v; }
    public int Int() { int v = BitConverter.ToInt32(_data, Position); Position += 4; return v; }
    public long Long() { long v = BitConverter.ToInt64(_data, Position); Position += 8; return v; }
    public byte[] Bytes(int n) { byte[] b = new byte[n]; Array.Copy(_data, Position, b, 0, n); Position += n; return b; }
    public string Unicode(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
    public string BVarChar() => Unicode(Byte());

    /// <summary>Skips ALL_HEADERS, which starts SQL batches and RPC requests.</summary>
    public void SkipAllHeaders()
    {
        // Only the total length is read here, and the headers inside, such as the transaction
        // descriptor, are skipped unread, unlike SQL Server, which acts on them.
        int total = BitConverter.ToInt32(_data, Position);
        if (total >= 4 && total <= _data.Length - Position)
            Position += total;
    }

    /// <summary>A PLP value (partially length-prefixed): its chunks joined.</summary>
    public byte[]? Plp()
    {
        ulong total = (ulong)Long();
        if (total == ulong.MaxValue)
            return null;
        var data = new MemoryStream();
        for (int chunk = Int(); chunk != 0; chunk = Int())
            data.Write(Bytes(chunk));
        return data.ToArray();
    }

    /// <summary>One RPC parameter value, read by its TYPE_INFO.</summary>
    public object? Value()
    {
        byte type = Byte();
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x24: case 0x6E: case 0x3A:
            {
                Byte(); // max length
                int len = Byte();
                if (len == 0) return null;
                byte[] b = Bytes(len);
                return type switch
                {
                    0x26 => len switch { 1 => (long)b[0], 2 => (long)BitConverter.ToInt16(b), 4 => (long)BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) },
                    0x68 => (long)b[0],
                    0x6D => len == 4 ? (double)BitConverter.ToSingle(b) : BitConverter.ToDouble(b),
                    0x6F => len == 4 ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2))
                        : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b)).AddMilliseconds(BitConverter.ToUInt32(b, 4) * 10.0 / 3),
                    0x24 => new Guid(b),
                    _ => len == 4 ? BitConverter.ToInt32(b) / 10000m : ((long)BitConverter.ToInt32(b) << 32 | BitConverter.ToUInt32(b, 4)) / 10000m,
                };
            }
            case 0x6A: case 0x6C:
            {
                Byte(); byte precision = Byte(); byte scale = Byte();
                int len = Byte();
                if (len == 0) return null;
                bool positive = Byte() == 1;
                byte[] m = Bytes(len - 1);
                var padded = new byte[16];
                Array.Copy(m, padded, Math.Min(16, m.Length));
                decimal d = new decimal(BitConverter.ToInt32(padded, 0), BitConverter.ToInt32(padded, 4), BitConverter.ToInt32(padded, 8), !positive, scale);
                return d;
            }
            case 0x2A: // datetime2
            {
                byte scale = Byte();
                int len = Byte();
                if (len == 0) return null;
                byte[] b = Bytes(len);
                long time = 0;
                for (int i = len - 4; i >= 0; i--) time = (time << 8) | b[i];
                int days = b[len - 3] | (b[len - 2] << 8) | (b[len - 1] << 16);
                return new DateTime(1, 1, 1).AddDays(days).AddTicks(time * (long)Math.Pow(10, 7 - scale));
            }
            case 0xE7: case 0xA7: case 0xA5: case 0xAD: case 0xEF: case 0xAF:
            {
                ushort max = UShort();
                if (type != 0xA5 && type != 0xAD) Bytes(5);
                byte[]? b;
                if (max == 0xFFFF) b = Plp();
                else { ushort len = UShort(); b = len == 0xFFFF ? null : Bytes(len); }
                if (b == null) return null;
                return type switch { 0xE7 or 0xEF => Encoding.Unicode.GetString(b), 0xA7 or 0xAF => Encoding.Latin1.GetString(b), _ => b };
            }
            case 0x63: // ntext
            {
                Int(); Bytes(5);
                int len = Int();
                return len < 0 ? null : Encoding.Unicode.GetString(Bytes(len));
            }
            default:
                // Types not listed above, such as date, time and datetimeoffset, are rejected with
                // error 8016 in this stub, while SQL Server accepts them as RPC parameters.
                throw new SqlError(8016, $"The incoming tabular data stream (TDS) remote procedure call (RPC) protocol stream is incorrect. Type 0x{type:X2} is not supported.");
        }
    }
}
