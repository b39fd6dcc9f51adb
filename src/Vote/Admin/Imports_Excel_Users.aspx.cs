/*
 * Imports users from an uploaded Excel workbook. btnUpload_Click checks the extension, saves the
 * file into the app's temp folder under a timestamped name, and opens it through OLE DB. It then
 * requires a worksheet named 员工模板. Each row with a non-empty login name becomes an
 * insert-or-update statement on users_users, and all statements go to the database as one batch,
 * optionally after a delete of every other user.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using System.Data.OleDb;

namespace Vote.Admin
{
    public class Imports_Excel_Users : AdmBase
    {
        protected HtmlForm form1;
        protected CheckBox cb_deletemember;
        protected FileUpload fudExcel;
        protected Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Every value spliced into the SQL below passes through this quote doubling; null becomes
        /// an empty string.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        protected void btnUpload_Click(object sender, EventArgs e)
        {
            string delsql = "";//勾选清除时，检查通过后随导入语句一起执行
            if (cb_deletemember.Checked)
            {
                // Keeps only the row whose username equals UserHelper.GetLoginName. Because sql
                // starts from delsql, the delete runs whenever the sheet is found, even if no row
                // produces a statement.
                delsql = " delete from users_users where username<>'"+SqlEscape(UserHelper.GetLoginName)+"'; ";//清除其他人员（除了介绍人）
            }
            if (string.IsNullOrEmpty(fudExcel.FileName))
            {
                Helper.Result(this, "请选择上传文件！"); return;
            }
            // Takes the text from the last dot, and the comparison is case-sensitive, so book.xlsx
            // passes while book.XLSX is rejected.
            string extension = fudExcel.FileName.Substring(fudExcel.FileName.LastIndexOf('.'));
            if (extension != ".xls" && extension != ".xlsx")
            {
                Helper.Result(this, "上传文件扩展必须是(xls/xlsx)文件！"); return;
            }
            string excelFile = string.Empty;
            string excelRelPath = AppHelper.GetAppPath() + "temp/";
            string excelAbsPath = Server.MapPath(excelRelPath);
            string fileName = DateTime.Now.ToString("yyyyMMddHHmmss") + Path.GetFileName(fudExcel.FileName);
            excelFile = excelAbsPath + fileName;
            fudExcel.SaveAs(excelFile);



            bool sheetFound = false;
            DataTable dt = new DataTable();
            string sheetName = "员工模板$";
            string connStr = "";
            // Uses the Jet 4.0 provider for .xls and ACE 12.0 for anything else. HDR=YES makes the
            // sheet's first row the column names that the rows are read by further down.
            if (excelFile.ToLower().EndsWith(".xls"))
            {
                // xls resources 
                connStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + excelFile + "';" + "Extended Properties='Excel 8.0;HDR=YES' ";
            }
            else
            {
                // xlsx resources 
                connStr = "Provider=Microsoft.Ace.OleDb.12.0;Data Source='" + excelFile + "';" + "Extended Properties='Excel 12.0;HDR=YES' ";
            }
            OleDbConnection conn = new OleDbConnection(connStr);
            conn.Open();
            // Lists worksheet tables. Column 2 is TABLE_NAME, and OLE DB names a worksheet with a
            // trailing $, which is why sheetName ends in $.
            DataTable sheetnames = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
            conn.Close();

            if (sheetnames.Rows.Count > 0)
            {
                foreach (System.Data.DataRow dr in sheetnames.Rows)
                {
                    if (dr[2].ToString() == sheetName)
                    {
                        sheetFound = true;
                        break;
                    }
                }
            }

            string username = "";//登录名，邮件
            string  displayname= "";//显示名
            string password = "";
            string staffcode = "";//员工号
            string department = "";
            string email = "";
            string tel = "";
            string sql = delsql;

            if (sheetFound)
            {
                OleDbDataAdapter da = new OleDbDataAdapter("select * from [" + sheetName + "]", connStr);
                da.Fill(dt);
               
                foreach (DataRow dr in dt.Rows)
                {

                    // Columns are looked up by header text, so a sheet missing any of the seven
                    // headers throws here.
                    username = SqlEscape(dr["登录名"].ToString().Trim());
                    // A blank display name falls back to the login name, which is already escaped.
                    displayname = dr["显示名"].ToString().Trim() == "" ? username : SqlEscape(dr["显示名"].ToString().Trim());//显示名为空时，赋值登录名
                    // The password is encrypted with Helper.Encrypt, and the result is escaped
                    // like any other value.
                    password = SqlEscape(Helper.Encrypt(dr["密码"].ToString().Trim()));
                    staffcode = SqlEscape(dr["员工号"].ToString().Trim());
                    department = SqlEscape(dr["部门"].ToString().Trim());
                    email = SqlEscape(dr["邮件"].ToString().Trim());
                    tel = SqlEscape(dr["电话"].ToString().Trim());

                    if (username != "")
                    {
                      // Existing users are matched by username. Their display name, password,
                      // staff code, department, email and phone are all overwritten with the
                      // sheet's values, blanks included.
                      sql += @" 
                        
                        if(not exists( select * from users_users where username='" + username + @"'))
                        begin
                          insert into users_users(username,displayname,password,staffcode,department,email, tel )
                          values('" + username + "' , '" + displayname + "' , '" + password + "' , '" + staffcode + "' , '" + department + @"' ,  '" + email + "' , '" + tel + @"') 
                       
                        end
                 
                  else
                       begin
                         update users_users set displayname='" + displayname + "' , password='" + password + "' , staffcode='" + staffcode + "', department='" + department + "' ,  email='" + email + "' , tel='" + tel + @"'  where username='" + username + @"'
                      end ;
                      
                      ";
                    }



                }

                if (sql != "")
                {
                    DBHelper.Instance.ExeNonquery(sql);
                }
                // Passes Userlists.aspx to Helper.Result together with the success message.
                Helper.Result(this, "导入成功", "Userlists.aspx");
            }
            else
            {
                Helper.Result(this, "没有找到‘员工模板’工作表");
            }

        }

    }
}
