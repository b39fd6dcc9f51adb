// Translates T-SQL statements (as parsed by ScriptDom) into SQLite SQL, and works out the SQL Server type of
// every expression and result column. Variables become bound parameters (?1, ?2 ...) holding their current
// values; T-SQL functions become the t_* functions registered in Types.cs.
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

sealed record Col(string Name, TType Type);

sealed class Translator
{
    readonly Engine Eng;
    readonly Scope Vars;
    public readonly List<object> Params = new();
    /// <summary>For SELECT @v = ...: the variables assigned by the result columns, in order.</summary>
    public readonly List<(string Var, TType Type)> Assignments = new();

    sealed class Source { public string Alias, Table; public List<Col> Cols; }
    sealed class QScope { public QScope Parent; public readonly List<Source> Sources = new(); public bool Qualify; }
    QScope cur;
    Dictionary<string, List<Col>> ctes = new(StringComparer.OrdinalIgnoreCase);

    public Translator(Engine e, Scope vars) { Eng = e; Vars = vars; }

    static SqlError Unsupported(string what) => new(40000, $"The SQL Server stand-in does not support {what}.");
    public static string Q(string id) => "\"" + id.Replace("\"", "\"\"") + "\"";
    static string Lit(string s) => "'" + s.Replace("'", "''") + "'";
    string P(object v) { Params.Add(v); return "?" + Params.Count; }

    // ---------------------------------------------------------------- system views
    // name → (SQLite object, columns). The objects are TEMP views/tables made by Engine on every connection.
    static readonly Dictionary<string, (string Sql, Col[] Cols)> SysViews = new(StringComparer.OrdinalIgnoreCase)
    {
        ["sysobjects"] = ("sysobjects", new[] { new Col("name", TType.Str(128)), new Col("id", TType.Int), new Col("xtype", TType.Str(2)),
            new Col("type", TType.Str(2)), new Col("uid", TType.SmallInt), new Col("parent_obj", TType.Int), new Col("crdate", TType.DateTime) }),
        ["sys.objects"] = ("sys_objects", new[] { new Col("name", TType.Str(128)), new Col("object_id", TType.Int), new Col("schema_id", TType.Int),
            new Col("type", TType.Str(2)), new Col("type_desc", TType.Str(60)) }),
        ["sys.tables"] = ("sys_tables", new[] { new Col("name", TType.Str(128)), new Col("object_id", TType.Int), new Col("schema_id", TType.Int),
            new Col("type", TType.Str(2)), new Col("type_desc", TType.Str(60)) }),
        ["sys.views"] = ("sys_views", new[] { new Col("name", TType.Str(128)), new Col("object_id", TType.Int), new Col("schema_id", TType.Int),
            new Col("type", TType.Str(2)), new Col("type_desc", TType.Str(60)) }),
        ["sys.databases"] = ("sys_databases", new[] { new Col("name", TType.Str(128)), new Col("database_id", TType.Int) }),
        ["sysdatabases"] = ("sys_databases", new[] { new Col("name", TType.Str(128)), new Col("dbid", TType.Int) }),
        ["information_schema.tables"] = ("information_schema_tables", new[] { new Col("TABLE_CATALOG", TType.Str(128)),
            new Col("TABLE_SCHEMA", TType.Str(128)), new Col("TABLE_NAME", TType.Str(128)), new Col("TABLE_TYPE", TType.Str(10)) }),
        ["information_schema.columns"] = ("information_schema_columns", new[] { new Col("TABLE_NAME", TType.Str(128)),
            new Col("COLUMN_NAME", TType.Str(128)), new Col("ORDINAL_POSITION", TType.Int), new Col("DATA_TYPE", TType.Str(128)),
            new Col("COLUMN_DEFAULT", TType.Str(4000)), new Col("IS_NULLABLE", TType.Str(3)) }),
    };

    (string Sql, List<Col> Cols, string Table) ResolveTable(SchemaObjectName n)
    {
        string db = n.DatabaseIdentifier?.Value, schema = n.SchemaIdentifier?.Value, name = n.BaseIdentifier.Value;
        // A name starting with # is rejected here, while SQL Server creates and reads such
        // temporary tables in tempdb.
        if (name.StartsWith("#")) throw Unsupported("temporary tables");
        string key = schema == null || schema.Equals("dbo", StringComparison.OrdinalIgnoreCase) ? name : schema + "." + name;
        if (SysViews.TryGetValue(key, out var sv))
        {
            if (sv.Sql == "sys_databases") Eng.RefreshDatabases();
            return (sv.Sql, sv.Cols.ToList(), null);
        }
        // A database prefix is accepted only when it names the current database, while SQL Server
        // resolves three-part names against other databases on the same server.
        if (db != null && !db.Equals(Eng.Database, StringComparison.OrdinalIgnoreCase))
            throw Unsupported($"references to another database ('{db}.{schema}.{name}')");
        if (schema == null && ctes.TryGetValue(name, out var cc)) return (Q(name), cc, null);
        // Apart from the system views above, the table is looked up by its base name alone, so a
        // schema other than dbo is not kept apart as it is in SQL Server.
        var t = Eng.GetTable(name);
        return (Q(t?.Name ?? name), t?.Cols.Select(c => new Col(c.Name, c.Type)).ToList() ?? new List<Col>(), t?.Name ?? name);
    }

    // ---------------------------------------------------------------- statements
    string With(WithCtesAndXmlNamespaces w, string extra = null)
    {
        var parts = new List<string>();
        if (w != null)
            foreach (var cte in w.CommonTableExpressions)
            {
                string name = cte.ExpressionName.Value;
                var (qs, cols) = Query(cte.QueryExpression);
                var names = cte.Columns.Select(c => c.Value).ToList();
                if (names.Count > 0) cols = cols.Select((c, i) => new Col(i < names.Count ? names[i] : c.Name, c.Type)).ToList();
                ctes[name] = cols;
                parts.Add(Q(name) + (names.Count > 0 ? "(" + string.Join(", ", names.Select(Q)) + ")" : "") + " AS (" + qs + ")");
            }
        if (extra != null) parts.Add(extra);
        return parts.Count == 0 ? "" : "WITH RECURSIVE " + string.Join(", ", parts) + " ";
    }

    public (string Sql, List<Col> Cols) Select(SelectStatement s)
    {
        // SELECT ... INTO is rejected here, while SQL Server creates a new table from the query's
        // result.
        if (s.Into != null) throw Unsupported("SELECT ... INTO");
        string with = With(s.WithCtesAndXmlNamespaces);
        var (q, cols) = Query(s.QueryExpression);
        return (with + q, cols);
    }

