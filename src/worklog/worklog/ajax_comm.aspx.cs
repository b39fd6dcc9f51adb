/*
 * Lets an evaluator score one user's log for one date. The chosen radio button's ID suffix gives
 * the score, and a worklog_kpi row is inserted. A message is then sent to the evaluated user, and
 * that user's worklog_project_log rows for the date are locked. Finally, the page calls
 * parent.setcomm and closes the layer dialog. khuid and khdate come from the query string.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace Worklog.Worklog
{
    public partial class ajax_comm : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btnsubmit_Click(object sender, EventArgs e)
        {
            string point = "0";
            bool ischeck = false;
            // The score is the ClientID with "rbl_" removed, so rbl_7 gives "7". If more than one
            // button is checked, the last one in control order wins.
            foreach (Control  mycontrol in pnl_rb.Controls)
            {
                if ((mycontrol as RadioButton) != null)
                {
                    if ((mycontrol as RadioButton).Checked == true)
                    {
                        ischeck = true;
                        point = mycontrol.ClientID.Replace("rbl_", "");
                    }
                }
            }

            // With nothing chosen, the page shows an alert and writes nothing.
            if (ischeck == false)
            {
                this.Page.RegisterClientScriptBlock("close", "<script>alert('请选择评价')</script>");
                return;
            }

            
            string khuid = Request.QueryString["khuid"];
            // The decoded date is used for the KPI row, the message text and the log lock alike.
            string khdate =Server.UrlDecode  ( Request.QueryString["khdate"]);

            string sql = @"   insert into worklog_kpi (khuid,khdate,opdate,point2,commuid2,commusername2,comm2)values (@khuid,@khdate,@opdate,@point2,@commuid2,@commusername2,@comm2) ";
            System.Data.SqlClient.SqlParameter[] parms ={
                                                            new System.Data.SqlClient.SqlParameter("@khuid",khuid),
                                                            new System.Data.SqlClient.SqlParameter("@khdate",khdate),                                                       
                                                            new System.Data.SqlClient.SqlParameter("@opdate",DateTime.Now),
                                                             new System.Data.SqlClient.SqlParameter("@point2",point),
                                                            new System.Data.SqlClient.SqlParameter("@comm2",txt_comm .Text),
                                                             new System.Data.SqlClient.SqlParameter("@commusername2",UserHelper.GetUserName),
                                                            new System.Data.SqlClient.SqlParameter("@commuid2",UserHelper.GetUserId)

                                                        };
            DBHelper.Instance.ExeNonquery(sql, parms);

            // The message combines the evaluator's name, the date, the label GetComm gives for the
            // score, and the comment.
            string msg = UserHelper.GetUserName + "对您" + khdate + "的日志进行了考评，考评为：" + GetComm(point) + "，评论为" + txt_comm.Text;
            sql = @" insert into worklog_msg (fromid, toid,subject, content, isread, senddate) values (@fromid, @toid,'日志考评提醒', @content, 0, getdate()) ; ";
            System.Data.SqlClient.SqlParameter[] parms2 ={
                                                            new System.Data.SqlClient.SqlParameter("@fromid",UserHelper.GetUserId ),
                                                            new System.Data.SqlClient.SqlParameter("@toid",khuid),                                                       
                                                            new System.Data.SqlClient.SqlParameter("@content",msg)
                                                           };
            DBHelper.Instance.ExeNonquery(sql, parms2);

            System.Data.SqlClient.SqlParameter[] parms3 ={
                                                            new System.Data.SqlClient.SqlParameter("@entrydate",khdate ?? ""),
                                                            new System.Data.SqlClient.SqlParameter("@uid",khuid)
                                                           };
            // Locks every log row of the evaluated user whose entrydate equals the decoded date; a
            // null date is matched as "".
            DBHelper.Instance.ExeNonquery(" update worklog_project_log set islock=1 where  entrydate=@entrydate and uid=@uid", parms3);

            // The "khuid-khdate" key is JavaScript-encoded, while point is written unquoted as a
            // number.
            this.Page.RegisterClientScriptBlock("close", "<script> parent.setcomm('" + HttpUtility.JavaScriptStringEncode(khuid + "-" + khdate) + "'," + point + ");  var index = parent.layer.getFrameIndex(window.name);parent.layer.close(index); </script>");
        }

        /// <summary>
        /// Maps the scores "2" through "10" to labels; any other value, including "0" or "1",
        /// returns "".
        /// </summary>
        public string GetComm(string point)
        {
            string result = "";
            switch (point)
            {
                case "10":
                    result = "很给力";
                    break;
                case "9":
                    result = "干得不错";
                    break;
                case "8":
                    result = "已阅";
                    break;
                case "7":
                    result = "有进步";
                    break;
                case "6":
                    result = "继续努力";
                    break;
                case "5":
                    result = "待提高";
                    break;
                case "4":
                    result = "没完成";
                    break;
                case "3":
                    result = "不理想";
                    break;
                case "2":
                    result = "不给力";
                    break;
            }
            return result;
        }
    }
}
