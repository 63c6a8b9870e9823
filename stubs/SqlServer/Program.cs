// Stand-in for SQL Server: a small TDS 7.4 listener for the point-of-sale reports. It speaks enough of
// the protocol for Mono's SqlClient (prelogin, login, SQL batches, RPC calls, transaction requests)
// and hands every statement on to SQLite, which does the query work. Procedures come from pos.sql.
// Usage: mono SqlServerStandIn.exe [port (14330)] [SQLite file, made afresh from pos.sql]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 14330;
            string file = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "pos.db");
            // The SQLite file is deleted and rebuilt from pos.sql on every start, so no data
            // outlives a restart, unlike a SQL Server database.
            var database = new Database(file, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pos.sql")));
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + port + ", database " + file);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => new Session(client, database).Run()) { IsBackground = true }.Start();
            }
        }
    }

    /// <summary>The SQLite file and the procedures that pos.sql defines.</summary>
    public class Database
    {
        private readonly Dictionary<string, string> _procedures = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public readonly string ConnectionString;

        /// <summary>pos.sql is split on lines holding GO; a part that starts with CREATE PROCEDURE
        /// name AS is kept as that procedure's body, every other part is run as it is.</summary>
        public Database(string file, string script)
        {
            File.Delete(file);
            ConnectionString = "Data Source=" + file;
            using (var connection = Open())
                foreach (var part in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    // A procedure body is kept as plain text and first parsed by SQLite when it is
                    // called. SQL Server would reject a syntax error at CREATE time, but here it
                    // surfaces only on the first call.
                    var procedure = Regex.Match(part, @"^(?:\s|--[^\n]*\n)*CREATE\s+PROCEDURE\s+([\w.\[\]]+)\s+AS\s(.*)$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                    if (procedure.Success)
                        _procedures[procedure.Groups[1].Value.Replace("[", "").Replace("]", "")] = procedure.Groups[2].Value;
                    else if (part.Trim().Length > 0)
                        using (var command = new SqliteCommand(part, connection))
                            command.ExecuteNonQuery();
                }
        }

        public SqliteConnection Open()
        {
            var connection = new SqliteConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>The body of a procedure, found with or without its dbo. prefix.</summary>
        public string Procedure(string name)
        {
            name = name.Replace("[", "").Replace("]", "");
            string body;
            if (_procedures.TryGetValue(name, out body) || (name.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase) && _procedures.TryGetValue(name.Substring(4), out body)))
                return body;
            throw new Exception("Could not find stored procedure '" + name + "'.");
        }
    }

    /// <summary>A result set read from SQLite: column names, TDS types and rows.</summary>
    public class ResultSet
    {
        public List<string> Names = new List<string>();
        public List<byte> Types = new List<byte>();
        public List<object[]> Rows = new List<object[]>();
    }

    /// <summary>One client connection: reads TDS messages and answers them.</summary>
    public class Session
    {
        private const byte IntN = 0x26, BitN = 0x68, FltN = 0x6D, DateTimeN = 0x6F, NVarChar = 0xE7, VarBinary = 0xA5, BigIntN = 0x7F;
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly DateTime Epoch = new DateTime(1900, 1, 1);
        private readonly TcpClient _client;
        private readonly Stream _stream;
        private readonly Database _database;
        private SqliteConnection _connection;

        public Session(TcpClient client, Database database)
        {
            _client = client;
            _stream = client.GetStream();
            _database = database;
        }

        public void Run()
        {
            try
            {
                _connection = _database.Open();
                byte type;
                byte[] message;
                while ((message = ReadMessage(out type)) != null)
                {
                    var output = new MemoryStream();
                    var reply = new BinaryWriter(output, Encoding.Unicode);
                    try
                    {
                        switch (type)
                        {
                            case 0x12: WritePrelogin(reply); break;
                            case 0x10: WriteLogin(reply); break;
                            case 0x01: Batch(message, reply); break;
                            case 0x03: Rpc(message, reply); break;
                            case 0x0E: TransactionRequest(message, reply); break;
                            case 0x06: WriteDone(reply, 0xFD, 0x0020, 0); break;
                            default: continue;
                        }
                    }
                    catch (Exception e) when (!(e is IOException))
                    {
                        output.SetLength(0);
                        WriteError(reply, e.Message);
                        WriteDone(reply, 0xFD, 0x0002, 0);
                    }
                    WriteMessage(output.ToArray());
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                if (_connection != null)
                    _connection.Dispose();
                _client.Close();
            }
        }

        #region Packets
        private byte[] ReadMessage(out byte type)
        {
            var message = new MemoryStream();
            type = 0;
            while (true)
            {
                var header = ReadExactly(8);
                if (header == null)
                    return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                var body = ReadExactly(length - 8);
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                    return message.ToArray();
            }
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = _stream.Read(buffer, read, count - read);
                if (n <= 0)
                    return null;
                read += n;
            }
            return buffer;
        }

        private void WriteMessage(byte[] data)
        {
            const int size = 4096 - 8;
            byte id = 1;
            for (int offset = 0; offset == 0 || offset < data.Length; offset += size)
            {
                int n = Math.Min(size, data.Length - offset);
                bool last = offset + n >= data.Length;
                var packet = new byte[n + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 1 : 0);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                packet[5] = 51;
                packet[6] = id++;
                Array.Copy(data, offset, packet, 8, n);
                _stream.Write(packet, 0, packet.Length);
            }
            _stream.Flush();
        }
        #endregion

        #region Login
        /// <summary>Version, no encryption (ENCRYPT_NOT_SUP), no instance, no MARS.</summary>
        private static void WritePrelogin(BinaryWriter w)
        {
            byte[][] options = { new byte[] { 14, 0, 0, 0, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                w.Write((byte)i);
                w.Write(BigEndian(offset));
                w.Write(BigEndian(options[i].Length));
                offset += options[i].Length;
            }
            w.Write((byte)0xFF);
            foreach (var option in options)
                w.Write(option);
        }

        private static byte[] BigEndian(int value)
        {
            return new[] { (byte)(value >> 8), (byte)value };
        }

        /// <summary>Any login is accepted: LOGINACK for TDS 7.4, the database, collation and packet size.</summary>
        private static void WriteLogin(BinaryWriter w)
        {
            // The login message is never read, so the user, password and requested database are
            // all ignored. The database is always reported as Pos and the packet size as 4096. SQL
            // Server would check the credentials and use the requested database and packet size.
            WriteEnvChange(w, 1, VarChar("Pos"), VarChar("master"));
            WriteEnvChange(w, 7, VarBytes(Collation), VarBytes(new byte[0]));
            var ack = new MemoryStream();
            var a = new BinaryWriter(ack, Encoding.Unicode);
            a.Write((byte)1);
            a.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            a.Write(VarChar("SQL Server stand-in"));
            a.Write(new byte[] { 14, 0, 0, 0 });
            w.Write((byte)0xAD);
            w.Write((ushort)ack.Length);
            w.Write(ack.ToArray());
            WriteEnvChange(w, 4, VarChar("4096"), VarChar("4096"));
            WriteDone(w, 0xFD, 0, 0);
        }

        private static void WriteEnvChange(BinaryWriter w, byte type, byte[] newValue, byte[] oldValue)
        {
            w.Write((byte)0xE3);
            w.Write((ushort)(1 + newValue.Length + oldValue.Length));
            w.Write(type);
            w.Write(newValue);
            w.Write(oldValue);
        }

        private static byte[] VarChar(string text)
        {
            return new[] { (byte)text.Length }.Concat(Encoding.Unicode.GetBytes(text)).ToArray();
        }

        private static byte[] VarBytes(byte[] bytes)
        {
            return new[] { (byte)bytes.Length }.Concat(bytes).ToArray();
        }
        #endregion

        #region Requests
        private void Batch(byte[] message, BinaryWriter w)
        {
            int start = BitConverter.ToInt32(message, 0);
            var text = Encoding.Unicode.GetString(message, start, message.Length - start);
            Execute(w, () => Run(text, new Dictionary<string, object>()), false);
        }

        /// <summary>A named procedure, or sp_executesql (ProcID 10) with its statement first.</summary>
        private void Rpc(byte[] message, BinaryWriter w)
        {
            var r = new BinaryReader(new MemoryStream(message), Encoding.Unicode);
            r.ReadBytes(r.ReadInt32() - 4);
            int nameLength = r.ReadUInt16();
            string procedure = nameLength == 0xFFFF ? "#" + r.ReadUInt16() : Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2));
            r.ReadUInt16();
            var names = new List<string>();
            var values = new List<object>();
            while (r.BaseStream.Position < r.BaseStream.Length)
            {
                names.Add(Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2)));
                r.ReadByte();
                values.Add(ReadValue(r));
            }
            var parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            int first = procedure == "#10" ? 2 : 0;
            for (int i = first; i < names.Count; i++)
                parameters[names[i].StartsWith("@") ? names[i] : "@" + names[i]] = values[i];
            if (procedure == "#10")
                Execute(w, () => Run((string)values[0], parameters), true);
            else
                Execute(w, () => RunProcedure(procedure, parameters), true);
        }

        /// <summary>Begin, commit and rollback are acknowledged; SQLite runs each statement on its own.</summary>
        private static void TransactionRequest(byte[] message, BinaryWriter w)
        {
            // Commit and rollback only send the environment change and undo nothing, because every
            // statement has already been applied to SQLite. SQL Server would roll the work back.
            int kind = BitConverter.ToUInt16(message, BitConverter.ToInt32(message, 0));
            var descriptor = VarBytes(new byte[] { 1, 0, 0, 0, 0, 0, 0, 0 });
            if (kind == 5)
                WriteEnvChange(w, 8, descriptor, new byte[] { 0 });
            else if (kind == 7 || kind == 8)
                WriteEnvChange(w, (byte)(kind == 7 ? 9 : 10), new byte[] { 0 }, descriptor);
            WriteDone(w, 0xFD, 0, 0);
        }

        private void Execute(BinaryWriter w, Func<List<ResultSet>> run, bool rpc)
        {
            List<ResultSet> results;
            try
            {
                results = run();
            }
            catch (Exception e)
            {
                WriteError(w, e.Message);
                WriteDone(w, (byte)(rpc ? 0xFE : 0xFD), 0x0002, 0);
                return;
            }
            for (int i = 0; i < results.Count; i++)
            {
                WriteResultSet(w, results[i]);
                bool more = rpc || i < results.Count - 1;
                WriteDone(w, (byte)(rpc ? 0xFF : 0xFD), (ushort)(0x0010 | (more ? 1 : 0)), results[i].Rows.Count);
            }
            if (rpc)
            {
                // The return status is always 0, where SQL Server sends the procedure's RETURN
                // value. Output parameters are never sent back.
                w.Write((byte)0x79);
                w.Write(0);
                WriteDone(w, 0xFE, 0, 0);
            }
            else if (results.Count == 0)
                WriteDone(w, 0xFD, 0, 0);
        }

        /// <summary>T-SQL's "exec name @P=value, ..." calls a procedure; any other text goes to SQLite.</summary>
        private List<ResultSet> Run(string text, Dictionary<string, object> parameters)
        {
            // Only named arguments of the form @name = value are matched. Positional arguments are
            // dropped, whereas T-SQL binds them by position.
            var exec = Regex.Match(text, @"^\s*exec(?:ute)?\s+([\w.\[\]]+)\s*(.*)$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            if (!exec.Success)
                return Query(text, parameters);
            var arguments = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (Match a in Regex.Matches(exec.Groups[2].Value, @"(@\w+)\s*=\s*('(?:[^']|'')*'|[^,\s]+)"))
            {
                string value = a.Groups[2].Value;
                double number;
                if (value.StartsWith("@"))
                    arguments[a.Groups[1].Value] = parameters[value];
                else if (value.StartsWith("'"))
                    arguments[a.Groups[1].Value] = value.Substring(1, value.Length - 2).Replace("''", "'");
                else if (value.Equals("NULL", StringComparison.OrdinalIgnoreCase))
                    arguments[a.Groups[1].Value] = null;
                else if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    arguments[a.Groups[1].Value] = number == Math.Floor(number) && !value.Contains(".") ? (object)(long)number : number;
            }
            return RunProcedure(exec.Groups[1].Value, arguments);
        }

        private List<ResultSet> RunProcedure(string name, Dictionary<string, object> parameters)
        {
            return Query(_database.Procedure(name), parameters);
        }

        /// <summary>Runs the statements, dbo. prefixes dropped; each one that returns columns makes a result set.</summary>
        private List<ResultSet> Query(string sql, Dictionary<string, object> parameters)
        {
            var results = new List<ResultSet>();
            // Apart from the dbo. prefixes, the SQL reaches SQLite unchanged. T-SQL-only syntax
            // such as TOP, GETDATE() or DECLARE therefore fails here, though SQL Server accepts
            // it.
            sql = Regex.Replace(sql, @"(?<![\w\]])\[?dbo\]?\.(?=[\[\w])", "");
            using (var command = new SqliteCommand(sql, _connection))
            {
                foreach (var p in parameters)
                    command.Parameters.Add(new SqliteParameter(p.Key, ToSqlite(p.Value)));
                using (var reader = command.ExecuteReader())
                    do
                    {
                        if (reader.FieldCount == 0)
                            continue;
                        var set = new ResultSet();
                        for (int i = 0; i < reader.FieldCount; i++)
                            set.Names.Add(reader.GetName(i));
                        while (reader.Read())
                        {
                            var row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            set.Rows.Add(row);
                        }
                        for (int i = 0; i < reader.FieldCount; i++)
                            set.Types.Add(ColumnType(set, i, reader.GetDataTypeName(i)));
                        results.Add(set);
                    }
                    while (reader.NextResult());
            }
            return results;
        }

        private static object ToSqlite(object value)
        {
            if (value is DateTime)
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (value is bool)
                return (bool)value ? 1L : 0L;
            return value ?? DBNull.Value;
        }

        /// <summary>Integers are int unless declared BIGINT or too large, reals float, DATETIME and
        /// text in that form datetime, BIT bit, blobs varbinary, other text nvarchar.</summary>
        private static byte ColumnType(ResultSet set, int column, string declared)
        {
            // Column types are guessed from the returned values, and the declared type is used
            // only when a column has no non-null value. SQL Server reports each column's declared
            // type, so a decimal column, for example, comes back here as float.
            var values = set.Rows.Select(r => r[column]).Where(v => v != null && !(v is DBNull)).ToList();
            declared = (declared ?? "").ToUpperInvariant();
            if (values.Count == 0)
                return declared.Contains("DATETIME") ? DateTimeN : declared.Contains("BIT") ? BitN : declared.Contains("INT") ? IntN : declared.Contains("REAL") ? FltN : NVarChar;
            if (values.All(v => v is DateTime || (v is string && Regex.IsMatch((string)v, @"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d(\.\d+)?$"))))
                return DateTimeN;
            if (values.All(v => v is bool))
                return BitN;
            if (values.All(v => v is long || v is int || v is short || v is byte))
                return declared.Contains("BIGINT") || values.Any(v => Convert.ToInt64(v) > int.MaxValue || Convert.ToInt64(v) < int.MinValue) ? BigIntN : IntN;
            if (values.All(v => v is long || v is int || v is double || v is float || v is decimal))
                return FltN;
            return values.All(v => v is byte[]) ? VarBinary : NVarChar;
        }
        #endregion

        #region Values
        /// <summary>Reads a parameter's TYPE_INFO and value: int, bit, float, datetime(2), nvarchar.</summary>
        private static object ReadValue(BinaryReader r)
        {
            byte type = r.ReadByte();
            switch (type)
            {
                case IntN:
                case BitN:
                case FltN:
                case DateTimeN:
                    r.ReadByte();
                    int length = r.ReadByte();
                    if (length == 0)
                        return null;
                    var bytes = r.ReadBytes(length);
                    if (type == BitN)
                        return bytes[0] != 0;
                    if (type == FltN)
                        return BitConverter.ToDouble(bytes, 0);
                    if (type == DateTimeN)
                        return Epoch.AddDays(BitConverter.ToInt32(bytes, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(bytes, 4) * 10 / 3.0));
                    return length == 8 ? BitConverter.ToInt64(bytes, 0) : BitConverter.ToInt32(bytes, 0);
                case NVarChar:
                    int max = r.ReadUInt16();
                    r.ReadBytes(5);
                    byte[] data;
                    if (max == 0xFFFF)
                    {
                        if (r.ReadUInt64() == ulong.MaxValue)
                            return null;
                        var plp = new MemoryStream();
                        for (int chunk; (chunk = r.ReadInt32()) != 0;)
                            plp.Write(r.ReadBytes(chunk), 0, chunk);
                        data = plp.ToArray();
                    }
                    else
                    {
                        int size = r.ReadUInt16();
                        if (size == 0xFFFF)
                            return null;
                        data = r.ReadBytes(size);
                    }
                    return Encoding.Unicode.GetString(data);
                case 0x2A:
                    int scale = r.ReadByte();
                    int size2 = r.ReadByte();
                    if (size2 == 0)
                        return null;
                    var time = r.ReadBytes(size2 - 3).Concat(new byte[8]).ToArray();
                    var days = r.ReadBytes(3).Concat(new byte[1]).ToArray();
                    return new DateTime(1, 1, 1).AddDays(BitConverter.ToInt32(days, 0)).AddTicks(BitConverter.ToInt64(time, 0) * (long)Math.Pow(10, 7 - scale));
                default:
                    // Parameters of other types, such as decimal, money or varbinary, throw here,
                    // whereas SQL Server accepts them.
                    throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not supported by the stand-in.");
            }
        }

        private static void WriteResultSet(BinaryWriter w, ResultSet set)
        {
            w.Write((byte)0x81);
            w.Write((ushort)set.Names.Count);
            for (int i = 0; i < set.Names.Count; i++)
            {
                w.Write(0);
                // Every column is flagged nullable, and string and binary columns get a fixed
                // 8000-byte maximum below. SQL Server reports each column's real nullability and
                // length.
                w.Write((ushort)0x0001);
                byte type = set.Types[i];
                w.Write(type == BigIntN ? IntN : type);
                if (type == NVarChar || type == VarBinary)
                {
                    w.Write((ushort)8000);
                    if (type == NVarChar)
                        w.Write(Collation);
                }
                else
                    w.Write((byte)(type == BitN ? 1 : type == IntN ? 4 : 8));
                w.Write(VarChar(set.Names[i]));
            }
            foreach (var row in set.Rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < row.Length; i++)
                    WriteValue(w, set.Types[i], row[i]);
            }
        }

        private static void WriteValue(BinaryWriter w, byte type, object value)
        {
            bool isNull = value == null || value is DBNull;
            if (type == NVarChar || type == VarBinary)
            {
                if (isNull)
                {
                    w.Write((ushort)0xFFFF);
                    return;
                }
                var bytes = value as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                w.Write((ushort)bytes.Length);
                w.Write(bytes);
                return;
            }
            if (isNull)
            {
                w.Write((byte)0);
                return;
            }
            switch (type)
            {
                case BitN:
                    w.Write((byte)1);
                    w.Write((byte)(Convert.ToBoolean(value) ? 1 : 0));
                    break;
                case IntN:
                    w.Write((byte)4);
                    w.Write(Convert.ToInt32(value));
                    break;
                case BigIntN:
                    w.Write((byte)8);
                    w.Write(Convert.ToInt64(value));
                    break;
                case FltN:
                    w.Write((byte)8);
                    w.Write(Convert.ToDouble(value));
                    break;
                case DateTimeN:
                    var date = value is DateTime ? (DateTime)value : DateTime.Parse((string)value, CultureInfo.InvariantCulture);
                    w.Write((byte)8);
                    w.Write((date.Date - Epoch).Days);
                    w.Write((uint)Math.Round(date.TimeOfDay.TotalMilliseconds * 3 / 10));
                    break;
            }
        }

        private static void WriteDone(BinaryWriter w, byte token, ushort status, long rows)
        {
            w.Write(token);
            w.Write(status);
            w.Write((ushort)0xC1);
            w.Write(rows);
        }

        private static void WriteError(BinaryWriter w, string text)
        {
            var body = new MemoryStream();
            var b = new BinaryWriter(body, Encoding.Unicode);
            b.Write(50000);
            b.Write((byte)1);
            b.Write((byte)16);
            b.Write((ushort)text.Length);
            b.Write(Encoding.Unicode.GetBytes(text));
            b.Write(VarChar("stand-in"));
            b.Write(VarChar(""));
            b.Write(1);
            w.Write((byte)0xAA);
            w.Write((ushort)body.Length);
            w.Write(body.ToArray());
        }
        #endregion
    }
}
