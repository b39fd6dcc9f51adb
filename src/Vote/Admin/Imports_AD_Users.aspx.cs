/*
 * Syncs users from Active Directory into users_users. For each user from ADHelper.SearchAdUsers,
 * one parameterised batch inserts the username and profile fields when the username is absent, and
 * otherwise updates those fields in place. One connection and one command serve every user, with
 * parameters cleared after each run. No transaction is used, so users handled before a failure
 * stay written.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.DirectoryServices;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
namespace Vote.Admin
{
    public class Imports_AD_Users : AdmBase
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Button btn_import;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btn_imports_Click(object sender, EventArgs e)
        {
            List<ADUserInfo> adusers = ADHelper.SearchAdUsers("");
            SqlConnection con = new SqlConnection(Helper.GetCon());
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            cmd.CommandTimeout = 900;//15分钟
            con.Open();
            foreach (ADUserInfo user in adusers)
            {
                // Rows are matched by username only; password and any column not listed here are
                // never touched by either branch.
                cmd.CommandText = @"

                if(not exists( select * from users_users where username=@username ))
                begin  
                   INSERT INTO users_users(username,city,office,tel,fax,email,title,department,company,displayname)
                   values(@username,@city,@office,@tel,@fax,@email,@title,@department,@company,@displayname ) 
                end
 
                else
                begin
                  update users_users set city=@city,office=@office,tel=@tel,fax=@fax,email=@email,title=@title,department=@department,company=@company,displayname=@displayname where username=@username
                end
  
               ";
                cmd.Parameters.AddWithValue("@username", user.Username);
                cmd.Parameters.AddWithValue("@city", user.City);
                cmd.Parameters.AddWithValue("@office", user.Office);
                cmd.Parameters.AddWithValue("@tel", user.Tel);
                cmd.Parameters.AddWithValue("@fax", user.Fax);
                cmd.Parameters.AddWithValue("@email", user.Email);
                cmd.Parameters.AddWithValue("@title", user.Title);
                cmd.Parameters.AddWithValue("@department", user.Department);
                cmd.Parameters.AddWithValue("@company", user.Company);
                cmd.Parameters.AddWithValue("@displayname", user.DisplayName);
                cmd.ExecuteNonQuery();
                // Without this, the next AddWithValue calls would add duplicate parameter names to
                // the same command.
                cmd.Parameters.Clear();

            }
            con.Close(); Helper.Result(this, "操作成功，重新打开‘用户管理’链接可以看到效果"); return;
        }


    }
}
