using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;



using System.Data.SqlClient;
using DayPilot.Web.Ui;
namespace Worklog.Worklog
{
    public partial class KPI_Rpt : System.Web.UI.Page
    {

        public int uid = 0;

        public string username = "";

        public bool ismgr = false;

        public string worklogtemplate = "";

        public int year = 2000;
        private DataSet dsUser = new DataSet();
        private DataSet dsKh = new DataSet();

        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            year = DateTime.Now.Year;
            if (Request.QueryString["year"] != null)
            {
                year = int.Parse(Request.QueryString["year"]);
            }
            if (this.Page.IsPostBack == false)
            {
                InitYear();
                try
                {
                    ddl_year.Text = year.ToString();
                }
                catch { }
                Bind();

            }

        }



        protected void ddl_year_SelectedIndexChanged(object sender, EventArgs e)
        {

            Response.Redirect("kpi_rpt.aspx?year=" + ddl_year.Text);
        }


        public void Bind()
        {

            DateTime dtstart = DateTime.Parse(ddl_year.SelectedItem.Text + "-1-1");
            DateTime dtend = DateTime.Parse(ddl_year.SelectedItem.Text + "-12-31");
            //开始与结束
            string sql = @"
select khuid,   khdate,sum(point2) as point from worklog_kpi where  khuid in
 
(
select  uid from worklog_projectmembers where pid in
(
select pid from worklog_projectmembers inner join worklog_projects 
on worklog_projects.id=worklog_projectmembers.pid  where worklog_projectmembers.uid="+uid+ @" and visible=N'可见'
))  and khdate>='" + dtstart + "' and khdate<='" + dtend + @"' group by khuid,khdate order by khuid asc ";

            //用户
            dsKh = DBHelper.Instance.ExeDataSet(sql);
            string usersql = "select  uid, displayname from users_users";
            dsUser = DBHelper.Instance.ExeDataSet(usersql);




            string[] columns = { "khuid" };
            DataView dv = new DataView(dsKh.Tables[0]);

            DataTable dtTuserid = dv.ToTable(true, columns);

            rpt_user.DataSource = dtTuserid;
            rpt_user.DataBind();
        }


        public string GetName(object uid)
        {

            DataView dv = new DataView(dsUser.Tables[0]);
            dv.RowFilter = "uid=" + uid;

            return dv[0]["displayname"].ToString();
        }
        public string GetPoint(object uid, object month)
        {

            DataView dv = new DataView(dsKh.Tables[0]);

            int point = 0;
            string d1 = year + "-" + month + "-1";
            DateTime t = DateTime.Parse(d1);
            t = t.AddMonths(1);
            string d2 = t.ToString();

            dv.RowFilter = "khuid=" + uid + @" and khdate>='" + d1 + "' and khdate<'"+ d2 + "'";
            foreach (DataRowView dr in dv)
            {

                point += int.Parse(dr["point"].ToString());
            }
            if (point == 0) return "";
            return point + "分";
        }



        public void InitYear()
        {
            int year = DateTime.Now.Year;
            for (int i = year - 5; i < year + 3; i++)
            {
                ddl_year.Items.Add(i.ToString());
            }
        }
    }
}