    public (string Sql, List<Col> Cols) Query(QueryExpression q, bool inCompound = false)
    {
        switch (q)
        {
            case QuerySpecification qs: return QuerySpec(qs, inCompound);
            case QueryParenthesisExpression p:
                {
                    var (s, c) = Query(p.QueryExpression);
                    string tail = OrderAndLimit(p.OrderByClause, null, p.OffsetClause);
                    return (inCompound || tail.Length > 0 ? "SELECT * FROM (" + s + ")" + tail : s, c);
                }
            case BinaryQueryExpression b:
                {
                    var (l, lc) = Query(b.FirstQueryExpression, true);
                    var (r, rc) = Query(b.SecondQueryExpression, true);
                    string op = b.BinaryQueryExpressionType switch
                    {
                        BinaryQueryExpressionType.Union => b.All ? "UNION ALL" : "UNION",
                        BinaryQueryExpressionType.Except => "EXCEPT",
                        _ => "INTERSECT"
                    };
                    var cols = lc.Count == rc.Count ? lc.Select((c, i) => new Col(c.Name, TType.Higher(c.Type, rc[i].Type))).ToList() : lc;
                    string tail = OrderAndLimit(b.OrderByClause, null, b.OffsetClause);
                    string sql = l + " " + op + " " + r + tail;
                    return (inCompound && tail.Length > 0 ? "SELECT * FROM (" + sql + ")" : sql, cols);
                }
            default: throw Unsupported(q.GetType().Name);
        }
    }

    string OrderAndLimit(OrderByClause ob, TopRowFilter top, OffsetClause off)
    {
        var sb = new StringBuilder();
        if (ob != null)
            sb.Append(" ORDER BY ").Append(string.Join(", ", ob.OrderByElements.Select(o =>
                (o.Expression is IntegerLiteral i ? i.Value : E(o.Expression)) + (o.SortOrder == SortOrder.Descending ? " DESC" : ""))));
        if (top != null)
        {
            // TOP ... PERCENT is rejected here, while SQL Server returns that share of the rows.
            if (top.Percent) throw Unsupported("TOP ... PERCENT");
            sb.Append(" LIMIT ").Append(E(top.Expression));
        }
        else if (off != null)
            sb.Append(" LIMIT ").Append(off.FetchExpression != null ? E(off.FetchExpression) : "-1").Append(" OFFSET ").Append(E(off.OffsetExpression));
        return sb.ToString();
    }

    (string, List<Col>) QuerySpec(QuerySpecification q, bool inCompound)
    {
        var scope = new QScope { Parent = cur };
        cur = scope;
        try
        {
            var sb = new StringBuilder("SELECT ");
            if (q.UniqueRowFilter == UniqueRowFilter.Distinct) sb.Append("DISTINCT ");
            string from = q.FromClause == null ? null : string.Join(", ", q.FromClause.TableReferences.Select(TableRef));
            var items = new List<string>();
            var cols = new List<Col>();
            foreach (var el in q.SelectElements)
                switch (el)
                {
                    case SelectScalarExpression se:
                        {
                            string name = se.ColumnName?.Value ?? (se.Expression is ColumnReferenceExpression { ColumnType: ColumnType.Regular } cr
                                ? cr.MultiPartIdentifier.Identifiers.Last().Value : "");
                            string x = E(se.Expression);
                            items.Add(name.Length > 0 ? x + " AS " + Q(name) : x);
                            cols.Add(new Col(name, TypeOf(se.Expression)));
                            break;
                        }
                    case SelectStarExpression ss:
                        if (ss.Qualifier == null)
                        {
                            items.Add("*");
                            foreach (var s in scope.Sources) cols.AddRange(s.Cols);
                        }
                        else
                        {
                            string qual = ss.Qualifier.Identifiers.Last().Value;
                            var src = scope.Sources.FirstOrDefault(s => s.Alias.Equals(qual, StringComparison.OrdinalIgnoreCase));
                            items.Add(Q(src?.Alias ?? qual) + ".*");
                            if (src != null) cols.AddRange(src.Cols);
                        }
                        break;
                    case SelectSetVariable sv:
                        {
                            var x = AssignExpr(sv.Variable.Name, sv.AssignmentKind, sv.Expression, out var t);
                            items.Add(x);
                            Assignments.Add((sv.Variable.Name, t));
                            cols.Add(new Col("", t));
                            break;
                        }
                    default: throw Unsupported(el.GetType().Name);
                }
            sb.Append(string.Join(", ", items));
            if (from != null) sb.Append(" FROM ").Append(from);
            if (q.WhereClause != null)
            {
                // WHERE CURRENT OF is rejected because this stub has no cursors, unlike SQL
                // Server.
                if (q.WhereClause.Cursor != null) throw Unsupported("cursors");
                sb.Append(" WHERE ").Append(B(q.WhereClause.SearchCondition));
            }
            if (q.GroupByClause != null)
            {
                // WITH ROLLUP and WITH CUBE are rejected here, and so are grouping sets in the
                // next statement, while SQL Server supports both.
                if (q.GroupByClause.GroupByOption != GroupByOption.None) throw Unsupported("GROUP BY WITH ROLLUP/CUBE");
                sb.Append(" GROUP BY ").Append(string.Join(", ", q.GroupByClause.GroupingSpecifications.Select(g =>
                    g is ExpressionGroupingSpecification eg ? E(eg.Expression) : throw Unsupported("grouping sets"))));
            }
            if (q.HavingClause != null) sb.Append(" HAVING ").Append(B(q.HavingClause.SearchCondition));
            string tail = OrderAndLimit(q.OrderByClause, q.TopRowFilter, q.OffsetClause);
            sb.Append(tail);
            string sql = sb.ToString();
            return (inCompound && tail.Length > 0 ? "SELECT * FROM (" + sql + ")" : sql, cols);
        }
        finally { cur = scope.Parent; }
    }

    string TableRef(TableReference t)
    {
        switch (t)
        {
            case NamedTableReference n:
                {
                    var (sql, cols, table) = ResolveTable(n.SchemaObject);
                    string alias = n.Alias?.Value ?? n.SchemaObject.BaseIdentifier.Value;
                    cur.Sources.Add(new Source { Alias = alias, Cols = cols, Table = table });
                    return sql + " AS " + Q(alias);
                }
            case QueryDerivedTable d:
                {
                    var (qs, cols) = Query(d.QueryExpression);
                    var names = d.Columns.Select(c => c.Value).ToList();
                    if (names.Count > 0) cols = cols.Select((c, i) => new Col(i < names.Count ? names[i] : c.Name, c.Type)).ToList();
                    string alias = d.Alias?.Value ?? throw new SqlError(102, "Incorrect syntax: a derived table needs an alias.");
                    cur.Sources.Add(new Source { Alias = alias, Cols = cols });
                    return "(" + qs + ") AS " + Q(alias);
                }
            case QualifiedJoin j:
                {
                    string a = TableRef(j.FirstTableReference), b = TableRef(j.SecondTableReference);
                    string kw = j.QualifiedJoinType switch
                    {
                        QualifiedJoinType.Inner => "JOIN", QualifiedJoinType.LeftOuter => "LEFT JOIN",
                        QualifiedJoinType.RightOuter => "RIGHT JOIN", _ => "FULL JOIN"
                    };
                    return a + " " + kw + " " + b + " ON " + B(j.SearchCondition);
                }
            case UnqualifiedJoin u:
                {
                    // CROSS APPLY and OUTER APPLY are rejected here; only CROSS JOIN is
                    // translated, while SQL Server supports all three.
                    if (u.UnqualifiedJoinType != UnqualifiedJoinType.CrossJoin) throw Unsupported("CROSS/OUTER APPLY");
                    return TableRef(u.FirstTableReference) + " CROSS JOIN " + TableRef(u.SecondTableReference);
                }
            case JoinParenthesisTableReference p: return "(" + TableRef(p.Join) + ")";
            default: throw Unsupported(t.GetType().Name);
        }
    }

