using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Worklog.Api;
using Worklog;
namespace Worklog.worklog
{
    public partial class My_Log_Calendar : System.Web.UI.Page
    {
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            if (!this.Page.IsPostBack)
            {
                this.lbl_currentmonth.Text = DateTime.Now.ToString("yyyy-MM-01");
                 
                GetData();
            }
        }
        private DataTable dtLogs = new DataTable();
        private DataTable dtAudit = new DataTable();

        protected void Calendar1_DayRender(object sender, System.Web.UI.WebControls.DayRenderEventArgs e)
        {
            if (e.Day.IsOtherMonth)
            {
                e.Cell.ForeColor = System.Drawing.Color.Gray;
                e.Cell.Text = e.Day.DayNumberText;
            }
            else
            {
                e.Cell.Text = Bind(e.Day.Date);
            }
        }
        protected void Calendar1_VisibleMonthChanged(object sender, MonthChangedEventArgs e)
        {
            this.lbl_currentmonth.Text = e.NewDate.ToString("yyyy-MM-dd");
            GetData();
        }


        public string Bind(DateTime _tempdt)
        {
            DataRow[] drss2 = this.dtAudit.Select("khdate='"+_tempdt+"'");
            //对工作日志业务判定
            DataRow[] drs = this.dtLogs.Select("entrydate='"+_tempdt+"'");

            if (drss2.Length > 0)  //有审核
            {
                return "" + _tempdt.Day.ToString() + "<br>" +
                       " <a href=viewmylog.aspx?t=myview" + "&uid=" + uid + "&dt=" + _tempdt.ToString("yyyy-MM-dd") + " target=_blank><img src=images/0.gif ></a>";
            }
            else
            {
                if (drs.Length > 0)
                {
                    return "" + _tempdt.Day.ToString() + "<br>" +
                            " <a href=viewmylog.aspx?t=myview" + "&uid=" + uid + "&dt=" + _tempdt.ToString("yyyy-MM-dd") + " target=_blank ><img src=images/1.gif ></a>";

                }
                else
                {
                    return "" + _tempdt.Day.ToString();
                }

            }

        }


        public  void GetData()
        {

            DataSet ds = global::Worklog.BLL.ProjectHelper.GetMyLogCountAndAuditByMonth(DateTime.Parse(this.lbl_currentmonth.Text),uid);

            dtLogs = ds.Tables[0];
            dtAudit = ds.Tables[1];

        }
    }
}
