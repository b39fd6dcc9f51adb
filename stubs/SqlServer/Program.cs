// SQL Server stand-in for this project's own tests and local runs (SQL Server itself can't be had here).
// It is not SQL Server: a small TDS 7.4 server on 127.0.0.1 that speaks enough of the protocol for the
// System.Data.SqlClient of Mono (the site's only client), parses each batch as T-SQL with ScriptDom and runs
// it on SQLite, one file per database (Engine.cs, Translator.cs, Types.cs).
//
// Settings (environment variables):
//   SQL_PORT      port to listen on                       (default 1433)
//   SQL_DATA      folder of the database files <db>.db    (default ./data, relative to the working folder)
//   SQL_USER      the login that is accepted              (default sa)
//   SQL_PASSWORD  its password                            (default worklog)
//   SQL_LOG       1 = print every batch and SQLite statement to stderr
// It prints "listening on 127.0.0.1:PORT" once it accepts connections.
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn;

static class Program
{
    public static bool Log;
    public static string User, Password;

    static int Main()
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        int port = int.TryParse(Environment.GetEnvironmentVariable("SQL_PORT"), out var p) ? p : 1433;
        Engine.DataDir = Path.GetFullPath(Environment.GetEnvironmentVariable("SQL_DATA") is { Length: > 0 } d ? d : "data");
        User = Environment.GetEnvironmentVariable("SQL_USER") is { Length: > 0 } u ? u : "sa";
        Password = Environment.GetEnvironmentVariable("SQL_PASSWORD") ?? "worklog";
        Log = Environment.GetEnvironmentVariable("SQL_LOG") == "1";
        Directory.CreateDirectory(Engine.DataDir);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"listening on 127.0.0.1:{port}");
        Console.Out.Flush();
        int spid = 50;
        while (true)
        {
            var client = listener.AcceptTcpClient();
            var conn = new TdsConnection(client, Interlocked.Increment(ref spid));
            new Thread(conn.Run) { IsBackground = true }.Start();
        }
    }
}

