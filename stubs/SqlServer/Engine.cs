// The session's T-SQL interpreter: runs batches statement by statement (variables, IF/WHILE, EXEC of strings,
// sp_executesql, USE, DDL, BACKUP) and hands SELECT/INSERT/UPDATE/DELETE to SQLite through Translator.
// One SQLite file per database: <SQL_DATA>/<name>.db, created on first use. The side table __tsql_columns
// keeps each table's and view's declared SQL Server column types, identity flags and defaults.
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using SQLitePCL;

namespace SqlServerStandIn;

sealed class ColInfo { public string Name; public TType Type; public bool Identity; public string Default; }

sealed class TableInfo
{
    public string Name; public bool IsView; public List<ColInfo> Cols;
    public bool HasIdentity => Cols.Any(c => c.Identity);
    public ColInfo Col(string n) => Cols.FirstOrDefault(c => c.Name.Equals(n, StringComparison.OrdinalIgnoreCase));
}

sealed class Variable { public TType Type; public object Value; }

/// <summary>The variables of one batch (or of one EXEC'd string / sp_executesql call).</summary>
sealed class Scope
{
    readonly Dictionary<string, Variable> vars = new(StringComparer.OrdinalIgnoreCase);
    public Variable Get(string name) => vars.TryGetValue(name, out var v) ? v : throw new SqlError(137, $"Must declare the scalar variable \"{name}\".", 15);
    public void Declare(string name, TType t, object value)
    {
        if (vars.ContainsKey(name)) throw new SqlError(134, $"The variable name '{name}' has already been declared. Variable names must be unique within a query batch or stored procedure.", 15);
        vars[name] = new Variable { Type = t, Value = value };
    }
}

abstract class Output { }
sealed class ResultOut : Output { public List<Col> Cols; public List<object[]> Rows; }
sealed class DoneOut : Output { public ushort Cmd; public long? Count; }
sealed class EnvDbOut : Output { public string New, Old; }
sealed class InfoOut : Output { public int Number; public string Message; }

sealed class Engine : IDisposable
{
    public static string DataDir;
    public const ushort CmdSelect = 0xC1, CmdInsert = 0xC3, CmdDelete = 0xC4, CmdUpdate = 0xC5;

    public string Database { get; private set; }
    public readonly string LoginDatabase, User;
    public readonly int Spid;
    SqliteConnection db;
    public object ScopeIdentity, Identity;
    public long RowCount;
    public bool NoCount, FmtOnly;
    int tranCount;
    public readonly List<Output> Out = new();
    readonly Dictionary<string, TableInfo> tableCache = new(StringComparer.OrdinalIgnoreCase);

    public sealed class CancelSignal : Exception { }
    public volatile bool Cancelled;
    /// <summary>Called from the connection's reader thread when the client sends an ATTENTION.</summary>
    public void Cancel() { Cancelled = true; var h = db?.Handle; if (h != null) raw.sqlite3_interrupt(h); }
    sealed class BreakSignal : Exception { }
    sealed class ContinueSignal : Exception { }
    sealed class ReturnSignal : Exception { }

    public Engine(string database, string user, int spid)
    {
        User = user; Spid = spid;
        Open(database);
        LoginDatabase = Database;
    }

    public void Dispose() { db?.Dispose(); db = null; }

    // ---------------------------------------------------------------- databases
    static readonly Regex DbNameRx = new(@"^[\w\-. ]+$", RegexOptions.Compiled);

    static string CleanName(string name) => name.Trim().TrimStart('[').TrimEnd(']').Replace("]]", "]");

    public static string DbPath(string name)
    {
        name = CleanName(name);
        if (!DbNameRx.IsMatch(name) || name.Contains("..")) throw new SqlError(911, $"Database '{name}' does not exist. Make sure that the name is entered correctly.");
        return Path.Combine(DataDir, name.ToLowerInvariant() + ".db");
    }

    static SqliteConnection Connect(string path)
    {
        var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
        c.Open();
        raw.sqlite3_busy_timeout(c.Handle, 30000);
        SqliteFunctions.Register(c);
        using (var cmd = c.CreateCommand())
        {
            cmd.CommandText = @"PRAGMA journal_mode=WAL; PRAGMA synchronous=NORMAL;
CREATE TABLE IF NOT EXISTS __tsql_columns(tbl TEXT COLLATE NOCASE, col TEXT COLLATE NOCASE, ord INTEGER, type TEXT, ident INTEGER,
  dflt TEXT, nullable INTEGER, PRIMARY KEY(tbl, col));
CREATE TEMP VIEW sysobjects AS SELECT name, rowid AS id, CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS xtype,
  CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS type, 1 AS uid, 0 AS parent_obj, NULL AS crdate
  FROM main.sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite\_%' ESCAPE '\' AND name NOT LIKE '\_\_tsql%' ESCAPE '\';
CREATE TEMP VIEW sys_objects AS SELECT name, id AS object_id, 1 AS schema_id, type, CASE type WHEN 'U' THEN 'USER_TABLE' ELSE 'VIEW' END AS type_desc FROM sysobjects;
CREATE TEMP VIEW sys_tables AS SELECT * FROM sys_objects WHERE type = 'U';
CREATE TEMP VIEW sys_views AS SELECT * FROM sys_objects WHERE type = 'V';
CREATE TEMP VIEW information_schema_tables AS SELECT NULL AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, name AS TABLE_NAME,
  CASE type WHEN 'U' THEN 'BASE TABLE' ELSE 'VIEW' END AS TABLE_TYPE FROM sysobjects;
CREATE TEMP VIEW information_schema_columns AS SELECT tbl AS TABLE_NAME, col AS COLUMN_NAME, ord AS ORDINAL_POSITION, type AS DATA_TYPE,
  dflt AS COLUMN_DEFAULT, CASE nullable WHEN 0 THEN 'NO' ELSE 'YES' END AS IS_NULLABLE FROM main.__tsql_columns;
CREATE TEMP TABLE sys_databases(name TEXT COLLATE TSQL, database_id INTEGER, dbid INTEGER);";
            cmd.ExecuteNonQuery();
        }
        return c;
    }

