/*
 * Fills the left list of a bhMover control with people to pick. The people come either from a
 * directory search through ADHelper or from the users_users table, depending on Helper.IsUseAd.
 * Page_Load fills the list unfiltered on first load, and Search_Click refills it using the text
 * box as a filter. Both clear the list first, so results never pile up.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.DirectoryServices;

namespace Book.Book
{
    public class Popup : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox txtAD;
        protected System.Web.UI.WebControls.Button Search;
        protected MoverControl.bhMover BhMover1;
        protected System.Web.UI.WebControls.HiddenField hf_cookiename;

        protected void Page_Load(object sender, EventArgs e)
        {
    
            if (!Page.IsPostBack)
            {

                BhMover1.LeftItems.Clear();
                 SearchAD(String.Empty);
            }
        }

      

        protected void Button1_Click(object sender, EventArgs e)
        {
          
        }
        protected void Search_Click(object sender, EventArgs e)
        {
            BhMover1.LeftItems.Clear();
            SearchAD(txtAD.Text);
        }

       

        private void SearchAD(string search)
        {
            // Session cache key per search text. An empty search uses the key searc_, and each
            // distinct term keeps its own cached result for the rest of the session.
            string adkey = "searc_" + search;
            string text = "";
            string val = "";

            if (Helper.IsUseAd)//使用AD
            {
                #region 从Ldap域加载
                List<ADUserInfo> adusers = Session[adkey] as List<ADUserInfo>;
                // Only the directory branch consults the cache. A miss queries once and stores the
                // list, and later searches with the same text reuse it.
                if (adusers == null)
                {
                    adusers = ADHelper.SearchAdUsers(search);
                    Session[adkey] = adusers;
                }
                foreach (ADUserInfo info in adusers)
                {
                    text = info.DisplayName + " " + info.Username + "（" + info.Department + "）";
                    // The item value packs seven fields separated by $: uid, username, display
                    // name, department, phone, email, staff code. The database branch builds the
                    // same layout, so values from either source split the same way.
                    val = info.Uid + "$" + info.Username + "$" + info.DisplayName + "$" + info.Department + "$" + info.Tel + "$" + info.Email + "$" + info.Staffcode;
                    BhMover1.LeftItems.Add(new ListItem(text, val));

                }
                #endregion
            }
            else
            { 
                #region 加载本地数据库
                DataSet ds=  Session[adkey] as DataSet;
                // An empty filter lists every user. Otherwise the filter matches anywhere in
                // username concatenated with display name, with single quotes doubled for the SQL
                // literal.
                if (search == "")
                {
                    ds = DBHelper.Instance.ExeDataSet(" select username,displayname,Department,tel,email,staffcode,uid from users_users order by displayname asc ");
                }
                else
                {
                  ds = DBHelper.Instance.ExeDataSet(" select username,displayname,Department,tel,email,staffcode,uid  from users_users where username+displayname like '%" + search.Replace("'", "''") + "%' order by displayname asc  ");
                }

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        text = dr["DisplayName"].ToString() + dr["UserName"] + "（" + dr["Department"] + "）";
                        val = dr["Uid"] + "$" + dr["UserName"] + "$" + dr["DisplayName"] + "$" + dr["Department"] + "$" + dr["Tel"] + "$" + dr["Email"] + "$" + dr["StaffCode"];
                        BhMover1.LeftItems.Add(new ListItem(text, val));

                    }
                #endregion
            }
            
        }


    }
}
