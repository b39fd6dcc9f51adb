// SQL Server data types, value conversions (dates, styles) and the SQLite functions and collation that give
// the translated statements T-SQL behaviour. Values inside the engine are SQLite values: null, long, double,
// string or byte[]; a datetime is the text 'yyyy-MM-dd HH:mm:ss.fff', so it sorts and compares as text.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

/// <summary>
/// Models T-SQL types as TType values, converts SQLite values between them through Val, and exposes
/// those conversions and the T-SQL built-ins to SQLite as t_* functions and the TSQL collation
/// through SqliteFunctions.Register.
/// </summary>
enum Kind { Unknown, Null, TinyInt, SmallInt, Int, BigInt, Bit, Decimal, Money, Float, Real, DateTime, String, Guid, Binary }

sealed class TType
{
    public readonly Kind Kind;
    public readonly int Length;          // strings: characters (-1 = max); binary: bytes
    public readonly byte Precision, Scale;
    public readonly string Name;         // base type name as declared (nvarchar, ntext, int ...)

    TType(Kind k, string name, int length = 0, byte p = 0, byte s = 0) { Kind = k; Name = name; Length = length; Precision = p; Scale = s; }

    public static readonly TType Unknown = new(Kind.Unknown, "sql_variant"), Null = new(Kind.Null, "int"),
        TinyInt = new(Kind.TinyInt, "tinyint"), SmallInt = new(Kind.SmallInt, "smallint"), Int = new(Kind.Int, "int"),
        BigInt = new(Kind.BigInt, "bigint"), Bit = new(Kind.Bit, "bit"), Float = new(Kind.Float, "float"),
        Real = new(Kind.Real, "real"), DateTime = new(Kind.DateTime, "datetime"), Date = new(Kind.DateTime, "date"), Guid = new(Kind.Guid, "uniqueidentifier"),
        Money = new(Kind.Money, "money", 0, 19, 4), Identity = new(Kind.Decimal, "numeric", 0, 38, 0);

    public static TType Str(int len, string name = "nvarchar") => new(Kind.String, name, len);
    public static TType Bin(int len) => new(Kind.Binary, "varbinary", len);
    public static TType Dec(int p, int s) => new(Kind.Decimal, "decimal", 0, (byte)Math.Clamp(p, 1, 38), (byte)Math.Clamp(s, 0, p));

    public bool IsString => Kind == Kind.String;
    public bool IsNumeric => Kind is >= Kind.TinyInt and <= Kind.Real;
    public bool IsInteger => Kind is Kind.TinyInt or Kind.SmallInt or Kind.Int or Kind.BigInt or Kind.Bit;
    public bool Known => Kind != Kind.Unknown && Kind != Kind.Null;

    int Rank => Kind switch
    {
        Kind.DateTime => 100, Kind.Float => 90, Kind.Real => 85, Kind.Decimal => 80, Kind.Money => 75, Kind.BigInt => 70,
        Kind.Int => 60, Kind.SmallInt => 55, Kind.TinyInt => 50, Kind.Bit => 45, Kind.Guid => 30, Kind.String => 20,
        Kind.Binary => 10, Kind.Null => 1, _ => 0
    };

    /// <summary>The result type of combining two values (CASE branches, UNION columns, arithmetic).</summary>
    public static TType Higher(TType a, TType b)
    {
        if (a.Kind == Kind.Unknown) return b.Kind == Kind.Null ? a : b;
        if (b.Kind == Kind.Unknown) return a.Kind == Kind.Null ? b : a;
        if (a.Kind == Kind.String && b.Kind == Kind.String)
            return a.Length < 0 || b.Length < 0 ? Str(-1) : Str(Math.Max(a.Length, b.Length));
        if (a.Kind == Kind.Decimal && b.Kind == Kind.Decimal)
        {
            int s = Math.Max(a.Scale, b.Scale), i = Math.Max(a.Precision - a.Scale, b.Precision - b.Scale);
            return Dec(Math.Min(38, i + s), s);
        }
        return a.Rank >= b.Rank ? a : b;
    }

    public override string ToString() => Kind switch
    {
        Kind.String => Name is "ntext" or "text" ? Name : $"{Name}({(Length < 0 ? "max" : Length.ToString())})",
        Kind.Binary => Name is "image" ? Name : $"{Name}({(Length < 0 ? "max" : Length.ToString())})",
        Kind.Decimal => $"{Name}({Precision},{Scale})",
        _ => Name
    };

