/*
 * Runs SQL on the connectionstring database through the shared Instance, with CreateCommand
 * building a new connection for each call. The data-set, non-query and scalar paths close their
 * connection before returning, while ExeDataReader leaves it open for the reader.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// 数据库访问类,使用 web.config 中的 connectionstring 连接字符串
/// </summary>
public class DBHelper
{
    public static readonly DBHelper Instance = new DBHelper();

    private SqlCommand CreateCommand(string sql, SqlParameter[] parms)
    {
        // The connection is created here but not opened; each caller opens it or lets the adapter
        // do so.
        SqlCommand cmd = new SqlCommand(sql, new SqlConnection(Helper.GetCon()));
        if (parms != null)
        {
            cmd.Parameters.AddRange(parms);
        }
        return cmd;
    }

    public DataSet ExeDataSet(string sql, params SqlParameter[] parms)
    {
        DataSet ds = new DataSet();
        using (SqlCommand cmd = CreateCommand(sql, parms))
        {
            new SqlDataAdapter(cmd).Fill(ds);
            // Clearing lets the caller's SqlParameter objects be added to another command, since a
            // parameter belongs to only one collection at a time.
            cmd.Parameters.Clear();
        }
        return ds;
    }

    private T Execute<T>(string sql, SqlParameter[] parms, Func<SqlCommand, T> run)
    {
        using (SqlCommand cmd = CreateCommand(sql, parms))
        {
            cmd.Connection.Open();
            try
            {
                return run(cmd);
            }
            finally
            {
                cmd.Parameters.Clear();
                // Disposing the command does not close its connection, so it is closed here, even
                // when run throws.
                cmd.Connection.Close();
            }
        }
    }

    public int ExeNonquery(string sql, params SqlParameter[] parms)
    {
        return Execute(sql, parms, cmd => cmd.ExecuteNonQuery());
    }

    public object ExeScalar(string sql, params SqlParameter[] parms)
    {
        return Execute(sql, parms, cmd => cmd.ExecuteScalar());
    }

    /// <summary>
    /// 返回的 SqlDataReader 关闭时连接随之关闭
    /// </summary>
    public SqlDataReader ExeDataReader(string sql, params SqlParameter[] parms)
    {
        SqlCommand cmd = CreateCommand(sql, parms);
        cmd.Connection.Open();
        // CloseConnection ties the connection's life to the reader, so the caller must close or
        // dispose the reader.
        return cmd.ExecuteReader(CommandBehavior.CloseConnection);
    }
}
