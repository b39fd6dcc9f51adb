using System;
using System.Data;
using System.Text;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Worklog;
 

namespace Worklog.worklog
{
    public partial class ViewMyLog : System.Web.UI.Page
    {
        public int myid = 0;
        public int uid = 0;
        public bool ismgr = false;
        public bool isself = false;
        protected void Page_Load(object sender, EventArgs e)
        {
            myid = UserHelper.GetUserId;
            uid =int.Parse ( Request.QueryString["uid"]);
            if (UserHelper.IsInAnyRoles(WorklogStatus.Supervisor))
            {
                ismgr = true;
            }
            else
            {
                if (myid == uid)
                {
                    ismgr = false;
                    isself = true;
                }
            }


            string tdt = Server.UrlDecode(Request.QueryString["dt"]);
            DateTime parsedDate;
            if (tdt != null)
            {
                tdt = DateTime.TryParse(tdt, out parsedDate) ? parsedDate.ToString("yyyy-MM-dd") : "";
            }

            string tpid =Request["pid"];
            if (string.IsNullOrEmpty(tpid))
            {
                tpid = "0";

            }
            int parsedPid;
            if (!int.TryParse(tpid, out parsedPid))
            {
                tpid = "0";
            }
            string logsql = " SELECT   *  FROM  worklog_project_log where uid=" + uid.ToString() + " and entrydate='" + tdt + "'  ";

            if (tpid != "" && tpid != "0")
            {
                logsql = logsql + " and projid=" + tpid;
            }
            logsql = logsql + " order by projid desc ";

            string auditsql = " select * from worklog_kpi where khuid=" + uid.ToString() + " and khdate='" + tdt + "'";
            DataSet dsLogs = DBHelper.Instance.ExeDataSet(logsql);
            DataSet dsAudit = DBHelper.Instance.ExeDataSet(auditsql);

            DataSet users = BLL.ProjectHelper.GetSimpleAllUser();
            DataRow[] userRow = users.Tables[0].Select("uid=" + uid);
            string avtor = "images/avtor.jpg";
            string displayname = "";
            if (userRow.Length != 0)
            {
                avtor = userRow[0]["avtor"].ToString();
                displayname = userRow[0]["displayname"].ToString();
            }
      
            String log = BindUserDateLog(dsLogs, dsAudit, tdt, uid.ToString(), ismgr, avtor, displayname);
            lbl_logs.Text = log;

        }
     
        //  ismgr 是否有评阅权限
        public string BindUserDateLog(DataSet ds, DataSet dsAudit,string dt, string uid,  bool ismgr,string avtor,string displayname)
        {
            string worklogtemplate = File.ReadAllText(Server.MapPath("../template/worklog.html"));

            DataTable dtLog = ds.Tables[0];
            //查询某天的日志
            DataRow[] rowsLogs = dtLog.Select("entrydate='" + dt + "' and uid=" + uid );

            DataRow[] rowAudit = dsAudit.Tables[0].Select("khdate='" + dt + "' and khuid=" + uid);

            if (rowsLogs.Length == 0) return "";
            string html = worklogtemplate;

            StringBuilder sb = new StringBuilder();      //日志内容 个人
            StringBuilder sb_plan = new StringBuilder(); //计划内容 个人
            StringBuilder sb_s = new StringBuilder();     //化联系建议 个人
            StringBuilder sb_audit = new StringBuilder();     //考核结果 个人
            string username = displayname;
            string entrydate = dt;
            string tempType = "";
            string sbr = "";
            foreach (DataRow item in rowsLogs)//循环每条日志内容
            {
 
                tempType = item["types"].ToString();
                switch (tempType)
                {
                    case "日志":
                        sbr = "<tr><td>" + item["description"].ToString() + "&nbsp;" + item["attach"].ToString() + 
 "</td> <td>" + item["pname"].ToString() + " / "+ item["cname"].ToString() +
 "</td> <td>" + item["priority"].ToString() +
 "</td> <td>" + (item["during"].ToString() == "0.00"? "--" : item["during"].ToString() )+ "</td></tr>";
                        sb.Append(sbr );


                        break;
                    case "计划":
                        sb_plan.Append(item["description"].ToString() + "&nbsp;" + item["attach"].ToString() + "<br>");
                        break;
                    case "问题反馈":
                        sb_s.Append(item["description"].ToString() + "&nbsp;" + item["attach"].ToString() + "<br>");
                        break;
                    default:
                        break;
                }

            }

 

            //管理员或本人 统计结果打分
            if (ismgr)
            {
                if (rowAudit.Length != 0)
                {
                    string auditHtml = File.ReadAllText(Server.MapPath("../template/audited.html"));
                    auditHtml = auditHtml.Replace("$comm$", rowAudit[0]["comm2"].ToString()
                        + " by " + rowAudit[0]["commusername2"].ToString() + " / " + DateTime.Parse(rowAudit[0]["opdate"].ToString()).ToString("yyyy-MM-dd"));

                    auditHtml = auditHtml.Replace("$num$", rowAudit[0]["point2"].ToString());
                    sb_audit.Append(auditHtml);
                }
                else
                {
                    string auditHtml = File.ReadAllText(Server.MapPath("../template/unaudited.html"));
                    auditHtml = auditHtml.Replace("$khuid$", uid);
                    auditHtml = auditHtml.Replace("$khdate$", dt);
                    sb_audit.Append(auditHtml);
                }
            }
            else
            {
                if (isself)//员工只能查看自己的评阅信息
                {
                    if (rowAudit.Length != 0)
                    {
                        string auditHtml = File.ReadAllText(Server.MapPath("../template/audited.html"));
                        auditHtml = auditHtml.Replace("$comm$", rowAudit[0]["comm2"].ToString()
                            + " by " + rowAudit[0]["commusername2"].ToString() + " / " + DateTime.Parse(rowAudit[0]["opdate"].ToString()).ToString("yyyy-MM-dd"));

                        auditHtml = auditHtml.Replace("$num$", rowAudit[0]["point2"].ToString());
                        sb_audit.Append(auditHtml);
                    }
                    else
                    {
                        sb_audit.Append(""); 
                    }
                }
                else
                {
                    sb_audit.Append("");
                }
            }
            html = html.Replace("$username$", username).Replace("$entrydate$", entrydate).Replace("$avtor$", avtor);
            if (sb_s.ToString() == "") sb_s.Append("&nbsp;");
            if (sb_plan.ToString() == "") sb_plan.Append("&nbsp;");
            html = html.Replace("$worklog$", sb.ToString())
                .Replace("$suggest$", sb_s.ToString())
                .Replace("$plan$", sb_plan.ToString())
                .Replace("$audit$", sb_audit.ToString());

            return html;
        }

    }
}