    static readonly Regex TypeText = new(@"^\s*\[?(\w+)\]?\s*(?:\(\s*(\w+)\s*(?:,\s*(\d+)\s*)?\))?", RegexOptions.Compiled);

    /// <summary>Parses a type as written in T-SQL, e.g. "nvarchar(50)", "decimal(18,2)", "datetime".</summary>
    public static TType Parse(string text)
    {
        var m = TypeText.Match(text ?? "");
        if (!m.Success) return Unknown;
        string a1 = m.Groups[2].Success ? m.Groups[2].Value : null;
        int? n1 = a1 == null ? null : a1.Equals("max", StringComparison.OrdinalIgnoreCase) ? -1 : int.Parse(a1);
        int? n2 = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : null;
        return FromName(m.Groups[1].Value, n1, n2);
    }

    public static TType FromName(string name, int? a1, int? a2)
    {
        string n = name.ToLowerInvariant();
        switch (n)
        {
            case "int": case "integer": return Int;
            case "bigint": return BigInt;
            case "smallint": return SmallInt;
            case "tinyint": return TinyInt;
            case "bit": return Bit;
            case "float": return a1 is > 0 and <= 24 ? Real : Float;
            case "real": return Real;
            case "decimal": case "numeric": return Dec(a1 ?? 18, a2 ?? 0);
            // smallmoney becomes money(19,4) here; in SQL Server, smallmoney is its own type with
            // a much smaller range.
            case "money": case "smallmoney": return Money;
            case "date": return Date;
            // smalldatetime, datetime2, datetimeoffset and time all become datetime here, kept to
            // the millisecond. In SQL Server each keeps its own type: smalldatetime rounds to the
            // minute, time holds no date, and datetime2 keeps up to 100-nanosecond precision.
            case "datetime": case "smalldatetime": case "datetime2": case "datetimeoffset": case "time": return DateTime;
            case "uniqueidentifier": return Guid;
            case "varchar": case "nvarchar": case "char": case "nchar": return Str(a1 ?? 1, n);
            case "text": case "ntext": case "xml": return Str(-1, n == "xml" ? "nvarchar" : n);
            case "sysname": return Str(128);
            case "varbinary": case "binary": return Bin(a1 ?? 1);
            case "image": case "timestamp": case "rowversion": return new TType(Kind.Binary, n == "image" ? "image" : "binary", n == "image" ? -1 : 8);
            case "sql_variant": return Unknown;
            default: throw new SqlError(2715, $"Column, parameter, or variable: cannot find data type {name}.");
        }
    }

    /// <summary>The type of a CAST/CONVERT/DECLARE type reference. Without a length, char types are 1 long
    /// in declarations and 30 long in CAST/CONVERT (as SQL Server does).</summary>
    public static TType FromDataType(DataTypeReference dt, bool inConvert = false)
    {
        if (dt is SqlDataTypeReference s)
        {
            var ps = s.Parameters.Select(p => p is MaxLiteral ? -1 : int.Parse(p.Value)).ToList();
            string name = s.SqlDataTypeOption.ToString();
            int? a1 = ps.Count > 0 ? ps[0] : null;
            if (a1 == null && inConvert && name.ToLowerInvariant() is "varchar" or "nvarchar" or "char" or "nchar" or "varbinary" or "binary") a1 = 30;
            return FromName(name, a1, ps.Count > 1 ? ps[1] : null);
        }
        if (dt is UserDataTypeReference u) return FromName(u.Name.BaseIdentifier.Value, null, null);
        if (dt is XmlDataTypeReference) return Str(-1);
        throw new SqlError(2715, "Unsupported data type.");
    }
}

sealed class SqlError : Exception
{
    public readonly int Number; public readonly byte Class; public int Line = 1;
    public SqlError(int number, string message, byte cls = 16) : base(message) { Number = number; Class = cls; }
}