    // ---------------------------------------------------------------- DML
    public (string Sql, TableInfo Table) Insert(InsertStatement st)
    {
        var spec = st.InsertSpecification;
        // OUTPUT and OUTPUT INTO clauses are rejected here, while SQL Server returns or stores the
        // affected rows. UPDATE and DELETE reject them in the same way.
        if (spec.OutputClause != null || spec.OutputIntoClause != null) throw Unsupported("OUTPUT clauses");
        if (spec.Target is not NamedTableReference tr) throw Unsupported("INSERT into this target");
        var table = Eng.GetTable(tr.SchemaObject.BaseIdentifier.Value)
            ?? throw new SqlError(208, $"Invalid object name '{tr.SchemaObject.BaseIdentifier.Value}'.");
        // Inserting into a view is rejected here, while SQL Server allows it through an updatable
        // view.
        if (table.IsView) throw Unsupported("INSERT into a view");
        var cols = spec.Columns.Count > 0
            ? spec.Columns.Select(c => table.Col(c.MultiPartIdentifier.Identifiers.Last().Value)
                ?? throw new SqlError(207, $"Invalid column name '{c.MultiPartIdentifier.Identifiers.Last().Value}'.")).ToList()
            : table.Cols.Where(c => !c.Identity).ToList();
        var defs = table.Cols.Where(c => c.Default != null && !cols.Contains(c)).ToList();
        string names = string.Join(", ", cols.Concat(defs).Select(c => Q(c.Name)));
        string head = "INSERT INTO " + Q(table.Name);
        var scope = new QScope { Parent = cur };
        cur = scope;
        try
        {
            switch (spec.InsertSource)
            {
                case ValuesInsertSource v when v.IsDefaultValues:
                    return (With(st.WithCtesAndXmlNamespaces) + head + (defs.Count == 0 ? " DEFAULT VALUES"
                        : " (" + names + ") VALUES (" + string.Join(", ", defs.Select(DefaultSql)) + ")"), table);
                case ValuesInsertSource v:
                    {
                        var rows = v.RowValues.Select(rv =>
                        {
                            if (rv.ColumnValues.Count != cols.Count)
                                throw new SqlError(rv.ColumnValues.Count < cols.Count ? 109 : 110, rv.ColumnValues.Count < cols.Count
                                    ? "There are more columns in the INSERT statement than values specified in the VALUES clause. The number of values in the VALUES clause must match the number of columns specified in the INSERT statement."
                                    : "There are fewer columns in the INSERT statement than values specified in the VALUES clause. The number of values in the VALUES clause must match the number of columns specified in the INSERT statement.");
                            return "(" + string.Join(", ", rv.ColumnValues.Select((x, i) => x is DefaultLiteral ? DefaultSql(cols[i]) : ConvTo(x, cols[i].Type))
                                .Concat(defs.Select(DefaultSql))) + ")";
                        });
                        return (With(st.WithCtesAndXmlNamespaces) + head + " (" + names + ") VALUES " + string.Join(", ", rows), table);
                    }
                case SelectInsertSource s:
                    {
                        string userWith = With(st.WithCtesAndXmlNamespaces);
                        var (qs, qcols) = Query(s.Select);
                        var src = Enumerable.Range(1, cols.Count).Select(i => "c" + i).ToList();
                        string cte = "__src(" + string.Join(", ", src) + ") AS (" + qs + ")";
                        string with = userWith.Length == 0 ? "WITH " + cte + " " : userWith.TrimEnd() + ", " + cte + " ";
                        var vals = cols.Select((c, i) => ConvSql(src[i], i < qcols.Count ? qcols[i].Type : TType.Unknown, c.Type))
                            .Concat(defs.Select(DefaultSql));
                        return (with + head + " (" + names + ") SELECT " + string.Join(", ", vals) + " FROM __src", table);
                    }
                // INSERT ... EXEC is rejected here, while SQL Server inserts the result set of the
                // executed procedure or batch.
                default: throw Unsupported("INSERT ... EXEC");
            }
        }
        finally { cur = scope.Parent; }
    }

    static readonly Dictionary<string, ScalarExpression> DefaultCache = new();

    string DefaultSql(ColInfo c)
    {
        if (c.Default == null) return "NULL";
        ScalarExpression x;
        lock (DefaultCache)
            if (!DefaultCache.TryGetValue(c.Default, out x))
            {
                var frag = new TSql160Parser(true).Parse(new StringReader("SELECT " + c.Default), out var errs);
                if (errs.Count > 0) throw new SqlError(102, $"Bad default for column '{c.Name}': {errs[0].Message}");
                x = ((SelectScalarExpression)((QuerySpecification)((SelectStatement)((TSqlScript)frag).Batches[0].Statements[0]).QueryExpression).SelectElements[0]).Expression;
                DefaultCache[c.Default] = x;
            }
        return ConvTo(x, c.Type);
    }

    public (string Sql, TableInfo Table) Update(UpdateStatement st)
    {
        var spec = st.UpdateSpecification;
        if (spec.OutputClause != null || spec.OutputIntoClause != null) throw Unsupported("OUTPUT clauses");
        if (spec.Target is not NamedTableReference tn) throw Unsupported("UPDATE of this target");
        string with = With(st.WithCtesAndXmlNamespaces);
        string name = tn.SchemaObject.BaseIdentifier.Value;
        var scope = new QScope { Parent = cur };
        cur = scope;
        try
        {
            if (spec.FromClause == null)
            {
                var table = Eng.GetTable(name) ?? throw new SqlError(208, $"Invalid object name '{name}'.");
                scope.Sources.Add(new Source { Alias = name, Table = table.Name, Cols = table.Cols.Select(c => new Col(c.Name, c.Type)).ToList() });
                string sets = SetClauses(spec.SetClauses, table);
                string where = spec.WhereClause != null ? B(spec.WhereClause.SearchCondition) : null;
                if (spec.TopRowFilter != null)
                    where = "rowid IN (SELECT rowid FROM " + Q(table.Name) + (where != null ? " WHERE " + where : "") + " LIMIT " + E(spec.TopRowFilter.Expression) + ")";
                return (with + "UPDATE " + Q(table.Name) + " SET " + sets + (where != null ? " WHERE " + where : ""), table);
            }
            else
            {
                // UPDATE TOP combined with a FROM clause is rejected here, while SQL Server
                // accepts it.
                if (spec.TopRowFilter != null) throw Unsupported("UPDATE TOP with FROM");
                scope.Qualify = true;
                string from = string.Join(", ", spec.FromClause.TableReferences.Select(TableRef));
                var src = scope.Sources.FirstOrDefault(s => s.Alias.Equals(name, StringComparison.OrdinalIgnoreCase) && s.Table != null);
                var table = Eng.GetTable(src?.Table ?? name) ?? throw new SqlError(208, $"Invalid object name '{name}'.");
                string where = spec.WhereClause != null ? B(spec.WhereClause.SearchCondition) : null;
                string sets = SetClauses(spec.SetClauses, table);
                if (src != null)
                    return (with + "UPDATE " + Q(table.Name) + " AS \"__u\" SET " + sets + " FROM " + from + " WHERE \"__u\".rowid = " + Q(src.Alias) + ".rowid"
                        + (where != null ? " AND (" + where + ")" : ""), table);
                return (with + "UPDATE " + Q(table.Name) + " SET " + sets + " FROM " + from + (where != null ? " WHERE " + where : ""), table);
            }
        }
        finally { cur = scope.Parent; }
    }

