using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace Worklog.Worklog
{
    public class ajax_comm : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Panel pnl_rb;
        protected RadioButton rbl_10;
        protected RadioButton rbl_9;
        protected RadioButton rbl_8;
        protected RadioButton rbl_7;
        protected RadioButton rbl_6;
        protected RadioButton rbl_5;
        protected RadioButton rbl_4;
        protected RadioButton rbl_3;
        protected RadioButton rbl_2;
        protected TextBox txt_comm;
        protected Button btnsubmit;

        protected void Page_Load(object sender, EventArgs e)
        {

        }


        protected void btnsubmit_Click(object sender, EventArgs e)
        {
            string point = "0";
            bool ischecked = false;
            foreach (Control c in pnl_rb.Controls)
            {
                if (c is RadioButton)
                {
                    if (((RadioButton)c).Checked)
                    {
                        ischecked = true;
                        point = c.ClientID.Replace("rbl_", "");
                    }
                }
            }

            if (!ischecked)
            {
                Page.RegisterClientScriptBlock("close", "<script>alert('请选择评价')</script>");
            }
            else
            {


                string khuid = Request.QueryString["khuid"];
                string khdate = Server.UrlDecode(Request.QueryString["khdate"]);
                // add cmoments
                string sql = " insert into worklog_kpi (khuid,khdate,opdate,point2,commuid2,commusername2,comm2)"
                + "values (@khuid,@khdate,@opdate,@point2,@commuid2,@commusername2,@comm2) ";
                SqlParameter[] parms = new SqlParameter[] {
new SqlParameter("@khuid",khuid),
new SqlParameter("@khdate",khdate),
new SqlParameter("@opdate",DateTime.Now),
new SqlParameter("@point2",point),
new SqlParameter("@comm2",txt_comm.Text),
new SqlParameter("@commusername2",UserHelper.GetUserName),
new SqlParameter("@commuid2",UserHelper.GetUserId)
};

                DBHelper.Instance.ExeNonquery(sql, parms);

                string msg = UserHelper.GetUserName
+ "对您" + khdate + "的日志进行了考评，考评为："
+ this.GetComm(point)
+ "，评论为" + txt_comm.Text;
                sql = " insert into worklog_msg (fromid, toid,subject, content, isread, senddate) "
+ "values (@fromid, @toid,'日志考评提醒', @content, 0, getdate()) ; ";
                SqlParameter[] parms2 = new SqlParameter[]{
new SqlParameter("@fromid",UserHelper.GetUserId),
new SqlParameter("@toid",khuid),
new SqlParameter("@content",msg)
};

                DBHelper.Instance.ExeNonquery(sql, parms2);

                SqlParameter[] parms3 = new SqlParameter[]{
new SqlParameter("@khdate",khdate),
new SqlParameter("@khuid",khuid)
};
                DBHelper.Instance.ExeNonquery(" update worklog_project_log set islock=1 where  entrydate=@khdate and uid=@khuid", parms3);
                this.Page.RegisterClientScriptBlock("close", "<script> parent.setcomm('" + HttpUtility.JavaScriptStringEncode(khuid + "-" + khdate) + "'," + point + ");  var index = parent.layer.getFrameIndex(window.name);parent.layer.close(index); </script>");
            }
        }

        public string GetComm(string point)
        {
            string ismgr = "";
            switch (point)
            {
                case "10": ismgr = "很给力"; break;
                case "9": ismgr = "干得不错"; break;
                case "8": ismgr = "已阅"; break;
                case "7": ismgr = "有进步"; break;
                case "6": ismgr = "继续努力"; break;
                case "5": ismgr = "待提高"; break;
                case "4": ismgr = "没完成"; break;
                case "3": ismgr = "不理想"; break;
                case "2": ismgr = "不给力"; break;
            }
            return ismgr;
        }
    }
}
