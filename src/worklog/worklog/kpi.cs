using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Worklog.worklog
{
    public class Kpi : System.Web.UI.Page
    {
        protected global::Worklog.UserControls.Rpt Rpt1;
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
        protected GridView gv_points;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                int yearNow = DateTime.Now.Year;
                int monthNow = DateTime.Now.Month;
                ViewState["month"] = monthNow;
                this.InitYear();
                try
                {
                    ddl_year.SelectedValue = DateTime.Today.Year.ToString();
                }
                catch
                {
 
                }
                this.setCurrentMonth(monthNow);
                Bind(DateTime.Now);
            }
        }

        /// <summary>
        /// 初始化月份
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void lbm_click(object sender, EventArgs e)
        {
            LinkButton lb = (LinkButton)sender;
            string month = lb.CommandArgument.ToString();
            ViewState["month"] = month;
            DateTime dt = DateTime.Parse(ddl_year.SelectedItem.Value + "-" + month + "-1");
            this.setCurrentMonth(int.Parse(month));
            Bind(dt);
        }

        /// <summary>
        /// 绑定绩点
        /// </summary>
        /// <param name="dt"></param>
        public void Bind(DateTime dt)
        {
            DateTime d1 = DateTime.Parse(ddl_year.SelectedItem.Value + "-" + dt.Month + "-1");
            DateTime d2 = d1.AddMonths(1);
            string sql = "  select uid,username, count(*) as c, sum(point) as point from worklog_assignme_tasks where createdate>='" + d1 + "' and createdate<'" + d2 + "'  group by uid, username ";
           gv_points.DataSource = DBHelper.Instance.ExeDataSet(sql);
            gv_points.DataBind();
        }

        /// <summary>
        /// 初始化年控件
        /// </summary>
        public void InitYear()
        {

            int yearNow = DateTime.Now.Year;
            int yearMin = yearNow - 5;

            for (int i = yearMin; i <= yearNow + 2; i++ )
            {
                ddl_year.Items.Add(i.ToString());
            }

        }

        /// <summary>
        /// 选择当前月份导航栏链接样式
        /// </summary>
        /// <param name="month"></param>
        public void setCurrentMonth(int month)
        {
            foreach (WebControl wc in ph_month.Controls)
            {

                if (wc is LinkButton)
                {
                    LinkButton lb = (LinkButton)wc;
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

        protected void ddl_year_SelectedIndexChanged(object sender, EventArgs e)
        {
            DateTime dt = DateTime.Parse(ddl_year.SelectedItem.Value + "-" + ViewState["month"] + "-1");
            this.Bind(dt);
        }
    }
}
