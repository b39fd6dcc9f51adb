/*
 * Weekly report of logged work grouped by category, for all of the user's projects or for one
 * chosen project. The week starts at the Monday kept as text in lbl_dt. The year and month lists
 * rebuild the week buttons lb_w0 to lb_w5 for that month, and clicking a button moves lbl_dt to
 * its Monday. Bind loads the week's log rows into dsLog and binds the category DataList, whose
 * items call GetDetail to filter dsLog by category.
 */
using System;
using Worklog.BLL;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Web.UI;
namespace Worklog.worklog
{
    public class Report : System.Web.UI.Page
    {
        protected Label lbl_dt;
        protected HiddenField hf_bigfilter;
        protected ListBox lb_lists;
        protected DropDownList ddl_year;
        protected DropDownList ddl_month;
        protected Panel ph_month;
        protected LinkButton lb_w0;
        protected LinkButton lb_w1;
        protected LinkButton lb_w2;
        protected LinkButton lb_w3;
        protected LinkButton lb_w4;
        protected LinkButton lb_w5;
        protected DataList dl_cat;
        public int uid = 0;
        public string username = "";
        /// <summary>
        /// Filled by Bind and read by GetDetail while the DataList binds, so Bind must load it
        /// before any item asks for detail.
        /// </summary>
        public DataSet dsLog = new DataSet();
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            if (!Page.IsPostBack)
            {
                // Keeps the WorklogHelper.GetFilter text in a hidden field; Bind appends the same
                // string to its log query.
                hf_bigfilter.Value = WorklogHelper.GetFilter();
                DataSet ds = ProjectHelper.GetMyProject(uid);

                // The all-projects entry has value 0, which Bind treats as no project filter;
                // AppendDataBoundItems keeps it above the bound projects.
                lb_lists.Items.Add(new ListItem("所有项目", "0"));
                lb_lists.AppendDataBoundItems = true;
                lb_lists.DataSource = ds;
                lb_lists.DataTextField = "projectname";
                lb_lists.DataValueField = "id";
                lb_lists.DataBind();
                lb_lists.SelectedIndex = 0;

                CldHelper.InitYear(ddl_year);
                CldHelper.InitMonth(ddl_month);

                ddl_year.SelectedValue = DateTime.Today.Year.ToString();
                ddl_month.SelectedValue = DateTime.Today.Month.ToString();
                string currentweek = CldHelper.weekofyear(DateTime.Today).ToString();
                DateTime dtNow = CldHelper.getWeekFirstDayMon(DateTime.Today);//本周一               
                // lbl_dt carries the selected week's Monday as text between postbacks, and Bind
                // parses it back into a date.
                lbl_dt.Text = dtNow.ToString();
                BuildWeek(dtNow);
                Bind();
            }
        }
        protected void lb_lists_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }

        protected void lb_w_Click(object sender, EventArgs e)
        {
            foreach (Control c in ph_month.Controls)
            {
                if (c is LinkButton)
                {
                    LinkButton lbt = (LinkButton)c;
                    lbt.CssClass = "btn btn-default";
                }
            }
            LinkButton myLb = sender as LinkButton;
            myLb.CssClass = "btn btn-primary _active_";


            LinkButton lb = (LinkButton)sender;
            // CommandArgument holds the Monday that BuildWeek set, in yyyy-MM-dd form.
            lbl_dt.Text = lb.CommandArgument;
            Bind();
        }
        protected void ddl_year_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeYearOrMonth();
        }
        protected void ddl_month_SelectedIndexChanged(object sender, EventArgs e)
        {
            ChangeYearOrMonth();
        }
        public void ChangeYearOrMonth()
        {
            // Picking a year or month selects the week that holds the 1st of that month, taken as
            // the Monday that getWeekFirstDayMon returns for it.
            DateTime dt = DateTime.Parse(ddl_year.SelectedValue + "-" + ddl_month.SelectedValue + "-1");
            DateTime weekBegin = CldHelper.getWeekFirstDayMon(dt);//本周一
            lbl_dt.Text = weekBegin.ToString();

            BuildWeek(weekBegin);
            Bind();

        }
        public void Bind()
        {
            int projid = 0;
            if (lb_lists.SelectedItem != null)
            {
                projid = int.Parse(lb_lists.SelectedItem.Value);
            }
            else
            {
                return;
            }

            string starttime = lbl_dt.Text;
            DateTime et = Convert.ToDateTime(starttime);
            // The range runs from the start to six days later, and both bounds are compared
            // inclusively in the query.
            et = et.AddDays(6);
            string endtime = et.ToString();
            string sql = "";
            if (projid == 0)
            {
                sql = " select description, username, during,catid from worklog_project_log where   (entrydate>='" + starttime + "') and (entrydate<='" + endtime + "') ";
            }
            else
            {
                sql = " select description, username, during,catid from worklog_project_log where projid=" + projid + " and (entrydate>='" + starttime + "') and (entrydate<='" + endtime + "') ";
            }

            sql += WorklogHelper.GetFilter();

            dsLog = DBHelper.Instance.ExeDataSet(sql);


            DataSet ds;
            if (projid == 0)//所有项目:取我的各个项目的类别
            {
                string pids = "0";
                // Gathers categories from every listed project: with items 0, 5 and 9 the IN list
                // becomes 0,@p0,@p1,@p2 with values 0, 5 and 9, and only categories marked 可见 are
                // returned.
                SqlParameter[] ps = new SqlParameter[lb_lists.Items.Count];
                for (int i = 0; i < ps.Length; i++)
                {
                    pids += ",@p" + i;
                    ps[i] = new SqlParameter("@p" + i, int.Parse(lb_lists.Items[i].Value));
                }
                ds = DBHelper.Instance.ExeDataSet(" select id, catname from worklog_projectcat where pid in (" + pids + ") and visible=N'可见' order by pid, orderid asc ", ps);
            }
            else
            {
                ds = ProjectHelper.GetMyProjectCat(projid);
            }
            dl_cat.DataSource = ds;
            dl_cat.DataBind();


        }
        public DataView GetDetail(object catid)
        {
            DataView dv = new DataView(dsLog.Tables[0]);
            // catid comes from the DataList item being bound, and the filter is built as text, so
            // it expects a numeric id.
            dv.RowFilter = "catid=" + catid;

            return dv;
        }
        public void BuildWeek(DateTime dt)
        {
            // Hides and resets every week button first, so a month with fewer weeks leaves no
            // buttons from the previous month visible.
            setCurrentMonth();
            DateTime currentDay = DateTime.Parse(dt.ToString());

            DateTime BeginMonth = DateTime.Parse(ddl_year.SelectedValue + "-" + ddl_month.SelectedValue + "-1");
            DateTime endMonth = BeginMonth.AddMonths(1).AddDays(-1);
            // The week numbers of the month's first and last days set how many buttons appear: a
            // month spanning weeks 9 to 13 shows five, lb_w0 to lb_w4.
            int leftIndex = CldHelper.weekofyear(BeginMonth);
            int rightIndex = CldHelper.weekofyear(endMonth);
            string txt = "";
            DateTime initDate = CldHelper.getWeekFirstDayMon(BeginMonth);
            DateTime endDate = initDate.AddDays(6);
            int buttonIndex = 0;
            for (int i = leftIndex; i <= rightIndex; i++)
            {
                txt = initDate.ToString("MM/dd") + " - " + endDate.ToString("MM/dd");

                LinkButton myLb = (LinkButton)ph_month.FindControl("lb_w" + buttonIndex);
                myLb.Visible = true;
                myLb.CommandArgument = initDate.ToString("yyyy-MM-dd");
                myLb.Text = txt;
                // CommandName keeps the week-of-year number.
                myLb.CommandName = i.ToString();
                // Highlights the button whose Monday equals the selected week's Monday.
                if (initDate == currentDay)
                {
                    myLb.CssClass = "btn btn-primary _active_";
                }
                initDate = initDate.AddDays(7);
                endDate = initDate.AddDays(6);
                buttonIndex = buttonIndex + 1;

            }



        }

        public void setCurrentMonth()
        {
            foreach (Control c in ph_month.Controls)
            {
                if (c is LinkButton)
                {
                    LinkButton myLb = (LinkButton)c;
                    myLb.Visible = false;
                    myLb.CssClass = "btn btn-default";
                }

            }
        }
    }
}