    void Open(string name)
    {
        string path = DbPath(name);
        var c = Connect(path);
        // Switching databases here rolls back an open transaction and zeroes its count, unlike SQL
        // Server, where USE inside a transaction leaves the transaction open.
        if (tranCount > 0) { Run("ROLLBACK", null); tranCount = 0; }
        db?.Dispose();
        db = c;
        Database = CleanName(name);
        tableCache.Clear();
    }

    /// <summary>USE db: like a login, it creates the database file on first use.</summary>
    public void Use(string name)
    {
        name = CleanName(name);
        string old = Database;
        Open(name);
        Out.Add(new EnvDbOut { New = Database, Old = old });
        Out.Add(new InfoOut { Number = 5701, Message = $"Changed database context to '{Database}'." });
    }

    /// <summary>The reset of a pooled connection (sp_reset_connection).</summary>
    public void Reset()
    {
        if (tranCount > 0) { Run("ROLLBACK", null); tranCount = 0; }
        NoCount = FmtOnly = false; ScopeIdentity = Identity = null; RowCount = 0;
        if (!Database.Equals(LoginDatabase, StringComparison.OrdinalIgnoreCase)) Open(LoginDatabase);
    }

    public void RefreshDatabases()
    {
        Run("DELETE FROM temp.sys_databases", null);
        int id = 5;
        foreach (var f in Directory.GetFiles(DataDir, "*.db").OrderBy(f => f))
        {
            string n = Path.GetFileNameWithoutExtension(f);
            int dbid = n switch { "master" => 1, "tempdb" => 2, "model" => 3, "msdb" => 4, _ => id++ };
            Run("INSERT INTO temp.sys_databases VALUES (?1, ?2, ?2)", new List<object> { n, (long)dbid });
        }
    }

    public object DbId(string name)
    {
        RefreshDatabases();
        var r = Run("SELECT database_id FROM temp.sys_databases WHERE name = ?1", new List<object> { CleanName(name ?? "") });
        return r.Rows.Count > 0 ? r.Rows[0][0] : null;
    }

    public object DbName(string id)
    {
        RefreshDatabases();
        var r = Run("SELECT name FROM temp.sys_databases WHERE database_id = ?1", new List<object> { Val.ToNumber(id) });
        return r.Rows.Count > 0 ? r.Rows[0][0] : null;
    }

    // ---------------------------------------------------------------- SQLite access
    public sealed class RawResult { public string[] Names; public List<object[]> Rows = new(); public int Changes; }

