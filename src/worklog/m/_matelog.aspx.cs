/*
 * Emits a script block that gives the client the current user's mates: their ids as one
 * semicolon-separated string, and each mate's avtor value keyed by uid. It gets the mate ids from
 * ProjectHelper.GetMyMateUid, builds a single users_users query that ORs those uids together, and
 * writes the result into the lt_js literal.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data;
using System.Web.UI.WebControls.WebParts;
using DotNet.Model;
using System.Collections;
using DoNet.Common.Controls.JsPageControl;
using DoNet.Common.Controls.Navigation;
using DoNet.Common.Controls;
using NPOI.Util;
using System.Web;
using System.Web.Configuration;
using Worklog.BLL;
using Worklog;
namespace Worklog.m
{
    public class _matelog : System.Web.UI.Page
    {
        protected Literal lt_js;
        protected HiddenField hf_mateids;
        /// <summary>
        /// Field initializer, so the id is read when the page object is constructed, before
        /// Page_Load runs.
        /// </summary>
        private int uid = UserHelper.GetUserId;
        protected void Page_Load(object sender, EventArgs e)
        {
            ArrayList mateUids = ProjectHelper.GetMyMateUid(uid);
            
            string sql = " select uid, displayname,username, avtor from users_users where 1=1 and ( ";
            bool hasMate = false;
            foreach (string mateUid in mateUids)
            {
                hasMate = true;
                sql += " ( uid=" + mateUid + " ) or  ";
            }

            // Closes the OR chain opened by the loop; the trailing ( uid=-1 ) absorbs the last "
            // or ", so the clause is valid whatever the loop added.
            sql += "  ( uid=-1 ) )";

            
            // With no mates the query is skipped and no script is written into lt_js.
            if (hasMate)
            {
                DataSet ds = DBHelper.Instance.ExeDataSet(sql);
                string idjs = " mateids='";
                string avtorjs = "";
                foreach (DataRow drs in ds.Tables[0].Rows)
                {
                    // For uids 3 and 7 this yields mateids='3;7;', with a trailing semicolon.
                    idjs += drs["uid"] + ";";
                    avtorjs += "avtors['" + drs["uid"] + "']='" + drs["avtor"] + "' ;";
                }
                idjs += "'; ";

                lt_js.Text = "<script>";
                lt_js.Text += idjs;
                lt_js.Text += avtorjs;
                lt_js.Text += "</script>";
            }
        }
    }
}