/// <summary>Builds a TDS token stream (little-endian unless said otherwise).</summary>
sealed class TdsWriter
{
    public readonly MemoryStream Ms = new();
    public void Byte(int b) => Ms.WriteByte((byte)b);
    public void Bytes(byte[] b) => Ms.Write(b, 0, b.Length);
    public void UShort(int v) { Span<byte> s = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(s, (ushort)v); Ms.Write(s); }
    public void Int(int v) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(s, v); Ms.Write(s); }
    public void UInt(uint v) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteUInt32LittleEndian(s, v); Ms.Write(s); }
    public void Long(long v) { Span<byte> s = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(s, v); Ms.Write(s); }
    public void BVarChar(string s) { Byte(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void USVarChar(string s) { UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public byte[] ToArray() => Ms.ToArray();
    public int Length => (int)Ms.Length;
}

sealed class TdsConnection
{
    // Chinese_PRC_CI_AS: LCID 0x0804, ignore case/kana/width; varchar data uses code page 936.
    static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
    const byte DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;

    readonly TcpClient client;
    readonly NetworkStream ns;
    readonly int spid;
    int packetSize = 4096;
    Engine engine;

    public TdsConnection(TcpClient c, int spid) { client = c; ns = c.GetStream(); this.spid = spid; }

    // A reader thread takes the client's messages off the socket, so that an ATTENTION (cancel or timeout)
    // that comes in while a batch runs can interrupt it.
    readonly System.Collections.Concurrent.BlockingCollection<(int Type, int Status, byte[] Data)> inbox = new();
    readonly object attnLock = new();
    bool busy, attnPending, attnAcked;

    void Reader()
    {
        try
        {
            while (true)
            {
                var m = ReadMessage();
                if (m.Type < 0) break;
                if (m.Type == 0x06 && Program.Log) Console.Error.WriteLine($"[{spid}] attention (busy={busy})");
                if (m.Type == 0x06)
                    lock (attnLock)
                        if (busy) { attnPending = true; engine?.Cancel(); continue; }
                inbox.Add(m);
            }
        }
        catch (Exception) { }
        inbox.CompleteAdding();
    }

    public void Run()
    {
        new Thread(Reader) { IsBackground = true }.Start();
        try
        {
            foreach (var (type, status, data) in inbox.GetConsumingEnumerable())
            {
                if (engine == null && type != 0x12 && type != 0x10) break;
                lock (attnLock) { busy = type is 0x01 or 0x03; attnPending = attnAcked = false; }
                switch (type)
                {
                    case 0x12: Prelogin(); break;
                    case 0x10: if (!Login(data)) return; break;
                    case 0x01: Batch(data, status); break;
                    case 0x03: Rpc(data, status); break;
                    case 0x06: AttentionAck(); break;
                    case 0x0E: Transaction(data, status); break;
                    // Any other message type, bulk load included, ends the connection in this
                    // stub, while SQL Server accepts bulk load messages.
                    default: Console.Error.WriteLine($"[{spid}] unsupported TDS message type 0x{type:X2}"); return;
                }
                lock (attnLock)
                {
                    busy = false;
                    if (attnPending && !attnAcked) AttentionAck();
                    attnPending = false;
                }
            }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
        catch (Exception ex) { Console.Error.WriteLine($"[{spid}] connection error: {ex}"); }
        finally
        {
            try { engine?.Dispose(); } catch { }
            client.Close();
        }
    }

    void AttentionAck() { var w = new TdsWriter(); Done(w, 0xFD, DoneAttn, 0, 0); Send(w); }

    // ---------------------------------------------------------------- packets
    void ReadFull(byte[] b, int n)
    {
        int off = 0;
        while (off < n)
        {
            int r = ns.Read(b, off, n - off);
            if (r <= 0) throw new IOException("closed");
            off += r;
        }
    }

    (int Type, int Status, byte[] Data) ReadMessage()
    {
        var body = new MemoryStream();
        var head = new byte[8];
        int type = -1, status = 0;
        while (true)
        {
            try { ReadFull(head, 8); } catch (IOException) { return (-1, 0, null); }
            if (type < 0) { type = head[0]; status = head[1]; }
            int len = BinaryPrimitives.ReadUInt16BigEndian(head.AsSpan(2));
            var buf = new byte[Math.Max(0, len - 8)];
            ReadFull(buf, buf.Length);
            body.Write(buf);
            if ((head[1] & 0x01) != 0) return (type, status, body.ToArray());
        }
    }

    void Send(TdsWriter w, byte type = 0x04)
    {
        var data = w.ToArray();
        int max = packetSize - 8, off = 0;
        byte id = 1;
        var outp = new MemoryStream();
        do
        {
            int n = Math.Min(max, data.Length - off);
            bool last = off + n >= data.Length;
            outp.WriteByte(type); outp.WriteByte((byte)(last ? 1 : 0));
            outp.WriteByte((byte)((n + 8) >> 8)); outp.WriteByte((byte)(n + 8));
            outp.WriteByte((byte)(spid >> 8)); outp.WriteByte((byte)spid);
            outp.WriteByte(id++); outp.WriteByte(0);
            outp.Write(data, off, n);
            off += n;
        } while (off < data.Length);
        var bytes = outp.ToArray();
        ns.Write(bytes, 0, bytes.Length);
        ns.Flush();
    }

    // ---------------------------------------------------------------- login
    void Prelogin()
    {
        // Options: VERSION, ENCRYPTION (2 = not supported, so no TLS), INSTOPT, THREADID, MARS; then terminator.
        var opts = new (byte Token, byte[] Data)[]
        {
            (0, new byte[] { 16, 0, 0x03, 0xE8, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }),
            (3, BitConverter.GetBytes(spid)), (4, new byte[] { 0 })
        };
        var w = new TdsWriter();
        int off = opts.Length * 5 + 1;
        foreach (var (tok, d) in opts)
        {
            w.Byte(tok); w.Byte(off >> 8); w.Byte(off); w.Byte(d.Length >> 8); w.Byte(d.Length);
            off += d.Length;
        }
        w.Byte(0xFF);
        foreach (var (_, d) in opts) w.Bytes(d);
        Send(w);
    }

    static string Login7String(byte[] d, int at)
    {
        int off = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(at)), len = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(at + 2));
        return len == 0 || off + len * 2 > d.Length ? "" : Encoding.Unicode.GetString(d, off, len * 2);
    }

    bool Login(byte[] d)
    {
        int requested = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(8));
        string user = Login7String(d, 40);
        int poff = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(44)), plen = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(46));
        var pw = new byte[plen * 2];
        for (int i = 0; i < pw.Length && poff + i < d.Length; i++)
        {
            byte b = (byte)(d[poff + i] ^ 0xA5);
            pw[i] = (byte)((b << 4) | (b >> 4));
        }
        string password = Encoding.Unicode.GetString(pw);
        string database = Login7String(d, 68);
        // An empty database name always means master in this stub, while SQL Server falls back to
        // the default database set for the login.
        if (database.Length == 0) database = "master";
        var w = new TdsWriter();
        // Only the single login and password taken from the environment are accepted here, and the
        // SSPI fields of the login record are never read, so Windows authentication always fails.
        // SQL Server checks the name against its own logins.
        if (user != Program.User || password != Program.Password)
        {
            Error(w, new SqlError(18456, $"Login failed for user '{user}'.", 14));
            Done(w, 0xFD, DoneError, 0, 0);
            Send(w);
            Console.Error.WriteLine($"[{spid}] login failed for user '{user}'");
            return false;
        }
        try { engine = new Engine(database, user, spid); }
        catch (Exception ex)
        {
            Error(w, new SqlError(4060, $"Cannot open database \"{database}\" requested by the login. The login failed. ({ex.Message})", 11));
            Done(w, 0xFD, DoneError, 0, 0);
            Send(w);
            return false;
        }
        EnvChange(w, 1, engine.Database, "master");
        Info(w, 5701, $"Changed database context to '{engine.Database}'.");
        EnvChangeBytes(w, 7, Collation, Array.Empty<byte>());
        EnvChange(w, 2, "us_english", "");
        Info(w, 5703, "Changed language setting to us_english.");
        var ack = new TdsWriter();
        ack.Byte(1);
        ack.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
        ack.BVarChar("Microsoft SQL Server");
        ack.Bytes(new byte[] { 16, 0, 0x03, 0xE8 });
        w.Byte(0xAD); w.UShort(ack.Length); w.Bytes(ack.ToArray());
        int size = requested is >= 512 and <= 32767 ? requested : 4096;
        EnvChange(w, 4, size.ToString(), "4096");
        Done(w, 0xFD, 0, 0, 0);
        Send(w);
        packetSize = size;
        if (Program.Log) Console.Error.WriteLine($"[{spid}] login {user} database {engine.Database}");
        return true;
    }

    // ---------------------------------------------------------------- tokens
    static void EnvChange(TdsWriter w, byte type, string nv, string ov)
    {
        var b = new TdsWriter(); b.Byte(type); b.BVarChar(nv); b.BVarChar(ov);
        w.Byte(0xE3); w.UShort(b.Length); w.Bytes(b.ToArray());
    }

    static void EnvChangeBytes(TdsWriter w, byte type, byte[] nv, byte[] ov)
    {
        var b = new TdsWriter(); b.Byte(type); b.Byte(nv.Length); b.Bytes(nv); b.Byte(ov.Length); b.Bytes(ov);
        w.Byte(0xE3); w.UShort(b.Length); w.Bytes(b.ToArray());
    }

    static void Done(TdsWriter w, byte token, int status, int cmd, long count)
    {
        w.Byte(token); w.UShort(status); w.UShort(cmd); w.Long(count);
    }

    static void Message(TdsWriter w, byte token, int number, byte cls, string msg, int line)
    {
        var b = new TdsWriter();
        b.Int(number); b.Byte(1); b.Byte(cls); b.USVarChar(msg.Length > 4000 ? msg.Substring(0, 4000) : msg);
        b.BVarChar("localhost"); b.BVarChar(""); b.Int(line);
        w.Byte(token); w.UShort(b.Length); w.Bytes(b.ToArray());
    }

    static void Error(TdsWriter w, SqlError e) => Message(w, 0xAA, e.Number, Math.Max(e.Class, (byte)11), e.Message, e.Line);
    static void Info(TdsWriter w, int number, string msg) => Message(w, 0xAB, number, 0, msg, 1);

    // ---------------------------------------------------------------- requests
    static int SkipAllHeaders(byte[] d)
    {
        if (d.Length < 4) return 0;
        int total = BinaryPrimitives.ReadInt32LittleEndian(d);
        return total >= 4 && total <= d.Length && d.Length >= 8 && BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(4)) <= total ? total : 0;
    }

    void Batch(byte[] data, int status)
    {
        if ((status & 0x08) != 0) engine.Reset();
        int pos = SkipAllHeaders(data);
        string sql = Encoding.Unicode.GetString(data, pos, data.Length - pos);
        Respond(() => engine.ExecuteBatch(sql, new Scope()), false, (status & 0x08) != 0);
    }

    void Rpc(byte[] d, int status)
    {
        if ((status & 0x08) != 0) engine.Reset();
        int pos = SkipAllHeaders(d);
        Respond(() =>
        {
            int nameLen = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(pos)); pos += 2;
            string proc;
            if (nameLen == 0xFFFF)
            {
                int id = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(pos)); pos += 2;
                proc = id == 10 ? "sp_executesql" : "proc#" + id;
            }
            else { proc = Encoding.Unicode.GetString(d, pos, nameLen * 2); pos += nameLen * 2; }
            // The RPC option flags, such as recompile or no-metadata, are skipped unread and
            // change nothing here.
            pos += 2; // option flags
            var args = new List<(string Name, object Value, TType Type)>();
            while (pos < d.Length && d[pos] != 0xFF && d[pos] != 0x80)
            {
                int nl = d[pos++];
                string name = Encoding.Unicode.GetString(d, pos, nl * 2); pos += nl * 2;
                // The parameter status byte is skipped, so output parameters are never sent back
                // in this stub. SQL Server returns their values in RETURNVALUE tokens when the
                // procedure ends.
                pos++; // status flags
                var (v, t) = ReadValue(d, ref pos);
                args.Add((name, v, t));
            }
            if (Program.Log) Console.Error.WriteLine($"[{spid}] rpc {proc}: " + string.Join(", ", args.Select(a => $"{a.Name}={a.Value}")));
            string p = proc.Split('.').Last().Trim('[', ']').ToLowerInvariant();
            // Only sp_executesql runs here. Every other procedure, including system procedures
            // such as sp_prepare, gives error 2812, which SQL Server raises only for procedures
            // that do not exist.
            if (p != "sp_executesql") throw new SqlError(2812, $"Could not find stored procedure '{proc}'.");
            if (args.Count == 0) throw new SqlError(201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.");
            engine.ExecuteSql(Val.ToText(args[0].Value, null), args.Count > 1 ? Val.ToText(args[1].Value, null) : null, args.Skip(2).ToList());
        }, true, (status & 0x08) != 0);
    }

    void Transaction(byte[] d, int status)
    {
        if ((status & 0x08) != 0) engine.Reset();
        int pos = SkipAllHeaders(d);
        int req = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(pos));
        var w = new TdsWriter();
        try
        {
            // The transaction descriptor is the session id widened to eight bytes, rather than a
            // value that the server issues for each transaction.
            var desc = BitConverter.GetBytes((long)spid);
            // Only begin, commit and rollback requests take effect. Any other request type, such
            // as a save point, gets a plain DONE and leaves the transaction as it was, while SQL
            // Server carries it out.
            switch (req)
            {
                case 5: engine.BeginTran(); EnvChangeBytes(w, 8, desc, Array.Empty<byte>()); break;
                case 7: engine.Commit(); EnvChangeBytes(w, 9, Array.Empty<byte>(), desc); break;
                case 8: engine.Rollback(); EnvChangeBytes(w, 10, Array.Empty<byte>(), desc); break;
            }
            Done(w, 0xFD, 0, 0, 0);
        }
        catch (SqlError e) { Error(w, e); Done(w, 0xFD, DoneError, 0, 0); }
        Send(w);
    }

    void Respond(Action run, bool rpc, bool reset)
    {
        engine.Out.Clear();
        engine.Cancelled = false;
        SqlError err = null;
        try { run(); }
        catch (SqlError e) { err = e; }
        catch (Engine.CancelSignal) { }
        catch (Exception e) when (e is not IOException)
        {
            Console.Error.WriteLine($"[{spid}] internal error: {e}");
            err = new SqlError(50000, "SQL Server stand-in internal error: " + e.Message);
        }
        if (engine.Cancelled)
        {
            if (Program.Log) Console.Error.WriteLine($"[{spid}] cancelled by attention");
            AttentionAck();
            attnAcked = true;
            return;
        }
        if (err != null && (Program.Log || err.Number != 2714)) Console.Error.WriteLine($"[{spid}] error {err.Number}: {err.Message}");
        var w = new TdsWriter();
        if (reset) EnvChangeBytes(w, 18, Array.Empty<byte>(), Array.Empty<byte>());
        byte doneTok = rpc ? (byte)0xFF : (byte)0xFD;
        foreach (var o in engine.Out)
        {
            switch (o)
            {
                case ResultOut r:
                    try { WriteResult(w, r); }
                    catch (SqlError e) { err ??= e; }
                    break;
                case DoneOut dn:
                    Done(w, doneTok, DoneMore | (dn.Count.HasValue ? DoneCount : 0), dn.Cmd, dn.Count ?? 0);
                    break;
                case EnvDbOut env: EnvChange(w, 1, env.New, env.Old); break;
                case InfoOut info: Info(w, info.Number, info.Message); break;
            }
            if (err != null && o is ResultOut) break;
        }
        if (err != null) Error(w, err);
        if (rpc)
        {
            w.Byte(0x79); w.Int(err == null ? 0 : -6);
            Done(w, 0xFE, err != null ? DoneError : 0, 0, 0);
        }
        else Done(w, 0xFD, err != null ? DoneError : 0, 0, 0);
        Send(w);
    }

    // ---------------------------------------------------------------- result sets
    sealed class OutCol { public string Name; public TType Type; public bool Plp; public int MaxLen; }

    static void WriteResult(TdsWriter dest, ResultOut r)
    {
        var cols = r.Cols.Select((c, i) =>
        {
            var oc = new OutCol { Name = c.Name, Type = c.Type };
            if (c.Type.Kind == Kind.String)
            {
                int longest = r.Rows.Select(row => Val.IsNull(row[i]) ? 0 : Val.ToText(row[i], null).Length).DefaultIfEmpty(0).Max();
                int len = c.Type.Length;
                if (len < 0 || len > 4000 || longest > 4000) oc.Plp = true;
                else oc.MaxLen = Math.Max(Math.Max(len, longest), 1);
            }
            else if (c.Type.Kind == Kind.Binary)
            {
                int longest = r.Rows.Select(row => row[i] is byte[] b ? b.Length : 0).DefaultIfEmpty(0).Max();
                if (c.Type.Length < 0 || c.Type.Length > 8000 || longest > 8000) oc.Plp = true;
                else oc.MaxLen = Math.Max(Math.Max(c.Type.Length, longest), 1);
            }
            return oc;
        }).ToList();
        var w = new TdsWriter();
        w.Byte(0x81); w.UShort(cols.Count);
        foreach (var c in cols)
        {
            // Every column is reported as nullable whatever its definition, while SQL Server
            // reports the real nullability of each column.
            w.UInt(0); w.UShort(0x0001 | 0x0008);
            var t = c.Type;
            switch (t.Kind)
            {
                case Kind.TinyInt: w.Byte(0x26); w.Byte(1); break;
                case Kind.SmallInt: w.Byte(0x26); w.Byte(2); break;
                case Kind.Int: case Kind.Null: case Kind.Unknown: w.Byte(0x26); w.Byte(4); break;
                case Kind.BigInt: w.Byte(0x26); w.Byte(8); break;
                case Kind.Bit: w.Byte(0x68); w.Byte(1); break;
                case Kind.Float: w.Byte(0x6D); w.Byte(8); break;
                case Kind.Real: w.Byte(0x6D); w.Byte(4); break;
                case Kind.Money: w.Byte(0x6E); w.Byte(8); break;
                case Kind.DateTime: w.Byte(0x6F); w.Byte(8); break;
                case Kind.Guid: w.Byte(0x24); w.Byte(16); break;
                case Kind.Decimal: w.Byte(0x6A); w.Byte(DecSize(t.Precision)); w.Byte(t.Precision); w.Byte(t.Scale); break;
                // Every string column goes out as nvarchar with the one fixed collation, even when
                // it holds varchar data. Its length is the larger of the declared length and the
                // longest value in the rows, so an nvarchar(10) column holding a 12-character
                // value is declared as 12. Past 4000 characters it is sent as a max type. SQL
                // Server instead sends varchar as varchar and uses the declared length.
                case Kind.String: w.Byte(0xE7); w.UShort(c.Plp ? 0xFFFF : c.MaxLen * 2); w.Bytes(Collation); break;
                case Kind.Binary: w.Byte(0xA5); w.UShort(c.Plp ? 0xFFFF : c.MaxLen); break;
            }
            w.BVarChar(c.Name.Length > 128 ? c.Name.Substring(0, 128) : c.Name);
        }
        foreach (var row in r.Rows)
        {
            w.Byte(0xD1);
            for (int i = 0; i < cols.Count; i++) WriteValue(w, cols[i], row[i]);
        }
        dest.Bytes(w.ToArray());
    }

    static byte DecSize(int p) => (byte)(p <= 9 ? 5 : p <= 19 ? 9 : p <= 28 ? 13 : 17);

    static void WriteValue(TdsWriter w, OutCol c, object v)
    {
        var t = c.Type;
        bool isNull = Val.IsNull(v);
        switch (t.Kind)
        {
            case Kind.TinyInt: case Kind.SmallInt: case Kind.Int: case Kind.BigInt: case Kind.Null: case Kind.Unknown:
                {
                    int size = t.Kind switch { Kind.TinyInt => 1, Kind.SmallInt => 2, Kind.BigInt => 8, _ => 4 };
                    if (isNull) { w.Byte(0); break; }
                    long n = (long)Val.Convert(v, TType.Unknown, TType.BigInt);
                    w.Byte(size);
                    if (size == 1) w.Byte((byte)n); else if (size == 2) w.UShort((ushort)(short)n);
                    else if (size == 4) w.Int(checked((int)n)); else w.Long(n);
                    break;
                }
            case Kind.Bit:
                if (isNull) { w.Byte(0); break; }
                w.Byte(1); w.Byte((long)Val.Convert(v, TType.Unknown, TType.Bit) != 0 ? 1 : 0);
                break;
            case Kind.Float: case Kind.Real:
                if (isNull) { w.Byte(0); break; }
                double f = Val.ToDouble(v);
                if (t.Kind == Kind.Real) { w.Byte(4); w.Bytes(BitConverter.GetBytes((float)f)); }
                else { w.Byte(8); w.Bytes(BitConverter.GetBytes(f)); }
                break;
            case Kind.Money:
                {
                    if (isNull) { w.Byte(0); break; }
                    long m = (long)Math.Round(ToDecimal(v) * 10000m);
                    w.Byte(8); w.Int((int)(m >> 32)); w.UInt((uint)m);
                    break;
                }
            case Kind.DateTime:
                {
                    if (isNull) { w.Byte(0); break; }
                    var d = Val.ToDate(v);
                    // The message for dates before 1753 always names a varchar conversion,
                    // whatever type the value came from.
                    if (d < new DateTime(1753, 1, 1)) throw new SqlError(242, "The conversion of a varchar data type to a datetime data type resulted in an out-of-range value.");
                    int days = (int)(d.Date - Val.Base).TotalDays;
                    long ticks = (long)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3);
                    if (ticks >= 25920000) { days++; ticks = 0; }
                    w.Byte(8); w.Int(days); w.UInt((uint)ticks);
                    break;
                }
            case Kind.Guid:
                if (isNull) { w.Byte(0); break; }
                if (!Guid.TryParse(Val.ToText(v, null), out var g)) throw new SqlError(8169, "Conversion failed when converting from a character string to uniqueidentifier.");
                w.Byte(16); w.Bytes(g.ToByteArray());
                break;
            case Kind.Decimal:
                {
                    if (isNull) { w.Byte(0); break; }
                    decimal m = Math.Round(ToDecimal(v), t.Scale, MidpointRounding.AwayFromZero);
                    var big = new BigInteger(Math.Abs(m) * (decimal)Math.Pow(10, t.Scale));
                    int size = DecSize(t.Precision);
                    var mag = big.ToByteArray(isUnsigned: true, isBigEndian: false);
                    if (mag.Length > size - 1) throw new SqlError(8115, $"Arithmetic overflow error converting numeric to data type numeric.");
                    w.Byte(size); w.Byte(m < 0 ? 0 : 1);
                    w.Bytes(mag); w.Bytes(new byte[size - 1 - mag.Length]);
                    break;
                }
            case Kind.String:
                {
                    string s = isNull ? null : Val.ToText(v, null);
                    if (c.Plp) Plp(w, s == null ? null : Encoding.Unicode.GetBytes(s));
                    else if (s == null) w.UShort(0xFFFF);
                    else { var b = Encoding.Unicode.GetBytes(s); w.UShort(b.Length); w.Bytes(b); }
                    break;
                }
            case Kind.Binary:
                {
                    byte[] b = isNull ? null : v as byte[] ?? Encoding.Unicode.GetBytes(Val.ToText(v, null));
                    if (c.Plp) Plp(w, b);
                    else if (b == null) w.UShort(0xFFFF);
                    else { w.UShort(b.Length); w.Bytes(b); }
                    break;
                }
        }
    }

    static void Plp(TdsWriter w, byte[] b)
    {
        if (b == null) { w.Long(-1); return; }
        w.Long(b.Length);
        for (int off = 0; off < b.Length; off += 8000)
        {
            int n = Math.Min(8000, b.Length - off);
            w.Int(n); w.Ms.Write(b, off, n);
        }
        w.Int(0);
    }

    static decimal ToDecimal(object v) => v switch
    {
        long l => l,
        double d => (decimal)d,
        string s when decimal.TryParse(s.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var m) => m,
        _ => throw new SqlError(8114, "Error converting data type nvarchar to numeric.")
    };

    // ---------------------------------------------------------------- RPC parameter values
    static Encoding CodePage(byte[] collation)
    {
        int lcid = collation[0] | (collation[1] << 8) | ((collation[2] & 0x0F) << 16);
        // Only the Chinese, Japanese and Korean LCIDs listed here map to their own code pages.
        // Every other collation is decoded as code page 1252, while SQL Server uses the code page
        // of each collation.
        int cp = lcid switch { 0x0804 or 0x1004 => 936, 0x0404 or 0x0C04 or 0x1404 => 950, 0x0411 => 932, 0x0412 => 949, _ => 1252 };
        return Encoding.GetEncoding(cp);
    }

    static (object, TType) ReadValue(byte[] d, ref int p)
    {
        byte type = d[p++];
        int U16(ref int q) { int v = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(q)); q += 2; return v; }
        int I32(ref int q) { int v = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(q)); q += 4; return v; }
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: // INTN BITN FLTN MONEYN DATETIMN GUID
                {
                    int max = d[p++]; int len = d[p++];
                    var span = d.AsSpan(p, len); p += len;
                    if (len == 0) return (null, type switch { 0x26 => TType.Int, 0x68 => TType.Bit, 0x6D => TType.Float, 0x6E => TType.Money, 0x6F => TType.DateTime, _ => TType.Guid });
                    switch (type)
                    {
                        case 0x26:
                            return len switch
                            {
                                1 => ((long)span[0], TType.TinyInt), 2 => ((long)BinaryPrimitives.ReadInt16LittleEndian(span), TType.SmallInt),
                                4 => ((long)BinaryPrimitives.ReadInt32LittleEndian(span), TType.Int), _ => (BinaryPrimitives.ReadInt64LittleEndian(span), TType.BigInt)
                            };
                        case 0x68: return ((long)(span[0] != 0 ? 1 : 0), TType.Bit);
                        case 0x6D: return (len == 4 ? BitConverter.ToSingle(span) : BitConverter.ToDouble(span), len == 4 ? TType.Real : TType.Float);
                        case 0x6E:
                            {
                                long m = len == 4 ? BinaryPrimitives.ReadInt32LittleEndian(span)
                                    : ((long)BinaryPrimitives.ReadInt32LittleEndian(span) << 32) | BinaryPrimitives.ReadUInt32LittleEndian(span.Slice(4));
                                return ((double)(m / 10000m), TType.Money);
                            }
                        case 0x6F:
                            {
                                DateTime dt;
                                if (len == 4) dt = Val.Base.AddDays(BinaryPrimitives.ReadUInt16LittleEndian(span)).AddMinutes(BinaryPrimitives.ReadUInt16LittleEndian(span.Slice(2)));
                                else dt = Val.Base.AddDays(BinaryPrimitives.ReadInt32LittleEndian(span)).AddMilliseconds(Math.Round(BinaryPrimitives.ReadUInt32LittleEndian(span.Slice(4)) / 0.3));
                                return (Val.DateText(dt), TType.DateTime);
                            }
                        default: return (new Guid(span).ToString().ToUpperInvariant(), TType.Guid);
                    }
                }
            case 0x30: return ((long)d[p++], TType.TinyInt);
            case 0x32: return ((long)(d[p++] != 0 ? 1 : 0), TType.Bit);
            case 0x34: { long v = BinaryPrimitives.ReadInt16LittleEndian(d.AsSpan(p)); p += 2; return (v, TType.SmallInt); }
            case 0x38: return ((long)I32(ref p), TType.Int);
            case 0x7F: { long v = BinaryPrimitives.ReadInt64LittleEndian(d.AsSpan(p)); p += 8; return (v, TType.BigInt); }
            case 0x3E: { double v = BitConverter.ToDouble(d, p); p += 8; return (v, TType.Float); }
            case 0x3B: { double v = BitConverter.ToSingle(d, p); p += 4; return (v, TType.Real); }
            case 0x3D:
                {
                    int days = I32(ref p); uint ticks = BinaryPrimitives.ReadUInt32LittleEndian(d.AsSpan(p)); p += 4;
                    return (Val.DateText(Val.Base.AddDays(days).AddMilliseconds(Math.Round(ticks / 0.3))), TType.DateTime);
                }
            case 0x1F: return (null, TType.Null);
            case 0x6A: case 0x6C: // DECIMALN NUMERICN
                {
                    p++; byte prec = d[p++], scale = d[p++];
                    int len = d[p++];
                    if (len == 0) return (null, TType.Dec(prec, scale));
                    bool pos = d[p] == 1;
                    var mag = new BigInteger(d.AsSpan(p + 1, len - 1), isUnsigned: true, isBigEndian: false);
                    p += len;
                    decimal m = (decimal)mag / (decimal)Math.Pow(10, scale);
                    if (!pos) m = -m;
                    object val = scale == 0 && m >= long.MinValue && m <= long.MaxValue ? (object)(long)m : (double)m;
                    return (val, TType.Dec(prec, scale));
                }
            case 0x28: // DATE
                {
                    int len = d[p++]; if (len == 0) return (null, TType.DateTime);
                    int days = d[p] | (d[p + 1] << 8) | (d[p + 2] << 16); p += 3;
                    return (Val.DateText(DateTime.MinValue.AddDays(days)), TType.DateTime);
                }
            case 0x29: case 0x2A: case 0x2B: // TIME DATETIME2 DATETIMEOFFSET
                {
                    int scale = d[p++]; int len = d[p++];
                    if (len == 0) return (null, TType.DateTime);
                    int tlen = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                    long units = 0;
                    for (int i = 0; i < tlen; i++) units |= (long)d[p + i] << (8 * i);
                    var time = TimeSpan.FromTicks(units * (long)Math.Pow(10, 7 - scale));
                    DateTime dt = DateTime.MinValue.AddYears(1899) + time;
                    if (type != 0x29)
                    {
                        int days = d[p + tlen] | (d[p + tlen + 1] << 8) | (d[p + tlen + 2] << 16);
                        dt = DateTime.MinValue.AddDays(days) + time;
                        if (type == 0x2B) dt = dt.AddMinutes(BinaryPrimitives.ReadInt16LittleEndian(d.AsSpan(p + tlen + 3)));
                    }
                    p += len;
                    return (Val.DateText(dt), TType.DateTime);
                }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: // NVARCHAR NCHAR VARCHAR CHAR
                {
                    int max = U16(ref p);
                    var coll = d.AsSpan(p, 5).ToArray(); p += 5;
                    bool uni = type is 0xE7 or 0xEF;
                    byte[] bytes = max == 0xFFFF ? ReadPlp(d, ref p) : ReadShort(d, ref p);
                    var t = TType.Str(max == 0xFFFF ? -1 : uni ? max / 2 : max, uni ? "nvarchar" : "varchar");
                    return (bytes == null ? null : uni ? Encoding.Unicode.GetString(bytes) : CodePage(coll).GetString(bytes), t);
                }
            case 0xA5: case 0xAD: // VARBINARY BINARY
                {
                    int max = U16(ref p);
                    byte[] bytes = max == 0xFFFF ? ReadPlp(d, ref p) : ReadShort(d, ref p);
                    return (bytes, TType.Bin(max == 0xFFFF ? -1 : max));
                }
            case 0x63: case 0x23: case 0x22: // NTEXT TEXT IMAGE
                {
                    I32(ref p);
                    byte[] coll = null;
                    if (type != 0x22) { coll = d.AsSpan(p, 5).ToArray(); p += 5; }
                    int len = I32(ref p);
                    if (len == -1) return (null, type == 0x22 ? TType.Bin(-1) : TType.Str(-1));
                    var bytes = d.AsSpan(p, len).ToArray(); p += len;
                    return type switch
                    {
                        0x63 => (Encoding.Unicode.GetString(bytes), TType.Str(-1, "ntext")),
                        0x23 => (CodePage(coll).GetString(bytes), TType.Str(-1, "text")),
                        _ => (bytes, TType.Bin(-1))
                    };
                }
            // Parameter types not handled above, such as xml, sql_variant or table-valued
            // parameters, are refused with this error, while SQL Server accepts them in an RPC.
            default: throw new SqlError(8016, $"The stand-in cannot read a parameter of TDS type 0x{type:X2}.");
        }
    }

    static byte[] ReadShort(byte[] d, ref int p)
    {
        int len = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(p)); p += 2;
        if (len == 0xFFFF) return null;
        var b = d.AsSpan(p, len).ToArray(); p += len;
        return b;
    }

    static byte[] ReadPlp(byte[] d, ref int p)
    {
        ulong total = BinaryPrimitives.ReadUInt64LittleEndian(d.AsSpan(p)); p += 8;
        if (total == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        while (true)
        {
            int n = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(p)); p += 4;
            if (n == 0) break;
            ms.Write(d, p, n); p += n;
        }
        return ms.ToArray();
    }
}
