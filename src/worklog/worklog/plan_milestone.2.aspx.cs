namespace worklog.worklog
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data.SqlClient;
    using System.Data;
    using DNHelp.common;
    using DNHelp.sqldal;
    using DNHelp.entity;

  

    public partial class Plan_Milestone : System.Web.UI.Page
    {


        public int uid = 0;
        public string username = "";
        public string sql = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;

            if (!Page.IsPostBack)
            {
                InitListBox();
                BindMileStone();
            }

        }

        public void BindMileStone()
        {
            sql = " select  id as mid, planid,milestone from worklog_plan_info where planid=" + lb_lists.SelectedItem.Value + " and ismilestone=1   order by orderid asc , milestone asc ";

            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            rpt_milestone.DataSource = ds;
            rpt_milestone.DataBind();

        }

        public void InitListBox()
        {
            sql = "select id, smallcatname as catname from v_smallcat where disabled=0 order by id desc ";

            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            if (ds.Tables[0].Rows.Count > 0)
            {
                lb_lists.DataSource = ds;
                lb_lists.DataTextField = "catname";
                lb_lists.DataValueField = "id";
                lb_lists.DataBind();

                if (Request.QueryString["id"] != null)
                {
                    lb_lists.SelectedValue = Request.QueryString["id"];
                }
                else
                {
                    lb_lists.SelectedIndex = 0;
                }


                lbl_current_plan.Text = lb_lists.SelectedItem.Text;
            }
        }



        public DataSet GetDetail(object mid)
        {
            sql = @"   select id, islock, mid,milestone, planstartdate,planenddate,actualstartdate,actualenddate,per from worklog_plan_info where ismilestone=0  and mid=" + mid + " order by orderid asc, milestone asc   ";

            return DBHelper.Instance.ExeDataSet(sql);
        }


        protected void btn_add_milestone_Click(object sender, EventArgs e)
        {
            sql = @"   insert into worklog_plan_info (uid,planid,milestone,ismilestone,priority) values(@uid,@planid,@milestone,@ismilestone,@priority) ; select SCOPE_IDENTITY() ";

            SqlParameter[] para =
            {
                 new SqlParameter("@uid",uid),
                  new SqlParameter("@planid",lb_lists.SelectedItem.Value),
                   new SqlParameter("@milestone",txt_new_milestone.Text),
                    new SqlParameter("@ismilestone",(object)1),
                     new SqlParameter("@priority",ddl_priority.SelectedItem.Value)
             };

            DBHelper.Instance.ExeScalar(sql, para);

            txt_new_milestone.Text = "";

            BindMileStone();

            Button b = (Button)sender;
            ScriptManager.RegisterStartupScript(b, typeof(Button), "init", "editLink();", true);
        }

        protected void lb_lists_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindMileStone();
            lbl_current_plan.Text = lb_lists.SelectedItem.Text;
            ListBox slb = (ListBox)sender;
            ScriptManager.RegisterStartupScript(slb, typeof(ListBox), "init", "editLink();", true);
        }









        #region "添加和修改目标"


        protected void btn_add_target_Click(object sender, EventArgs e)
        {
            string PS, PE, AS, AE;

            PS = PE = AS = AE = "1900-1-1";

            if (txtPlanStartDate.Text != "") PS = txtPlanStartDate.Text;
            if (txtPlanEndDate.Text != "") PE = txtPlanEndDate.Text;
            if (txtActualStartDate.Text != "") AS = txtActualStartDate.Text;
            if (txtActualEndDate.Text != "") AE = txtActualEndDate.Text;



            txtReason.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm") + " " + UserHelper.GetUserName + " 添加了计划任务 " + "\r\n" + txtReason.Text;
            sql = @"insert into worklog_plan_info(milestone,planstartdate,planenddate,actualstartdate,actualenddate,remarks,per,mid,reason) 
           values(@milestone,@planstartdate,@planenddate,@actualstartdate,@actualenddate,@remarks,@per,@mid,@reason)";
            SqlParameter[] para = new SqlParameter[9];
            para[0] = new SqlParameter("@milestone", txtTask.Text);
            para[1] = new SqlParameter("@planstartdate", PS);
            para[2] = new SqlParameter("@planenddate", PE);
            para[3] = new SqlParameter("@actualstartdate", AS);
            para[4] = new SqlParameter("@actualenddate", AE);
            para[5] = new SqlParameter("@remarks", Remarks.Text);
            para[6] = new SqlParameter("@per", per.Text);
            para[7] = new SqlParameter("@reason", txtReason.Text);
            para[8] = new SqlParameter("@mid", Request["current_mid"]);

            DBHelper.Instance.ExeNonquery(sql, para);

            //清除数据

            txtTask.Text = "";
            txtPlanStartDate.Text = "";
            txtPlanEndDate.Text = "";
            txtActualStartDate.Text = "";
            txtActualEndDate.Text = "";
            Remarks.Text = "";
            per.Text = "";
            txtReason.Text = "";

            BindMileStone();

            Button b = (Button)sender;
            ScriptManager.RegisterStartupScript(b, typeof(Button), "init", "editLink();", true);

        }

        #endregion
    }
}