    public RawResult Run(string sql, List<object> pars)
    {
        if (Program.Log) Console.Error.WriteLine("  sqlite: " + sql);
        var h = db.Handle;
        int rc = raw.sqlite3_prepare_v2(h, sql, out sqlite3_stmt stmt);
        if (rc != raw.SQLITE_OK) { stmt?.Dispose(); throw MapError(raw.sqlite3_errmsg(h).utf8_to_string(), sql); }
        using (stmt)
        {
            if (pars != null)
                for (int i = 0; i < pars.Count; i++)
                    switch (pars[i])
                    {
                        case null: case DBNull: raw.sqlite3_bind_null(stmt, i + 1); break;
                        case long l: raw.sqlite3_bind_int64(stmt, i + 1, l); break;
                        case int n: raw.sqlite3_bind_int64(stmt, i + 1, n); break;
                        case double d: raw.sqlite3_bind_double(stmt, i + 1, d); break;
                        case byte[] b: raw.sqlite3_bind_blob(stmt, i + 1, b); break;
                        default: raw.sqlite3_bind_text(stmt, i + 1, Val.ToText(pars[i], null)); break;
                    }
            var res = new RawResult();
            int n2 = raw.sqlite3_column_count(stmt);
            res.Names = new string[n2];
            for (int i = 0; i < n2; i++) res.Names[i] = raw.sqlite3_column_name(stmt, i).utf8_to_string();
            while ((rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW)
            {
                var row = new object[n2];
                for (int i = 0; i < n2; i++)
                    row[i] = raw.sqlite3_column_type(stmt, i) switch
                    {
                        raw.SQLITE_INTEGER => raw.sqlite3_column_int64(stmt, i),
                        raw.SQLITE_FLOAT => raw.sqlite3_column_double(stmt, i),
                        raw.SQLITE_TEXT => raw.sqlite3_column_text(stmt, i).utf8_to_string(),
                        raw.SQLITE_BLOB => raw.sqlite3_column_blob(stmt, i).ToArray(),
                        _ => null
                    };
                res.Rows.Add(row);
            }
            if (rc != raw.SQLITE_DONE) throw MapError(raw.sqlite3_errmsg(h).utf8_to_string(), sql);
            res.Changes = raw.sqlite3_changes(h);
            return res;
        }
    }

    SqlError MapError(string msg, string sql)
    {
        if (Cancelled) throw new CancelSignal();
        if (Program.Log || !msg.StartsWith("[[")) Console.Error.WriteLine($"sqlite error: {msg}\n  in: {sql}");
        Match m;
        if ((m = Regex.Match(msg, @"^\[\[(\d+)\]\](.*)$", RegexOptions.Singleline)).Success) return new SqlError(int.Parse(m.Groups[1].Value), m.Groups[2].Value);
        if ((m = Regex.Match(msg, @"no such table: (?:\w+\.)?(.+)")).Success) return new SqlError(208, $"Invalid object name '{m.Groups[1].Value}'.");
        if ((m = Regex.Match(msg, @"no such column: ""?(?:[^""\s]*\.)?([^""\s]+)")).Success) return new SqlError(207, $"Invalid column name '{m.Groups[1].Value}'.");
        if ((m = Regex.Match(msg, @"ambiguous column name: (?:.*\.)?(.+)")).Success) return new SqlError(209, $"Ambiguous column name '{m.Groups[1].Value}'.");
        if ((m = Regex.Match(msg, @"UNIQUE constraint failed: (\w+)\.")).Success)
            return new SqlError(2627, $"Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key in object 'dbo.{m.Groups[1].Value}'.", 14);
        if ((m = Regex.Match(msg, @"NOT NULL constraint failed: (\w+)\.(\w+)")).Success)
            return new SqlError(515, $"Cannot insert the value NULL into column '{m.Groups[2].Value}', table 'dbo.{m.Groups[1].Value}'; column does not allow nulls. INSERT fails.");
        if ((m = Regex.Match(msg, @"(?:table|view) (\S+) already exists")).Success) return new SqlError(2714, $"There is already an object named '{m.Groups[1].Value.Trim('"')}' in the database.");
        if (msg.Contains("syntax error")) return new SqlError(102, "Incorrect syntax (" + msg + ").", 15);
        return new SqlError(50000, msg);
    }

    // ---------------------------------------------------------------- schema
    public TableInfo GetTable(string name)
    {
        name = CleanName(name);
        if (tableCache.TryGetValue(name, out var t)) return t;
        var m = Run("SELECT name, type FROM main.sqlite_master WHERE type IN ('table','view') AND name = ?1 COLLATE NOCASE", new List<object> { name });
        if (m.Rows.Count == 0 || name.StartsWith("__tsql", StringComparison.OrdinalIgnoreCase)) return null;
        var r = Run("SELECT col, type, ident, dflt FROM __tsql_columns WHERE tbl = ?1 ORDER BY ord", new List<object> { name });
        t = new TableInfo
        {
            Name = (string)m.Rows[0][0], IsView = (string)m.Rows[0][1] == "view",
            Cols = r.Rows.Select(x => new ColInfo { Name = (string)x[0], Type = TType.Parse((string)x[1]), Identity = (long)x[2] != 0, Default = x[3] as string }).ToList()
        };
        tableCache[name] = t;
        return t;
    }

    public object ObjectId(string name)
    {
        if (name == null || name.Contains('#')) return null;
        string n = CleanName(name.Split('.').Last());
        var r = Run("SELECT rowid FROM main.sqlite_master WHERE name = ?1 COLLATE NOCASE AND type IN ('table','view','index')", new List<object> { n });
        return r.Rows.Count > 0 ? r.Rows[0][0] : null;
    }

    public object IdentCurrent(string name)
    {
        var t = name == null ? null : GetTable(name.Split('.').Last());
        if (t == null || !t.HasIdentity) return null;
        var r = Run("SELECT seq FROM sqlite_sequence WHERE name = ?1", new List<object> { t.Name });
        return r.Rows.Count > 0 ? r.Rows[0][0] : 1L;
    }

    public object Global(string name) => name.ToLowerInvariant() switch
    {
        "@@identity" => Identity, "@@rowcount" => RowCount, "@@error" => 0L, "@@trancount" => (long)tranCount,
        "@@spid" => (long)Spid, "@@servername" => Environment.MachineName, "@@servicename" => "MSSQLSERVER",
        "@@version" => "Microsoft SQL Server stand-in (SQLite " + raw.sqlite3_libversion().utf8_to_string() + ")",
        "@@language" => "us_english", "@@datefirst" => 7L, "@@fetch_status" => -1L, "@@max_precision" => 38L,
        _ => throw new SqlError(137, $"Must declare the scalar variable \"{name}\".", 15)
    };

    public TType GlobalType(string name) => name.ToLowerInvariant() switch
    {
        "@@identity" => TType.Identity, "@@spid" or "@@datefirst" => TType.SmallInt,
        "@@version" or "@@servername" or "@@servicename" or "@@language" => TType.Str(128), _ => TType.Int
    };

    // ---------------------------------------------------------------- batches
    static TSqlScript Parse(string sql)
    {
        var frag = new TSql160Parser(true).Parse(new StringReader(sql), out var errors);
        if (errors.Count > 0)
        {
            var e = errors[0];
            throw new SqlError(102, e.Message, 15) { Line = e.Line };
        }
        return (TSqlScript)frag;
    }

    public void ExecuteBatch(string sql, Scope scope)
    {
        if (Program.Log) Console.Error.WriteLine($"[{Spid}] batch: {sql.Trim()}");
        var script = Parse(sql);
        try
        {
            foreach (var b in script.Batches)
                foreach (var st in b.Statements) Exec(st, scope);
        }
        catch (ReturnSignal) { }
        catch (BreakSignal) { throw new SqlError(135, "Cannot use a BREAK statement outside the scope of a WHILE statement.", 15); }
        catch (ContinueSignal) { throw new SqlError(136, "Cannot use a CONTINUE statement outside the scope of a WHILE statement.", 15); }
    }

    /// <summary>sp_executesql: runs <paramref name="stmt"/> with the parameters declared in <paramref name="decl"/>.</summary>
    public void ExecuteSql(string stmt, string decl, List<(string Name, object Value, TType Type)> args)
    {
        var scope = new Scope();
        var declared = new List<(string Name, TType Type)>();
        if (!string.IsNullOrWhiteSpace(decl))
        {
            // OUTPUT markers are removed, so output parameter values are never written back to the
            // caller, unlike SQL Server's sp_executesql, which returns them.
            string text = "DECLARE " + Regex.Replace(decl, @"\b(OUTPUT|OUT|READONLY)\b", "", RegexOptions.IgnoreCase);
            foreach (var st in Parse(text).Batches.SelectMany(b => b.Statements))
                if (st is DeclareVariableStatement d)
                    foreach (var v in d.Declarations) declared.Add((v.VariableName.Value, TType.FromDataType(v.DataType)));
        }
        int pos = 0;
        foreach (var (name, type) in declared)
        {
            int i = args.FindIndex(a => name.Equals(a.Name, StringComparison.OrdinalIgnoreCase));
            if (i < 0 && pos < args.Count && string.IsNullOrEmpty(args[pos].Name)) i = pos;
            pos++;
            if (i < 0) throw new SqlError(8178, $"The parameterized query '({decl})' expects the parameter '{name}', which was not supplied.");
            scope.Declare(name, type, Val.Convert(args[i].Value, args[i].Type, type));
        }
        ExecuteBatch(stmt, scope);
    }

    void Exec(TSqlStatement st, Scope s)
    {
        if (Cancelled) throw new CancelSignal();
        tableCache.Clear();
        try { ExecStatement(st, s); }
        catch (SqlError e) when (e.Line == 1 && st.StartLine > 1) { e.Line = st.StartLine; throw; }
    }

    void Done(ushort cmd, long count) => Out.Add(new DoneOut { Cmd = cmd, Count = NoCount ? null : count });

    (object Value, TType Type) Eval(ScalarExpression x, Scope s)
    {
        var t = new Translator(this, s);
        string sql = t.Scalar(x, out var type);
        var r = Run("SELECT " + sql, t.Params);
        return (r.Rows[0][0], type);
    }

    bool EvalBool(BooleanExpression b, Scope s)
    {
        var t = new Translator(this, s);
        string sql = "SELECT CASE WHEN " + t.B(b) + " THEN 1 ELSE 0 END";
        return (long)Run(sql, t.Params).Rows[0][0] == 1;
    }

    void ExecStatement(TSqlStatement st, Scope s)
    {
        switch (st)
        {
            case DeclareVariableStatement d:
                foreach (var v in d.Declarations)
                {
                    var type = TType.FromDataType(v.DataType);
                    object value = null;
                    if (v.Value != null) { var (val, vt) = Eval(v.Value, s); value = Val.Convert(val, vt, type); }
                    s.Declare(v.VariableName.Value, type, value);
                }
                break;
            case SetVariableStatement sv:
                {
                    if (sv.Expression == null) throw Unsupported("this SET statement");
                    var variable = s.Get(sv.Variable.Name);
                    var t = new Translator(this, s);
                    string sql = t.AssignExpr(sv.Variable.Name, sv.AssignmentKind, sv.Expression, out var type);
                    variable.Value = Val.Convert(Run("SELECT " + sql, t.Params).Rows[0][0], type, variable.Type);
                    break;
                }
            case SelectStatement sel: Select(sel, s); break;
            case InsertStatement or UpdateStatement or DeleteStatement: Dml(st, s); break;
            case IfStatement i:
                if (EvalBool(i.Predicate, s)) Exec(i.ThenStatement, s);
                else if (i.ElseStatement != null) Exec(i.ElseStatement, s);
                break;
            case WhileStatement w:
                while (EvalBool(w.Predicate, s))
                {
                    try { Exec(w.Statement, s); }
                    catch (BreakSignal) { break; }
                    catch (ContinueSignal) { }
                }
                break;
            case BeginEndBlockStatement be: foreach (var x in be.StatementList.Statements) Exec(x, s); break;
            case BreakStatement: throw new BreakSignal();
            case ContinueStatement: throw new ContinueSignal();
            case ReturnStatement: throw new ReturnSignal();
            case ExecuteStatement ex: Execute(ex.ExecuteSpecification, s); break;
            case UseStatement u: Use(u.DatabaseName.Value); break;
            case BackupDatabaseStatement bk: Backup(bk, s); break;
            case CreateTableStatement ct: CreateTable(ct); break;
            case CreateViewStatement or AlterViewStatement or CreateOrAlterViewStatement: CreateView((ViewStatementBody)st, s); break;
            case DropTableStatement dt: Drop(dt, "table"); break;
            case DropViewStatement dv: Drop(dv, "view"); break;
            case TruncateTableStatement tt:
                {
                    var t = GetTable(tt.TableName.BaseIdentifier.Value) ?? throw new SqlError(4701, $"Cannot find the object \"{tt.TableName.BaseIdentifier.Value}\" because it does not exist or you do not have permissions.");
                    Run("DELETE FROM " + Translator.Q(t.Name), null);
                    ResetSequence(t.Name);
                    break;
                }
            case CreateIndexStatement ci:
                {
                    var t = GetTable(ci.OnName.BaseIdentifier.Value) ?? throw new SqlError(1088, $"Cannot find the object \"{ci.OnName.BaseIdentifier.Value}\" because it does not exist or you do not have permissions.");
                    Run($"CREATE {(ci.Unique ? "UNIQUE " : "")}INDEX {Translator.Q(t.Name + "." + ci.Name.Value)} ON {Translator.Q(t.Name)} ("
                        + string.Join(", ", ci.Columns.Select(c => Translator.Q(c.Column.MultiPartIdentifier.Identifiers.Last().Value) + (c.SortOrder == SortOrder.Descending ? " DESC" : ""))) + ")", null);
                    break;
                }
            case DropIndexStatement di:
                foreach (var c in di.DropIndexClauses)
                    if (c is DropIndexClause dc) Run("DROP INDEX IF EXISTS " + Translator.Q(dc.Object.BaseIdentifier.Value + "." + dc.Index.Value), null);
                break;
            case AlterTableAddTableElementStatement at: AlterAdd(at); break;
            case AlterTableAlterColumnStatement ac:
                {
                    var t = GetTable(ac.SchemaObjectName.BaseIdentifier.Value) ?? throw new SqlError(4902, $"Cannot find the object \"{ac.SchemaObjectName.BaseIdentifier.Value}\".");
                    // Only the recorded type changes; the SQLite column, its nullability and the
                    // stored values stay as they were. SQL Server, by contrast, converts existing
                    // data to the new type.
                    Run("UPDATE __tsql_columns SET type = ?1 WHERE tbl = ?2 AND col = ?3",
                        new List<object> { TType.FromDataType(ac.DataType).ToString(), t.Name, ac.ColumnIdentifier.Value });
                    break;
                }
            case AlterTableDropTableElementStatement ad:
                {
                    var t = GetTable(ad.SchemaObjectName.BaseIdentifier.Value) ?? throw new SqlError(4902, $"Cannot find the object \"{ad.SchemaObjectName.BaseIdentifier.Value}\".");
                    foreach (var el in ad.AlterTableDropTableElements.Where(x => x.TableElementType == TableElementType.Column))
                    {
                        Run($"ALTER TABLE {Translator.Q(t.Name)} DROP COLUMN {Translator.Q(el.Name.Value)}", null);
                        Run("DELETE FROM __tsql_columns WHERE tbl = ?1 AND col = ?2", new List<object> { t.Name, el.Name.Value });
                    }
                    break;
                }
            // Constraint changes and ALTER TABLE SET options are accepted and ignored, unlike SQL
            // Server, which applies them; ALTER DATABASE below is ignored the same way.
            case AlterTableConstraintModificationStatement or AlterTableSetStatement: break;
            case CreateDatabaseStatement cd:
                {
                    string path = DbPath(cd.DatabaseName.Value);
                    if (File.Exists(path)) throw new SqlError(1801, $"Database '{CleanName(cd.DatabaseName.Value)}' already exists. Choose a different database name.");
                    Connect(path).Dispose();
                    break;
                }
            case DropDatabaseStatement dd:
                foreach (var n in dd.Databases)
                {
                    string path = DbPath(n.Value);
                    if (!File.Exists(path)) { if (dd.IsIfExists) continue; throw new SqlError(3701, $"Cannot drop the database '{n.Value}', because it does not exist or you do not have permission."); }
                    if (path == DbPath(Database)) throw new SqlError(3702, $"Cannot drop database \"{n.Value}\" because it is currently in use.");
                    SqliteConnection.ClearAllPools();
                    foreach (var f in new[] { path, path + "-wal", path + "-shm" }) if (File.Exists(f)) File.Delete(f);
                }
                break;
            case AlterDatabaseStatement: break;
            case PredicateSetStatement ps:
                if (ps.Options.HasFlag(SetOptions.NoCount)) NoCount = ps.IsOn;
                if (ps.Options.HasFlag(SetOptions.FmtOnly)) FmtOnly = ps.IsOn;
                break;
            // These SET options are accepted but have no effect. In SQL Server, for example, SET
            // ROWCOUNT limits the rows a statement processes and SET IDENTITY_INSERT governs
            // explicit identity values.
            case SetRowCountStatement or SetTransactionIsolationLevelStatement or SetCommandStatement or SetIdentityInsertStatement
                or SetOnOffStatement or SetTextSizeStatement or SetErrorLevelStatement: break;
            case BeginTransactionStatement: BeginTran(); break;
            case CommitTransactionStatement: Commit(); break;
            case RollbackTransactionStatement: Rollback(); break;
            // No savepoint is created, and Rollback ignores any savepoint name and undoes the
            // whole transaction. In SQL Server, ROLLBACK TRANSACTION with a savepoint name undoes
            // only the work done after that savepoint.
            case SaveTransactionStatement: break;
            case PrintStatement p:
                {
                    var (v, t) = Eval(p.Expression, s);
                    Out.Add(new InfoOut { Number = 0, Message = Val.IsNull(v) ? "" : Val.ToText(v, t) });
                    break;
                }
            case RaiseErrorStatement re:
                {
                    var (m, mt) = Eval(re.FirstParameter, s);
                    var (sev, _) = Eval(re.SecondParameter, s);
                    int cls = (int)Val.ToDouble(sev);
                    // A numeric message id gives the text "Error n" under number 50000, and the
                    // state and substitution arguments are ignored; SQL Server instead looks the
                    // id up in sys.messages and formats the text with the arguments. Severities
                    // above 18 are lowered to 18 here, whereas SQL Server accepts them only WITH
                    // LOG.
                    string msg = m is long n ? $"Error {n}" : Val.ToText(m, mt);
                    if (cls <= 10) { Out.Add(new InfoOut { Number = 50000, Message = msg }); break; }
                    throw new SqlError(50000, msg, (byte)Math.Min(cls, 18));
                }
            case ThrowStatement th:
                {
                    if (th.ErrorNumber == null) throw new SqlError(10704, "To rethrow an error, a THROW statement must be used inside a CATCH block.", 15);
                    var (n, _) = Eval(th.ErrorNumber, s); var (m, mt) = Eval(th.Message, s);
                    throw new SqlError((int)Val.ToDouble(n), Val.ToText(m, mt));
                }
            default: throw Unsupported("the statement " + st.GetType().Name.Replace("Statement", ""));
        }
    }

    static SqlError Unsupported(string what) => new(40000, $"The SQL Server stand-in does not support {what}.");

    void Select(SelectStatement sel, Scope s)
    {
        var t = new Translator(this, s);
        var (sql, cols) = t.Select(sel);
        if (FmtOnly && t.Assignments.Count == 0) sql = "SELECT * FROM (" + sql + ") LIMIT 0";
        var r = Run(sql, t.Params);
        RowCount = r.Rows.Count;
        if (t.Assignments.Count > 0)
        {
            if (r.Rows.Count > 0)
            {
                var last = r.Rows[^1];
                for (int i = 0; i < t.Assignments.Count; i++)
                {
                    var v = s.Get(t.Assignments[i].Var);
                    v.Value = Val.Convert(last[i], t.Assignments[i].Type, v.Type);
                }
            }
            Done(CmdSelect, r.Rows.Count);
            return;
        }
        bool match = cols.Count == r.Names.Length;
        var outCols = new List<Col>();
        for (int i = 0; i < r.Names.Length; i++)
        {
            var type = match ? cols[i].Type : TType.Unknown;
            if (!type.Known) type = FromValues(r.Rows, i, type);
            outCols.Add(new Col(match ? cols[i].Name : r.Names[i], type));
        }
        Out.Add(new ResultOut { Cols = outCols, Rows = r.Rows });
        Done(CmdSelect, r.Rows.Count);
    }

    static TType FromValues(List<object[]> rows, int i, TType declared)
    {
        bool any = false, dbl = false, str = false, big = false, bin = false; int len = 1;
        foreach (var row in rows)
            switch (row[i])
            {
                case long l: any = true; if (l is < int.MinValue or > int.MaxValue) big = true; break;
                case double: any = true; dbl = true; break;
                case string st: any = true; str = true; len = Math.Max(len, st.Length); break;
                case byte[]: any = true; bin = true; break;
            }
        if (!any) return declared.Kind == Kind.Null ? TType.Int : TType.Str(4000);
        if (str) return TType.Str(len > 4000 ? -1 : 4000);
        if (bin) return TType.Bin(-1);
        if (dbl) return TType.Float;
        return big ? TType.BigInt : TType.Int;
    }

    void Dml(TSqlStatement st, Scope s)
    {
        var t = new Translator(this, s);
        var (sql, table) = st switch
        {
            InsertStatement i => t.Insert(i),
            UpdateStatement u => t.Update(u),
            _ => t.Delete((DeleteStatement)st)
        };
        ushort cmd = st is InsertStatement ? CmdInsert : st is UpdateStatement ? CmdUpdate : CmdDelete;
        if (FmtOnly) return;
        var r = Run(sql, t.Params);
        if (cmd == CmdInsert && table.HasIdentity && r.Changes > 0)
            ScopeIdentity = Identity = raw.sqlite3_last_insert_rowid(db.Handle);
        RowCount = r.Changes;
        Done(cmd, r.Changes);
    }

    // ---------------------------------------------------------------- EXEC
    void Execute(ExecuteSpecification spec, Scope s)
    {
        switch (spec.ExecutableEntity)
        {
            case ExecutableStringList list:
                {
                    string sql = string.Concat(list.Strings.Select(x => x switch
                    {
                        StringLiteral l => l.Value,
                        VariableReference v => Val.IsNull(s.Get(v.Name).Value) ? "" : Val.ToText(s.Get(v.Name).Value, s.Get(v.Name).Type),
                        _ => throw Unsupported("this EXEC argument")
                    }));
                    ExecuteBatch(sql, new Scope());
                    break;
                }
            case ExecutableProcedureReference pr:
                {
                    var name = pr.ProcedureReference?.ProcedureReference?.Name?.BaseIdentifier?.Value
                        ?? throw Unsupported("EXEC of a procedure variable");
                    var args = pr.Parameters.Select(p =>
                    {
                        var (v, t) = Eval(p.ParameterValue, s);
                        return (Name: p.Variable?.Name, Value: v, Type: t);
                    }).ToList();
                    switch (name.ToLowerInvariant())
                    {
                        case "sp_executesql":
                            if (args.Count == 0) throw new SqlError(201, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.");
                            ExecuteSql(Val.ToText(args[0].Value, null), args.Count > 1 ? Val.ToText(args[1].Value, null) : null, args.Skip(2).ToList());
                            break;
                        // Only sp_executesql does any work, and these procedures return without
                        // effect. Any other name fails with error 2812, including user procedures,
                        // which this stub cannot create, unlike SQL Server.
                        case "sp_delete_database_backuphistory": break;   // the stand-in keeps no backup history
                        case "sp_addextendedproperty": case "sp_updateextendedproperty": case "sp_dropextendedproperty": break; // descriptions are not kept
                        default: throw new SqlError(2812, $"Could not find stored procedure '{name}'.");
                    }
                    break;
                }
            default: throw Unsupported("this EXEC form");
        }
    }

    // ---------------------------------------------------------------- DDL
    static string Affinity(TType t) => t.Kind switch
    {
        Kind.TinyInt or Kind.SmallInt or Kind.Int or Kind.BigInt or Kind.Bit => "INTEGER",
        Kind.Decimal or Kind.Money => "NUMERIC", Kind.Float or Kind.Real => "REAL", Kind.Binary => "BLOB",
        Kind.String => "TEXT COLLATE TSQL", _ => "TEXT"
    };

    static string ScriptOf(TSqlFragment f)
    {
        new Sql160ScriptGenerator().GenerateScript(f, out string s);
        return s;
    }

    void CreateTable(CreateTableStatement ct)
    {
        string name = ct.SchemaObjectName.BaseIdentifier.Value;
        // Temporary tables are refused, unlike SQL Server, which creates #tables in tempdb.
        if (name.StartsWith("#")) throw Unsupported("temporary tables");
        if (GetTable(name) != null || ObjectId(name) != null) throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
        var def = ct.Definition;
        var identity = def.ColumnDefinitions.FirstOrDefault(c => c.IdentityOptions != null);
        var parts = new List<string>();
        var cols = new List<(ColInfo Info, bool Nullable)>();
        foreach (var cd in def.ColumnDefinitions)
        {
            if (cd.ComputedColumnExpression != null) throw Unsupported("computed columns");
            var type = TType.FromDataType(cd.DataType);
            bool notNull = cd.Constraints.OfType<NullableConstraintDefinition>().Any(n => !n.Nullable);
            bool pk = cd.Constraints.OfType<UniqueConstraintDefinition>().Any(u => u.IsPrimaryKey);
            bool unique = cd.Constraints.OfType<UniqueConstraintDefinition>().Any(u => !u.IsPrimaryKey);
            string col = Translator.Q(cd.ColumnIdentifier.Value) + " ";
            if (cd == identity) col += "INTEGER PRIMARY KEY AUTOINCREMENT";
            else col += Affinity(type) + (notNull || pk ? " NOT NULL" : "") + (pk ? (identity == null ? " PRIMARY KEY" : " UNIQUE") : "") + (unique ? " UNIQUE" : "");
            parts.Add(col);
            cols.Add((new ColInfo { Name = cd.ColumnIdentifier.Value, Type = type, Identity = cd == identity,
                Default = cd.DefaultConstraint != null ? ScriptOf(cd.DefaultConstraint.Expression) : null }, !(notNull || pk || cd == identity)));
        }
        foreach (var tc in def.TableConstraints)
            switch (tc)
            {
                case UniqueConstraintDefinition u:
                    {
                        var names = u.Columns.Select(c => c.Column.MultiPartIdentifier.Identifiers.Last().Value).ToList();
                        if (u.IsPrimaryKey && identity != null && names.Count == 1 && names[0].Equals(identity.ColumnIdentifier.Value, StringComparison.OrdinalIgnoreCase)) break;
                        parts.Add((u.IsPrimaryKey && identity == null ? "PRIMARY KEY (" : "UNIQUE (") + string.Join(", ", names.Select(Translator.Q)) + ")");
                        break;
                    }
                case DefaultConstraintDefinition d:
                    {
                        var c = cols.FirstOrDefault(x => x.Info.Name.Equals(d.Column.Value, StringComparison.OrdinalIgnoreCase));
                        if (c.Info != null) c.Info.Default = ScriptOf(d.Expression);
                        break;
                    }
            }
        Run("CREATE TABLE " + Translator.Q(name) + " (" + string.Join(", ", parts) + ")", null);
        Run("DELETE FROM __tsql_columns WHERE tbl = ?1", new List<object> { name });
        for (int i = 0; i < cols.Count; i++) SaveColumn(name, cols[i].Info, i + 1, cols[i].Nullable);
        // Only the identity seed is applied and the increment is ignored, so new values step by
        // one, unlike SQL Server, which steps by the declared increment.
        if (identity?.IdentityOptions.IdentitySeed is ScalarExpression seed)
        {
            long sv = (long)Val.ToDouble(Val.ToNumber(ScriptOf(seed)));
            if (sv != 1) Run("INSERT INTO sqlite_sequence(name, seq) VALUES (?1, ?2)", new List<object> { name, sv - 1 });
        }
        tableCache.Clear();
    }

    void SaveColumn(string table, ColInfo c, int ord, bool nullable) =>
        Run("INSERT OR REPLACE INTO __tsql_columns(tbl, col, ord, type, ident, dflt, nullable) VALUES (?1, ?2, ?3, ?4, ?5, ?6, ?7)",
            new List<object> { table, c.Name, (long)ord, c.Type.ToString(), c.Identity ? 1L : 0L, c.Default, nullable ? 1L : 0L });

    void AlterAdd(AlterTableAddTableElementStatement at)
    {
        var t = GetTable(at.SchemaObjectName.BaseIdentifier.Value) ?? throw new SqlError(4902, $"Cannot find the object \"{at.SchemaObjectName.BaseIdentifier.Value}\" because it does not exist or you do not have permissions.");
        int ord = t.Cols.Count;
        foreach (var cd in at.Definition.ColumnDefinitions)
        {
            if (cd.IdentityOptions != null || cd.ComputedColumnExpression != null) throw Unsupported("adding identity or computed columns");
            var type = TType.FromDataType(cd.DataType);
            bool notNull = cd.Constraints.OfType<NullableConstraintDefinition>().Any(n => !n.Nullable);
            var info = new ColInfo { Name = cd.ColumnIdentifier.Value, Type = type, Default = cd.DefaultConstraint != null ? ScriptOf(cd.DefaultConstraint.Expression) : null };
            Run($"ALTER TABLE {Translator.Q(t.Name)} ADD COLUMN {Translator.Q(info.Name)} {Affinity(type)}", null);
            SaveColumn(t.Name, info, ++ord, !notNull);
            tableCache.Clear();
            if (info.Default != null && notNull)
            {
                var tr = new Translator(this, new Scope());
                var fill = (UpdateStatement)Parse($"UPDATE [{t.Name}] SET [{info.Name}] = {info.Default}").Batches[0].Statements[0];
                var (sql, _) = tr.Update(fill);
                Run(sql, tr.Params);
            }
        }
        foreach (var d in at.Definition.TableConstraints.OfType<DefaultConstraintDefinition>())
            Run("UPDATE __tsql_columns SET dflt = ?1 WHERE tbl = ?2 AND col = ?3", new List<object> { ScriptOf(d.Expression), t.Name, d.Column.Value });
        tableCache.Clear();
    }

    void CreateView(ViewStatementBody v, Scope s)
    {
        string name = v.SchemaObjectName.BaseIdentifier.Value;
        var existing = GetTable(name);
        if (v is CreateViewStatement && existing != null) throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
        var t = new Translator(this, s);
        var (sql, cols) = t.View(v);
        if (existing != null) Run("DROP VIEW " + Translator.Q(existing.Name), null);
        Run("CREATE VIEW " + Translator.Q(name) + (v.Columns.Count > 0 ? " (" + string.Join(", ", v.Columns.Select(c => Translator.Q(c.Value))) + ")" : "") + " AS " + sql, null);
        Run("DELETE FROM __tsql_columns WHERE tbl = ?1", new List<object> { name });
        // A view's column list comes from SQLite (it expands *); the types come from the translation.
        var names = Run("SELECT * FROM " + Translator.Q(name) + " LIMIT 0", null).Names;
        for (int i = 0; i < names.Length; i++)
        {
            var type = cols.Count == names.Length ? cols[i].Type : TType.Unknown;
            SaveColumn(name, new ColInfo { Name = names[i], Type = type.Known ? type : TType.Unknown }, i + 1, true);
        }
        tableCache.Clear();
    }

    void Drop(DropObjectsStatement d, string kind)
    {
        foreach (var o in d.Objects)
        {
            var t = GetTable(o.BaseIdentifier.Value);
            if (t == null || t.IsView != (kind == "view"))
            {
                if (d.IsIfExists) continue;
                throw new SqlError(3701, $"Cannot drop the {kind} '{o.BaseIdentifier.Value}', because it does not exist or you do not have permission.");
            }
            Run($"DROP {kind.ToUpperInvariant()} {Translator.Q(t.Name)}", null);
            Run("DELETE FROM __tsql_columns WHERE tbl = ?1", new List<object> { t.Name });
            ResetSequence(t.Name);
            tableCache.Clear();
        }
    }

    void ResetSequence(string table)
    {
        if (Run("SELECT 1 FROM main.sqlite_master WHERE name = 'sqlite_sequence'", null).Rows.Count > 0)
            Run("DELETE FROM sqlite_sequence WHERE name = ?1", new List<object> { table });
    }

    void Backup(BackupDatabaseStatement bk, Scope s)
    {
        string name = bk.DatabaseName.Identifier?.Value ?? Val.ToText(Eval(bk.DatabaseName.ValueExpression, s).Value, null);
        var dev = bk.Devices.FirstOrDefault() ?? throw new SqlError(3201, "A backup device is required.");
        if (dev.DeviceType != DeviceType.Disk || dev.PhysicalDevice == null) throw Unsupported("backup devices other than DISK='path'");
        string path = Val.ToText(Eval(dev.PhysicalDevice, s).Value, null);
        string src = DbPath(name);
        if (!File.Exists(src)) throw new SqlError(911, $"Database '{CleanName(name)}' does not exist. Make sure that the name is entered correctly.");
        string dir = Path.GetDirectoryName(Path.GetFullPath(path));
        if (!Directory.Exists(dir))
        {
            Out.Add(new InfoOut { Number = 3201, Message = $"Cannot open backup device '{path}'. Operating system error 3(The system cannot find the path specified.)." });
            throw new SqlError(3013, "BACKUP DATABASE is terminating abnormally.");
        }
        // An existing file is deleted and replaced by a SQLite copy made with VACUUM INTO, rather
        // than a SQL Server backup set, which by default (NOINIT) is appended to existing media.
        // The page count reported is the file size divided by 8192, plus one.
        if (File.Exists(path)) File.Delete(path);
        using var c = Connect(src);
        using var cmd = c.CreateCommand();
        cmd.CommandText = "VACUUM INTO $p";
        cmd.Parameters.AddWithValue("$p", Path.GetFullPath(path));
        cmd.ExecuteNonQuery();
        long pages = new FileInfo(path).Length / 8192 + 1;
        Out.Add(new InfoOut { Number = 4035, Message = $"Processed {pages} pages for database '{CleanName(name)}', file '{CleanName(name)}' on file 1." });
    }

    // ---------------------------------------------------------------- transactions
    public void BeginTran() { if (tranCount++ == 0) Run("BEGIN", null); }
    public void Commit()
    {
        if (tranCount == 0) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
        if (--tranCount == 0) Run("COMMIT", null);
    }
    public void Rollback()
    {
        if (tranCount == 0) throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
        tranCount = 0; Run("ROLLBACK", null);
    }
}
