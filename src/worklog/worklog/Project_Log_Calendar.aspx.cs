/*
 * Builds a monthly grid of project log activity. Each row is a user returned by InitUids and each
 * column is a day; a cell shows an icon where that user logged work, plus a point value where that
 * day also has a KPI record. On first load the page fills the year list, month buttons and project
 * list, then InitUids stores user ids and names in ViewState. Bind queries that month's logs and
 * KPI rows and hands them to BuildTable, which writes HTML into a label. Year, month and project
 * changes all rebuild through Bind; a project change recomputes the users first.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web.UI.WebControls;
using Worklog;

namespace Worklog.worklog
{
    public partial class Project_Log_Calendar : System.Web.UI.Page
    {
        public int uid = 0;
        public string username = "";
        public bool ismgr = false;
        public string worklogtemplate = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            // Read from disk on every request, postbacks included; ReadAllText throws if the
            // template file is absent.
            worklogtemplate = System.IO.File.ReadAllText(Server.MapPath("../template/worklog.html"));
            if (!this.Page.IsPostBack)
            {
                int year = DateTime.Now.Year; //初始化接口数据
                int month = DateTime.Now.Month; //初始化接口数据
                // The month lives in ViewState because the month picker is a set of link buttons,
                // not a control that keeps a selection.
                this.ViewState["month"] = month;
                if (UserHelper.IsInAnyRoles(WorklogStatus.Supervisor))
                {
                    // Set only on first load and only for supervisors; nothing here resets it.
                    hf_ismgr.Value = "1";
                }
                InitYear();
                this.ddl_year.SelectedValue = DateTime.Today.Year.ToString();



                setCurrentMonth(month);//打开当前月
                //绑定项目列表
                DataSet myprojects = global::Worklog.BLL.ProjectHelper.GetMyProject(uid);
                // AppendDataBoundItems keeps this all-projects item, value 0, at index 0 ahead of
                // the bound projects. InitUids treats index 0 as every listed project.
                lb_lists.Items.Add(new System.Web.UI.WebControls.ListItem("所有项目", "0"));
                lb_lists.AppendDataBoundItems = true;
                lb_lists.DataSource = myprojects;
                lb_lists.DataTextField = "projectname";
                lb_lists.DataValueField = "id";
                lb_lists.DataBind();
                lb_lists.SelectedIndex = 0;

                //获取我的下属
                InitUids();
                Bind();
            }
        }
        protected void ddl_year_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }
        protected void ddl_month_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }
        public void Bind()
        {
            // Combines the selected year text with the stored month, so month 2 gives the 1st of
            // February. dt2 is the 1st of the next month, and the queries use >= dt1 and < dt2.
            DateTime dt1 = DateTime.Parse(this.ddl_year.SelectedItem.Text + "-" + this.ViewState["month"] + "-" + "1");
            DateTime dt2 = dt1.AddMonths(1);   //下个月的开始

            string u = Helper.FormatIds(this.ViewState["uids"].ToString());
            // BuildTable pairs ids and names by position. The trailing comma InitUids leaves is
            // trimmed here, and both lists must keep the same order.
            string n = this.ViewState["displaynames"].ToString().TrimEnd(',');
            // Logs are grouped per uid and day because a cell only needs to know whether any
            // exist. KPI rows are read ungrouped, and each cell uses the first match.
            DataSet dsLogs = DBHelper.Instance.ExeDataSet(" select COUNT(*) c, uid,entrydate from worklog_project_log where uid in (" + u + ") and entrydate>='" + dt1 + "' and entrydate<'" + dt2 + "' group by uid,entrydate");
            DataSet dsAudit = DBHelper.Instance.ExeDataSet(" select khuid,khdate,   point2  from worklog_kpi where khuid in (" + u + ") and khdate>='" + dt1 + "' and khdate<'" + dt2 + "'  ");

            BuildTable(dt1, dt2, dsLogs, dsAudit, u, n);

        }
        public void BuildTable(DateTime dt1, DateTime dt2, DataSet dsLog, DataSet dsAudit, string uids, string usernames)
        {
            string currentpid = this.lb_lists.SelectedItem.Value;
            DateTime _dt = dt1;
            // dtcount is the number of days in the month, 28 to 31. The TheDay list precomputes
            // each day's number, date string and weekday name.
            int dtcount = (dt2 - dt1).Days;
            TheDay theday = new TheDay();
            System.Collections.ArrayList dts = new System.Collections.ArrayList();
            for (int i = 1; i <= dtcount; i++)
            {
                TheDay td = new TheDay();
                td.index = i;
                td.dt = dt1.AddDays(i - 1).ToString("yyyy-MM-dd");
                td.week = dt1.AddDays(i - 1).DayOfWeek.ToString();
                dts.Add(td);
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("<table id=tblrpt class='table table-bordered'>");
            sb.Append("<tr>");
            sb.Append("<th width=80px>姓名/日期</th>");
            for (int i = 1; i <= dtcount; i++)//本月每天
            {
                theday = (TheDay)dts[i - 1];
                //判断星期
                if (theday.week == "Sunday" || theday.week == "Saturday")
                {
                    sb.Append("<td class=weekend>" + theday.index + "</td>");
                }
                else
                {
                    sb.Append("<td class=normal>" + theday.index + "</td>");
                }
            }
            sb.Append("</tr>");
            string[] strUids = uids.Split(',');
            string[] strNames = usernames.Split(',');
            int userCount = strUids.Length;
            DataView dv = new DataView();
            DataView dv2 = new DataView();
            string filter1 = "   ", filter2 = "   ";
            //根据所有员工生成行的数据
            for (int currentuser = 0; currentuser < userCount; currentuser++)
            {
                // Empty entries in the id list, such as one left by a trailing comma, produce no
                // row.
                if (strUids[currentuser] != "")
                {
                    sb.Append("<tr>");
                    sb.Append("<td>" + System.Web.HttpUtility.HtmlEncode(strNames[currentuser]) + "</td>");
                    for (int i = 1; i <= dtcount; i++)  //本月每天
                    {
                        _dt = dt1.AddDays(i - 1);
                        // The same two default views are refiltered for every cell. Each filter
                        // matches the user id and tests the date for equality with midnight of
                        // that day.
                        dv = dsLog.Tables[0].DefaultView;
                        dv2 = dsAudit.Tables[0].DefaultView;
                        filter1 = "uid=" + strUids[currentuser] + " and entrydate='" + _dt + "'";
                        filter2 = "khuid=" + strUids[currentuser] + " and khdate='" + _dt + "'";
                        dv.RowFilter = filter1;
                        dv2.RowFilter = filter2;
                        theday = (TheDay)dts[i - 1];
                        // There are three cell kinds. A log with a KPI row shows image 0 with
                        // data-point from point2. A log alone shows image 1 with data-point 0. No
                        // log leaves the cell blank, even if a KPI row exists.
                        if (dv.Count > 0)  //当日有日志
                        {
                            if (dv2.Count > 0)//当日有考核
                            {
                                if (theday.week == "Sunday" || theday.week == "Saturday")
                                {
                                    // The click opens viewmylog.aspx for this user, day and
                                    // currently selected project id.
                                    sb.Append("<td class=weekend><img onclick=\"Pop('viewmylog.aspx?uid=" + strUids[currentuser] + "&dt=" + _dt.ToString("yyyy-MM-dd") + "&pid=" + currentpid + "','1000','550','查看日志');return false;\" src=images/0.gif data-point=" + dv2[0]["point2"] + "> </td>");

                                }
                                else
                                {
                                    sb.Append("<td><img onclick=\"Pop('viewmylog.aspx?uid=" + strUids[currentuser] + "&dt=" + _dt.ToString("yyyy-MM-dd") + "&pid=" + currentpid + "','1000','550','查看日志');return false;\" src=images/0.gif data-point=" + dv2[0]["point2"] + "> </td>");

                                }

                            }
                            else  //没有被审核
                            {
                                if (theday.week == "Sunday" || theday.week == "Saturday")
                                {
                                    sb.Append("<td  class=weekend><img onclick=\"Pop('viewmylog.aspx?uid=" + strUids[currentuser] + "&dt=" + _dt.ToString("yyyy-MM-dd") + "&pid=" + currentpid + "','1000','550','查看日志');return false;\" data-point=0 src=images/1.gif> </td>");

                                }
                                else
                                {
                                    sb.Append("<td><img onclick=\"Pop('viewmylog.aspx?uid=" + strUids[currentuser] + "&dt=" + _dt.ToString("yyyy-MM-dd") + "&pid=" + currentpid + "','1000','550','查看日志');return false;\" src=images/1.gif data-point=0> </td>");
                                }
                            }

                        }
                        else  //当日没有
                        {
                            if (theday.week == "Sunday" || theday.week == "Saturday")
                            {
                                sb.Append("<td class=weekend>&nbsp;</td>");

                            }
                            else
                            {
                                sb.Append("<td>&nbsp;</td>");
                            }

                        }
                    }
                    sb.Append("</tr>");
                }
            }
            sb.Append("</table>");
            lbl_table.Text = sb.ToString();

        }

        public void InitYear()
        {
            int curryear = DateTime.Now.Year;
            // Offers the five years before the current one through two after it, eight entries in
            // all.
            for (int year = curryear - 5; year <= curryear + 2; year++)
            {
                this.ddl_year.Items.Add(year.ToString());
            } 
        }
        public void setCurrentMonth(int month)
        {
            // The loop casts every control in ph_month to WebControl, so that placeholder must
            // hold only web controls. Only the button whose argument equals the month gets the
            // green class.
            foreach (WebControl c in ph_month.Controls)
            {
                if (c is LinkButton)
                {
                    LinkButton lb = (LinkButton)c;
                    if (lb.CommandArgument == month.ToString())
                    {
                        lb.CssClass = "btn btn-flat btn-xs bg-green";
                    }
                    else
                    {
                        lb.CssClass = "btn btn-flat btn-xs";
                    }
                }
            }
        }
        public void lbm_click(object sender, EventArgs e)
        {
            LinkButton lb = (LinkButton)sender;
            string m = lb.CommandArgument;
            // Kept as the button's string argument; Bind reads it back when building the month's
            // first day.
            this.ViewState["month"] = m; //将月份保存至viewstate

            DateTime dt1 = DateTime.Parse(this.ddl_year.SelectedItem.Value + "-" + m + "-1");

            setCurrentMonth(int.Parse(m));//打开当前月
            Bind();
        }
        protected void lb_lists_SelectedIndexChanged(object sender, EventArgs e)
        {
            InitUids();
            Bind();
        }
        public void InitUids()
        {
            string strUids = "";
            string strDisplayNames = "";
            // $pid$ is later replaced by one project id or by every listed id; the text from
            // GetMgrIds is appended after the subquery.
            string sql_mypr = " select uid,displayname from users_users where uid in (select distinct uid from worklog_projectmembers where pid in ($pid$)) ";
            sql_mypr += UserRoleHelper.GetMgrIds(); 
            if (this.lb_lists.SelectedIndex == 0)
            {
                string strpids = "";
                foreach (System.Web.UI.WebControls.ListItem item in this.lb_lists.Items)
                {
                    // The loop includes the all-projects value 0 itself, and the trailing -1
                    // closes the list, so items 0, 5 and 7 give "0,5,7, -1".
                    strpids += item.Value + ",";
                }
                //替换 pid
                strpids += " -1";
                sql_mypr = sql_mypr.Replace("$pid$", strpids);
            }
            else
            {
                sql_mypr = sql_mypr.Replace("$pid$", this.lb_lists.SelectedItem.Value);
            }
            DataSet ds = DBHelper.Instance.ExeDataSet(sql_mypr);
            //组uids字符串
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Both strings end with a comma. The ids go through FormatIds next, and Bind trims
                // the names.
                strUids += dr["uid"] + ",";
                strDisplayNames += dr["displayname"] + ",";
            }


            strUids = Helper.FormatIds(strUids);
            this.ViewState["uids"] = strUids;
            this.ViewState["displaynames"] = strDisplayNames;
        }
    }
}
