/*
 * Rebuilds the pinyin column of every user from that user's display name. The button handler reads
 * all users and computes Pinyin.GetFirst for each displayname. It writes the result back with one
 * parameterized update per row, then reports completion. Page_Load does nothing.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;

using System.Xml.XPath;
using System.Xml.Xsl;
using System.Security.Cryptography;

namespace Dotnet.Admin
{
    public class Users_Xfpinyin : AdmBase
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Button btn_fix_pin;
        
        protected void Page_Load(object sender, EventArgs e)
        {
             
        }

         

        protected void btn_fix_pin_Click(object sender, EventArgs e)
        {
            string sql = " select uid, displayname, pinyin from users_users   ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            // The same update text is reused for every row with fresh parameters, so a table of n
            // users means n separate database calls.
            sql = " update users_users set pinyin=@pinyin where uid=@uid ; ";
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                SqlParameter[] parms = new SqlParameter[]{
                    new SqlParameter("@pinyin", Pinyin.GetFirst(dr["displayname"].ToString()))
                    ,new SqlParameter("@uid", dr["uid"])
                };
                DBHelper.Instance.ExeNonquery(sql, parms);
            }
            Helper.Result(this, "操作成功");

        }
    }
}
