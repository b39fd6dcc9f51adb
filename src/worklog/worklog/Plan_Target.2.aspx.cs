namespace Worklog.Worklog
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data;
    using System.Data.SqlClient;
    using DNHelp.common;
    using DNHelp.sqldal;
    using DNHelp.entity;

    public partial class Plan_Target : System.Web.UI.Page
    {
        public string mid = "0";
        public string tid = "0";


        public bool isedit = false;

        public string sql = "";

        private string basic = "1900-1-1"; 
        private string PS, PE, AS, AE, temp = "";
        
        protected void Page_Load(object sender, EventArgs e)
        {
            if (UserHelper.GetUserId <= 0)
            {
                Response.Redirect("../login.aspx");
            }  

            mid = Request.QueryString["mid"];
            tid = Request.QueryString["tid"];

            if (mid != null && tid != null)
            {

                isedit = true;

                if (!Page.IsPostBack)
                {
                    RestoreTarget();
                }

            }

        }
        public void RestoreTarget()
        {

            DataSet ds = DBHelper.Instance.ExeDataSet(" select * from worklog_plan_info where mid=" + int.Parse(mid) + " and id=" + int.Parse(tid));

            if (ds.Tables[0].Rows.Count > 0)
            {
                DataRow dr = ds.Tables[0].Rows[0];
                txtTask.Text = dr["milestone"].ToString();
                temp = dr["planstartdate"].ToString();
                if (temp != "")
                {
                    temp = DateTime.Parse(temp).ToString("yyyy-MM-dd");
                    if (temp != "1900-01-01") txtPlanStartDate.Text = temp;
                }
                temp = dr["planenddate"].ToString();
                if (temp != "")
                {
                    temp = DateTime.Parse(temp).ToString("yyyy-MM-dd");
                    if (temp != "1900-01-01") txtPlanEndDate.Text = temp;
                }

                temp = dr["actualstartdate"].ToString();
                if (temp != "")
                {
                    temp = DateTime.Parse(temp).ToString("yyyy-MM-dd");
                    if (temp != "1900-01-01") txtActualStartDate.Text = temp;
                }

                temp = dr["actualenddate"].ToString();
                if (temp != "")
                {
                    temp = DateTime.Parse(temp).ToString("yyyy-MM-dd");
                    if (temp != "1900-01-01") txtActualEndDate.Text = temp;
                }

                Remarks.Text = dr["remarks"].ToString();
                per.Text = dr["per"].ToString();
                txtReason.Text = dr["reason"].ToString();
                

                if (dr["islock"].ToString() == "1")
                {
                    Helper.Result(this, "目标任务已经被锁定，无法进行编辑");
                    lbSaveTask.Enabled = false;

                }



            }


        }

        protected void btn_save_Click(object sender, EventArgs e)
        {


        }

        protected void btn_delete_Click(object sender, EventArgs e)
        {

        }

        protected void lbSaveTask_Click(object sender, EventArgs e)
        {

            PS = PE = AS = AE = basic;

            if (txtPlanStartDate.Text != "") PS = txtPlanStartDate.Text;
            if (txtPlanEndDate.Text != "") PE = txtPlanEndDate.Text;
            if (txtActualStartDate.Text != "") AS = txtActualStartDate.Text;
            if (txtActualEndDate.Text != "") AE = txtActualEndDate.Text;

            SqlParameter[] para = null;

            if (isedit)
            {
                txtReason.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm") + " " + UserHelper.GetUserName + " 修改了计划任务 " + "\r\n" + txtReason.Text;
                sql = @"update worklog_plan_info set  milestone=@milestone,planstartdate=@planstartdate,planenddate=@planenddate,actualstartdate=@actualstartdate,actualenddate=@actualenddate,remarks=@remarks,per=@per,mid=@mid,reason=@reason where id=@id and mid=@mid";
                para = new SqlParameter[10];
                para[0] = new SqlParameter("@milestone", txtTask.Text);
                para[1] = new SqlParameter("@planstartdate", PS);
                para[2] = new SqlParameter("@planenddate", PE);
                para[3] = new SqlParameter("@actualstartdate", AS);
                para[4] = new SqlParameter("@actualenddate", AE);
                para[5] = new SqlParameter("@remarks", Remarks.Text);
                para[6] = new SqlParameter("@per", per.Text);
                para[7] = new SqlParameter("@reason", txtReason.Text);
                para[8] = new SqlParameter("@mid", mid);
                para[9] = new SqlParameter("@id", tid);

                DBHelper.Instance.ExeNonquery(sql, para);
                    Helper.Result(this,"操作成功");
            }
            else
            {

                txtReason.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm") + " " + UserHelper.GetUserName + " 添加了计划任务 " + "\r\n" + txtReason.Text;
                sql = @"insert into worklog_plan_info(milestone,planstartdate,planenddate,actualstartdate,actualenddate,remarks,per,mid,reason) 
           values(@milestone,@planstartdate,@planenddate,@actualstartdate,@actualenddate,@remarks,@per,@mid,@reason)";
                 para = new SqlParameter[9];
                para[0] = new SqlParameter("@milestone", txtTask.Text);
                para[1] = new SqlParameter("@planstartdate", PS);
                para[2] = new SqlParameter("@planenddate", PE);
                para[3] = new SqlParameter("@actualstartdate", AS);
                para[4] = new SqlParameter("@actualenddate", AE);
                para[5] = new SqlParameter("@remarks", Remarks.Text);
                para[6] = new SqlParameter("@per", per.Text);
                para[7] = new SqlParameter("@reason", txtReason.Text);
                para[8] = new SqlParameter("@mid", mid);

                DBHelper.Instance.ExeNonquery(sql, para);
                 Page.RegisterClientScriptBlock("close", "<script>parent.location.href=parent.location.href; var index = parent.layer.getFrameIndex(window.name);parent.layer.close(index);</script>");
            }




        }
    }
}
