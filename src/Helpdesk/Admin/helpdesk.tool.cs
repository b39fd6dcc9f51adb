/*
 * Maintenance page with four actions. It can empty and recreate the temp folder, or truncate every
 * user table not named in ~/app_data/keep_db.txt. It can back the database up to a timestamped
 * .bak under ../dbback, or restore by running a .sql script named after the database, split into
 * batches on GO lines. Backup and restore take the database name from the connection string
 * returned by Helper.GetCon.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;
using System.Text;
using System.Data.SqlClient;

namespace Helpdesk.Admin
{
    public class Setting_Tool : AdmBase
    {
        #region 设计器类型代码

        protected System.Web.UI.WebControls.Button btn_back;
        protected System.Web.UI.WebControls.Button btn_del;
        protected System.Web.UI.WebControls.Button btn_install;
        protected System.Web.UI.WebControls.Button btn_clear;

        #endregion

        #region 初始化
        protected void Page_Load(object sender, System.EventArgs e)
        {

        }
        #endregion

        #region 清空临时文件
        protected void btn_clear_ext_Click(object sender, System.EventArgs e)
        {
            string temppath = Server.MapPath(AppHelper.GetAppPath() + "temp");

            //如果文件夹存在则删除

            if (Directory.Exists(temppath))
            {
                // A recursive delete followed by a create empties the folder, subfolders included.
                Directory.Delete(temppath, true);
            }

            //删除后  重新创建

            if (!Directory.Exists(temppath))
            {
                Directory.CreateDirectory(temppath);

            }
            Helper.Result(this, "操作成功");

        }
        #endregion

        #region 清空系统数据
        protected void btn_del_ext_Click(object sender, System.EventArgs e)
        {

            string sql = GetTruncateSql();

            DBHelper.Instance.ExeNonquery(sql);

            Helper.Refresh();
        }

        public string GetTruncateSql()
        {

            // Matching is a substring test of the lower-cased table name against the whole file
            // text. Names in the file must be lower case, and a listed name such as user_log also
            // keeps a table named log.
            string keeptables = System.IO.File.ReadAllText(Server.MapPath("~/app_data/keep_db.txt"));
            string sql = "";
            // sysobjects rows with type 'U' are the user tables of the current database.
            System.Data.SqlClient.SqlDataReader sdr = DBHelper.Instance.ExeDataReader(" select name from sysobjects where type='U' ");
            string tablename ="";
            while (sdr.Read())
            {
                tablename = sdr["name"].ToString().ToLower();

                if (keeptables.Contains(tablename))
                {

                }
                else
                {
                    // Produces one statement per table, for example " truncate table a ; truncate
                    // table b ; ", which btn_del_ext_Click runs as a single batch.
                    sql += " truncate table " + tablename  +" ; " ;
                }
            }

            return sql;
        }
        #endregion

        #region 备份数据
        protected void btn_back_ext_Click(object sender, System.EventArgs e)
        {

            if (!System.IO.Directory.Exists(Server.MapPath("../dbback")))
            {
                System.IO.Directory.CreateDirectory(Server.MapPath("../dbback"));

            }

            string path = "../dbback/worklog_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".bak";

            System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
            // SqlConnection.Database gives the database named in the connection string without
            // opening the connection.
            string databasename = con.Database;
            // The path is mapped on the web server, but the database server writes the file, so
            // both must resolve to the same folder.
            string sql = " use " + databasename + "; backup database " + databasename + " to disk='" + Server.MapPath(path) + @"'";

            DBHelper.Instance.ExeNonquery(sql);

            Helper.Result(this, "操作成功,请保存数据库", path);

        }
        #endregion

        #region 系统还原
        protected void btn_install_ext_Click(object sender, System.EventArgs e)
        {
            System.Data.SqlClient.SqlConnection con = new System.Data.SqlClient.SqlConnection(Helper.GetCon());

            string filename = con.Database + ".sql";

            try
            {
                using (StreamReader sr = new StreamReader(Server.MapPath("~/app_data/" + filename)))
                {
                    con.Open();
                    // SqlCommand does not accept GO, so the outer loop runs one command per
                    // GO-separated batch; a script of CREATE TABLE, GO, INSERT runs as two
                    // commands.
                    while (!sr.EndOfStream)
                    {
                        StringBuilder sb = new StringBuilder();
                        SqlCommand command = con.CreateCommand();
                        while (!sr.EndOfStream)
                        {
                            string line = sr.ReadLine();

                            // A GO line ends the current batch and is not sent itself; case and
                            // surrounding spaces are ignored.
                            if (line != null && line.ToUpper().Trim().Equals("GO"))
                            {
                                break;
                            }
                            sb.AppendLine(line);
                        }
                        command.CommandText = sb.ToString();
                        // A command timeout of 3000 seconds leaves room for long batches.
                        command.CommandTimeout = 3000;
                        command.ExecuteNonQuery();
                    }
                    

                }

                Helper.Result(this, "操作成功");
            }
            catch (Exception ex)
            {
                // Errors are written into the response, so a failing batch stops the restore with
                // the earlier batches already applied.
                Response.Write(string.Format("An error occured: {0}", ex.ToString()));
            }
            finally
            {
                if (con != null)
                {
                    try
                    {
                        con.Close();
                        con.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Response.Write(string.Format("Could not close the connection.  Error was {0}", ex.ToString()));
                    }
                }
            }

        }
        #endregion
    }
}
