/*
 * Imports staff accounts from an uploaded Excel workbook into users_users. The upload handler
 * checks the file name and extension, saves the file under the app's temp folder with a timestamp
 * prefix, and opens it through OLE DB to confirm that a sheet named 员工模板 exists. It then reads
 * that sheet and builds one SQL batch that inserts each new login name or updates the existing
 * row. When the clear box is ticked, the batch begins with a delete. That delete runs in the same
 * ExeNonquery call as the imports, and only once the sheet has been found.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Appform.Admin
{
    public class ImportMember : System.Web.UI.Page
    {
        /// <summary>
        /// When checked, the import first deletes every user except the one who is logged in.
        /// </summary>
        protected CheckBox cb_deletemember;
        protected FileUpload fudExcel;
        protected Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {
 
        }

        /// <summary>
        /// Every exit path reports through Helper.Result and returns, so nothing after a failed
        /// check runs.
        /// </summary>
        protected void btnUpload_Click(object sender, EventArgs e)
        {
            string delsql = "";//勾选清除时，检查通过后随导入语句一起执行
            if (cb_deletemember.Checked)
            {
                // The current login name is excluded so the importing administrator keeps an
                // account. Its quotes are doubled because it is spliced into the SQL text.
                delsql = " delete from users_users where username<>'"+UserHelper.GetLoginName.Replace("'", "''") + "'; ";
            }
            


            if (string.IsNullOrEmpty(fudExcel.FileName))
            {
                Helper.Result(this, "请选择上传文件！");
                return;
            }
            else
            {
                string fileExt = System.IO.Path.GetExtension(fudExcel.FileName);
                // The comparison is case-sensitive, so a file named staff.XLS is rejected here,
                // even though the provider choice below lowercases the path.
                if (fileExt != ".xls" && (fileExt != ".xlsx"))
                {
                    Helper.Result(this, "上传文件扩展必须是(xls/xlsx)文件！");
                    return;
                }
                else
                {
                    string savePath = string.Empty;
                    //目标路径
                    string fileBasePath = AppHelper.GetAppPath() + "temp/";
                    var targetDirPath = Server.MapPath(fileBasePath);
                    // The yyyyMMddHHmmss prefix keeps repeated uploads of the same workbook from
                    // overwriting each other unless two arrive within the same second; staff.xls
                    // is saved as the 14-digit stamp followed by staff.xls.
                    string fileName = DateTime.Now.ToString("yyyyMMddHHmmss") + System.IO.Path.GetFileName(fudExcel.FileName);
                    savePath = targetDirPath + fileName;

                     fudExcel.SaveAs(savePath);

                    //记录上传工作薄的名称
                    bool excelSheetFinded = false;
                    //字段员工模板的工作薄
                    DataTable dt = new DataTable();
                    // OLE DB lists a worksheet as a table whose name ends in $. The name is
                    // written with that suffix so it matches the schema rows and can be used
                    // directly as the table in the select.
                    string sheetName = "员工模板$";

                    string connstr = "";

                    // .xls files go through the Jet 4.0 provider and everything else (.xlsx)
                    // through ACE 12.0. HDR=YES makes the first row the column names that the loop
                    // below reads by header.
                    if (savePath.ToLower().EndsWith(".xls"))
                    {
                        connstr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + savePath + "';Extended Properties='Excel 8.0;HDR=YES' ";
                    }
                    else
                    {
                        connstr = "Provider=Microsoft.Ace.OleDb.12.0;Data Source='" + savePath + "';Extended Properties='Excel 12.0;HDR=YES' ";

                    }


                    System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(connstr);
                    // The connection is opened only to read the sheet list. The data itself is
                    // read later by an adapter that opens its own connection from the same string.
                    conn.Open();
                    DataTable dtSheetName = conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
                    conn.Close();
                     

                    if (dtSheetName.Rows.Count > 0)//遍历工作薄
                    {
                        foreach (DataRow dr in dtSheetName.Rows)
                        {
                            // Index 2 of a Tables schema row is TABLE_NAME. The match is exact, so
                            // a renamed sheet or one with extra spaces is not found.
                            if (dr[2].ToString() == sheetName)
                            {
                                excelSheetFinded = true;
                                break;
                            }
                        }
                    }


                    string username = "";
                    string displayname = "";
                    string pwd = "";
                    string staffcode="";
                    string department = "";
                    string email = "";
                    string tel = "";
                    // The batch starts from the optional delete so that the delete runs before any
                    // insert or update in the same call.
                    string sql=delsql;




                    if (excelSheetFinded)
                    {
                        System.Data.OleDb.OleDbDataAdapter ad = new System.Data.OleDb.OleDbDataAdapter("select * from [" + sheetName + "]", connstr);
                        ad.Fill(dt);


                        foreach (DataRow dr in dt.Rows)
                        {
                             // Each value is trimmed and has its single quotes doubled before
                             // going into a SQL literal. The headers 登录名, 显示名, 密码, 员工号, 部门, 邮件 and
                             // 电话 must all exist in the sheet, or the DataRow indexer throws.
                             username = dr["登录名"].ToString().Trim().Replace("'", "''");
                             // A blank display name falls back to the login name, which already
                             // has its quotes doubled.
                             displayname = dr["显示名"].ToString().Trim()==""?username:dr["显示名"].ToString().Trim().Replace("'", "''");
                             // The password goes through Helper.Encrypt before its quotes are
                             // doubled, so the stored value is the encrypted text.
                             pwd = Helper.Encrypt(dr["密码"].ToString().Trim()).Replace("'", "''");
                             staffcode = dr["员工号"].ToString().Trim().Replace("'", "''");
                             department =dr["部门"].ToString().Trim().Replace("'", "''");
                             email = dr["邮件"].ToString().Trim().Replace("'", "''");
                             tel = dr["电话"].ToString().Trim().Replace("'", "''");


                            // Rows with an empty login name are skipped, so blank trailing rows in
                            // the sheet add nothing to the batch.
                            if (username!="")
                            {
                                // Each row becomes an if-not-exists block: a new login name is
                                // inserted, and an existing one has all imported fields
                                // overwritten, including the password.
                                sql       +=            @" 
                        
                        if(not exists( select * from users_users where username='"+username+@"'))
                        begin
                          insert into users_users(username,displayname,password,staffcode,department,email, tel )
                          values('" + username + @"' , '" + displayname + @"' , '" + pwd + @"' , '" + staffcode + @"' , '" + department + @"' ,  '" + email + @"' , '" + tel + @"') 
                       
                        end
                 
                  else
                       begin
                         update users_users set displayname='" + displayname + @"' , password='" + pwd + @"' , staffcode='" + staffcode + @"', department='" + department + @"' ,  email='" + email + @"' , tel='" + tel + @"'  where username='" + username + @"'
                      end ;
                      
                      ";
                            }


                        }



                  

                        // With the clear box ticked and no usable rows, the batch holds only the
                        // delete, so every other user is removed.
                        if (sql != "")
                        {
                            DBHelper.Instance.ExeNonquery(sql);
                        }
                        Helper.Result(this, "导入成功", "Userlists.aspx");
                    }
                    else
                    {
                        Helper.Result(this, "没有找到‘员工模板’工作表");
                    }


                    return;

                }

            }

           
        }
    }
}