    string SetClauses(IList<SetClause> clauses, TableInfo table) => string.Join(", ", clauses.Select(sc =>
    {
        if (sc is not AssignmentSetClause a || a.Variable != null || a.Column == null) throw Unsupported("this SET clause");
        string cn = a.Column.MultiPartIdentifier.Identifiers.Last().Value;
        var c = table.Col(cn) ?? throw new SqlError(207, $"Invalid column name '{cn}'.");
        if (c.Identity) throw new SqlError(8102, $"Cannot update identity column '{c.Name}'.");
        string v = a.AssignmentKind == AssignmentKind.Equals ? ConvTo(a.NewValue, c.Type)
            : ConvSql(E(Compound(a.Column, a.AssignmentKind, a.NewValue)), TypeOf(Compound(a.Column, a.AssignmentKind, a.NewValue)), c.Type);
        return Q(c.Name) + " = " + v;
    }));

    public (string Sql, TableInfo Table) Delete(DeleteStatement st)
    {
        var spec = st.DeleteSpecification;
        if (spec.OutputClause != null || spec.OutputIntoClause != null) throw Unsupported("OUTPUT clauses");
        if (spec.Target is not NamedTableReference tn) throw Unsupported("DELETE of this target");
        string with = With(st.WithCtesAndXmlNamespaces);
        string name = tn.SchemaObject.BaseIdentifier.Value;
        var scope = new QScope { Parent = cur };
        cur = scope;
        try
        {
            string from = spec.FromClause == null ? null : string.Join(", ", spec.FromClause.TableReferences.Select(TableRef));
            var src = scope.Sources.FirstOrDefault(s => s.Alias.Equals(name, StringComparison.OrdinalIgnoreCase) && s.Table != null);
            var table = Eng.GetTable(src?.Table ?? name) ?? throw new SqlError(208, $"Invalid object name '{name}'.");
            if (src == null) scope.Sources.Add(new Source { Alias = name, Table = table.Name, Cols = table.Cols.Select(c => new Col(c.Name, c.Type)).ToList() });
            string where = spec.WhereClause != null ? B(spec.WhereClause.SearchCondition) : null;
            string limit = spec.TopRowFilter != null ? " LIMIT " + E(spec.TopRowFilter.Expression) : "";
            string cond;
            if (from == null)
                cond = limit.Length == 0 ? where : "rowid IN (SELECT rowid FROM " + Q(table.Name) + (where != null ? " WHERE " + where : "") + limit + ")";
            else if (src != null)
                cond = "rowid IN (SELECT " + Q(src.Alias) + ".rowid FROM " + from + (where != null ? " WHERE " + where : "") + limit + ")";
            else
                cond = "EXISTS (SELECT 1 FROM " + from + (where != null ? " WHERE " + where : "") + ")";
            return (with + "DELETE FROM " + Q(table.Name) + (cond != null ? " WHERE " + cond : ""), table);
        }
        finally { cur = scope.Parent; }
    }

    // ---------------------------------------------------------------- variables
    static ScalarExpression Compound(ScalarExpression target, AssignmentKind k, ScalarExpression x)
    {
        if (k == AssignmentKind.Equals) return x;
        var op = k switch
        {
            AssignmentKind.AddEquals => BinaryExpressionType.Add, AssignmentKind.SubtractEquals => BinaryExpressionType.Subtract,
            AssignmentKind.MultiplyEquals => BinaryExpressionType.Multiply, AssignmentKind.DivideEquals => BinaryExpressionType.Divide,
            AssignmentKind.ModEquals => BinaryExpressionType.Modulo, AssignmentKind.BitwiseAndEquals => BinaryExpressionType.BitwiseAnd,
            AssignmentKind.BitwiseOrEquals => BinaryExpressionType.BitwiseOr, _ => BinaryExpressionType.BitwiseXor
        };
        return new BinaryExpression { FirstExpression = target, SecondExpression = x, BinaryExpressionType = op };
    }

    /// <summary>The SQL of the value assigned to a variable (SET @v = x, SET @v += x, SELECT @v = x).</summary>
    public string AssignExpr(string var, AssignmentKind k, ScalarExpression x, out TType type)
    {
        Vars.Get(var);
        var full = Compound(new VariableReference { Name = var }, k, x);
        type = TypeOf(full);
        return E(full);
    }

    public string Scalar(ScalarExpression x, out TType type) { type = TypeOf(x); return E(x); }

    // ---------------------------------------------------------------- conversions
    string ConvTo(ScalarExpression x, TType target) => x is NullLiteral ? "NULL" : ConvSql(E(x), TypeOf(x), target);

    static string ConvSql(string sql, TType from, TType target)
    {
        if (target.Kind == Kind.DateTime && from.Kind != Kind.DateTime) return "t_dt(" + sql + ")";
        if (target.Kind == Kind.Bit && !from.IsNumeric) return "t_convert('bit', " + sql + ", NULL, '')";
        if (target.IsNumeric && from.IsString) return "t_num(" + sql + ")";
        if (target.IsString && from.Kind == Kind.DateTime) return "t_convert(" + Lit(target.ToString()) + ", " + sql + ", NULL, 'datetime')";
        if (target.Kind is Kind.Decimal or Kind.Money && from.Kind is Kind.Float or Kind.Real or Kind.Decimal or Kind.Unknown && target.Scale < 15)
            return "t_convert(" + Lit(target.ToString()) + ", " + sql + ", NULL, '')";
        return sql;
    }

    string Conv(DataTypeReference dt, ScalarExpression v, ScalarExpression style)
    {
        var to = TType.FromDataType(dt, true);
        var from = TypeOf(v);
        return "t_convert(" + Lit(to.ToString()) + ", " + E(v) + ", " + (style == null ? "NULL" : E(style)) + ", " + Lit(from.Known ? from.ToString() : "") + ")";
    }

