// Stand-in for SQL Server: the instance. Runs T-SQL on SQLite after rewriting the forms that SQLdoctor sends, and
// keeps the catalog (seeded from seed.sql) and the live views of its sessions.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

public class Instance
{
    /// <summary>Catalog views that belong to a database rather than to the server.</summary>
    private static readonly HashSet<string> DatabaseViews = new(StringComparer.OrdinalIgnoreCase)
        { "tables", "procedures" };

    private readonly SqliteConnection _db = new("Data Source=:memory:");
    private readonly object _lock = new();
    private readonly List<Session> _sessions = new();
    private readonly string _os;
    private Session? _current;
    private long _rows, _writes;

    public string MachineName { get; } = Environment.MachineName;

    public Instance(string seed, string os)
    {
        _os = os;
        _db.Open();
        RegisterFunctions();
        using var cmd = _db.CreateCommand();
        cmd.CommandText = seed;
        cmd.ExecuteNonQuery();
    }

    private string Scalar(string sql, params (string, object)[] args)
    {
        using var cmd = _db.CreateCommand();
        cmd.CommandText = sql;
        foreach (var (name, value) in args)
            cmd.Parameters.AddWithValue(name, value);
        return Convert.ToString(cmd.ExecuteScalar(), CultureInfo.InvariantCulture) ?? "";
    }

    public string Property(string name)
    {
        lock (_lock)
            return Scalar("SELECT value FROM sys_serverproperties WHERE name = @n", ("@n", name));
    }

    public string VersionString => Property(_os.Equals("Linux", StringComparison.OrdinalIgnoreCase) ? "VersionLinux" : "VersionWindows");
    public Version ProductVersion => Version.Parse(Property("ProductVersion"));

    public string? Authenticate(string login, string password, out bool sysadmin)
    {
        lock (_lock)
        {
            using var cmd = _db.CreateCommand();
            cmd.CommandText = "SELECT password, is_sysadmin FROM sys_sql_logins WHERE name = @n AND is_disabled = 0";
            cmd.Parameters.AddWithValue("@n", login);
            using var reader = cmd.ExecuteReader();
            sysadmin = false;
            if (!reader.Read() || reader.GetString(0) != password)
                return $"Login failed for user '{login}'.";
            sysadmin = reader.GetInt64(1) != 0;
            return null;
        }
    }

    public bool DatabaseExists(string name) => CanonicalDatabase(name).Length > 0;

    public string CanonicalDatabase(string name)
    {
        lock (_lock)
            return Scalar("SELECT name FROM sys_databases WHERE name = @n COLLATE NOCASE", ("@n", name));
    }

    public void Add(Session s) { lock (_sessions) _sessions.Add(s); }
    public void Remove(Session s) { lock (_sessions) _sessions.Remove(s); }

    private int DatabaseId(string name) =>
        int.TryParse(Scalar("SELECT database_id FROM sys_databases WHERE name = @n COLLATE NOCASE", ("@n", name)), out int id) ? id : 0;

    private static string SchemaOf(string database) => database.Equals("master", StringComparison.OrdinalIgnoreCase) ? "main" : database;

