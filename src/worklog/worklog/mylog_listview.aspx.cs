/*
 * Lets the current user write, save and delete a periodic report (key points, summary, next plan)
 * for a week, month, quarter, half-year or year-end of a chosen year. Reports are stored in
 * worklog_report keyed by uid plus the title text "year年 period", so Initdata, btnSave_Click and
 * btnDel_Click all go through lbl_title. The selected week and month labels live in ViewState
 * because the fields reset on each request. rpt_momth renders the period tree, and its
 * ItemDataBound reads ViewState to mark the active entry and to expand the week list of the active
 * month only. Clicking a period updates ViewState and the labels, then rebinds the tree and
 * reloads the report.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace Worklog.Worklog
{
    public partial class mylog_listview : System.Web.UI.Page
    {
        

        /// <summary>
        /// Hold labels such as "第12周" and "3月"; they start empty on every request and are refilled
        /// from ViewState during item binding.
        /// </summary>
        public string currentWeek = "";
        public string currentMonth = "";

        /// <summary>
        /// Scratch value for the week label built inside the week loop.
        /// </summary>
        public string temp = "";
        public int uid = 0;
        public string username = "";


        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            if (!Page.IsPostBack)
            {
                // Seeds ViewState with today's week and month labels, which later postbacks read
                // and replace.
                this.ViewState["week"] = currentWeek = "第" + weekofyear(System.DateTime.Today) + "周";
                this.ViewState["month"] = currentMonth = System.DateTime.Today.Month + "月";

                int yearNow = DateTime.Now.Year;

                // For year Y the dropdown runs from Y-3 to Y+2, six entries, so the current year
                // is always present.
                for (int i = yearNow - 3; i <= yearNow + 2; i++)
                {
                    ddl_year.Items.Add(i.ToString());
                }
                try
                {
                    this.ddl_year.SelectedValue = System.DateTime.Today.Year.ToString();
                }
                catch 
                { }

                lbl_tip1.Text = currentWeek;
                lbl_tip2.Text = currentWeek;
                lbl_tip3.Text = "下周";
                // This title is the report key, so it must be set before Initdata runs.
                lbl_title.Text = ddl_year.SelectedValue + "年 " + currentWeek;

                BindMonth();
                Initdata();

            }
        }


        /// <summary>
        /// Binds 18 period entries in display order: each group of three months is followed by its
        /// quarter, the half-year entry follows the second quarter, and the year-end entry comes
        /// last. Item binding picks the markup for each entry from its text.
        /// </summary>
        public void BindMonth()
        {

            ArrayList listM = new ArrayList();
            listM.Add("1月");
            listM.Add("2月");
            listM.Add("3月");
            listM.Add("第一季度");
            listM.Add("4月");
            listM.Add("5月");
            listM.Add("6月");
            listM.Add("第二季度");
            listM.Add("年中");
            listM.Add("7月");
            listM.Add("8月");
            listM.Add("9月");
            listM.Add("第三季度");
            listM.Add("10月");
            listM.Add("11月");
            listM.Add("12月");
            listM.Add("第四季度");
            listM.Add("年末");
            rpt_momth.DataSource = listM;
            rpt_momth.DataBind();


        }
        public void Initdata()
        {
            // Clears the boxes first, so a period without a saved report shows empty fields.
            txt_keypoint.Text = "";
            txt_summary.Text = "";
            txt_plan.Text = "";
            string sql = " select * from worklog_report where uid=" + uid + " and title='" + lbl_title.Text.Replace("'", "''") + "'";
            SqlDataReader dr = DBHelper.Instance.ExeDataReader(sql);
            // Read returns false when there are no rows, and HasRows is checked before any field
            // is read; with several matches only the first is used.
            dr.Read();
            if (dr.HasRows)
            {
                txt_keypoint.Text = dr["keypoint"].ToString();
                txt_summary.Text = dr["summary"].ToString();
                txt_plan.Text = dr["nextplan"].ToString();

            }
            dr.Close();
        }

        /// <summary>
        /// Runs once for each repeater item. Header and footer items also read ViewState but skip
        /// the rest.
        /// </summary>
        protected void rpt_momth_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // ViewState carries the selected period across postbacks; the fields alone would be
            // empty here.
            currentMonth = this.ViewState["month"].ToString();
            currentWeek = this.ViewState["week"].ToString();
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                string Mon = e.Item.DataItem as string;
                PlaceHolder phM = e.Item.FindControl("ph_month") as PlaceHolder;
                PlaceHolder phS = e.Item.FindControl("ph_season") as PlaceHolder;
                PlaceHolder phH = e.Item.FindControl("ph_halfyear") as PlaceHolder;
                PlaceHolder phE = e.Item.FindControl("ph_endyear") as PlaceHolder;
                HtmlGenericControl div_m = phM.FindControl("div_month") as HtmlGenericControl;
                HtmlGenericControl div_s = phS.FindControl("div_season") as HtmlGenericControl;
                HtmlGenericControl div_h = phH.FindControl("div_halfyear") as HtmlGenericControl;
                HtmlGenericControl div_e = phE.FindControl("div_endyear") as HtmlGenericControl;


                // These set the default classes; a later Attributes.Add with the same key replaces
                // them with the active variant.
                div_m.Attributes.Add("class", "timetree-head month");
                div_s.Attributes.Add("class", "timetree-head season");
                div_h.Attributes.Add("class", "timetree-head halfyear");
                div_e.Attributes.Add("class", "timetree-head endyear");

               

                // Only month entries end in 月; quarter, half-year and year-end entries fall to the
                // else branch.
                if (Mon.EndsWith("月"))
                {
                    phM.Visible = true;
                    phS.Visible = false;
                    phH.Visible = false;
                    phE.Visible = false;
                    LinkButton lb_m = div_m.FindControl("lb_month") as LinkButton;
                    HtmlGenericControl ul_week = phM.FindControl("ul_week") as HtmlGenericControl;
                    HtmlGenericControl li_week1 = ul_week.FindControl("li_week1") as HtmlGenericControl;
                    HtmlGenericControl li_week2 = ul_week.FindControl("li_week2") as HtmlGenericControl;
                    HtmlGenericControl li_week3 = ul_week.FindControl("li_week3") as HtmlGenericControl;
                    HtmlGenericControl li_week4 = ul_week.FindControl("li_week4") as HtmlGenericControl;
                    HtmlGenericControl li_week5 = ul_week.FindControl("li_week5") as HtmlGenericControl;
                    HtmlGenericControl li_week6 = ul_week.FindControl("li_week6") as HtmlGenericControl;

                    LinkButton lb_week1 = li_week1.FindControl("lb_week1") as LinkButton;
                    LinkButton lb_week2 = li_week2.FindControl("lb_week2") as LinkButton;
                    LinkButton lb_week3 = li_week3.FindControl("lb_week3") as LinkButton;
                    LinkButton lb_week4 = li_week4.FindControl("lb_week4") as LinkButton;
                    LinkButton lb_week5 = li_week5.FindControl("lb_week5") as LinkButton;
                    LinkButton lb_week6 = li_week6.FindControl("lb_week6") as LinkButton;

                    lb_m.CommandName = "col";
                    lb_m.Text = Mon;
                    lb_m.CommandArgument = Mon;

                    // Only the selected month gets highlighted and expanded; when a quarter,
                    // half-year or year-end is selected, no month expands.
                    if (currentMonth == Mon)
                    {
                        div_m.Attributes.Add("class", "timetree-head month active");
                        lb_m.Attributes.Add("class", "active");
                        ul_week.Attributes.Add("style", "display:block");
                        // Builds the first day from the selected year and the month number; for
                        // example, "3月" becomes Y-3-1.
                        DateTime firstDayTime = DateTime.Parse(ddl_year.SelectedItem.Value + "-" + currentMonth.Replace("月", "") + "-1");
                        // Last day of the month, found as the first day of the next month minus
                        // one day.
                        DateTime lastDayTime = firstDayTime.AddMonths(1).AddDays(-1);
                        int firstWeekOfYear = 0;
                        int lastWeekOfYear = 0;


                        firstWeekOfYear = weekofyear(firstDayTime);
                        lastWeekOfYear = weekofyear(lastDayTime);

                        // k counts filled slots and maps the month's week numbers onto li_week1 to
                        // li_week6. weekofyear starts weeks on Sunday, so a month of at most 31
                        // days touches at most six weeks and k stays within 0 to 5.
                        int k = 0;
                        for (int i = firstWeekOfYear; i <= lastWeekOfYear; i++)
                        {
                            // Same "第N周" form as currentWeek, so the equality test marks the
                            // selected week.
                            temp = "第" + i + "周";
                            switch (k)
                            {                              
                                case 0:
                                    li_week1.Visible = true;
                                    
                                    if (currentWeek == temp)
                                    {
                                        li_week1.Attributes.Add("class", "active");                                        
                                    }
                                    lb_week1.CommandArgument = temp;
                                    // Text carries the arrow markup, while CommandArgument keeps
                                    // the plain label that rpt_momth_ItemCommand tests and copies
                                    // into the title.
                                    lb_week1.Text = "第 " + i + " 周<em class='arrow-s'></em><em class='arrow-b'></em>";
                                    break;
                                case 1:
                                    li_week2.Visible = true;                                    
                                    if (currentWeek == temp)
                                    {
                                        li_week2.Attributes.Add("class", "active");
                                    }
                                    lb_week2.CommandArgument = temp;
                                    lb_week2.Text = "第 " + i + " 周<em class='arrow-s'></em><em class='arrow-b'></em>";
                                    break;
                                case 2:
                                    li_week3.Visible = true;
                                    
                                    if (currentWeek == temp)
                                    {
                                        li_week3.Attributes.Add("class", "active");
                                    }
                                    lb_week3.CommandArgument = temp;
                                    lb_week3.Text = "第 " + i + " 周<em class='arrow-s'></em><em class='arrow-b'></em>";
                                    break;
                                case 3:
                                    li_week4.Visible = true;
                                   
                                    if (currentWeek == temp)
                                    {
                                        li_week4.Attributes.Add("class", "active");
                                    }
                                    lb_week4.CommandArgument = temp;
                                    lb_week4.Text = "第 " + i + " 周<em class='arrow-s'></em><em class='arrow-b'></em>";
                                    break;
                                case 4:
                                    li_week5.Visible = true;
                                   
                                    if (currentWeek == temp)
                                    {
                                        li_week5.Attributes.Add("class", "active");
                                    }
                                    lb_week5.CommandArgument = temp;
                                    lb_week5.Text = "第 " + i + " 周<em class='arrow-s'></em><em class='arrow-b'></em>";
                                    break;
                                case 5:
                                    li_week6.Visible = true;
                                   
                                    if (currentWeek == temp)
                                    {
                                        li_week6.Attributes.Add("class", "active");
                                    }
                                    lb_week6.CommandArgument = temp;
                                    lb_week6.Text = "第 " + i + " 周<em class='arrow-s'></em><em class='arrow-b'></em>";
                                    break;
                            }
                            k++;

                        }

                    }
                }
                else
                {
                    // The half-year entry uses its own placeholder and link, and is highlighted
                    // when it is the selected period.
                    if (Mon == "年中")
                    {
                        phM.Visible = false;
                        phS.Visible = false;
                        phH.Visible = true;
                        phE.Visible = false;
                        if (currentMonth == Mon)
                        {
                            div_h.Attributes.Add("class", "timetree-head halfyear active");
                        }
                        LinkButton lb_h = div_h.FindControl("lb_halfyear") as LinkButton;
                        lb_h.CommandArgument = Mon;
                        lb_h.Text = Mon;

                    }
                    else
                    {
                        if (Mon == "年末")
                        {
                            phM.Visible = false;
                            phS.Visible = false;
                            phH.Visible = false;
                            phE.Visible = true;
                            if (currentMonth == Mon)
                            {
                                div_e.Attributes.Add("class", "timetree-head endyear active");
                            }
                            LinkButton lb_e = div_e.FindControl("lb_endyear") as LinkButton;
                            lb_e.CommandArgument = Mon;
                            lb_e.Text = Mon;

                        }
                        else
                        {
                            // What remains are the four quarter entries.
                            phM.Visible = false;
                            phS.Visible = true;
                            phH.Visible = false;
                            phE.Visible = false;

                            if (currentMonth == Mon)
                            {
                                div_s.Attributes.Add("class", "timetree-head season active");
                            }
                            LinkButton lb_s = div_s.FindControl("lb_season") as LinkButton;
                            lb_s.CommandArgument = Mon;
                            lb_s.Text = Mon;
                        }
                    }


                }


            }
        }

        //获取一年中的第几周
        public int weekofyear(System.DateTime dtime)
        {
            // Counts weeks that start on Sunday, with week 1 being the partial week that holds 1
            // January. The day index is shifted by 1 January's weekday (Sunday = 0) before
            // dividing by 7. Example: if 1 January is a Wednesday (3), 1 January gives (0+3)/7+1 =
            // 1 and 5 January, a Sunday, gives (4+3)/7+1 = 2.
            int WeekOfYear = 0;
            System.DateTime dt = System.DateTime.Parse(dtime.Year.ToString() + "-1-1");
            DayOfWeek skp = dt.DayOfWeek;
            //这里获取一年中的天数，除以7之后便可以获得当前年度的第几周了。 
            int temp = dtime.DayOfYear - 1 + (int)skp;
            WeekOfYear = temp / 7;
            WeekOfYear++;
            return WeekOfYear;
        }
        /// <summary>
        /// Returns the Monday on or before the date, with the time dropped. Sunday (0) is mapped to
        /// 6 so that it steps back six days; Wednesday (3) becomes 2 and steps back two days.
        /// </summary>
        public DateTime getWeekFirstDayMon(DateTime datetime)
        {
            //星期一为第一天  
            int weeknow = Convert.ToInt32(datetime.DayOfWeek);

            //因为是以星期一为第一天，所以要判断weeknow等于0时，要向前推6天  
            weeknow = (weeknow == 0 ? (7 - 1) : (weeknow - 1));

            int daydiff = (-1) * weeknow;

            //本周第一天
            string FirstDay = datetime.AddDays(daydiff).ToString("yyyy-MM-dd");
            // Formatting to yyyy-MM-dd and parsing back keeps only the date part.
            return Convert.ToDateTime(FirstDay);
        }

        /// <summary>
        /// Returns the Sunday on or after the date, with the time dropped: Sunday counts as 7 and
        /// moves 0 days, Monday (1) moves 6.
        /// </summary>
        public DateTime getWeekLastDaySun(DateTime datetime)
        {
            //星期天为最后一天  
            int weeknow = Convert.ToInt32(datetime.DayOfWeek);
            weeknow = (weeknow == 0 ? 7 : weeknow);
            int daydiff = (7 - weeknow);

            //本周最后一天  
            string LastDay = datetime.AddDays(daydiff).ToString("yyyy-MM-dd");
            return Convert.ToDateTime(LastDay);
        }

        /// <summary>
        /// The clicked LinkButton's CommandArgument decides which labels and ViewState key change.
        /// The checks are not exclusive: a quarter label such as 第一季度 starts with 第 and ends with
        /// 季度, so both branches run in order and the later one sets the final label text.
        /// </summary>
        protected void rpt_momth_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            LinkButton lb_sender = (LinkButton)e.CommandSource;
            string str = lb_sender.CommandArgument.ToString();
            if (str.StartsWith("第"))
            {
                // Storing the label makes the next item binding highlight this week.
                this.ViewState["week"] = str;
                lbl_tip1.Text = str;
                lbl_tip2.Text = str;
                lbl_tip3.Text = "下周";
                lbl_title.Text = ddl_year.SelectedValue + "年 " + str;
            }
            if (str.EndsWith("月"))
            {
                this.ViewState["month"] = str;
                lbl_tip1.Text = str;
                lbl_tip2.Text = str;
                lbl_tip3.Text = "下月";
                lbl_title.Text = ddl_year.SelectedValue + "年 " + str;
            }

            if (str.EndsWith("季度"))
            {
                this.ViewState["month"] = str;
                lbl_tip1.Text = str;
                lbl_tip2.Text = str;
                lbl_tip3.Text = "下季";
                lbl_title.Text = ddl_year.SelectedValue + "年 " + str;
            }
            if (str == "年中")
            {
                this.ViewState["month"] = str;
                lbl_tip1.Text = str;
                lbl_tip2.Text = str;
                lbl_tip3.Text = "年底";
                lbl_title.Text = ddl_year.SelectedValue + "年 " + str;
            }
            if (str == "年末")
            {
                this.ViewState["month"] = str;
                lbl_tip1.Text = str;
                lbl_tip2.Text = str;
                lbl_tip3.Text = "下年";
                lbl_title.Text = ddl_year.SelectedValue + "年 " + str;
            }

            // Rebinding lets ItemDataBound re-mark the active entries from the new ViewState, and
            // Initdata then loads the report for the new title.
            BindMonth();
            Initdata();

        }


        /// <summary>
        /// Saves the report for the current title. The title and uid find the row; an existing row
        /// keeps its stored username.
        /// </summary>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            SqlParameter[] ps ={
                                  new SqlParameter("@uid",uid),
                                  new SqlParameter("@title",lbl_title.Text),
                                  new SqlParameter("@username",username),
                                  new SqlParameter("@keypoint",txt_keypoint.Text),
                                  new SqlParameter("@summary",txt_summary.Text),
                                  new SqlParameter("@nextplan",txt_plan.Text)
                              };
            // One batch inserts the row if none exists for this uid and title, and otherwise
            // updates its three text fields.
            string sql = @"
 if(not exists( select * from worklog_report where uid=@uid and title=@title))
   begin
 insert into  worklog_report (uid,username,keypoint,summary,nextplan,title) values (@uid,@username,@keypoint,@summary,@nextplan,@title)
  end
else
begin
update worklog_report set keypoint=@keypoint,summary=@summary,nextplan=@nextplan where uid=@uid and title=@title
end

";
            DBHelper.Instance.ExeNonquery(sql, ps);
        }

        /// <summary>
        /// Removes the report for the current title and clears the boxes; the tree and labels are
        /// left unchanged.
        /// </summary>
        protected void btnDel_Click(object sender, EventArgs e)
        {
            SqlParameter[] ps ={
			                 new SqlParameter("@uid",uid),
                             new SqlParameter("@title",lbl_title.Text)
			             
			     };
            string sql = " delete from worklog_report where uid=@uid and title=@title";
            DBHelper.Instance.ExeNonquery(sql, ps);
            txt_keypoint.Text = "";
            txt_summary.Text = "";
            txt_plan.Text = "";
        }

    }
}
