namespace Worklog.worklog
{
    using DNHelper;
    using System;
    using System.Data;
    using System.IO;
    using System.Text;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Worklog;
    using Worklog.UserControls;

    public class MyKPI : Page
    {
        public int uid = 0;
        public string username = "";
        protected basicuserinfo basicuserinfo1;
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
        protected HiddenField hf_dtfrom;
        protected HiddenField hf_dtto;
        protected Label lbl_kpi;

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

        public void Bind()
        {
            DateTime from = DateTime.Parse(this.ddl_year.SelectedItem.Value + "-" + this.ViewState["month"]?.ToString() + "-1");
            DateTime to = from.AddMonths(1);
            DataSet set = DBHelper.Instance.ExeDataSet(" select COUNT(*) c, uid,entrydate from worklog_project_log where uid=" + this.uid.ToString() + " and entrydate>='" + from.ToString() + "' and entrydate<'" + to.ToString() + "' group by uid,entrydate");
            DataSet set2 = DBHelper.Instance.ExeDataSet(" select khdate, point2, commusername2,opdate,comm2 from worklog_kpi where khuid=" + this.uid.ToString() + " and khdate>='" + from.ToString() + "' and khdate<'" + to.ToString() + "'");
            string text = File.ReadAllText(base.Server.MapPath("~/template/kpiTemplate.html"));
            string str3 = File.ReadAllText(base.Server.MapPath("~/template/kpirow.html"));
            int num = (to - from).Days;
            StringBuilder builder = new StringBuilder();
            string originalValue = "";
            for (int i = 1; i <= num; i++)
            {
                DateTime time3 = from.AddDays((double) (i - 1));
                originalValue = str3;
                originalValue = originalValue.Replace("$day$", i.ToString() + "日");
                DataRow[] rowArray = set2.Tables[0].Select("khdate='" + time3.ToString() + "'");
                DataRow[] rowArray2 = set.Tables[0].Select("entrydate='" + time3.ToString() + "'");
                if ((time3.DayOfWeek == DayOfWeek.Saturday) || (time3.DayOfWeek == DayOfWeek.Sunday))
                {
                    originalValue = originalValue.Replace("$trclass$", "weekend");
                }
                else
                {
                    originalValue = originalValue.Replace("$trclass$", "normal");
                }
                if (rowArray.Length != 0)
                {
                    originalValue = originalValue.Replace("$point$", "<img src=images/audit/" + rowArray[0]["point2"]?.ToString() + ".s.gif>");
                    originalValue = originalValue.Replace("$commuser$", rowArray[0]["commusername2"].ToString());
                    originalValue = originalValue.Replace("$commdate$", DateTime.Parse(rowArray[0]["opdate"].ToString()).ToString("MM-dd"));
                    originalValue = originalValue.Replace("$comm$", rowArray[0]["comm2"].ToString());
                }
                else
                {
                    originalValue = originalValue.Replace("$point$", "");
                    originalValue = originalValue.Replace("$commuser$", "");
                    originalValue = originalValue.Replace("$commdate$", "");
                    originalValue = originalValue.Replace("$comm$", "");
                }
                if (rowArray2.Length != 0)
                {
                    originalValue = originalValue.Replace("$iswrite$", "<img src=images/0.gif title='已写日志'>");
                    originalValue = originalValue.Replace("$viewlog$", "<a href='#' onclick=\"Pop('viewmylog.aspx?uid=" + this.uid.ToString() + "&dt=" + time3.ToString("yyyy-MM-dd") + "','1000','550','查看日志');return false;\">查看日志</a>");
                }
                else
                {
                    originalValue = originalValue.Replace("$iswrite$", "&nbsp");
                    originalValue = originalValue.Replace("$viewlog$", "&nbsp;");
                }
                builder.Append(originalValue);
            }
            text = text.Replace("$row$", builder.ToString());
            this.lbl_kpi.Text = text;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            this.uid = UserHelper.GetUserId;
            this.username = UserHelper.GetUserName;
            this.basicuserinfo1.uid = this.uid;
            if (!base.Page.IsPostBack)
            {
                CldHelper.InitYear(this.ddl_year);
                int year = DateTime.Now.Year;
                int month = DateTime.Now.Month;
                this.ddl_year.SelectedValue = year.ToString();
                this.ViewState["month"] = month;
                this.setCurrentMonth(month);
                this.Bind();
            }
        }

        protected void rbl_month_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Bind();
        }
    }
}