    private void RegisterFunctions()
    {
        // A name with no row, like DB_NAME of an unknown id below, gives an empty string, where
        // SQL Server gives NULL, since Scalar turns no row into an empty string.
        _db.CreateFunction("SERVERPROPERTY", (string name) => name switch
        {
            "MachineName" or "ServerName" or "ComputerNamePhysicalNetBIOS" => MachineName,
            "InstanceName" => null,
            _ => (object?)Scalar("SELECT value FROM sys_serverproperties WHERE name = @n", ("@n", name)),
        });
        _db.CreateFunction("DB_NAME", (long id) => (object?)Scalar("SELECT name FROM sys_databases WHERE database_id = @i", ("@i", id)));
        // Only the form without an argument is registered, so DB_ID('name') fails here, while SQL
        // Server looks the name up.
        _db.CreateFunction("DB_ID", () => (long)DatabaseId(_current?.Database ?? "master"));
        // Only LastGoodCheckDbTime is answered; every other property gives NULL, where SQL Server
        // answers Status, Recovery and many more.
        _db.CreateFunction("DATABASEPROPERTYEX", (string db, string property) => property.Equals("LastGoodCheckDbTime", StringComparison.OrdinalIgnoreCase)
            ? (object?)Scalar("SELECT IFNULL(last_good_checkdb, '1900-01-01 00:00:00.000') FROM sys_databases WHERE name = @n COLLATE NOCASE", ("@n", db)) : null);
        // Every object of the seed is in dbo.
        _db.CreateFunction("SCHEMA_NAME", (long id) => id == 1 ? "dbo" : null);
        // Only the sysadmin role is checked; any other role gives 0, where SQL Server checks it
        // and gives NULL for an unknown role.
        _db.CreateFunction("IS_SRVROLEMEMBER", (string role) => role.Equals("sysadmin", StringComparison.OrdinalIgnoreCase) && _current?.Sysadmin == true ? 1L : 0L);
        _db.CreateFunction("GETDATE", () => Format(DateTime.Now));
        // In seconds, the unit that SQLdoctor asks for.
        _db.CreateFunction("DATEDIFF", (string unit, object? a, object? b) => a == null || b == null ? null : (object)(long)Math.Floor((ToDate(b) - ToDate(a)).TotalSeconds));
    }

