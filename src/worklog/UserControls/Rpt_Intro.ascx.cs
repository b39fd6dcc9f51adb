/*
 * Renders a grid of daily worklog activity for one month, with one row per user the current user
 * may see. On first load the current month goes into ViewState, the year list is filled and the
 * matching month button is highlighted. Each month click or year change calls Bind, which works
 * out the month's date range and the visible user ids and names. Bind then runs two grouped
 * queries, log counts and KPI scores, and hands them to BuildTable. BuildTable writes the whole
 * table as HTML into a label: a header of day numbers, then an icon, score or blank for each user
 * and day.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Text;
using Worklog.BLL;
using Worklog.DAL;

namespace Worklog.UserControls
{
    public class Rpt_Intro : System.Web.UI.Page
    {
        /// <summary>
        /// Set from UserHelper on every load, and Bind uses it to pick the users in scope.
        /// </summary>
        public int uid = 0;
        public string username = "";
        public bool ismgr = false;
        public string worklogtemplate = "";
        #region 变量定义        
        protected System.Web.UI.WebControls.HiddenField hf_dtfrom;
        protected System.Web.UI.WebControls.HiddenField hf_dtto;
        protected System.Web.UI.WebControls.PlaceHolder ph_month;
        protected System.Web.UI.WebControls.DropDownList ddl_year;

        protected System.Web.UI.WebControls.LinkButton lb_m1;
        protected System.Web.UI.WebControls.LinkButton lb_m2;
        protected System.Web.UI.WebControls.LinkButton lb_m3;
        protected System.Web.UI.WebControls.LinkButton lb_m4;
        protected System.Web.UI.WebControls.LinkButton lb_m5;
        protected System.Web.UI.WebControls.LinkButton lb_m6;
        protected System.Web.UI.WebControls.LinkButton lb_m7;
        protected System.Web.UI.WebControls.LinkButton lb_m8;
        protected System.Web.UI.WebControls.LinkButton lb_m9;
        protected System.Web.UI.WebControls.LinkButton lb_m10;
        protected System.Web.UI.WebControls.LinkButton lb_m11;
        protected System.Web.UI.WebControls.LinkButton lb_m12;
        protected System.Web.UI.WebControls.Label lbl_table;
        #endregion

        #region 页面加载
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Read on every request, postbacks included, because page fields do not survive
            // between requests.
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            if (!Page.IsPostBack)
            {
                //设置当前日期
                int month = System.DateTime.Now.Month;
                // ViewState keeps the selected month across postbacks. Bind builds the first day
                // from it, so it must be set before any call to Bind.
                ViewState["month"] = month;
                InitYear();
                // InitYear always adds the current year, so this normally succeeds. If it does
                // not, the empty catch leaves the dropdown on its default item.
                try
                {
                    ddl_year.SelectedValue = System.DateTime.Today.Year.ToString();
                }
                catch { }
                setCurrentMonth(month);
                Bind();

            }
        }
        #endregion


        #region EVENT
        /// <summary>
        /// The clicked button's CommandArgument holds its month number. That number is stored in
        /// ViewState, highlighted and then used to rebind.
        /// </summary>
        public void lbm_click(object sender, System.EventArgs e)
        {
            System.Web.UI.WebControls.LinkButton lb = (System.Web.UI.WebControls.LinkButton)sender;
            string month = lb.CommandArgument.ToString();
            ViewState["month"] = month;
            setCurrentMonth(int.Parse(month));
            Bind();

        }
        /// <summary>
        /// Only the year changes here; the month in ViewState is kept and the grid is rebuilt for
        /// the new year.
        /// </summary>
        protected void ddl_year_SelectedIndexChanged(object sender, EventArgs e)
        {

            Bind();
        }


        protected void ddl_month_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }

        #endregion
        #region 绑定数据

        /// <summary>
        /// The range is half-open: firstDay is the first of the selected month and lastDay the
        /// first of the next month. Month 12 rolls into January of the following year through
        /// AddMonths, and daycount in BuildTable is 28 to 31.
        /// </summary>
        public void Bind()
        {



            #region 时间段范围

            //得到firstday 
            DateTime firstDay = DateTime.Parse(ddl_year.SelectedItem.Text + "-" + ViewState["month"] + "-1");
            DateTime lastDay = firstDay.AddMonths(1);
            #endregion
            #region 得到人员范围
            string filter = WorklogHelper.GetFilter();
            DataSet ds = ProjectHelper.GetMyMateDeptAndUsers(uid);

            DataTable dt = ds.Tables[0];
            // The filter text is appended after an always-true 1=1, so it must be empty or begin
            // with an operator such as AND for Select to accept it.
            DataRow[] drs = dt.Select("  1=1  " + filter);//所有所管理的用户范围
            string uids = "";
            string usernames = "";
            // Ids and names are appended in the same row order, so the i-th id and the i-th name
            // in the two comma lists belong to the same person. BuildTable relies on this pairing.
            foreach (DataRow dr in drs)
            {
                uids += (dr["uid"].ToString() + ",");
                usernames += dr["displayname"].ToString() + ",";
            }
            uids = Helper.FormatIds(uids);

            usernames = usernames.TrimEnd(',');
            ViewState["uids"] = uids;
            ViewState["usernames"] = usernames;
            #endregion


            // Rows are grouped per user and day, and BuildTable only checks whether a row exists
            // for a given user and date. The dates are compared using the DateTime default string
            // form.
            DataSet dsLog = DBHelper.Instance.ExeDataSet(" select COUNT(*) c, uid,entrydate from worklog_project_log where uid in (" + uids + ") and entrydate>='" + firstDay + "' and entrydate<'" + lastDay + "' group by uid,entrydate");
            // One row per khuid and khdate carries the point2 score that BuildTable prints under
            // the icon.
            DataSet dsAudit = DBHelper.Instance.ExeDataSet(" select khuid,khdate,   point2  from worklog_kpi where khuid in (" + uids + ") and khdate>='" + firstDay + "' and khdate<'" + lastDay + "'  ");

            #region 构建出范围时间段
            BuildTable(firstDay, lastDay, dsLog, dsAudit, uids, usernames);



            #endregion
        }

        /// <summary>
        /// First builds one TheDay per day of the month, holding its 1-based index, its date text
        /// and its English weekday name. The header row and every cell then read the weekday from
        /// this list.
        /// </summary>
        public void BuildTable(DateTime firstDay, DateTime lastDay, DataSet dsLog, DataSet dsAudit, string uids, string usernames)
        {
            int daycount = (lastDay - firstDay).Days;
            TheDay theday = new TheDay();
            ArrayList alDays = new ArrayList();
            for (int i = 1; i <= daycount; i++)
            {
                TheDay td = new TheDay();
                td.index = i;
                td.dt = firstDay.AddDays(i - 1).ToString("yyyy-MM-dd");
                td.week = firstDay.AddDays(i - 1).DayOfWeek.ToString();
                alDays.Add(td);
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("<table id=tblrpt class='table table-bordered'>");
            sb.Append("<tr>");
            sb.Append("<th width=80px>人员\\日期</th>");
            for (int i = 1; i <= daycount; i++)
            {
                theday = (TheDay)alDays[i - 1];
                // DayOfWeek.ToString returns the enum names, so comparing with "Saturday" and
                // "Sunday" does not depend on culture.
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
            // Splitting gives paired arrays of ids and names. An empty id entry, such as the one
            // an empty list produces, gets no row, and each name is read at the same index as its
            // id.
            string[] allUid = uids.Split(',');
            string[] allUName = usernames.Split(',');
            int uidcount = allUid.Length;
            DataView dvLog = new DataView();
            DataView dvAudit = new DataView();
            string filterLog = "   ";
            string filterAudit = "   ";
            for (int i = 0; i < uidcount; i++)
            {
                if (allUid[i] != "")
                {
                    sb.Append("<tr>");
                    //第一列用户名
                    sb.Append("<td>" + HttpUtility.HtmlEncode(allUName[i]) + "</td>");
                    for (int j = 1; j <= daycount; j++)
                    {
                        DateTime day = firstDay.AddDays(j - 1);
                        // The same DefaultView of each table is refiltered for every user and day,
                        // and each new RowFilter replaces the last one. The counts below are read
                        // straight after, before the next refilter.
                        dvLog = dsLog.Tables[0].DefaultView;
                        dvAudit = dsAudit.Tables[0].DefaultView;
                        filterLog = "uid=" + allUid[i] + " and entrydate='" + day + "'";
                        filterAudit = "khuid=" + allUid[i] + " and khdate='" + day + "'";
                        dvLog.RowFilter = filterLog;
                        dvAudit.RowFilter = filterAudit;
                        theday = (TheDay)alDays[j - 1];
                        // A day with a log and a KPI row shows 0.gif with the point2 score. A log
                        // with no KPI row shows 1.gif with data-point 0, and a day with no log
                        // shows a blank cell. Saturday and Sunday cells keep the weekend class,
                        // and the icon opens viewmylog.aspx for that user and date.
                        if (dvLog.Count > 0)
                        {
                            if (dvAudit.Count > 0)//已经被点评了
                            {
                                if (theday.week == "Sunday" || theday.week == "Saturday")
                                {
                                    sb.Append("<td class=weekend><img onclick=\"Pop('viewmylog.aspx?uid=" + allUid[i] + "&dt=" + day.ToString("yyyy-MM-dd") + "','1000','550','查看日志');return false;\" src=images/0.gif data-point=" +
                                           dvAudit[0]["point2"] + "><br>" + dvAudit[0]["point2"] + "分 </td>");
                                }
                                else
                                {
                                    sb.Append("<td><img onclick=\"Pop('viewmylog.aspx?uid=" + allUid[i] + "&dt=" + day.ToString("yyyy-MM-dd") + "','1000','550','查看日志');return false;\" src=images/0.gif data-point=" +
                                           dvAudit[0]["point2"] + "><br>" + dvAudit[0]["point2"] + "分 </td>");
                                }
                            }
                            else
                            {//没有被点评
                                if (theday.week == "Sunday" || theday.week == "Saturday")
                                {
                                    sb.Append("<td  class=weekend><img onclick=\"Pop('viewmylog.aspx?uid=" + allUid[i] + "&dt=" + day.ToString("yyyy-MM-dd") + "','1000','550','查看日志');return false;\" data-point=0 src=images/1.gif> </td>");
                                }
                                else
                                {
                                    sb.Append("<td><img onclick=\"Pop('viewmylog.aspx?uid=" + allUid[i] + "&dt=" + day.ToString("yyyy-MM-dd") + "','1000','550','查看日志');return false;\" src=images/1.gif data-point=0> </td>");
                                }

                            }

                        }
                        else
                        {//没有日志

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

            // The user names are the only free text in the table and are HTML-encoded where they
            // are written.
            lbl_table.Text = sb.ToString();
        }

        #endregion
        #region FUNCTIONS
        /// <summary>
        /// Adds eight years, from five before the current year to two after it; for year Y the list
        /// runs from Y-5 to Y+2. Items are appended, so this is only called on the first load.
        /// </summary>
        public void InitYear()
        {
            int year = System.DateTime.Now.Year;
            int beginYear = year - 5;
            for (int i = beginYear; i <= year + 2; i++)
            {
                ddl_year.Items.Add(i.ToString());
            }

        }
        /// <summary>
        /// The button whose CommandArgument text equals the month gets the green style, and every
        /// other LinkButton in ph_month is reset to the plain one.
        /// </summary>
        public void setCurrentMonth(int month)
        {
            foreach (System.Web.UI.WebControls.WebControl wb in ph_month.Controls)
            {
                if (wb is System.Web.UI.WebControls.LinkButton)
                {
                    System.Web.UI.WebControls.LinkButton lb = (System.Web.UI.WebControls.LinkButton)wb;
                    if (lb.CommandArgument.ToString() == month.ToString())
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
        #endregion
    }
    /// <summary>
    /// A day record that BuildTable builds: index is the 1-based day of the month, dt is the
    /// yyyy-MM-dd text and week is the DayOfWeek name.
    /// </summary>
    public class TheDay
    {
        public int index;
        public string dt;
        public string week;
    }
}