    /// <summary>One side of a comparison with a value of type <paramref name="against"/>: date texts are read
    /// as dates when compared with a datetime, strings as numbers when compared with a number.</summary>
    string Side(ScalarExpression v, TType against)
    {
        var t = TypeOf(v);
        string s = E(v);
        if (against.Kind == Kind.DateTime && t.Kind != Kind.DateTime && t.Kind != Kind.Null) return "t_dt(" + s + ")";
        if (against.IsNumeric && t.IsString) return "t_num(" + s + ")";
        return s;
    }

    static bool Stringish(TType a, TType b) => (a.IsString || a.Kind == Kind.Unknown) && (b.IsString || b.Kind == Kind.Unknown) && (a.IsString || b.IsString);

    // ---------------------------------------------------------------- predicates
    public string B(BooleanExpression b)
    {
        switch (b)
        {
            case BooleanComparisonExpression c:
                {
                    string op = c.ComparisonType switch
                    {
                        BooleanComparisonType.Equals => "=", BooleanComparisonType.GreaterThan => ">", BooleanComparisonType.LessThan => "<",
                        BooleanComparisonType.GreaterThanOrEqualTo or BooleanComparisonType.NotLessThan => ">=",
                        BooleanComparisonType.LessThanOrEqualTo or BooleanComparisonType.NotGreaterThan => "<=",
                        BooleanComparisonType.NotEqualToBrackets or BooleanComparisonType.NotEqualToExclamation => "<>",
                        _ => throw Unsupported("*= joins")
                    };
                    var lt = TypeOf(c.FirstExpression); var rt = TypeOf(c.SecondExpression);
                    string l = Side(c.FirstExpression, rt), r = Side(c.SecondExpression, lt);
                    if (Stringish(lt, rt)) r += " COLLATE TSQL";
                    return "(" + l + " " + op + " " + r + ")";
                }
            case BooleanBinaryExpression bb:
                return "(" + B(bb.FirstExpression) + (bb.BinaryExpressionType == BooleanBinaryExpressionType.And ? " AND " : " OR ") + B(bb.SecondExpression) + ")";
            case BooleanNotExpression n: return "(NOT " + B(n.Expression) + ")";
            case BooleanParenthesisExpression p: return "(" + B(p.Expression) + ")";
            case BooleanIsNullExpression n: return "(" + E(n.Expression) + (n.IsNot ? " IS NOT NULL)" : " IS NULL)");
            case LikePredicate l:
                return "(" + E(l.FirstExpression) + (l.NotDefined ? " NOT LIKE " : " LIKE ") + E(l.SecondExpression)
                    + (l.EscapeExpression != null ? " ESCAPE " + E(l.EscapeExpression) : "") + ")";
            case InPredicate i:
                {
                    var t = TypeOf(i.Expression);
                    string x = E(i.Expression);
                    string list;
                    if (i.Subquery != null) list = Query(i.Subquery.QueryExpression).Sql;
                    else
                    {
                        list = string.Join(", ", i.Values.Select(v => Side(v, t)));
                        if (t.IsString || (t.Kind == Kind.Unknown && i.Values.Any(v => TypeOf(v).IsString))) x += " COLLATE TSQL";
                    }
                    return "(" + x + (i.NotDefined ? " NOT IN (" : " IN (") + list + "))";
                }
            case ExistsPredicate e: return "EXISTS (" + Query(e.Subquery.QueryExpression).Sql + ")";
            case BooleanTernaryExpression t:
                {
                    var tt = TypeOf(t.FirstExpression);
                    string lo = Side(t.SecondExpression, tt), hi = Side(t.ThirdExpression, tt);
                    if (Stringish(tt, TypeOf(t.SecondExpression))) { lo += " COLLATE TSQL"; hi += " COLLATE TSQL"; }
                    return "(" + E(t.FirstExpression) + (t.TernaryExpressionType == BooleanTernaryExpressionType.NotBetween ? " NOT BETWEEN " : " BETWEEN ")
                        + lo + " AND " + hi + ")";
                }
            // Only = against a subquery is translated, as SQL IN, which also covers = ANY and =
            // SOME. In SQL Server, a plain = (subquery) fails when the subquery returns more than
            // one row, but here it matches any of those rows. Other operators with ANY, SOME or
            // ALL are rejected here, while SQL Server evaluates them.
            case SubqueryComparisonPredicate s when s.ComparisonType == BooleanComparisonType.Equals && s.SubqueryComparisonPredicateType != SubqueryComparisonPredicateType.All:
                return "(" + E(s.Expression) + " IN (" + Query(s.Subquery.QueryExpression).Sql + "))";
            default: throw Unsupported(b.GetType().Name);
        }
    }

    // ---------------------------------------------------------------- expressions
    public string E(ScalarExpression e)
    {
        switch (e)
        {
            case null: return "NULL";
            case IntegerLiteral i: return i.Value;
            case NumericLiteral n: return n.Value.StartsWith(".") ? "0" + n.Value : n.Value;
            case RealLiteral r: return r.Value;
            case MoneyLiteral m: return m.Value.TrimStart('$', '￥', '¥');
            case StringLiteral s: return Lit(s.Value);
            case NullLiteral: return "NULL";
            case BinaryLiteral bl: return "X'" + (bl.Value.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? bl.Value.Substring(2) : bl.Value) + "'";
            case DefaultLiteral: throw new SqlError(102, "Incorrect syntax near the keyword 'DEFAULT'.");
            case VariableReference v: return P(Vars.Get(v.Name).Value);
            case GlobalVariableExpression g: return P(Eng.Global(g.Name));
            case ColumnReferenceExpression c: return Column(c);
            case ParenthesisExpression p: return "(" + E(p.Expression) + ")";
            case UnaryExpression u:
                return u.UnaryExpressionType switch
                {
                    UnaryExpressionType.Negative => "(-" + NumSide(u.Expression) + ")",
                    UnaryExpressionType.BitwiseNot => "(~" + NumSide(u.Expression) + ")",
                    _ => E(u.Expression)
                };
            case BinaryExpression b: return Binary(b);
            case FunctionCall f: return Function(f);
            case LeftFunctionCall l: return "t_left(" + E(l.Parameters[0]) + ", " + E(l.Parameters[1]) + ")";
            case RightFunctionCall r: return "t_right(" + E(r.Parameters[0]) + ", " + E(r.Parameters[1]) + ")";
            case CastCall cc: return Conv(cc.DataType, cc.Parameter, null);
            case ConvertCall cv: return Conv(cv.DataType, cv.Parameter, cv.Style);
            case TryCastCall tc: return Conv(tc.DataType, tc.Parameter, null);
            case TryConvertCall tv: return Conv(tv.DataType, tv.Parameter, tv.Style);
            case SearchedCaseExpression sc:
                {
                    var t = TypeOf(sc);
                    return "CASE" + string.Concat(sc.WhenClauses.Select(w => " WHEN " + B(w.WhenExpression) + " THEN " + ConvTo(w.ThenExpression, t)))
                        + (sc.ElseExpression != null ? " ELSE " + ConvTo(sc.ElseExpression, t) : "") + " END";
                }
            case SimpleCaseExpression sc:
                {
                    var t = TypeOf(sc); var it = TypeOf(sc.InputExpression);
                    return "CASE " + E(sc.InputExpression) + (it.IsString ? " COLLATE TSQL" : "")
                        + string.Concat(sc.WhenClauses.Select(w => " WHEN " + Side(w.WhenExpression, it) + " THEN " + ConvTo(w.ThenExpression, t)))
                        + (sc.ElseExpression != null ? " ELSE " + ConvTo(sc.ElseExpression, t) : "") + " END";
                }
            case CoalesceExpression ce:
                {
                    var t = TypeOf(ce);
                    return ce.Expressions.Count == 1 ? E(ce.Expressions[0]) : "coalesce(" + string.Join(", ", ce.Expressions.Select(x => ConvTo(x, t))) + ")";
                }
            case NullIfExpression ni: return "nullif(" + E(ni.FirstExpression) + ", " + Side(ni.SecondExpression, TypeOf(ni.FirstExpression)) + ")";
            case IIfCall ii:
                {
                    var t = TypeOf(ii);
                    return "CASE WHEN " + B(ii.Predicate) + " THEN " + ConvTo(ii.ThenExpression, t) + " ELSE " + ConvTo(ii.ElseExpression, t) + " END";
                }
            case ScalarSubquery sq: return "(" + Query(sq.QueryExpression).Sql + ")";
            case ParameterlessCall pc:
                // CURRENT_USER and SESSION_USER written without parentheses always give 'dbo'
                // here, while SQL Server gives the name of the current database user.
                return pc.ParameterlessCallType == ParameterlessCallType.CurrentTimestamp ? "t_getdate()"
                    : Lit(pc.ParameterlessCallType == ParameterlessCallType.SystemUser ? Eng.User : "dbo");
            default: throw Unsupported("the expression " + e.GetType().Name);
        }
    }

