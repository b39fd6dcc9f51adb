/*
 * Runs a one-time web installer. It first checks the form fields, the absence of lock.txt and a
 * login to the server's master database. It then runs app_data/worklog.sql batch by batch against
 * the chosen database. Finally it writes the connection string and application path into
 * web.config and creates lock.txt, which blocks later runs until the file is removed. The static
 * helpers test a connection, rewrite web.config, and create or drop a database by name.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.SqlClient;
using System.IO;
using System.Xml;

namespace Helpdesk.Install
{
    public partial class _Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            string apppath = Request.ApplicationPath;
            // ApplicationPath is "/" at a site root but like "/app" under a virtual directory, so
            // a slash is added to give "/app/" before it is stored in web.config.
            if (!apppath.EndsWith("/"))
            {
                apppath += "/";
            }
            string filename = "worklog.sql";

            string conn = " server=" + svr.Text + "; database=" + db.Text + "; uid=" + uid.Text + "; pwd=" + pwd.Text + ";";

            // Both strings come from the same fields: conn targets the chosen database and is
            // later saved, while mconn targets master so the server and login are tested without
            // depending on the chosen database.
            string mconn = " server=" + svr.Text + "; database=master; uid=" + uid.Text + "; pwd=" + pwd.Text + ";";

            #region 判断
            // Every failed check reports through Helper.Result and returns before any connection
            // or file change is made.
            if (svr.Text == "" || uid.Text == "" || pwd.Text == "")
            {
                Helper.Result(this,"参数无法为空");
                return;
            }

            // lock.txt is written only after a complete install, so its presence stops the script
            // from running again over an existing database.
            if (System.IO.File.Exists(Server.MapPath("lock.txt")))
            {
                Helper.Result(this, "请先删除install下的lock.txt文件");
                return;

            }

            #endregion

            if (!CheckDb(mconn))
            {
                Helper.Result(this, "系统无法连接数据库");
                return;
            }

            #region  运行数据库文件
            SqlConnection cnn = null;
            try
            {
                // The script is split on lines whose trimmed, upper-cased text is GO, because GO
                // is a batch separator for SQL tools and not a statement SqlCommand can execute.
                using (StreamReader reader = new StreamReader(Server.MapPath("~/app_data/" + filename)))
                {
                    Response.Write("Connecting to SQL Server database...<BR>");
                    cnn = new SqlConnection(conn);
                    cnn.Open();

                    // Each outer pass builds one batch: the inner loop appends lines until a GO
                    // line or end of file, and drops the GO line itself. For example, "CREATE
                    // TABLE a(...)", " go", "INSERT ..." yields two batches.
                    while (!reader.EndOfStream)
                    {
                        StringBuilder command = new StringBuilder();
                        SqlCommand cmd = cnn.CreateCommand();

                        while (!reader.EndOfStream)
                        {
                            string readLine = reader.ReadLine();
                            if (readLine != null && readLine.ToUpper().Trim().Equals("GO"))
                            {
                                break;
                            }
                            command.AppendLine(readLine);
                        }

                        cmd.CommandText = command.ToString();
                        // Each batch may run up to 3000 seconds (60 × 50), leaving room for long
                        // table creation or data loads.
                        cmd.CommandTimeout = 60 * 50;
                        cmd.ExecuteNonQuery();
                    }
                }
                Response.Write("T-SQL file executed successfully");
            }
            catch (Exception ex)
            {
                // On failure the handler returns here, so web.config and lock.txt stay untouched
                // and the install can be retried. Batches already executed are not rolled back.
                Response.Write(string.Format("An error occured: {0}", ex.ToString()));
                return;
            }
            finally
            {
                // The connection is closed whether or not the script succeeded, and an error while
                // closing is only written to the response.
                if (cnn != null)
                {
                    try
                    {
                        cnn.Close();
                        cnn.Dispose();
                    }
                    catch (Exception exp)
                    {
                        Response.Write(string.Format("Could not close the connection.  Error was {0}", exp.ToString()));
                    }
                }
            }

            #endregion


            // web.config changes only after the whole script has run, and a false result stops
            // before lock.txt is created.
            if (!WriteWebConfig(Server.MapPath("~/web.config"), conn, apppath))
            {
                Helper.Result(this, "无法写入web.config");
                return;
            }
            System.IO.File.WriteAllText(Server.MapPath("lock.txt"), "1");
            Response.Redirect("../");


        }





        /// <summary>
        /// Replaces the connectionString attribute of the first connectionStrings add entry named
        /// connectionstring (any case) and the value of the first appSettings add entry keyed
        /// apppath, then saves the file either way. It returns true if either entry was found, and
        /// false when a missing section or attribute throws.
        /// </summary>
        public static bool WriteWebConfig(string FileName, string conn, string apppath)
        {
            try
            {
                bool updated = false;

                XmlDocument doc = new XmlDocument();
                doc.Load(FileName);
                foreach (XmlNode node in doc["configuration"]["connectionStrings"].ChildNodes)
                {

                    if (node.Name == "add")
                    {
                        if (node.Attributes["name"].Value.ToLower() == "connectionstring")
                        {
                            node.Attributes["connectionString"].Value = conn;
                            updated = true;
                            break;
                        }
                    }
                }
                foreach (XmlNode node in doc["configuration"]["appSettings"].ChildNodes)
                {

                    if (node.Name == "add")
                    {
                        if (node.Attributes["key"].Value.ToLower() == "apppath")
                        {
                            node.Attributes["value"].Value = apppath;
                            updated = true;
                            break;
                        }
                    }
                }
                doc.Save(FileName);
                return updated;
            }
            catch (Exception ex)
            {
                return false;
            }

        }


        /// <summary>
        /// Returns true only if a connection opens and closes with the given string; any exception,
        /// including a malformed string, gives false.
        /// </summary>
        public static bool CheckDb(string conn)
        {
            try
            {
                SqlConnection myConnection = new SqlConnection(conn);
                myConnection.Open();
                myConnection.Close();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public static void DeleteDatabase(string conn,string dbname)
        {
            // Doubling ] keeps the name inside its bracket quotes, so a]b becomes [a]]b]. The
            // backup-history procedure receives the unquoted name as @dbname.
            string safeName = (dbname ?? "").Replace("]", "]]");
            // SINGLE_USER WITH ROLLBACK IMMEDIATE disconnects other sessions so that DROP DATABASE
            // is not blocked by open connections.
            string sql = string.Format("EXEC msdb.dbo.sp_delete_database_backuphistory @database_name = @dbname; ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE; DROP DATABASE [{0}]", safeName);
            try
            {
                SqlConnection db = new SqlConnection(conn);
                SqlCommand command = new SqlCommand(sql);
                command.Parameters.AddWithValue("@dbname", dbname ?? "");
                command.Connection = db;
                db.Open();
                command.ExecuteNonQuery();
                db.Close();
            }
            catch (Exception ex)
            {
            }
        }

        public static bool CreateDatabase(string conn, string dbname)
        {
            // The name is bracket-quoted the same way as in DeleteDatabase, and any exception,
            // such as an existing database or missing rights, returns false.
            string sql = string.Format("CREATE DATABASE [{0}] ", (dbname ?? "").Replace("]", "]]"));

            try
            {
                SqlConnection db = new SqlConnection(conn);
                SqlCommand command = new SqlCommand(sql);

                command.Connection = db;
                db.Open();
                command.ExecuteNonQuery();
                db.Close();

                return true;
            }
            catch (Exception ex)
            {
                return false;

            }
        }
    }
}
