using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Worklog.Api;
using Worklog;

namespace Worklog.Worklog
{
    public partial class Plan_AddEditMilestone : System.Web.UI.Page
    {
        public string mid = "0";
        public int uid = 0;
        public string sql = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            int midValue;
            mid = int.TryParse(Request.QueryString["mid"], out midValue) ? midValue.ToString() : "0";
            uid = UserHelper.GetUserId;
            if (!this.Page.IsPostBack)
            {
                InitMid();
            }
        }
        public void InitMid()
        {
            sql = " select * from  worklog_plan_info where id=" + mid;
            SqlDataReader _dr = DBHelper.Instance.ExeDataReader(sql);
            _dr.Read();
            if (_dr.HasRows)
            {
                this.txtMilestone.Text = _dr["milestone"].ToString();
                try
                {
                    this.ddl_priority.Items.FindByValue(_dr["priority"].ToString()).Selected = true;
                }
                catch { }
            }
            _dr.Close();

        }
        protected void gv_list_RowDataBound(object sender, GridViewRowEventArgs e)
        {

        }
        protected void btnDel_Click(object sender, EventArgs e)
        {
            sql = " delete from worklog_plan_info where id=" + mid;
            DBHelper.Instance.ExeNonquery(sql);
            Helper.Result(this, "操作成功");
        }
        protected void btnSave_Click(object sender, EventArgs e)
        {
            sql = " update worklog_plan_info set milestone='" + txtMilestone.Text.Replace("'", "''") + "', priority='" + this.ddl_priority.SelectedItem.Value.Replace("'", "''") + "' where id=" + mid;
            DBHelper.Instance.ExeNonquery(sql);
            Helper.Result(this, "更新成功");
        }
    }
}
