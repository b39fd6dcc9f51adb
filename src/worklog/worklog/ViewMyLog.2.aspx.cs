using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;


using Worklog.BLL;

using System.Data;
using System.IO;
using TalriNo.Data;

namespace Worklog.worklog
{
    public partial class ViewMyLog : System.Web.UI.Page
    {
        public bool isself = false;
        public bool ismgr = false;
        public int myid = 0;
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            myid = UserHelper.GetUserId;
            uid = int.Parse(Request.QueryString["uid"]);
            //看权限，如果是管理员，就可以审核其他人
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


            string dt = Server.UrlDecode(Request.QueryString["dt"]);
            string dtsql = (dt ?? "").Replace("'", "''");
            string pid = Request["pid"];
            if (string.IsNullOrEmpty(pid))
            {
                pid = "0";
            }
            string sql1 = " SELECT   *  FROM  worklog_project_log where uid=" + uid + " and entrydate='" + dtsql + "'  ";

            int projid;
            if (pid != "" && pid != "0" && int.TryParse(pid, out projid))
            {
                sql1 += (" and projid=" + projid);
            }

            sql1 += (" order by projid desc ");

            string sql2 = " select * from worklog_kpi where khuid=" + uid + " and khdate='" + dtsql + "'";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql1);
            DataSet dsAudit = DBHelper.Instance.ExeDataSet(sql2);
        

            DataSet dts = ProjectHelper.GetSimpleAllUser();
            DataRow[] k = dts.Tables[0].Select("uid=" + uid);
            string avtor = "images/avtor.jpg";
            string displayname = "";
            if (k.Length > 0)
            {
                avtor = k[0]["avtor"].ToString();
                displayname = k[0]["displayname"].ToString();
            }
             string strlogs = BindUserDateLog(ds, dsAudit, dt, uid.ToString(), ismgr, avtor, displayname);

             lbl_logs.Text = strlogs;
        }

        //获得某个人某天得日志 dt 格式为 2014-12-3

        public string BindUserDateLog(DataSet ds, DataSet dsAudit, string dt, string uid, bool ismgr, string avtor, string displayname)
        {
            string temp = File.ReadAllText(Server.MapPath("../template/worklog.html"));
            DataTable table = ds.Tables[0];
            string dtfilter = (dt ?? "").Replace("'", "''");
            //按日期筛选同时筛选uid
            DataRow[] rows = table.Select("entrydate='" + dtfilter + "'"+" and uid="+uid );
            DataRow[] auditrows = dsAudit.Tables[0].Select("khdate='" + dtfilter + "'"+" and khuid=" + uid);
            if (rows.Length > 0)
            {

                string strinput = temp;
                StringBuilder sbf = new StringBuilder();
                StringBuilder sblog = new StringBuilder();
                StringBuilder sbcomm = new StringBuilder();
                StringBuilder sbaudit = new StringBuilder();

                string applyuser = displayname;

                string avtortmp = avtor;

                string rq;



                rq = dt;


                string logstr = "";
                string totalmsg = "";
                int i = 0;
                foreach (DataRow dr in rows)
                {

                    logstr = dr["types"].ToString();


                    switch (logstr)
                    {
                        case "日志":
                            totalmsg = "<tr><td>" + HttpUtility.HtmlEncode(dr["description"].ToString()) + "&nbsp;" + dr["attach"].ToString() + "</td> <td>" + HttpUtility.HtmlEncode(dr["pname"].ToString()) + " / " + HttpUtility.HtmlEncode(dr["cname"].ToString()) + "</td> " +
                                "<td>" + HttpUtility.HtmlEncode(dr["priority"].ToString()) + "</td> <td>" +( dr["during"].ToString() == "0.00" ? "--" : HttpUtility.HtmlEncode(dr["during"].ToString())) + "</td></tr>";
                            sblog.Append(totalmsg);
                            break;
                        case "计划":
                            sbf.Append(HttpUtility.HtmlEncode(dr["description"].ToString()) + "&nbsp;" + dr["attach"].ToString() + "<br>");
                            break;
                        case "问题反馈":
                            sbcomm.Append(HttpUtility.HtmlEncode(dr["description"].ToString()) + "&nbsp;" + dr["attach"].ToString() + "<br>");

                            break;

                    }





                    i++;

                }



                string sbaudit0;
                if (ismgr)
                {
                    //输出评价

                    if (auditrows.Length > 0)
                    {
                        sbaudit0 = File.ReadAllText(Server.MapPath("../template/audited.html"));
                        sbaudit0 = sbaudit0.Replace("$comm$", HttpUtility.HtmlEncode(auditrows[0]["comm2"].ToString()) + " by " + HttpUtility.HtmlEncode(auditrows[0]["commusername2"].ToString()) + " / " + DateTime.Parse(auditrows[0]["opdate"].ToString()).ToString("yyyy-MM-dd"));
                        sbaudit0 = sbaudit0.Replace("$num$", HttpUtility.HtmlEncode(auditrows[0]["point2"].ToString()));
                        sbaudit.Append(sbaudit0);
                    }
                    else
                    {
                        sbaudit0 = File.ReadAllText(Server.MapPath("../template/unaudited.html"));
                        sbaudit0 = sbaudit0.Replace("$khuid$", HttpUtility.HtmlEncode(uid));
                        sbaudit0 = sbaudit0.Replace("$khdate$", HttpUtility.HtmlEncode(dt));
                        sbaudit.Append(sbaudit0);
                    }
                }
                else
                {
                    //输出自己被评价的
                    if (isself)
                    {

                        if (auditrows.Length > 0)
                        {

                            sbaudit0 = File.ReadAllText(Server.MapPath("../template/audited.html"));

                            sbaudit0 = sbaudit0.Replace("$comm$", HttpUtility.HtmlEncode(auditrows[0]["comm2"].ToString()) + " by " + HttpUtility.HtmlEncode(auditrows[0]["commusername2"].ToString()) + " / " + DateTime.Parse(auditrows[0]["opdate"].ToString()).ToString("yyyy-MM-dd"));
                            sbaudit0 = sbaudit0.Replace("$num$", HttpUtility.HtmlEncode(auditrows[0]["point2"].ToString()));
                            sbaudit.Append(sbaudit0);
                        }
                        else
                        {
                            sbaudit.Append("");
                        }
                    }
                    else
                    {
                        sbaudit.Append("");
                    }


                }


                strinput = strinput.Replace("$username$", HttpUtility.HtmlEncode(applyuser)).Replace("$entrydate$", HttpUtility.HtmlEncode(rq)).Replace("$avtor$", HttpUtility.HtmlAttributeEncode(avtortmp));
                if (sbcomm.ToString() == "")
                {
                    sbcomm.Append("&nbsp;");
                }
                if (sbf.ToString() == "")
                {
                    sbf.Append("&nbsp;");
                }
                return strinput.Replace("$worklog$", sblog.ToString()).Replace("$suggest$", sbcomm.ToString()).Replace("$plan$", sbf.ToString()).Replace("$audit$", sbaudit.ToString());


            }
            else
            {
                return "";
            }

        }
    }
}