static class Val
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    public static readonly DateTime Base = new(1900, 1, 1);
    public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

    public static bool IsNull(object v) => v == null || v is DBNull;

    public static string DateText(DateTime d) => d.ToString(DateFormat, Inv);

    static readonly Regex IsoLike = new(
        @"^\s*(\d{4})([-/.])(\d{1,2})\2(\d{1,2})(?:(?:\s+|T)(\d{1,2}):(\d{1,2})(?::(\d{1,2})(?:\.(\d{1,7}))?)?\s*([AaPp][Mm]|上午|下午)?)?\s*$",
        RegexOptions.Compiled);
    static readonly Regex Compact = new(@"^\s*(\d{4})(\d{2})(\d{2})(?:\s+(\d{1,2}):(\d{1,2})(?::(\d{1,2})(?:\.(\d{1,7}))?)?)?\s*$", RegexOptions.Compiled);
    static readonly Regex Mdy = new(
        @"^\s*(\d{1,2})([-/.])(\d{1,2})\2(\d{2,4})(?:\s+(\d{1,2}):(\d{1,2})(?::(\d{1,2})(?:\.(\d{1,7}))?)?\s*([AaPp][Mm])?)?\s*$",
        RegexOptions.Compiled);
    static readonly Regex TimeOnly = new(@"^\s*(\d{1,2}):(\d{1,2})(?::(\d{1,2})(?:\.(\d{1,7}))?)?\s*$", RegexOptions.Compiled);

    static DateTime Make(int y, int mo, int d, Group h, Group mi, Group s, Group f, string ampm)
    {
        int hh = h.Success ? int.Parse(h.Value) : 0;
        if (!string.IsNullOrEmpty(ampm))
        {
            bool pm = ampm.StartsWith("p", StringComparison.OrdinalIgnoreCase) || ampm == "下午";
            if (pm && hh < 12) hh += 12; else if (!pm && hh == 12) hh = 0;
        }
        double ms = f.Success ? double.Parse("0." + f.Value, Inv) * 1000 : 0;
        var r = new DateTime(y, mo, d, hh, mi.Success ? int.Parse(mi.Value) : 0, s.Success ? int.Parse(s.Value) : 0);
        // Fractions round to the whole millisecond here; SQL Server's datetime rounds further, to
        // steps of .000, .003 or .007 seconds.
        return r.AddMilliseconds(Math.Round(ms));
    }

    /// <summary>Reads the date texts SQL Server accepts (and the culture texts the site writes).
    /// style 103/104/105 read day-first; otherwise month-first, as us_english does.</summary>
    public static bool TryParseDate(string s, out DateTime d, int style = 0)
    {
        d = default;
        if (s == null) return false;
        try
        {
            if (s.Trim().Length == 0) { d = Base; return true; }
            var m = IsoLike.Match(s);
            if (m.Success)
            { d = Make(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value), m.Groups[5], m.Groups[6], m.Groups[7], m.Groups[8], m.Groups[9].Value); return true; }
            m = Compact.Match(s);
            if (m.Success)
            { d = Make(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value), m.Groups[4], m.Groups[5], m.Groups[6], m.Groups[7], null); return true; }
            m = Mdy.Match(s);
            if (m.Success)
            {
                int a = int.Parse(m.Groups[1].Value), b = int.Parse(m.Groups[3].Value), y = int.Parse(m.Groups[4].Value);
                if (y < 100) y += y < 50 ? 2000 : 1900;
                bool dmy = style is 3 or 4 or 5 or 103 or 104 or 105;
                d = Make(y, dmy ? b : a, dmy ? a : b, m.Groups[5], m.Groups[6], m.Groups[7], m.Groups[8], m.Groups[9].Value); return true;
            }
            m = TimeOnly.Match(s);
            if (m.Success) { d = Make(1900, 1, 1, m.Groups[1], m.Groups[2], m.Groups[3], m.Groups[4], null); return true; }
            return DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces, out d)
                || DateTime.TryParse(s, SqliteFunctions.Culture, DateTimeStyles.AllowWhiteSpaces, out d);
        }
        catch (ArgumentOutOfRangeException) { return false; }
    }

    public static DateTime ToDate(object v, int style = 0)
    {
        switch (v)
        {
            case string s:
                if (TryParseDate(s, out var d, style)) return d;
                throw new SqlError(241, "Conversion failed when converting date and/or time from character string.");
            case long l: return Base.AddDays(l);
            case double f: return Base.AddDays(f);
            case byte[] b when b.Length == 8: // CAST(0x0000A1B200000000 AS DateTime), as generated scripts write dates
                return Base.AddDays(System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(b))
                    .AddMilliseconds(Math.Round(System.Buffers.Binary.BinaryPrimitives.ReadUInt32BigEndian(b.AsSpan(4)) / 0.3));
            case DateTime dt: return dt;
            default: throw new SqlError(206, "Operand type clash: value is incompatible with datetime");
        }
    }

    /// <summary>A date value in its stored text form; null stays null.</summary>
    public static object DateValue(object v, int style = 0) => IsNull(v) ? null : DateText(ToDate(v, style));

    static readonly Regex NumText = new(@"^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?\s*$", RegexOptions.Compiled);

    public static bool IsNumericText(string s) => s != null && NumText.IsMatch(s);

    /// <summary>A value as a number (long or double), as SQL Server's implicit conversion does.</summary>
    public static object ToNumber(object v, TType target = null)
    {
        switch (v)
        {
            case null: case DBNull: return null;
            case long or double: return v;
            case bool b: return b ? 1L : 0L;
            case string s:
                var t = s.Trim();
                if (t.Length == 0) return 0L;
                if (long.TryParse(t, NumberStyles.AllowLeadingSign, Inv, out var l)) return l;
                if (NumText.IsMatch(t) && (target == null || !target.IsInteger)) return double.Parse(t, Inv);
                throw new SqlError(245, $"Conversion failed when converting the {(target?.Name ?? "varchar")} value '{s}' to data type {(target?.Name ?? "int")}.");
            default: return System.Convert.ToDouble(v, Inv);
        }
    }

    public static double ToDouble(object v) => ToNumber(v) switch { long l => l, double d => d, _ => 0 };

    /// <summary>Converts a value of static type <paramref name="from"/> to <paramref name="to"/>, as
    /// CAST/CONVERT and assignment to a variable do.</summary>
    public static object Convert(object v, TType from, TType to, int style = -1)
    {
        if (IsNull(v)) return null;
        from ??= TType.Unknown;
        switch (to.Kind)
        {
            case Kind.Unknown: case Kind.Null: return v;
            case Kind.DateTime:
                if (v is string s1 && to.Name == "date") return DateText(ToDate(s1, style).Date);
                return DateText(ToDate(v, style));
            case Kind.TinyInt: case Kind.SmallInt: case Kind.Int: case Kind.BigInt:
                {
                    if (from.Kind == Kind.DateTime && v is string ds) return (long)Math.Floor((ToDate(ds) - Base).TotalDays);
                    // No range check is made for the target: CAST(300 AS tinyint) gives 300 here,
                    // while SQL Server raises an arithmetic overflow error.
                    var n = ToNumber(v, to);
                    return n is double d ? (long)Math.Truncate(d) : n;
                }
            case Kind.Bit:
                if (v is string sb)
                {
                    if (sb.Trim().Equals("true", StringComparison.OrdinalIgnoreCase)) return 1L;
                    if (sb.Trim().Equals("false", StringComparison.OrdinalIgnoreCase)) return 0L;
                }
                return ToDouble(ToNumber(v, to)) != 0 ? 1L : 0L;
            case Kind.Decimal: case Kind.Money:
                {
                    var n = ToNumber(v, to);
                    // A whole number is returned without checking it against the precision, and
                    // fractions stay double. SQL Server's decimal is exact, and it raises an
                    // overflow error when a value needs more digits than the precision allows.
                    if (n is long) return n;
                    double r = Math.Round((double)n, to.Scale, MidpointRounding.AwayFromZero);
                    return to.Scale == 0 ? (object)(long)r : r;
                }
            case Kind.Float: case Kind.Real: return ToDouble(ToNumber(v, to));
            case Kind.Guid:
                if (v is string g && System.Guid.TryParse(g, out var gg)) return gg.ToString().ToUpperInvariant();
                throw new SqlError(8169, "Conversion failed when converting from a character string to uniqueidentifier.");
            // Text always becomes UTF-16 bytes and no length is applied here; SQL Server converts
            // varchar text to one byte per character and truncates to the binary length.
            case Kind.Binary: return v is byte[] ? v : v is string bs ? Encoding.Unicode.GetBytes(bs) : v;
            case Kind.String:
                {
                    string s = ToText(v, from, style);
                    // char and nchar are not padded with spaces here; SQL Server pads CAST('a' AS
                    // char(5)) to five characters.
                    if (to.Length > 0 && s.Length > to.Length) s = s.Substring(0, to.Length);
                    return s;
                }
        }
        return v;
    }

    /// <summary>A value as text. A datetime (by static type, or any date-like text when a date style is
    /// given) is formatted with the CONVERT style.</summary>
    public static string ToText(object v, TType from, int style = -1)
    {
        switch (v)
        {
            case string s:
                bool isDate = from?.Kind == Kind.DateTime;
                if ((isDate || (style >= 0 && from?.Kind is null or Kind.Unknown)) && TryParseDate(s, out var d) && (isDate || LooksLikeDate(s)))
                    return FormatDate(d, style < 0 ? 0 : style);
                return s;
            case long l:
                if (from?.Kind == Kind.Decimal && from.Scale > 0) return ((decimal)l).ToString("F" + from.Scale, Inv);
                return l.ToString(Inv);
            case double f:
                if (from?.Kind is Kind.Decimal or Kind.Money) return ((decimal)f).ToString("F" + from.Scale, Inv);
                if (from?.Kind is Kind.Float or Kind.Real && (Math.Abs(f) >= 1e6 || (f != 0 && Math.Abs(f) < 1e-4)))
                    return f.ToString("0.#####e+000", Inv);
                return f.ToString("0.###############", Inv);
            case byte[] b: return Encoding.Unicode.GetString(b);
            default: return System.Convert.ToString(v, Inv);
        }
    }

    static readonly Regex DateLike = new(@"^\s*\d{4}[-/.]\d{1,2}[-/.]\d{1,2}", RegexOptions.Compiled);
    public static bool LooksLikeDate(string s) => s != null && DateLike.IsMatch(s);

    static readonly string[] Mon = { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };

    public static string FormatDate(DateTime d, int style)
    {
        string yy = d.ToString("yy", Inv), yyyy = d.ToString("yyyy", Inv), mm = d.ToString("MM", Inv), dd = d.ToString("dd", Inv);
        string h12 = (d.Hour % 12 == 0 ? 12 : d.Hour % 12).ToString(Inv).PadLeft(2), ampm = d.Hour < 12 ? "AM" : "PM";
        string mon = Mon[d.Month - 1], hms = d.ToString("HH:mm:ss", Inv), ms = d.ToString("fff", Inv);
        return style switch
        {
            0 or 100 => $"{mon} {d.Day.ToString(Inv).PadLeft(2)} {yyyy} {h12}:{d:mm}{ampm}",
            1 => $"{mm}/{dd}/{yy}", 101 => $"{mm}/{dd}/{yyyy}",
            2 => $"{yy}.{mm}.{dd}", 102 => $"{yyyy}.{mm}.{dd}",
            3 => $"{dd}/{mm}/{yy}", 103 => $"{dd}/{mm}/{yyyy}",
            4 => $"{dd}.{mm}.{yy}", 104 => $"{dd}.{mm}.{yyyy}",
            5 => $"{dd}-{mm}-{yy}", 105 => $"{dd}-{mm}-{yyyy}",
            6 => $"{dd} {mon} {yy}", 106 => $"{dd} {mon} {yyyy}",
            7 => $"{mon} {dd}, {yy}", 107 => $"{mon} {dd}, {yyyy}",
            8 or 108 or 24 => hms,
            9 or 109 => $"{mon} {d.Day.ToString(Inv).PadLeft(2)} {yyyy} {h12}:{d:mm}:{d:ss}:{ms}{ampm}",
            10 => $"{mm}-{dd}-{yy}", 110 => $"{mm}-{dd}-{yyyy}",
            11 => $"{yy}/{mm}/{dd}", 111 => $"{yyyy}/{mm}/{dd}",
            12 => $"{yy}{mm}{dd}", 112 => $"{yyyy}{mm}{dd}",
            13 or 113 => $"{dd} {mon} {yyyy} {hms}:{ms}",
            14 or 114 => $"{hms}:{ms}",
            20 or 120 => $"{yyyy}-{mm}-{dd} {hms}",
            21 or 25 or 121 => $"{yyyy}-{mm}-{dd} {hms}.{ms}",
            23 => $"{yyyy}-{mm}-{dd}",
            126 or 127 => d.Millisecond == 0 ? $"{yyyy}-{mm}-{dd}T{hms}" : $"{yyyy}-{mm}-{dd}T{hms}.{ms}",
            _ => throw new SqlError(281, $"{style} is not a valid style number when converting from datetime to a character string.")
        };
    }

    // ---- date parts ----
    public static string Part(string p) => p.ToLowerInvariant() switch
    {
        "year" or "yy" or "yyyy" => "yy", "quarter" or "qq" or "q" => "qq", "month" or "mm" or "m" => "mm",
        "dayofyear" or "dy" or "y" => "dy", "day" or "dd" or "d" => "dd", "week" or "wk" or "ww" => "wk",
        "weekday" or "dw" or "w" => "dw", "hour" or "hh" => "hh", "minute" or "mi" or "n" => "mi",
        "second" or "ss" or "s" => "ss", "millisecond" or "ms" => "ms",
        _ => throw new SqlError(155, $"'{p}' is not a recognized datediff option.")
    };

    public static long DateDiff(string part, DateTime a, DateTime b) => Part(part) switch
    {
        "yy" => b.Year - a.Year,
        "qq" => (b.Year * 4 + (b.Month - 1) / 3) - (a.Year * 4 + (a.Month - 1) / 3),
        "mm" => (b.Year * 12 + b.Month) - (a.Year * 12 + a.Month),
        "dd" or "dy" or "dw" => (long)(b.Date - a.Date).TotalDays,
        "wk" => (long)Math.Floor((b.Date - Base.AddDays(-1)).TotalDays / 7) - (long)Math.Floor((a.Date - Base.AddDays(-1)).TotalDays / 7),
        "hh" => (long)(Trunc(b, TimeSpan.TicksPerHour) - Trunc(a, TimeSpan.TicksPerHour)) / TimeSpan.TicksPerHour,
        "mi" => (long)(Trunc(b, TimeSpan.TicksPerMinute) - Trunc(a, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute,
        "ss" => (long)(Trunc(b, TimeSpan.TicksPerSecond) - Trunc(a, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond,
        _ => (long)Math.Round((b - a).TotalMilliseconds)
    };
    static long Trunc(DateTime d, long unit) => d.Ticks - d.Ticks % unit;

    public static DateTime DateAdd(string part, double n, DateTime d)
    {
        int i = (int)Math.Truncate(n);
        return Part(part) switch
        {
            "yy" => d.AddYears(i), "qq" => d.AddMonths(3 * i), "mm" => d.AddMonths(i),
            "dd" or "dy" or "dw" => d.AddDays(i), "wk" => d.AddDays(7 * i), "hh" => d.AddHours(i),
            "mi" => d.AddMinutes(i), "ss" => d.AddSeconds(i), _ => d.AddMilliseconds(i)
        };
    }

    /// <summary>
    /// wk and dw here always count from Sunday, as under SQL Server's default DATEFIRST of 7; in
    /// SQL Server, SET DATEFIRST shifts both.
    /// </summary>
    public static long DatePart(string part, DateTime d) => Part(part) switch
    {
        "yy" => d.Year, "qq" => (d.Month - 1) / 3 + 1, "mm" => d.Month, "dy" => d.DayOfYear, "dd" => d.Day,
        "wk" => (d.DayOfYear + (int)new DateTime(d.Year, 1, 1).DayOfWeek - 1) / 7 + 1,
        "dw" => (int)d.DayOfWeek + 1, "hh" => d.Hour, "mi" => d.Minute, "ss" => d.Second, _ => d.Millisecond
    };
}

/// <summary>The functions and the collation registered on every SQLite connection.</summary>
static class SqliteFunctions
{
    // Chinese_PRC_CI_AS sorts Chinese by pinyin; ICU's zh-CN collation does the same.
    static readonly CompareInfo Cmp = ZhCompare();
    public static CultureInfo Culture => Cmp.Name == "zh-CN" ? CultureInfo.GetCultureInfo("zh-CN") : CultureInfo.InvariantCulture;
    static CompareInfo ZhCompare()
    {
        try { return CultureInfo.GetCultureInfo("zh-CN").CompareInfo; }
        catch (CultureNotFoundException) { return CultureInfo.InvariantCulture.CompareInfo; }
    }
    const CompareOptions CmpOpt = CompareOptions.IgnoreCase | CompareOptions.IgnoreWidth | CompareOptions.IgnoreKanaType;

    /// <summary>SQL Server's default collation: case-insensitive, trailing spaces ignored.</summary>
    public static int Collate(string a, string b) => Cmp.Compare(a.TrimEnd(' '), b.TrimEnd(' '), CmpOpt);

    static object N(object v) => v is DBNull ? null : v;
    static string S(object v) => Val.IsNull(v) ? null : Val.ToText(v, null);

    /// <summary>Registers a function taking any number of arguments (SQL NULL arrives as null). A SqlError
    /// thrown inside keeps its number through SQLite as a "[[number]]" prefix of the message.</summary>
    static void Fn(SqliteConnection c, string name, Func<object[], object> f, bool deterministic = true) =>
        c.CreateFunction(name, (object[] a) =>
        {
            try { return f(a.Select(N).ToArray()); }
            catch (SqlError e) { throw new InvalidOperationException($"[[{e.Number}]]{e.Message}"); }
        }, deterministic);

    static int I(object v) => (int)Val.ToDouble(v);

    public static void Register(SqliteConnection c)
    {
        c.CreateCollation("TSQL", Collate);
        Fn(c, "t_getdate", a => Val.DateText(DateTime.Now), false);
        Fn(c, "t_getutcdate", a => Val.DateText(DateTime.UtcNow), false);
        Fn(c, "t_newid", a => Guid.NewGuid().ToString().ToUpperInvariant(), false);
        Fn(c, "t_dt", a => Val.DateValue(a[0]));
        Fn(c, "t_num", a => Val.ToNumber(a[0]));
        Fn(c, "t_convert", a =>
        {
            var to = TType.Parse((string)a[0]);
            int style = a[2] == null ? -1 : I(a[2]);
            var from = a[3] is string f && f.Length > 0 ? TType.Parse(f) : TType.Unknown;
            return Val.Convert(a[1], from, to, style);
        });
        Fn(c, "t_datediff", a => a[1] == null || a[2] == null ? null : Val.DateDiff((string)a[0], Val.ToDate(a[1]), Val.ToDate(a[2])));
        Fn(c, "t_dateadd", a => a[1] == null || a[2] == null ? null : Val.DateText(Val.DateAdd((string)a[0], Val.ToDouble(a[1]), Val.ToDate(a[2]))));
        Fn(c, "t_datepart", a => a[1] == null ? null : Val.DatePart((string)a[0], Val.ToDate(a[1])));
        Fn(c, "t_datename", a =>
        {
            if (a[1] == null) return null;
            var dt = Val.ToDate(a[1]);
            return Val.Part((string)a[0]) switch
            {
                "mm" => CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(dt.Month),
                "dw" => dt.DayOfWeek.ToString(),
                _ => Val.DatePart((string)a[0], dt).ToString(CultureInfo.InvariantCulture)
            };
        });
        Fn(c, "t_add", a =>
        {
            object x = a[0], y = a[1];
            if (x == null || y == null) return null;
            if (x is string sx && y is string sy) return sx + sy;
            var nx = Val.ToNumber(x); var ny = Val.ToNumber(y);
            return nx is long l1 && ny is long l2 ? l1 + l2 : Val.ToDouble(nx) + Val.ToDouble(ny);
        });
        Fn(c, "t_concat", a => string.Concat(a.Select(x => x == null ? "" : Val.ToText(x, null))));
        Fn(c, "t_len", a => a[0] == null ? null : (long)S(a[0]).TrimEnd(' ').Length);
        // Every text counts two bytes per character here, as nvarchar does; SQL Server gives one
        // byte per character for varchar.
        Fn(c, "t_datalength", a => a[0] == null ? null : (long)(a[0] is byte[] b ? b.Length : S(a[0]).Length * 2));
        Fn(c, "t_charindex", a =>
        {
            if (a[0] == null || a[1] == null) return null;
            string find = S(a[0]), s = S(a[1]);
            int start = a.Length > 2 && a[2] != null ? Math.Max(1, I(a[2])) : 1;
            if (find.Length == 0 || start > s.Length) return 0L;
            return (long)(Cmp.IndexOf(s, find, start - 1, CmpOpt) + 1);
        });
        Fn(c, "t_substring", a =>
        {
            if (a[0] == null || a[1] == null || a[2] == null) return null;
            string s = S(a[0]); long start = (long)Val.ToDouble(a[1]), len = (long)Val.ToDouble(a[2]);
            if (len < 0) throw new SqlError(537, "Invalid length parameter passed to the substring function.");
            long from = Math.Max(1, start), to = Math.Min(s.Length + 1, start + len);
            return to <= from ? "" : s.Substring((int)from - 1, (int)(to - from));
        });
        Fn(c, "t_left", a =>
        {
            if (a[0] == null || a[1] == null) return null;
            if (I(a[1]) < 0) throw new SqlError(536, "Invalid length parameter passed to the left function.");
            string s = S(a[0]); return s.Substring(0, Math.Min(I(a[1]), s.Length));
        });
        Fn(c, "t_right", a =>
        {
            if (a[0] == null || a[1] == null) return null;
            if (I(a[1]) < 0) throw new SqlError(536, "Invalid length parameter passed to the right function.");
            string s = S(a[0]); int k = Math.Min(I(a[1]), s.Length); return s.Substring(s.Length - k);
        });
        Fn(c, "t_replace", a =>
        {
            if (a[0] == null || a[1] == null || a[2] == null) return null;
            string s = S(a[0]), find = S(a[1]), rep = S(a[2]);
            if (find.Length == 0) return s;
            var sb = new StringBuilder(); int i = 0;
            while (i < s.Length)
            {
                int j = Cmp.IndexOf(s, find, i, CmpOpt);
                if (j < 0) break;
                sb.Append(s, i, j - i).Append(rep); i = j + find.Length;
            }
            return sb.Append(s, i, s.Length - i).ToString();
        });
        Fn(c, "t_replicate", a => a[0] == null || a[1] == null || I(a[1]) < 0 ? null : string.Concat(Enumerable.Repeat(S(a[0]), I(a[1]))));
        Fn(c, "t_reverse", a => a[0] == null ? null : new string(S(a[0]).Reverse().ToArray()));
        Fn(c, "t_stuff", a =>
        {
            if (a[0] == null || a[1] == null || a[2] == null) return null;
            string s = S(a[0]); int start = I(a[1]), len = I(a[2]);
            if (start < 1 || start > s.Length || len < 0) return null;
            return s.Remove(start - 1, Math.Min(len, s.Length - start + 1)).Insert(start - 1, S(a[3]) ?? "");
        });
        // Any integer becomes a UTF-16 character here; SQL Server's CHAR returns NULL outside 0 to
        // 255.
        Fn(c, "t_char", a => a[0] == null ? null : ((char)I(a[0])).ToString());
        Fn(c, "t_ascii", a => a[0] == null || S(a[0]).Length == 0 ? null : (long)S(a[0])[0]);
        // Only plain decimal or exponent numbers count here; SQL Server's ISNUMERIC also returns 1
        // for text such as '$' or ','.
        Fn(c, "t_isnumeric", a => (long)(a[0] is long or double || Val.IsNumericText(S(a[0])) ? 1 : 0));
        Fn(c, "t_isdate", a => (long)(a[0] is string s && s.Trim().Length > 0 && Val.TryParseDate(s, out _) ? 1 : 0));
        Fn(c, "t_round", a =>
        {
            if (a[0] == null || a[1] == null) return null;
            int k = I(a[1]);
            if (a[0] is long l)
            {
                if (k >= 0) return l;
                double p = Math.Pow(10, -k); return (long)(Math.Round(l / p, MidpointRounding.AwayFromZero) * p);
            }
            double d = Val.ToDouble(a[0]);
            if (k >= 0) return Math.Round(d, Math.Min(k, 15), MidpointRounding.AwayFromZero);
            double q = Math.Pow(10, -k); return Math.Round(d / q, MidpointRounding.AwayFromZero) * q;
        });
        Fn(c, "t_floor", a => a[0] switch { null => null, long l => l, var v => Math.Floor(Val.ToDouble(v)) });
        Fn(c, "t_ceiling", a => a[0] switch { null => null, long l => l, var v => Math.Ceiling(Val.ToDouble(v)) });
        Fn(c, "t_power", a => a[0] == null || a[1] == null ? null : Math.Pow(Val.ToDouble(a[0]), Val.ToDouble(a[1])));
        Fn(c, "t_sqrt", a => a[0] == null ? null : Math.Sqrt(Val.ToDouble(a[0])));
        Fn(c, "t_sign", a => a[0] switch { null => null, long l => (long)Math.Sign(l), var v => (double)Math.Sign(Val.ToDouble(v)) });
    }
}