    string NumSide(ScalarExpression x) => TypeOf(x).IsString ? "t_num(" + E(x) + ")" : E(x);

    string Column(ColumnReferenceExpression c)
    {
        if (c.ColumnType == ColumnType.Wildcard)
            return c.MultiPartIdentifier == null ? "*" : Q(c.MultiPartIdentifier.Identifiers.Last().Value) + ".*";
        if (c.ColumnType != ColumnType.Regular || c.MultiPartIdentifier == null) throw Unsupported("$IDENTITY/$ROWGUID columns");
        var ids = c.MultiPartIdentifier.Identifiers;
        if (ids.Count == 1)
        {
            // In UPDATE/DELETE ... FROM, name the table of an unqualified column, since the target table is also in scope.
            for (var s = cur; s != null; s = s.Parent)
            {
                if (!s.Qualify) { if (s.Sources.Any(src => src.Cols.Any(col => col.Name.Equals(ids[0].Value, StringComparison.OrdinalIgnoreCase)))) break; continue; }
                var found = s.Sources.FirstOrDefault(src => src.Cols.Any(col => col.Name.Equals(ids[0].Value, StringComparison.OrdinalIgnoreCase)));
                if (found != null) return Q(found.Alias) + "." + Q(ids[0].Value);
            }
            return Q(ids[0].Value);
        }
        return Q(ids[^2].Value) + "." + Q(ids[^1].Value);
    }

    string Binary(BinaryExpression b)
    {
        var lt = TypeOf(b.FirstExpression); var rt = TypeOf(b.SecondExpression);
        string l = E(b.FirstExpression), r = E(b.SecondExpression);
        bool ld = lt.Kind == Kind.DateTime, rd = rt.Kind == Kind.DateTime;
        switch (b.BinaryExpressionType)
        {
            case BinaryExpressionType.Add:
                if (ld && !rd) return "t_dateadd('dd', " + r + ", " + l + ")";
                if (rd && !ld) return "t_dateadd('dd', " + l + ", " + r + ")";
                if (lt.IsString && rt.IsString) return "(" + l + " || " + r + ")";
                if (lt.IsNumeric && rt.IsNumeric) return "(" + l + " + " + r + ")";
                if (lt.IsNumeric && rt.IsString) return "(" + l + " + t_num(" + r + "))";
                if (rt.IsNumeric && lt.IsString) return "(t_num(" + l + ") + " + r + ")";
                return "t_add(" + l + ", " + r + ")";
            case BinaryExpressionType.Subtract when ld && !rd:
                return "t_dateadd('dd', -(" + r + "), " + l + ")";
            case BinaryExpressionType.Subtract when ld && rd:
                return "(julianday(" + l + ") - julianday(" + r + "))";
        }
        if (lt.IsString) l = "t_num(" + l + ")";
        if (rt.IsString) r = "t_num(" + r + ")";
        switch (b.BinaryExpressionType)
        {
            case BinaryExpressionType.Subtract: return "(" + l + " - " + r + ")";
            case BinaryExpressionType.Multiply: return "(" + l + " * " + r + ")";
            case BinaryExpressionType.Divide:
                bool exact = lt.Kind is Kind.Decimal or Kind.Money or Kind.Float or Kind.Real || rt.Kind is Kind.Decimal or Kind.Money or Kind.Float or Kind.Real;
                return exact ? "(CAST(" + l + " AS REAL) / " + r + ")" : "(" + l + " / " + r + ")";
            case BinaryExpressionType.Modulo: return "(" + l + " % " + r + ")";
            case BinaryExpressionType.BitwiseAnd: return "(" + l + " & " + r + ")";
            case BinaryExpressionType.BitwiseOr: return "(" + l + " | " + r + ")";
            default: return "((" + l + " | " + r + ") - (" + l + " & " + r + "))";
        }
    }

    static string PartArg(ScalarExpression x)
    {
        string p = x switch
        {
            ColumnReferenceExpression c => c.MultiPartIdentifier.Identifiers.Last().Value,
            IdentifierLiteral i => i.Value,
            StringLiteral s => s.Value,
            _ => throw new SqlError(155, "Invalid date part (" + x.GetType().Name + ").")
        };
        return Lit(Val.Part(p));
    }

    string ConstString(ScalarExpression x) => x switch
    {
        StringLiteral s => s.Value,
        VariableReference v => Val.IsNull(Vars.Get(v.Name).Value) ? null : Val.ToText(Vars.Get(v.Name).Value, null),
        _ => throw Unsupported("a non-constant argument here")
    };

    string Over(OverClause o)
    {
        if (o == null) return "";
        var parts = new List<string>();
        if (o.Partitions.Count > 0) parts.Add("PARTITION BY " + string.Join(", ", o.Partitions.Select(E)));
        if (o.OrderByClause != null) parts.Add(OrderAndLimit(o.OrderByClause, null, null).Trim());
        return " OVER (" + string.Join(" ", parts) + ")";
    }

    static readonly HashSet<string> Passthrough = new() { "upper", "lower", "ltrim", "rtrim", "abs", "nullif" };

