/*
 * Lists the current user's messages through SqlDataSource1, whose @toid is set while it selects.
 * GetStyle shows unread rows in bold. Button1 deletes the ids posted in hf_ids.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace Worklog.Worklog
{
    public partial class mymsg : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// id is not used. Only an isread value of "1" gives normal weight; anything else is bold
        /// with a pointer cursor.
        /// </summary>
        public static object GetStyle(object id, object _isread)
        {
            bool isread = (_isread.ToString() == "1" ? true : false);
            if (isread)
            {
                return " style='font-weight:normal'";
            }
            else
            {
                return " style='font-weight:bold; cursor:pointer'    ";
            }
        }

        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            e.Command.Parameters["@toid"].Value = UserHelper.GetUserId;
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            string ids = Request["hf_ids"];
            if (ids == "") return;
            // Each id gets its own parameter. For example, "5, 9" becomes "in ( @id0,@id1 )" with
            // the trimmed values "5" and "9". The toid condition limits deletion to the user's own
            // messages.
            string[] idList = ids.Split(',');
            string[] names = new string[idList.Length];
            System.Data.SqlClient.SqlParameter[] parms = new System.Data.SqlClient.SqlParameter[idList.Length];
            for (int i = 0; i < idList.Length; i++)
            {
                names[i] = "@id" + i.ToString();
                parms[i] = new System.Data.SqlClient.SqlParameter(names[i], idList[i].Trim());
            }
            DBHelper.Instance.ExeNonquery(" delete from worklog_msg where toid=" + UserHelper.GetUserId + " and id in ( " + string.Join(",", names) + " )", parms);
            // Rebinding reloads the list so the deleted rows disappear.
            ListView1.DataBind();
        }
    }
}
