/*
 * Shapes user input before it is pasted into SQL text. Text doubles each single quote so the value
 * stays inside a quoted literal, and IdList reduces a comma list to integers written in invariant
 * form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 拼接SQL时对输入值的安全处理
/// </summary>
public static class SqlSafe
{
    /// <summary>
    /// 转义字符串中的单引号
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string Text(string value)
    {
        // A null input stays null; C# string concatenation then treats it as an empty string.
        if (value == null)
            return null;
        // For example, O'Neil becomes O''Neil, which SQL reads back as a single quote.
        return value.Replace("'", "''");
    }

    /// <summary>
    /// 只保留以逗号分隔的整数
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static string IdList(string value)
    {
        if (value == null)
            return "";
        List<string> ids = new List<string>();
        foreach (string s in value.Split(','))
        {
            int n;
            // For example, " 7, x ,-2" keeps 7 and -2 and returns "7,-2"; if no entry parses, the
            // result is an empty string.
            if (int.TryParse(s.Trim(), out n))
                ids.Add(n.ToString(CultureInfo.InvariantCulture));
        }
        return string.Join(",", ids.ToArray());
    }
}
