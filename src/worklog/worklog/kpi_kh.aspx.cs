/*
 * Runs the weekly project review for a reviewer, using a list of users to review, year and month
 * dropdowns and up to six week buttons for the chosen month. On first load, the year, month and
 * week come from the query string or from today. The page then fills the user list, builds the
 * week buttons and binds the selected user's project logs. The active week is held in three places
 * that must agree: the week button whose CssClass carries _active_, the weekindex field, and
 * txt_weekend, which is read back on postback. IsPoint, GetPoint and GetDetail each take a project
 * id and answer for the active week.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Worklog.DAL;
using Worklog.BLL;
using System.Data.SqlClient;

namespace Worklog.worklog
{
    public class Kpi_Kh : System.Web.UI.Page
    {


        #region 变量定义        
        protected UserControls.kpi kpi1;
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected System.Web.UI.WebControls.ListBox lb_lists;
        protected System.Web.UI.WebControls.DropDownList ddl_year;
        protected System.Web.UI.WebControls.DropDownList ddl_month;
        protected System.Web.UI.WebControls.Panel ph_month;
        protected System.Web.UI.WebControls.LinkButton lb_w0;
        protected System.Web.UI.WebControls.LinkButton lb_w1;
        protected System.Web.UI.WebControls.LinkButton lb_w2;
        protected System.Web.UI.WebControls.LinkButton lb_w3;
        protected System.Web.UI.WebControls.LinkButton lb_w4;
        protected System.Web.UI.WebControls.LinkButton lb_w5;
        protected System.Web.UI.WebControls.Repeater rpt_project;
        protected System.Web.UI.WebControls.TextBox txt_year;
        protected System.Web.UI.WebControls.TextBox txt_month;
        protected System.Web.UI.WebControls.TextBox txt_weekend;
        protected System.Web.UI.WebControls.TextBox txt_sel_uid;


        #endregion
        public int uid = 0;
        public string username = "";
        /// <summary>
        /// The week-of-year number of the active week, as text. It starts as "0" and on postback is
        /// restored from txt_weekend, because fields do not persist.
        /// </summary>
        public String weekindex = "0";
        DateTime currentWeekOfMonth = DateTime.Today;


        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            // Restoring it first lets the event handlers and binding helpers filter on the week
            // that was active before this postback.
            if (IsPostBack) weekindex = txt_weekend.Text;//回发时取当前周次
            if (!IsPostBack)
            {
                CldHelper.InitYear(ddl_year);
                CldHelper.InitMonth(ddl_month);
                // Here year, month, weekindex and from1 come from the query string, and uid
                // optionally too. from1 must parse as a date, and year and month must match
                // dropdown items, or setting SelectedValue throws.
                if (Request.QueryString["year"] != null)//通过查询到达的查询
                {

                    ddl_year.SelectedValue = txt_year.Text = Request.QueryString["year"];
                    ddl_month.SelectedValue = txt_month.Text = Request.QueryString["month"];
                    txt_weekend.Text = Request.QueryString["weekindex"];
                    // BuildUser must run before BindProject, which binds nothing while no user is
                    // selected.
                    BuildUser();
                    DateTime firstday = DateTime.Parse(Request.QueryString["from1"]);


                    BuildWeek(firstday);
                    BindProject();
                }
                else
                {
                    ddl_year.SelectedValue = txt_year.Text = System.DateTime.Today.Year.ToString();
                    ddl_month.SelectedValue = txt_month.Text = System.DateTime.Today.Month.ToString();
                    txt_weekend.Text = CldHelper.weekofyear(System.DateTime.Today).ToString();
                    BuildUser();
                    // The first day of today's week goes to BuildWeek so that the matching button
                    // becomes active.
                    DateTime firstday = CldHelper.getWeekFirstDayMon(System.DateTime.Today);
                    BuildWeek(firstday);
                    BindProject();
                }
            }
        }

        /// <summary>
        /// Loads the selected user's project logs for the chosen year and month, keeping only rows
        /// that have a project id. With no user selected the repeater keeps whatever it was bound
        /// to before.
        /// </summary>
        public void BindProject()
        {
            string year1 = ddl_year.SelectedItem.Value;
            string month1 = ddl_month.SelectedItem.Value;
            string selectUid = "0";
            if (lb_lists.SelectedIndex == -1)
            {

            }
            else
            {
                selectUid = lb_lists.SelectedItem.Value;
                DataTable dt = KPIHelper.GetProjectLogList(year1, month1, selectUid).Tables[0];
                DataView dv = new DataView(dt);
                dv.RowFilter = "projid is not null";//没有项目的日志不按项目考核
                rpt_project.DataSource = dv;
                rpt_project.DataBind();

            }

        }
        /// <summary>
        /// Returns true when no user is selected. Otherwise it returns true only if the user's KPI
        /// point list has a row for this project and weekindex. The list is fetched by txt_weekend
        /// but filtered by weekindex, so both must hold the same week. The list is fetched again on
        /// every call.
        /// </summary>
        public bool IsPoint(object projid)
        {

            if (lb_lists.SelectedIndex == -1)
            {
                return true;
            }
            else
            {
                string year1 = ddl_year.SelectedItem.Value;
                string month1 = ddl_month.SelectedItem.Value;
                DataTable dt = KPIHelper.GetKPIPointList(year1, txt_weekend.Text, lb_lists.SelectedItem.Value).Tables[0];
                DataView dv = new DataView(dt);

                dv.RowFilter = " projid=" + projid + " and  weekindex=" + weekindex;
                if (dv.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

        }
        /// <summary>
        /// Returns null with no user selected and empty text when no point row exists. Otherwise it
        /// returns the first match's comment, the commenter's name and a score image named after
        /// the point value, all encoded.
        /// </summary>
        public string GetPoint(object projid)
        {
            if (lb_lists.SelectedIndex == -1) return null;
            DataTable dt = KPIHelper.GetKPIPointList(ddl_year.SelectedItem.Value, txt_weekend.Text, lb_lists.SelectedItem.Value).Tables[0];
            DataView dv = new DataView(dt);

            dv.RowFilter = " projid=" + projid + " and  weekindex=" + weekindex;
            if (dv.Count > 0)
            {
                return "<div class=comtxt>" + HttpUtility.HtmlEncode(Convert.ToString(dv[0]["comm"])) + " by." + HttpUtility.HtmlEncode(Convert.ToString(dv[0]["commusername"])) + "</div> <img class=a_comm1 src=images/audit/" + HttpUtility.HtmlAttributeEncode(Convert.ToString(dv[0]["point"])) + ".gif>";
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// 得到当前激活周内该项目的日志数据,未选中人员时返回null
        /// </summary>
        /// <param name="projid"></param>
        /// <returns></returns>
        public DataView GetDetail(object projid)
        {
            string year1 = ddl_year.SelectedItem.Value;
            string month1 = ddl_month.SelectedItem.Value;

            if (lb_lists.SelectedIndex == -1) return null;
            //得到现在激活的周数

            DateTime firstday = DateTime.Now;

            foreach (System.Web.UI.Control wc in ph_month.Controls)
            {
                if (wc is System.Web.UI.WebControls.LinkButton)
                {
                    System.Web.UI.WebControls.LinkButton lbb = (System.Web.UI.WebControls.LinkButton)wc;
                    if (lbb.CssClass.Contains("_active_"))
                    {
                        firstday = DateTime.Parse(lbb.CommandArgument.ToString());
                        break;
                    }
                }
            }
            DataTable dt = KPIHelper.GetProjectLogList(year1, month1, lb_lists.SelectedItem.Value).Tables[1];
            DataView dv = new DataView(dt);
            dv.RowFilter = " projid=" + projid + " and entrydate>='" + firstday + "' and entrydate<'" + firstday.AddDays(7) + "'";
            return dv;
        }

        #region EVENT
        protected void lb_lists_SelectedIndexChanged(object sender, EventArgs e)
        {

            //改变当前选中的周-状态
            foreach (Control wc in ph_month.Controls)
            {
                if (wc is System.Web.UI.WebControls.LinkButton)
                {
                    System.Web.UI.WebControls.LinkButton lb = (System.Web.UI.WebControls.LinkButton)wc;
                    if (lb.CssClass.Contains("_active_"))
                    {
                        weekindex = lb.CommandName;
                        break;
                    }
                }
            }
            txt_sel_uid.Text = lb_lists.SelectedItem.Value;

            BindProject();
        }
        protected void ddl_year_SelectedIndexChanged(object sender, EventArgs e)
        {
            txt_year.Text = ddl_year.SelectedItem.Value;
            // Rebuilds the week buttons for the new month before rebinding, so the first week of
            // that month becomes the active one.
            ChangeYearOrMonth();
            BindProject();
        }


        protected void ddl_month_SelectedIndexChanged(object sender, EventArgs e)
        {
            txt_month.Text = ddl_month.SelectedItem.Value;
            ChangeYearOrMonth();
            BindProject();
        }
        /// <summary>
        /// 周序列，切换查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void lb_w_Click(object sender, EventArgs e)
        {

            // Every week button is reset to the plain style first, so only the clicked one carries
            // _active_ afterwards. Its CommandName, the week-of-year number, becomes both
            // weekindex and txt_weekend.
            foreach (Control wc in ph_month.Controls)
            {
                if (wc is System.Web.UI.WebControls.LinkButton)
                {
                    System.Web.UI.WebControls.LinkButton lb1 = (System.Web.UI.WebControls.LinkButton)wc;
                    lb1.CssClass = "btn btn-default";
                }
            }
            System.Web.UI.WebControls.LinkButton lb = sender as System.Web.UI.WebControls.LinkButton;
            lb.CssClass = "btn btn-primary _active_";//激活
            txt_weekend.Text = weekindex = lb.CommandName;
            BindProject();
        }
        /// <summary>
        /// 页面上的评分写入后，清除本周评分缓存并重新绑定项目
        /// </summary>
        protected void fv_point_ItemInserted(object sender, FormViewInsertedEventArgs e)
        {
            Helper.RefreshSession(WorklogStatus.Worklog_Project_KPI_Point_List);
            BindProject();
        }
        #endregion
        #region FUNCTION

        /// <summary>
        /// 根据年和月生成周序列
        /// </summary>
        public void ChangeYearOrMonth()
        {
            // Passes the first day of the week that contains the first of the month. BuildWeek
            // starts its first button from that same day, so that button becomes active and
            // weekindex becomes the month's first week number.
            DateTime selecteddt = DateTime.Parse(ddl_year.SelectedValue + "-" + ddl_month.SelectedValue + "-1");
            DateTime firstday = CldHelper.getWeekFirstDayMon(selecteddt);

            BuildWeek(firstday);
        }

        /// <summary>
        /// 绑定考核人员列表
        /// </summary>
        public void BuildUser()
        {
            // Rebuilds the list for the current user; each item's value is a user id and its text
            // is the name followed by the department in brackets.
            DataSet ds = KPIHelper.GetKpiUser(uid);
            lb_lists.Items.Clear();
            System.Web.UI.WebControls.ListItem it = new ListItem();
            //得到成员表

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                it = new ListItem();
                it.Value = dr["uid"].ToString();
                it.Text = dr["displayname"] + "(" + dr["dept"] + ")";
                lb_lists.Items.Add(it);
            }
            if (lb_lists.Items.Count > 0)
            {
                // A uid in the query string selects that user if it is in the list; otherwise the
                // first user is selected. An empty list leaves nothing selected and txt_sel_uid
                // unchanged.
                ListItem queryItem = Request.QueryString["uid"] != null ? lb_lists.Items.FindByValue(Request.QueryString["uid"]) : null;
                if (queryItem != null)
                {
                    queryItem.Selected = true;
                }
                else
                {
                    lb_lists.SelectedIndex = 0;
                }
                txt_sel_uid.Text = lb_lists.SelectedItem.Value;
            }
        }
        /// <summary>
        /// 绑定周次
        /// </summary>
        /// <param name="dt">激活的周第一天</param>
        public void BuildWeek(DateTime dt)
        {
            // Every week button is hidden and reset first, so only the buttons for this month are
            // shown again.
            setCurrentMonth();
            // The date is compared with each week's start exactly, so dt must be midnight on the
            // first day of a week for any button to become active.
            System.DateTime selected_week = System.DateTime.Parse(dt.ToString());
            //当月第一天
            DateTime firstDayOfMonth = System.DateTime.Parse(ddl_year.SelectedValue + "-" + ddl_month.SelectedValue + "-1");
            DateTime lastDayOfMonth = firstDayOfMonth.AddMonths(1).AddDays(-1);
            //当月第一天的周次
            int monthbeginweekindex = CldHelper.weekofyear(firstDayOfMonth);
            //当月最后一天的周次
            int monthendweekindex = CldHelper.weekofyear(lastDayOfMonth);
            string htmlweek = "";
            DateTime day1 = CldHelper.getWeekFirstDayMon(firstDayOfMonth);
            DateTime day2 = day1.AddDays(6);
            int th = 0;
            // Makes one button for each week number from the month's first day to its last, so
            // weeks 9 to 13 fill lb_w0 to lb_w4. The th counter picks the button, and there are
            // six button fields. If the last day's week number is lower than the first's, the loop
            // does not run.
            for (int i = monthbeginweekindex; i <= monthendweekindex; i++)
            {
                htmlweek = day1.ToString("MM/dd") + " - " + day2.ToString("MM/dd");
                System.Web.UI.WebControls.LinkButton lbw = ph_month.FindControl("lb_w" + th) as System.Web.UI.WebControls.LinkButton;
                lbw.Visible = true;
                // CommandArgument keeps the week's first day for GetDetail, and CommandName keeps
                // its week number for the click and user-change handlers.
                lbw.CommandArgument = day1.ToString("yyyy-MM-dd");
                lbw.Text = htmlweek;
                lbw.CommandName = i.ToString();
                //填结果，跳到此周
                if (day1 == selected_week)
                {
                    // Only the week whose first day equals dt becomes active and sets weekindex
                    // and txt_weekend. If no week matches, both keep their earlier values.
                    lbw.CssClass = "btn btn-primary _active_";
                    txt_weekend.Text = weekindex = i.ToString();
                }
                //设置下一周
                day1 = day1.AddDays(7);
                day2 = day1.AddDays(6);
                th += 1;
            }
        }
        /// <summary>
        /// 整体当月的每一周的超链接样式设置
        /// </summary>
        public void setCurrentMonth()
        {
            // Hides every LinkButton in the panel and gives it the plain style; BuildWeek then
            // shows and labels only the ones it needs.
            foreach (Control wc in ph_month.Controls)
            {
                if (wc is System.Web.UI.WebControls.LinkButton)
                {
                    System.Web.UI.WebControls.LinkButton lb = (System.Web.UI.WebControls.LinkButton)wc;
                    lb.Visible = false;
                    lb.CssClass = "btn btn-default";
                }
            }
        }
        #endregion
    }
}