    string Function(FunctionCall f)
    {
        string name = f.FunctionName.Value.ToLowerInvariant();
        // A qualified call such as dbo.f(...) always fails with error 4121 here, so user-defined
        // functions can't be called, while SQL Server runs them.
        if (f.CallTarget != null)
            throw new SqlError(4121, $"Cannot find either column \"{f.CallTarget}\" or the user-defined function or aggregate \"{f.FunctionName.Value}\", or the name is ambiguous.");
        var a = f.Parameters;
        string A(int i) => i < a.Count ? E(a[i]) : throw new SqlError(174, $"The {f.FunctionName.Value} function requires more arguments.", 15);
        string All() => string.Join(", ", a.Select(E));
        string distinct = f.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "";
        string over = Over(f.OverClause);
        switch (name)
        {
            case "getdate": case "sysdatetime": case "current_timestamp": return "t_getdate()";
            case "getutcdate": case "sysutcdatetime": return "t_getutcdate()";
            case "datediff": case "datediff_big": return "t_datediff(" + PartArg(a[0]) + ", " + A(1) + ", " + A(2) + ")";
            case "dateadd": return "t_dateadd(" + PartArg(a[0]) + ", " + A(1) + ", " + A(2) + ")";
            case "datepart": return "t_datepart(" + PartArg(a[0]) + ", " + A(1) + ")";
            case "datename": return "t_datename(" + PartArg(a[0]) + ", " + A(1) + ")";
            case "year": return "t_datepart('yy', " + A(0) + ")";
            case "month": return "t_datepart('mm', " + A(0) + ")";
            case "day": return "t_datepart('dd', " + A(0) + ")";
            case "isnull": return "ifnull(" + A(0) + ", " + ConvTo(a[1], TypeOf(a[0]).Known ? TypeOf(a[0]) : TypeOf(a[1])) + ")";
            case "len": return "t_len(" + A(0) + ")";
            case "datalength": return "t_datalength(" + A(0) + ")";
            case "charindex": return "t_charindex(" + All() + ")";
            case "substring": return "t_substring(" + A(0) + ", " + A(1) + ", " + A(2) + ")";
            case "replace": return "t_replace(" + A(0) + ", " + A(1) + ", " + A(2) + ")";
            // Only one-argument TRIM is translated, and it trims spaces only. SQL Server also
            // accepts TRIM(characters FROM string), which is rejected here.
            case "trim": return a.Count == 1 ? "trim(" + A(0) + ", ' ')" : throw Unsupported("TRIM ... FROM");
            case "round": return "t_round(" + A(0) + ", " + A(1) + ")";
            case "floor": case "ceiling": case "power": case "sqrt": case "sign": case "replicate": case "reverse": case "stuff":
            case "isnumeric": case "isdate": case "char": case "ascii":
                return "t_" + name + "(" + All() + ")";
            case "nchar": return "t_char(" + A(0) + ")";
            case "unicode": return "t_ascii(" + A(0) + ")";
            case "space": return "t_replicate(' ', " + A(0) + ")";
            case "concat": return "t_concat(" + All() + ")";
            case "count": case "count_big":
                return "count(" + distinct + (a.Count == 0 || a[0] is ColumnReferenceExpression { ColumnType: ColumnType.Wildcard } ? "*" : A(0)) + ")" + over;
            case "sum": case "min": case "max": return name + "(" + distinct + A(0) + ")" + over;
            case "avg":
                return TypeOf(a[0]).IsInteger ? "CAST(avg(" + distinct + A(0) + ")" + over + " AS INTEGER)" : "avg(" + distinct + A(0) + ")" + over;
            case "row_number": case "rank": case "dense_rank": case "ntile": case "lag": case "lead": case "first_value": case "last_value":
                if (f.OverClause == null) throw new SqlError(10753, $"The function '{name}' must have an OVER clause.");
                return name + "(" + All() + ")" + over;
            case "newid": return "t_newid()";
            case "scope_identity": return P(Eng.ScopeIdentity);
            case "ident_current": return P(Eng.IdentCurrent(ConstString(a[0])));
            case "object_id": return P(Eng.ObjectId(ConstString(a[0])));
            case "objectproperty":
                {
                    string prop = ConstString(a[1])?.ToLowerInvariant();
                    // Only the table and view properties are tested here, and every other property
                    // gives 0, while SQL Server reports the other properties it knows for the
                    // object.
                    string cond = prop switch { "isusertable" or "istable" => "type = 'table'", "isview" => "type = 'view'", _ => "0" };
                    return "(SELECT CASE WHEN " + cond + " THEN 1 ELSE 0 END FROM main.sqlite_master WHERE rowid = " + A(0) + ")";
                }
            case "db_name": return P(a.Count == 0 ? Eng.Database : Eng.DbName(ConstString(a[0])));
            case "db_id": return P(Eng.DbId(a.Count == 0 ? Eng.Database : ConstString(a[0])));
            // These functions always give 'dbo' here, whatever the login, while SQL Server gives
            // the name of the current database user.
            case "user_name": case "current_user": case "session_user": return P("dbo");
            case "suser_sname": case "suser_name": case "system_user": return P(Eng.User);
            case "host_name": return P(Environment.MachineName);
            // This always gives 0 here, as if full-text search were not installed, while SQL
            // Server reports the actual value of the property asked for.
            case "fulltextserviceproperty": return "0";   // no full-text search here
            default:
                if (Passthrough.Contains(name)) return name + "(" + All() + ")";
                throw new SqlError(195, $"'{f.FunctionName.Value}' is not a recognized built-in function name.", 15);
        }
    }

