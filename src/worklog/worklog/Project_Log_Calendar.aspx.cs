namespace Worklog.worklog
{
    using DNHelper;
    using System;
    using System.Collections;
    using System.Data;
    using System.IO;
    using System.Text;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Worklog;
    using Worklog.BLL;

    public class Project_Log_Calendar : Page
    {
        public int uid = 0;
        public string username = "";
        public bool ismgr = false;
        public string worklogtemplate = "";
        protected HiddenField hf_ismgr;
        protected ListBox lb_lists;
        protected PlaceHolder ph_month;
        protected DropDownList ddl_year;
        protected LinkButton lb_m1;
        protected LinkButton lb_m2;
        protected LinkButton lb_m3;
        protected LinkButton lb_m4;
        protected LinkButton lb_m5;
        protected LinkButton lb_m6;
        protected LinkButton lb_m7;
        protected LinkButton lb_m8;
        protected LinkButton lb_m9;
        protected LinkButton lb_m10;
        protected LinkButton lb_m11;
        protected LinkButton lb_m12;
        protected HyperLink hl_switch;
        protected HiddenField hf_dtfrom;
        protected HiddenField hf_dtto;
        protected Label lbl_table;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.uid = UserHelper.GetUserId;
            this.username = UserHelper.GetUserName;
            this.worklogtemplate = File.ReadAllText(base.Server.MapPath("../template/worklog.html"));
            if (!base.Page.IsPostBack)
            {
                int month = DateTime.Now.Month;
                this.ViewState["month"] = month;
                if (R.IsSupervisor)
                {
                    this.hf_ismgr.Value = "1";
                }
                this.InitYear();
                this.ddl_year.SelectedValue = DateTime.Today.Year.ToString();
                this.setCurrentMonth(month);
                DataSet projects = ProjectHelper.GetMyProject(this.uid);
                this.lb_lists.Items.Add(new ListItem("所有项目", "0"));
                this.lb_lists.AppendDataBoundItems = true;
                this.lb_lists.DataSource = projects;
                this.lb_lists.DataTextField = "projectname";
                this.lb_lists.DataValueField = "id";
                this.lb_lists.DataBind();
                this.lb_lists.SelectedIndex = 0;
                this.InitUids();
                this.Bind();
            }
        }

        protected void ddl_month_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Bind();
        }

        protected void ddl_year_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Bind();
        }

        public void setCurrentMonth(int month)
        {
            foreach (WebControl control in this.ph_month.Controls)
            {
                if (control is LinkButton)
                {
                    LinkButton button = (LinkButton) control;
                    if (button.CommandArgument.ToString() == month.ToString())
                    {
                        button.CssClass = "btn btn-flat btn-xs bg-green";
                    }
                    else
                    {
                        button.CssClass = "btn btn-flat btn-xs";
                    }
                }
            }
        }

        public void lbm_click(object sender, EventArgs e)
        {
            LinkButton button = (LinkButton) sender;
            string commandArgument = button.CommandArgument.ToString();
            this.ViewState["month"] = commandArgument;
            this.setCurrentMonth(int.Parse(commandArgument));
            this.Bind();
        }

        protected void lb_lists_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.InitUids();
            this.Bind();
        }

        public void InitUids()
        {
            string str = "";
            string str2 = "";
            string cmdText = " select uid,displayname from users_users where uid in (select distinct uid from worklog_projectmembers where pid in ($pid$)) ";
            cmdText = cmdText + UserRoleHelper.GetMgrIds();
            if (this.lb_lists.SelectedIndex == 0)
            {
                string str4 = "";
                foreach (ListItem item in this.lb_lists.Items)
                {
                    str4 = str4 + item.Value + ",";
                }
                str4 = str4 + " -1";
                cmdText = cmdText.Replace("$pid$", str4);
            }
            else
            {
                cmdText = cmdText.Replace("$pid$", this.lb_lists.SelectedItem.Value);
            }
            DataSet set = DBHelper.Instance.ExeDataSet(cmdText);
            foreach (DataRow row in set.Tables[0].Rows)
            {
                str = str + (row["uid"]?.ToString()) + ",";
                str2 = str2 + (row["displayname"]?.ToString()) + ",";
            }
            str = Helper.FormatIds(str);
            this.ViewState["uids"] = str;
            this.ViewState["displaynames"] = str2;
        }

        public void InitYear()
        {
            int year = DateTime.Now.Year;
            for (int i = year - 5; i <= (year + 2); i++)
            {
                this.ddl_year.Items.Add(i.ToString());
            }
        }

        public void Bind()
        {
            DateTime from = DateTime.Parse(this.ddl_year.SelectedItem.Text + "-" + this.ViewState["month"]?.ToString() + "-1");
            DateTime to = from.AddMonths(1);
            string str = Helper.FormatIds(this.ViewState["uids"].ToString());
            string str2 = Helper.FormatIds(this.ViewState["displaynames"].ToString());
            DataSet dsLog = DBHelper.Instance.ExeDataSet(" select COUNT(*) c, uid,entrydate from worklog_project_log where uid in (" + str + ") and entrydate>='" + from.ToString() + "' and entrydate<'" + to.ToString() + "' group by uid,entrydate");
            DataSet dsAudit = DBHelper.Instance.ExeDataSet(" select khuid,khdate,   point2  from worklog_kpi where khuid in (" + str + ") and khdate>='" + from.ToString() + "' and khdate<'" + to.ToString() + "'  ");
            this.BuildTable(from, to, dsLog, dsAudit, str, str2);
        }

        public void BuildTable(DateTime dt1, DateTime dt2, DataSet dsLog, DataSet dsAudit, string uids, string usernames)
        {
            string pid = this.lb_lists.SelectedItem.Value;
            DateTime time = dt1;
            int num3 = (dt2 - dt1).Days;
            TheDay day = new TheDay();
            ArrayList list = new ArrayList();
            for (int i = 1; i <= num3; i++)
            {
                TheDay day2 = new TheDay();
                day2.index = i;
                day2.dt = dt1.AddDays((double) (i - 1)).ToString("yyyy-MM-dd");
                day2.week = dt1.AddDays((double) (i - 1)).DayOfWeek.ToString();
                list.Add(day2);
            }
            StringBuilder builder = new StringBuilder();
            builder.Append("<table id=tblrpt class='table table-bordered'>");
            builder.Append("<tr>");
            builder.Append("<th width=80px>姓名/日期</th>");
            for (int j = 1; j <= num3; j++)
            {
                day = (TheDay) list[j - 1];
                if ((day.week == "Sunday") || (day.week == "Saturday"))
                {
                    builder.Append("<td class=weekend>" + day.index.ToString() + "</td>");
                }
                else
                {
                    builder.Append("<td class=normal>" + day.index.ToString() + "</td>");
                }
            }
            builder.Append("</tr>");
            string[] strArray = uids.Split(new char[] { ',' });
            string[] strArray2 = usernames.Split(new char[] { ',' });
            int length = strArray.Length;
            DataView view = new DataView();
            DataView view2 = new DataView();
            string str2 = "   ";
            string str3 = "   ";
            for (int k = 0; k < length; k++)
            {
                if (strArray[k] != "")
                {
                    builder.Append("<tr>");
                    builder.Append("<td>" + strArray2[k] + "</td>");
                    for (int m = 1; m <= num3; m++)
                    {
                        time = dt1.AddDays((double) (m - 1));
                        view = dsLog.Tables[0].DefaultView;
                        view2 = dsAudit.Tables[0].DefaultView;
                        str2 = "uid=" + strArray[k] + " and entrydate='" + time.ToString() + "'";
                        str3 = "khuid=" + strArray[k] + " and khdate='" + time.ToString() + "'";
                        view.RowFilter = str2;
                        view2.RowFilter = str3;
                        day = (TheDay) list[m - 1];
                        if (view.Count <= 0)
                        {
                            if ((day.week == "Sunday") || (day.week == "Saturday"))
                            {
                                builder.Append("<td class=weekend>&nbsp;</td>");
                            }
                            else
                            {
                                builder.Append("<td>&nbsp;</td>");
                            }
                        }
                        else if (view2.Count > 0)
                        {
                            if ((day.week == "Sunday") || (day.week == "Saturday"))
                            {
                                builder.Append("<td class=weekend><img onclick=\"Pop('viewmylog.aspx?uid=" + strArray[k] + "&dt=" + time.ToString("yyyy-MM-dd") + "&pid=" + pid + "','1000','550','查看日志');return false;\" src=images/0.gif data-point=" + view2[0]["point2"]?.ToString() + "> </td>");
                            }
                            else
                            {
                                builder.Append("<td><img onclick=\"Pop('viewmylog.aspx?uid=" + strArray[k] + "&dt=" + time.ToString("yyyy-MM-dd") + "&pid=" + pid + "','1000','550','查看日志');return false;\" src=images/0.gif data-point=" + view2[0]["point2"]?.ToString() + "> </td>");
                            }
                        }
                        else if ((day.week == "Sunday") || (day.week == "Saturday"))
                        {
                            builder.Append("<td  class=weekend><img onclick=\"Pop('viewmylog.aspx?uid=" + strArray[k] + "&dt=" + time.ToString("yyyy-MM-dd") + "&pid=" + pid + "','1000','550','查看日志');return false;\" data-point=0 src=images/1.gif> </td>");
                        }
                        else
                        {
                            builder.Append("<td><img onclick=\"Pop('viewmylog.aspx?uid=" + strArray[k] + "&dt=" + time.ToString("yyyy-MM-dd") + "&pid=" + pid + "','1000','550','查看日志');return false;\" src=images/1.gif data-point=0> </td>");
                        }
                    }
                    builder.Append("</tr>");
                }
            }
            builder.Append("</table>");
            this.lbl_table.Text = builder.ToString();
        }
    }
}
