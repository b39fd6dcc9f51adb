using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace Worklog.m
{
    public partial class addcal : System.Web.UI.Page
    {
        public int uid = 0;
        public string date = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            date = Request.QueryString["date"];
            if (date.Length > 12)
            {
                date = date.Substring(0, 11);
            }
            if (!Page.IsPostBack)
            {
                txt_date.Enabled = false;
                txt_date.Text = date;
                txt_start.Text = DateTime.Now.ToString("HH:30");
                txt_end.Text = DateTime.Now.AddHours(1).ToString("HH:30");
                Bind();
            }
        }

        public void Bind()
        {
            string sql = @" select id,starttime, name from outlook_list where uid="+uid+" and DATEDIFF(DAY,starttime, @date)=0 order by starttime asc";
            SqlParameter[] parm = { new SqlParameter("@date", (object)date ?? DBNull.Value) };
            DataSet ds = DBHelper.Instance.ExeDataSet(sql, parm);
            rpt_lists.DataSource = ds;
            rpt_lists.DataBind();
        }




        protected void btn_add_Click(object sender, EventArgs e)
        {
            BLL.Logs.InsertLogData(txt_content.Text, DateTime.Parse(txt_date.Text + " " + txt_start.Text), DateTime.Parse(txt_date.Text + " " + txt_end.Text), uid, UserHelper.GetUserName, "#1E9FFF", "1", "event");
            Bind();

        }
    }
}