    // ---------------------------------------------------------------- static types
    TType ColType(ColumnReferenceExpression c)
    {
        if (c.MultiPartIdentifier == null) return TType.Unknown;
        var ids = c.MultiPartIdentifier.Identifiers;
        string name = ids[^1].Value, qual = ids.Count > 1 ? ids[^2].Value : null;
        for (var s = cur; s != null; s = s.Parent)
            foreach (var src in s.Sources)
            {
                if (qual != null && !src.Alias.Equals(qual, StringComparison.OrdinalIgnoreCase)
                    && !(src.Table ?? "").Equals(qual, StringComparison.OrdinalIgnoreCase)) continue;
                var col = src.Cols.FirstOrDefault(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
                if (col != null) return col.Type;
            }
        return TType.Unknown;
    }

    public TType TypeOf(ScalarExpression e)
    {
        switch (e)
        {
            case IntegerLiteral i: return long.TryParse(i.Value, out var l) && l is >= int.MinValue and <= int.MaxValue ? TType.Int : TType.Dec(Math.Max(i.Value.Length, 10), 0);
            case NumericLiteral n:
                {
                    string v = n.Value.TrimStart('-', '+'); int dot = v.IndexOf('.');
                    int s = dot < 0 ? 0 : v.Length - dot - 1, p = v.Replace(".", "").TrimStart('0').Length;
                    return TType.Dec(Math.Max(p, s), s);
                }
            case RealLiteral: return TType.Float;
            case MoneyLiteral: return TType.Money;
            case StringLiteral s: return TType.Str(Math.Max(1, s.Value.Length), s.IsNational ? "nvarchar" : "varchar");
            case NullLiteral: return TType.Null;
            case VariableReference v: return Vars.Get(v.Name).Type;
            case GlobalVariableExpression g: return Eng.GlobalType(g.Name);
            case ColumnReferenceExpression c: return ColType(c);
            case ParenthesisExpression p: return TypeOf(p.Expression);
            case UnaryExpression u: return TypeOf(u.Expression);
            case BinaryExpression b:
                {
                    var lt = TypeOf(b.FirstExpression); var rt = TypeOf(b.SecondExpression);
                    if (b.BinaryExpressionType == BinaryExpressionType.Add && lt.IsString && rt.IsString)
                        return lt.Length < 0 || rt.Length < 0 || lt.Length + rt.Length > 4000 ? TType.Str(-1) : TType.Str(lt.Length + rt.Length);
                    if (b.BinaryExpressionType == BinaryExpressionType.Subtract && lt.Kind == Kind.DateTime && rt.Kind == Kind.DateTime) return TType.Float;
                    var h = TType.Higher(lt, rt);
                    if (h.Kind == Kind.Decimal && b.BinaryExpressionType == BinaryExpressionType.Divide) return TType.Dec(38, Math.Max(6, (int)h.Scale));
                    if (h.Kind == Kind.Decimal && b.BinaryExpressionType == BinaryExpressionType.Multiply)
                        return TType.Dec(38, Math.Min(18, (lt.Kind == Kind.Decimal ? lt.Scale : 0) + (rt.Kind == Kind.Decimal ? rt.Scale : 0)));
                    return h.IsString && b.BinaryExpressionType != BinaryExpressionType.Add ? TType.Unknown : h;
                }
            case FunctionCall f: return FunctionType(f);
            case LeftFunctionCall lf: { var t = TypeOf(lf.Parameters[0]); return t.IsString ? t : TType.Str(4000); }
            case RightFunctionCall r: { var t = TypeOf(r.Parameters[0]); return t.IsString ? t : TType.Str(4000); }
            case CastCall cc: return TType.FromDataType(cc.DataType, true);
            case ConvertCall cv: return TType.FromDataType(cv.DataType, true);
            case TryCastCall tc: return TType.FromDataType(tc.DataType, true);
            case TryConvertCall tv: return TType.FromDataType(tv.DataType, true);
            case SearchedCaseExpression sc:
                return sc.WhenClauses.Select(w => TypeOf(w.ThenExpression)).Append(sc.ElseExpression != null ? TypeOf(sc.ElseExpression) : TType.Null).Aggregate(TType.Higher);
            case SimpleCaseExpression sc:
                return sc.WhenClauses.Select(w => TypeOf(w.ThenExpression)).Append(sc.ElseExpression != null ? TypeOf(sc.ElseExpression) : TType.Null).Aggregate(TType.Higher);
            case CoalesceExpression ce: return ce.Expressions.Select(TypeOf).Aggregate(TType.Higher);
            case NullIfExpression ni: return TypeOf(ni.FirstExpression);
            case IIfCall ii: return TType.Higher(TypeOf(ii.ThenExpression), TypeOf(ii.ElseExpression));
            case ScalarSubquery sq:
                {
                    var t = new Translator(Eng, Vars) { cur = cur, ctes = ctes };
                    var cols = t.Query(sq.QueryExpression).Cols;
                    return cols.Count > 0 ? cols[0].Type : TType.Unknown;
                }
            case ParameterlessCall pc: return pc.ParameterlessCallType == ParameterlessCallType.CurrentTimestamp ? TType.DateTime : TType.Str(128);
            default: return TType.Unknown;
        }
    }

    TType FunctionType(FunctionCall f)
    {
        var a = f.Parameters;
        TType Arg(int i) => i < a.Count ? TypeOf(a[i]) : TType.Unknown;
        switch (f.FunctionName.Value.ToLowerInvariant())
        {
            case "getdate": case "sysdatetime": case "current_timestamp": case "getutcdate": case "sysutcdatetime": case "dateadd": return TType.DateTime;
            case "datediff": case "datepart": case "year": case "month": case "day": case "len": case "charindex": case "datalength":
            case "isnumeric": case "isdate": case "ascii": case "unicode": case "object_id": case "objectproperty": case "db_id": case "count":
                return TType.Int;
            case "datediff_big": case "count_big": case "row_number": case "rank": case "dense_rank": case "ntile": return TType.BigInt;
            case "datename": return TType.Str(30);
            case "isnull": return Arg(0).Known ? Arg(0) : Arg(1);
            case "substring": case "replace": case "upper": case "lower": case "ltrim": case "rtrim": case "trim": case "reverse":
            case "stuff": case "replicate":
                return Arg(0).IsString ? (f.FunctionName.Value.ToLowerInvariant() is "replace" or "replicate" or "stuff" ? TType.Str(Arg(0).Length < 0 ? -1 : 4000) : Arg(0)) : TType.Str(4000);
            case "space": case "concat": return TType.Str(4000);
            case "char": case "nchar": return TType.Str(1);
            case "sum":
                {
                    var t = Arg(0);
                    return t.Kind switch
                    {
                        Kind.TinyInt or Kind.SmallInt or Kind.Int or Kind.Bit => TType.Int, Kind.BigInt => TType.BigInt,
                        Kind.Decimal => TType.Dec(38, t.Scale), Kind.Money => TType.Money, Kind.Float or Kind.Real => TType.Float,
                        Kind.Unknown or Kind.Null => TType.Unknown, _ => TType.Float
                    };
                }
            case "avg":
                {
                    var t = Arg(0);
                    return t.Kind switch
                    {
                        Kind.TinyInt or Kind.SmallInt or Kind.Int or Kind.Bit => TType.Int, Kind.BigInt => TType.BigInt,
                        Kind.Decimal => TType.Dec(38, Math.Max(6, (int)t.Scale)), Kind.Money => TType.Money,
                        Kind.Unknown or Kind.Null => TType.Unknown, _ => TType.Float
                    };
                }
            case "min": case "max": case "abs": case "round": case "floor": case "ceiling": case "sign": case "lag": case "lead":
            case "first_value": case "last_value": case "nullif":
                return Arg(0);
            case "power": case "sqrt": return TType.Float;
            case "newid": return TType.Guid;
            case "scope_identity": case "ident_current": return TType.Identity;
            case "db_name": case "user_name": case "suser_sname": case "suser_name": case "system_user": case "current_user":
            case "session_user": case "host_name":
                return TType.Str(128);
            default: return TType.Unknown;
        }
    }

    // ---------------------------------------------------------------- views
    public (string Sql, List<Col> Cols) View(ViewStatementBody v)
    {
        var (sql, cols) = Select(v.SelectStatement);
        var names = v.Columns.Select(c => c.Value).ToList();
        if (names.Count > 0) cols = cols.Select((c, i) => new Col(i < names.Count ? names[i] : c.Name, c.Type)).ToList();
        if (Params.Count > 0) throw Unsupported("variables in a view");
        return (sql, cols);
    }
}
