using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Worklog.Worklog
{
    public partial class mymsg : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public static object GetStyle(object id,object _isread)
        {
            bool _is = _isread.ToString() == "1" ? true:false;
            

            if (_is)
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
            string _selected = Request["hf_ids"];
            if (_selected == "") return;

            List<string> _ids = new List<string>();
            foreach (string _part in (_selected ?? "").Split(','))
            {
                int _id;
                if (int.TryParse(_part.Trim(), out _id)) _ids.Add(_id.ToString());
            }
            if (_ids.Count == 0) return;

            DBHelper.Instance.ExeNonquery(" delete from worklog_msg where id in ( "+string.Join(",", _ids)+" )");
            this.ListView1.DataBind();
        }
    }
}