    public static string Format(DateTime t) => t.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);

    private static DateTime ToDate(object v) => v is string s ? DateTime.Parse(s, CultureInfo.InvariantCulture) : new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v));

    /// <summary>Runs a batch for a session, writing its results and errors as tokens.</summary>
    public void Execute(Session session, string sql, Dictionary<string, object?> parameters, TokenWriter t)
    {
        // One lock runs every session's batch in turn, so batches never overlap here as they can
        // on SQL Server.
        lock (_lock)
        {
            _current = session;
            try
            {
                RefreshLiveViews();
                var watch = System.Diagnostics.Stopwatch.StartNew();
                _rows = 0;
                _writes = 0;
                List<string> statements = Split(sql);
                for (int i = 0; i < statements.Count; i++)
                {
                    ushort more = i < statements.Count - 1 ? TokenWriter.DoneMore : (ushort)0;
                    try
                    {
                        Statement(session, statements[i], parameters, t, more);
                    }
                    catch (SqliteException e)
                    {
                        throw Translate(e);
                    }
                }
                if (statements.Count == 0)
                    t.Done(0, 0);
                RecordStats(session, sql, watch.ElapsedTicks * 1_000_000 / System.Diagnostics.Stopwatch.Frequency);
            }
            finally
            {
                _current = null;
            }
        }
    }

    private static SqlError Translate(SqliteException e)
    {
        Match m;
        if ((m = Regex.Match(e.Message, "no such table: (?:\\w+\\.)?([^\\s']+)")).Success)
            return new SqlError(208, $"Invalid object name '{m.Groups[1].Value}'.");
        if ((m = Regex.Match(e.Message, "no such column: ([^\\s']+)")).Success)
            return new SqlError(207, $"Invalid column name '{m.Groups[1].Value}'.");
        if ((m = Regex.Match(e.Message, "no such function: ([^\\s']+)")).Success)
            return new SqlError(195, $"'{m.Groups[1].Value}' is not a recognized built-in function name.");
        if ((m = Regex.Match(e.Message, "near \"([^\"]*)\": syntax error")).Success)
            return new SqlError(102, $"Incorrect syntax near '{m.Groups[1].Value}'.");
        return new SqlError(50000, e.Message.Replace("SQLite Error", "Error"));
    }

    /// <summary>Splits a batch into statements at semicolons and GO lines outside literals and comments.</summary>
    private static List<string> Split(string sql)
    {
        var result = new List<string>();
        var current = new StringBuilder();
        for (int i = 0; i < sql.Length; i++)
        {
            char c = sql[i];
            if (c == '\'' || c == '"' || c == '[')
            {
                char end = c == '[' ? ']' : c;
                int j = i + 1;
                while (j < sql.Length && (sql[j] != end || (j + 1 < sql.Length && sql[j + 1] == end && end != ']' && ++j > 0)))
                    j++;
                current.Append(sql, i, Math.Min(j + 1, sql.Length) - i);
                i = j;
            }
            else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
            {
                while (i < sql.Length && sql[i] != '\n') i++;
                current.Append('\n');
            }
            else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
            {
                int j = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = j < 0 ? sql.Length : j + 1;
                current.Append(' ');
            }
            else if (c == ';')
            {
                result.Add(current.ToString());
                current.Clear();
            }
            else if ((i == 0 || sql[i - 1] == '\n') && Regex.IsMatch(sql.Substring(i, Math.Min(4, sql.Length - i)), "^GO\\s*$|^GO\\s", RegexOptions.IgnoreCase) && Regex.IsMatch(LineAt(sql, i), "^\\s*GO\\s*$", RegexOptions.IgnoreCase))
            {
                result.Add(current.ToString());
                current.Clear();
                i += 1;
            }
            else
            {
                current.Append(c);
            }
        }
        result.Add(current.ToString());
        return result.Where(s => s.Trim().Length > 0).ToList();
    }

    private static string LineAt(string s, int i)
    {
        int end = s.IndexOf('\n', i);
        return end < 0 ? s.Substring(i) : s.Substring(i, end - i);
    }

    private void Statement(Session session, string statement, Dictionary<string, object?> parameters, TokenWriter t, ushort more)
    {
        string s = statement.Trim();
        Match m;
        if ((m = Regex.Match(s, @"^ALTER\s+DATABASE\s+\[?([^\]\s]+)\]?\s+SET\s+(\w+)\s*(?:=\s*)?(\w+)?", RegexOptions.IgnoreCase)).Success)
        {
            AlterDatabase(m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value);
            t.Done(more, 0);
            return;
        }
        // Only the name-and-value form is taken; sp_configure with no argument or one, which lists
        // options on SQL Server, is rejected here.
        if ((m = Regex.Match(s, @"^(?:EXEC(?:UTE)?\s+)?sp_configure\s+N?'([^']*)'\s*,\s*(\d+|@\w+)$", RegexOptions.IgnoreCase)).Success)
        {
            string v = m.Groups[2].Value;
            Configure(m.Groups[1].Value, v.StartsWith('@') ? Convert.ToInt64(parameters.GetValueOrDefault(v)) : long.Parse(v), t, more);
            return;
        }
        if (Regex.IsMatch(s, @"^RECONFIGURE(\s+WITH\s+OVERRIDE)?$", RegexOptions.IgnoreCase))
        {
            Run("UPDATE sys_configurations SET value_in_use = value", new(), t, more);
            return;
        }
        // Every procedure other than sp_configure is reported missing, including system procedures
        // that SQL Server has, such as sp_who.
        if ((m = Regex.Match(s, @"^EXEC(?:UTE)?\s+([\w\.\[\]]+)", RegexOptions.IgnoreCase)).Success)
            throw new SqlError(2812, $"Could not find stored procedure '{m.Groups[1].Value}'.");
        Run(Rewrite(session, s), parameters, t, more);
    }

    private void AlterDatabase(string database, string option, string value)
    {
        string db = CanonicalDatabase(database);
        if (db.Length == 0)
            throw new SqlError(5011, $"User does not have permission to alter database '{database}', the database does not exist, or the database is not in a state that allows access checks.");
        // Values are not checked: RECOVERY or PAGE_VERIFY stores any word uppercased, and an
        // ON/OFF option stores 0 for anything but ON, so SET AUTO_CLOSE MAYBE turns it off, where
        // SQL Server rejects the statement.
        string column, newValue;
        switch (option.ToUpperInvariant())
        {
            case "RECOVERY": column = "recovery_model_desc"; newValue = value.ToUpperInvariant(); break;
            case "PAGE_VERIFY": column = "page_verify_option_desc"; newValue = value.ToUpperInvariant(); break;
            default:
                column = "is_" + option.ToLowerInvariant() + "_on";
                column = column.Replace("is_auto_create_statistics_on", "is_auto_create_stats_on").Replace("is_auto_update_statistics_on", "is_auto_update_stats_on");
                newValue = value.Equals("ON", StringComparison.OrdinalIgnoreCase) ? "1" : "0";
                break;
        }
        bool known = Scalar("SELECT COUNT(*) FROM pragma_table_info('sys_databases') WHERE name = @c", ("@c", column)) == "1";
        if (!known)
            throw new SqlError(102, $"Incorrect syntax near '{option}'.");
        using var cmd = _db.CreateCommand();
        cmd.CommandText = $"UPDATE sys_databases SET {column} = @v WHERE name = @n";
        cmd.Parameters.AddWithValue("@v", newValue);
        cmd.Parameters.AddWithValue("@n", db);
        cmd.ExecuteNonQuery();
    }

    private void Configure(string name, long value, TokenWriter t, ushort more)
    {
        bool advanced = Scalar("SELECT value_in_use FROM sys_configurations WHERE name = 'show advanced options'") == "1";
        const string where = "(is_advanced = 0 OR @adv = 1) AND name = @n COLLATE NOCASE";
        if (Scalar($"SELECT COUNT(*) FROM sys_configurations WHERE {where}", ("@adv", advanced ? 1 : 0), ("@n", name)) == "0")
            throw new SqlError(15123, $"The configuration option '{name}' does not exist, or it may be an advanced option.");
        var p = new Dictionary<string, object?> { ["@adv"] = advanced ? 1 : 0, ["@n"] = name, ["@v"] = value };
        Run($"UPDATE sys_configurations SET value = @v WHERE {where}", p, t, 0x1);
        string current = Scalar("SELECT value_in_use FROM sys_configurations WHERE name = @n COLLATE NOCASE", ("@n", name));
        t.Message(false, 15457, 0, $"Configuration option '{name}' changed from {current} to {value}. Run the RECONFIGURE statement to install.", MachineName);
        t.Done(more, 0);
    }

    /// <summary>Rewrites the T-SQL forms that SQLite doesn't take.</summary>
    public string Rewrite(Session session, string sql)
    {
        // Literals and quoted names are set aside, so that the rewrites only see code.
        var literals = new List<string>();
        string Hold(string literal) { literals.Add(literal); return "\u0001" + (literals.Count - 1) + "\u0002"; }
        var code = new StringBuilder();
        for (int i = 0; i < sql.Length; i++)
        {
            char c = sql[i];
            bool national = (c == 'N' || c == 'n') && i + 1 < sql.Length && sql[i + 1] == '\'' && (i == 0 || !char.IsLetterOrDigit(sql[i - 1]));
            if (national) { i++; c = '\''; }
            if (c == '\'' || c == '[' || c == '"')
            {
                char end = c == '[' ? ']' : c;
                var text = new StringBuilder();
                int j = i + 1;
                for (; j < sql.Length; j++)
                {
                    if (sql[j] == end && end != ']' && j + 1 < sql.Length && sql[j + 1] == end) { text.Append(end); j++; continue; }
                    if (sql[j] == end) break;
                    text.Append(sql[j]);
                }
                code.Append(Hold(c == '\'' ? "'" + text.ToString().Replace("'", "''") + "'" : "\"" + text + "\""));
                i = j;
            }
            else
            {
                code.Append(c);
            }
        }
        string s = code.ToString();
        const RegexOptions ic = RegexOptions.IgnoreCase;
        s = Regex.Replace(s, @"@@VERSION\b", _ => Hold("'" + VersionString.Replace("'", "''") + "'"), ic);
        s = Regex.Replace(s, @"\bWITH\s*\(\s*NOLOCK\s*\)", "", ic);
        s = Regex.Replace(s, @"\bISNULL\s*\(", "IFNULL(", ic);
        // The unit is passed on as a string, but the function ignores it and counts whole elapsed
        // seconds, so 00:00:00.900 to 00:00:01.100 gives 0, where SQL Server counts the one second
        // boundary crossed.
        s = Regex.Replace(s, @"\b(DATEDIFF)\s*\(\s*(\w+)\s*,", m => m.Groups[1].Value + "(" + Hold("'" + m.Groups[2].Value + "'") + ",", ic);

        // Names: db.schema.object, db..object, sys.view and dbo.object.
        const string id = "(\\u0001\\d+\\u0002|[A-Za-z_#][\\w#$]*)";
        string Name(string part) => part.StartsWith('\u0001') ? literals[int.Parse(part.Trim('\u0001', '\u0002'))].Trim('"') : part;
        string Quote(string name) => Hold("\"" + name + "\"");
        string Object(string db, string schema, string obj)
        {
            string dbSchema = SchemaOf(CanonicalDatabase(db) is { Length: > 0 } c ? c : db);
            if (schema.Equals("sys", StringComparison.OrdinalIgnoreCase))
                return DatabaseViews.Contains(obj) ? Quote(dbSchema) + "." + Quote("sys_" + obj) : "main." + Quote("sys_" + obj);
            return Quote(dbSchema) + "." + Quote(obj);
        }
        s = Regex.Replace(s, $@"(?<![\w\.\u0002]){id}\.{id}?\.{id}", m => Object(Name(m.Groups[1].Value), m.Groups[2].Success ? Name(m.Groups[2].Value) : "dbo", Name(m.Groups[3].Value)));
        s = Regex.Replace(s, $@"(?<![\w\.\u0002])(sys|dbo)\.{id}(?!\.)", m => Object(session.Database, m.Groups[1].Value, Name(m.Groups[2].Value)), ic);

        s = ConvertToCast(s);

        // OUTER/CROSS APPLY of a handle function becomes a join on its handle.
        s = Regex.Replace(s, @"\b(OUTER|CROSS)\s+APPLY\s+main\.\u0001(\d+)\u0002\s*\(\s*([\w\.]+)\s*\)\s*(?:AS\s+)?(\w+)",
            m => (m.Groups[1].Value.Equals("OUTER", StringComparison.OrdinalIgnoreCase) ? "LEFT JOIN" : "JOIN") + " main." +
                 literals[int.Parse(m.Groups[2].Value)] + " " + m.Groups[4].Value + " ON " + m.Groups[4].Value + ".sql_handle = " + m.Groups[3].Value, ic);

        // TOP n becomes LIMIT n at the end of the statement.
        Match top = Regex.Match(s, @"\bTOP\s*\(?\s*(\d+|@\w+)\s*\)?", ic);
        if (top.Success)
            s = s.Remove(top.Index, top.Length) + " LIMIT " + top.Groups[1].Value;

        return Regex.Replace(s, "\u0001(\\d+)\u0002", m => literals[int.Parse(m.Groups[1].Value)]);
    }

    /// <summary>
    /// CONVERT(type, expr[, style]) becomes CAST(expr AS type); date and time types are cast to TEXT, which is how
    /// the stand-in keeps them.
    /// </summary>
    private static string ConvertToCast(string s)
    {
        foreach (Match m in Regex.Matches(s, @"\b(CONVERT|CAST)\s*\(", RegexOptions.IgnoreCase).Cast<Match>().Reverse())
        {
            int start = m.Index + m.Length, depth = 0, end = start;
            var commas = new List<int>();
            for (; end < s.Length; end++)
            {
                char c = s[end];
                if (c == '(') depth++;
                else if (c == ')' && depth-- == 0) break;
                else if (c == ',' && depth == 0) commas.Add(end);
            }
            if (end >= s.Length)
                continue;
            string type, expr;
            if (m.Groups[1].Value.Equals("CONVERT", StringComparison.OrdinalIgnoreCase))
            {
                if (commas.Count == 0)
                    continue;
                type = s.Substring(start, commas[0] - start).Trim();
                int exprEnd = commas.Count > 1 ? commas[1] : end;
                expr = s.Substring(commas[0] + 1, exprEnd - commas[0] - 1).Trim();
            }
            else
            {
                Match a = Regex.Match(s.Substring(start, end - start), @"^(.*)\s+AS\s+([\w\s\(\),]+)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                if (!a.Success)
                    continue;
                expr = a.Groups[1].Value.Trim();
                type = a.Groups[2].Value.Trim();
            }
            if (Regex.IsMatch(type, @"^(small)?date|^datetime|^time", RegexOptions.IgnoreCase))
                type = "TEXT";
            s = s.Substring(0, m.Index) + "CAST(" + expr + " AS " + type + ")" + s.Substring(end + 1);
        }
        return s;
    }

    private void Run(string sql, Dictionary<string, object?> parameters, TokenWriter t, ushort more)
    {
        using var cmd = _db.CreateCommand();
        cmd.CommandText = sql;
        foreach (var (name, value) in parameters)
        {
            if (!Regex.IsMatch(sql, Regex.Escape(name) + "\\b", RegexOptions.IgnoreCase))
                continue;
            // A decimal is bound as double, so digits past double precision, as in
            // 12345678901234567.89, are lost, where SQL Server keeps the decimal as given.
            cmd.Parameters.AddWithValue(name, value switch
            {
                null => DBNull.Value,
                DateTime d => Format(d),
                bool b => b ? 1 : 0,
                Guid g => g.ToString().ToUpperInvariant(),
                decimal d => (double)d,
                _ => value,
            });
        }
        using var reader = cmd.ExecuteReader();
        bool any = false;
        do
        {
            if (reader.FieldCount == 0)
                continue;
            any = true;
            var rs = new ResultSet();
            var declared = new string[reader.FieldCount];
            for (int i = 0; i < reader.FieldCount; i++)
                declared[i] = reader.GetDataTypeName(i);
            while (reader.Read())
            {
                var row = new object?[reader.FieldCount];
                for (int i = 0; i < row.Length; i++)
                    row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                rs.Rows.Add(row);
            }
            for (int i = 0; i < reader.FieldCount; i++)
                rs.Columns.Add(Typed(reader.GetName(i), declared[i], rs.Rows, i));
            t.Result(rs);
            _rows += rs.Rows.Count;
            t.Done(TokenWriter.DoneCount | TokenWriter.DoneMore, rs.Rows.Count);
        } while (reader.NextResult());
        if (!any)
        {
            _writes += Math.Max(0, reader.RecordsAffected);
            t.Done((ushort)(TokenWriter.DoneCount | more), Math.Max(0, reader.RecordsAffected));
        }
        else
            t.Done(more, 0);
    }

    /// <summary>The column's SQL Server type, from its declared type or else from its values; the values are converted to it.</summary>
    private static Column Typed(string name, string declared, List<object?[]> rows, int i)
    {
        string d = declared.ToUpperInvariant();
        bool inferred = d is "INTEGER" or "REAL" or "TEXT" or "BLOB" or "";
        var values = rows.Select(r => r[i]).Where(v => v != null).ToList();
        SqlType type;
        // Without a declared type, the type is inferred from this result's values, so the same
        // query can change type between runs: longs within int range give Int, one larger value
        // gives BigInt, and a column holding only NULLs is NVarChar.
        if (!inferred)
        {
            type = d.StartsWith("BIGINT") ? SqlType.BigInt : d.StartsWith("SMALLINT") ? SqlType.SmallInt : d.StartsWith("TINYINT") ? SqlType.TinyInt
                : d.Contains("INT") ? SqlType.Int : d.StartsWith("BIT") ? SqlType.Bit
                : d.Contains("DATE") ? SqlType.DateTime : d.StartsWith("FLOAT") || d.StartsWith("DOUBLE") ? SqlType.Float
                : d.StartsWith("DECIMAL") || d.StartsWith("NUMERIC") || d.Contains("MONEY") ? SqlType.Decimal
                : d.StartsWith("UNIQUEIDENTIFIER") ? SqlType.Guid : d.Contains("BINARY") || d.StartsWith("IMAGE") ? SqlType.VarBinary
                : d.StartsWith("VARCHAR") || d.StartsWith("CHAR") ? SqlType.VarChar : SqlType.NVarChar;
        }
        else if (values.Count > 0 && values.All(v => v is long))
            type = values.All(v => (long)v! >= int.MinValue && (long)v! <= int.MaxValue) ? SqlType.Int : SqlType.BigInt;
        else if (values.Count > 0 && values.All(v => v is long or double))
            type = SqlType.Float;
        else if (values.Count > 0 && values.All(v => v is byte[]))
            type = SqlType.VarBinary;
        else if (values.Count > 0 && values.All(v => v is string s && Regex.IsMatch(s, @"^\d{4}-\d{2}-\d{2}( \d{2}:\d{2}:\d{2}(\.\d+)?)?$")))
            type = SqlType.DateTime;
        else
            type = SqlType.NVarChar;
        foreach (object?[] row in rows)
        {
            object? v = row[i];
            if (v == null)
                continue;
            row[i] = type switch
            {
                SqlType.DateTime => v is string s ? DateTime.Parse(s, CultureInfo.InvariantCulture) : ToDate(v),
                SqlType.Guid => v is byte[] b ? new Guid(b) : Guid.Parse(v.ToString()!),
                SqlType.Decimal => Convert.ToDecimal(v, CultureInfo.InvariantCulture),
                SqlType.Float => Convert.ToDouble(v, CultureInfo.InvariantCulture),
                SqlType.NVarChar or SqlType.VarChar => Convert.ToString(v, CultureInfo.InvariantCulture),
                SqlType.VarBinary => v as byte[] ?? Encoding.UTF8.GetBytes(v.ToString()!),
                _ => Convert.ToInt64(v, CultureInfo.InvariantCulture),
            };
        }
        bool isLong = type is SqlType.NVarChar or SqlType.VarChar or SqlType.VarBinary
            && rows.Any(r => r[i] is string s && s.Length > 4000 || r[i] is byte[] b && b.Length > 8000);
        return new Column(name, type, isLong);
    }

    /// <summary>Counts a wait that a session had, in sys.dm_os_wait_stats.</summary>
    public void AddWait(string waitType, long milliseconds)
    {
        lock (_lock)
        {
            using var cmd = _db.CreateCommand();
            cmd.CommandText = "UPDATE sys_dm_os_wait_stats SET waiting_tasks_count = waiting_tasks_count + 1, wait_time_ms = wait_time_ms + @ms, " +
                              "max_wait_time_ms = MAX(max_wait_time_ms, @ms) WHERE wait_type = @w";
            cmd.Parameters.AddWithValue("@ms", milliseconds);
            cmd.Parameters.AddWithValue("@w", waitType);
            cmd.ExecuteNonQuery();
        }
    }

    /// <summary>Adds a batch that ran to sys.dm_exec_query_stats.</summary>
    private void RecordStats(Session session, string sql, long microseconds)
    {
        using var cmd = _db.CreateCommand();
        cmd.CommandText = @"INSERT OR IGNORE INTO sys_dm_exec_sql_text (sql_handle, dbid, text) VALUES (@h, @db, @t);
INSERT INTO sys_dm_exec_query_stats VALUES (@h, @h, 0, -1, 1, @now, @us, @us, @us, @us, @us, @us, @us, @us, @r, @r, @r, @r, @w, @w, @w, @w, 0, 0, 0, 0, 0, 0, 0, 0)
ON CONFLICT(sql_handle) DO UPDATE SET execution_count = execution_count + 1, last_execution_time = @now,
 total_worker_time = total_worker_time + @us, last_worker_time = @us, min_worker_time = MIN(min_worker_time, @us), max_worker_time = MAX(max_worker_time, @us),
 total_elapsed_time = total_elapsed_time + @us, last_elapsed_time = @us, min_elapsed_time = MIN(min_elapsed_time, @us), max_elapsed_time = MAX(max_elapsed_time, @us),
 total_logical_reads = total_logical_reads + @r, last_logical_reads = @r, min_logical_reads = MIN(min_logical_reads, @r), max_logical_reads = MAX(max_logical_reads, @r),
 total_logical_writes = total_logical_writes + @w, last_logical_writes = @w, min_logical_writes = MIN(min_logical_writes, @w), max_logical_writes = MAX(max_logical_writes, @w)";
        // A whole batch is one row keyed by a SHA-1 of its text, 20 bytes where SQL Server's
        // sql_handle is up to 64, and the plan handle equals it; worker time is elapsed time, and
        // reads and writes count result rows and affected rows rather than pages.
        cmd.Parameters.AddWithValue("@h", Handle(sql));
        cmd.Parameters.AddWithValue("@db", DatabaseId(session.Database));
        cmd.Parameters.AddWithValue("@t", sql);
        cmd.Parameters.AddWithValue("@now", Format(DateTime.Now));
        cmd.Parameters.AddWithValue("@us", microseconds);
        cmd.Parameters.AddWithValue("@r", _rows);
        cmd.Parameters.AddWithValue("@w", _writes);
        cmd.ExecuteNonQuery();
    }

    private static byte[] Handle(string text) => System.Security.Cryptography.SHA1.HashData(Encoding.Unicode.GetBytes(text));

    /// <summary>Fills the session and request views from the live connections.</summary>
    private void RefreshLiveViews()
    {
        Session[] sessions;
        lock (_sessions)
            sessions = _sessions.ToArray();
        using var tx = _db.BeginTransaction();
        using var cmd = _db.CreateCommand();
        cmd.CommandText = "DELETE FROM sys_dm_exec_sessions; DELETE FROM sys_dm_exec_requests; DELETE FROM sys_dm_exec_connections;";
        cmd.ExecuteNonQuery();
        foreach (Session s in sessions)
        {
            cmd.Parameters.Clear();
            // All sessions count as user processes with no open transaction, and reads and
            // logical_reads hold the batch count rather than pages as in SQL Server.
            cmd.CommandText = "INSERT INTO sys_dm_exec_sessions (session_id, login_time, host_name, program_name, login_name, status, database_id, last_request_start_time, is_user_process, " +
                "open_transaction_count, cpu_time, total_elapsed_time, reads, writes, logical_reads) VALUES (@id, @lt, @h, @p, @l, @s, @db, @lb, 1, 0, @cpu, @el, @n, 0, @n)";
            cmd.Parameters.AddWithValue("@cpu", s.BatchMilliseconds);
            cmd.Parameters.AddWithValue("@el", (long)(DateTime.Now - s.LoginTime).TotalMilliseconds);
            cmd.Parameters.AddWithValue("@n", s.Batches);
            cmd.Parameters.AddWithValue("@id", s.Spid);
            cmd.Parameters.AddWithValue("@lt", Format(s.LoginTime));
            cmd.Parameters.AddWithValue("@h", s.HostName);
            cmd.Parameters.AddWithValue("@p", s.ProgramName);
            cmd.Parameters.AddWithValue("@l", s.Login);
            cmd.Parameters.AddWithValue("@s", s.Status);
            cmd.Parameters.AddWithValue("@db", DatabaseId(s.Database));
            cmd.Parameters.AddWithValue("@lb", Format(s.LastBatch));
            cmd.ExecuteNonQuery();
            string text = s.SqlText ?? string.Empty;
            cmd.Parameters.AddWithValue("@t", text);
            cmd.Parameters.AddWithValue("@sh", Handle(text));
            cmd.CommandText = "INSERT INTO sys_dm_exec_connections (session_id, most_recent_sql_handle) VALUES (@id, @sh); " +
                "INSERT OR IGNORE INTO sys_dm_exec_sql_text (sql_handle, dbid, text) VALUES (@sh, @db, @t)";
            cmd.ExecuteNonQuery();
            if (s.Status != "running" && s != _current)
                continue;
            // A listed request is always a running SELECT that blocks on nothing and waits for
            // nothing, whatever the session runs.
            cmd.CommandText = "INSERT INTO sys_dm_exec_requests (session_id, start_time, status, command, database_id, blocking_session_id, wait_time, " +
                "open_resultset_count, percent_complete, statement_start_offset, statement_end_offset, sql_handle, plan_handle) " +
                "VALUES (@id, @lb, 'running', 'SELECT', @db, 0, 0, 1, 0, 0, -1, @sh, @sh)";
            cmd.ExecuteNonQuery();
        }
        tx.Commit();
    }
}
