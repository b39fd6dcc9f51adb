/*
 * Imports users from a directory path typed into txt_ad. btn_test_Click1 checks that path by
 * searching for the single account named in txt_username. btn_imports_Click then reads every
 * person entry and inserts a users_users row for each sAMAccountName not already stored. Existing
 * users are never updated here, and an error on any one entry is swallowed so the loop carries on.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.DirectoryServices;
namespace Vote.Admin
{
    public class Imports_AD_Users2 : AdmBase
    {
        protected HtmlForm form1;
        protected TextBox txt_ad;
        protected TextBox txt_username;
        protected Button btn_test;
        protected Button btn_imports;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btn_imports_Click(object sender, EventArgs e)
        {


            SqlConnection con = new SqlConnection(Helper.GetCon());
            SqlCommand cmd = new SqlCommand();

            DirectoryEntry AD = new DirectoryEntry(txt_ad.Text);
            DirectorySearcher SearchUser = new DirectorySearcher(AD);
            // The samaccountname=* clause limits results to entries that carry an account name.
            SearchUser.Filter = "(&(objectClass=user)(objectCategory=person)(|(samaccountname=*)))";
            SearchResult SearchResult = null;
            SearchResultCollection results = SearchUser.FindAll();
            con.Open();
            cmd.Connection = con;
            int rowcount = results.Count;

            for (int i = 0; i < rowcount; i++)
            {
                SearchResult rs = results[i];


                // Insert only: a username that already exists keeps its stored values.
                cmd.CommandText = @" 
                    if(not exists( select * from users_users where username=@username ))
                    begin
                    INSERT INTO users_users(username,displayname,email,Department,tel)
                        values(@username,@displayname,@email,@Department,@tel) 
                    end 
                ";

                try
                {
                    // Parameters are cleared at the start of each attempt, so an entry that failed
                    // partway leaves nothing behind for the next one.
                    cmd.Parameters.Clear();
                    // sAMAccountName is required: if it is missing, the indexer throws and the
                    // catch skips the entry. The other attributes fall back to an empty string
                    // when absent.
                    cmd.Parameters.AddWithValue("@username", rs.Properties["sAMAccountname"][0].ToString());
                    cmd.Parameters.AddWithValue("@displayname", rs.Properties.Contains("DisplayName") ? rs.Properties["DisplayName"][0].ToString() : "");
                    cmd.Parameters.AddWithValue("@email", rs.Properties.Contains("mail") ? rs.Properties["mail"][0].ToString() : "");
                    cmd.Parameters.AddWithValue("@Department", rs.Properties.Contains("Department") ? rs.Properties["Department"][0].ToString() : "");
                    cmd.Parameters.AddWithValue("@tel", rs.Properties.Contains("telephonenumber") ? rs.Properties["telephonenumber"][0].ToString() : "");
                    cmd.ExecuteNonQuery();
                }
                catch
                {
                }

            }
            con.Close(); Helper.Result(this, "操作完成");
        }

        /// <summary>
        /// Escapes the characters that are special in an LDAP filter value as a backslash plus two
        /// hex digits, so "a*(b" becomes "a\2a\28b". Null or empty input is returned unchanged.
        /// </summary>
        private static string EscapeLdapFilter(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return value;
            }
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                switch (c)
                {
                    case '\\': sb.Append("\\5c"); break;
                    case '*': sb.Append("\\2a"); break;
                    case '(': sb.Append("\\28"); break;
                    case ')': sb.Append("\\29"); break;
                    case '\0': sb.Append("\\00"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        protected void btn_test_Click1(object sender, EventArgs e)
        {
            DirectoryEntry AD = new DirectoryEntry(txt_ad.Text);
            DirectorySearcher SearchUser = new DirectorySearcher(AD);
            SearchUser.Filter = "(&(objectClass=user)(objectCategory=person)(|(samaccountname=" + EscapeLdapFilter(txt_username.Text) + ")))";
            SearchResult SearchResult = null;
            try
            {
                // Any search error is treated as no match and reported as a failure.
                SearchResult = SearchUser.FindOne();

            }
            catch
            {
            }
            if (SearchResult == null)
            {
                Helper.Result(this, "很遗憾，操作失败");
                return;
            }
            Helper.Result(this, "恭喜你测试成功，请单击导入数据");
        }
    }
}
