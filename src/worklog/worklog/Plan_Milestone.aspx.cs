/*
 * Edits milestones and their tasks for one plan. The list box holds enabled plans from v_smallcat,
 * preselected from the id query value or else the first entry, and its selection drives the
 * milestone query. Milestones are worklog_plan_info rows with ismilestone=1 for that plan.
 * GetDetail returns the ismilestone=0 rows whose mid is a given milestone id. Each add handler and
 * the list change rebind the milestones and register editLink(); as a startup script so it runs
 * again after the partial postback.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace worklog.worklog
{
    public partial class Plan_Milestone : System.Web.UI.Page
    {
        public int uid = 0;
        public string username = "";
        /// <summary>
        /// Shared scratch text; each method overwrites it before running its query.
        /// </summary>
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

      
            int planId;
            // With no selection, for example when no plan is enabled, planId stays 0 and the query
            // runs with planid=0.
            int.TryParse(lb_lists.SelectedValue, out planId);
            sql = " select  id as mid, planid,milestone from worklog_plan_info where planid=" + planId + " and ismilestone=1   order by orderid asc , milestone asc ";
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
                    // Setting SelectedValue to a value missing from a non-empty list throws, so
                    // the id query value must name an enabled plan.
                    lb_lists.SelectedValue = Request.QueryString["id"];
                }
                else
                {
                    lb_lists.SelectedIndex = 0;
                }

                // This runs only when rows exist; with an empty list, the label keeps whatever
                // text the markup gives it.
                lbl_current_plan.Text = lb_lists.SelectedItem.Text;
            }


        }

        public DataSet GetDetail(object mid)
        {
            // mid goes into the SQL text through its string form, so it must be a numeric
            // milestone id.
            sql = "   select id, islock, mid,milestone, planstartdate,planenddate,actualstartdate,actualenddate,per from worklog_plan_info where ismilestone=0  and mid=" + mid + " order by orderid asc, milestone asc   ";
            return DBHelper.Instance.ExeDataSet(sql);
        }

        protected void btn_add_milestone_Click(object sender, EventArgs e)
        {
            // Only uid, plan, name, priority and ismilestone=1 are set; the identity that the
            // batch returns is not used.
            sql = "   insert into worklog_plan_info (uid,planid,milestone,ismilestone,priority) values(@uid,@planid,@milestone,@ismilestone,@priority) ; select SCOPE_IDENTITY() ";
            var parms = new SqlParameter[] 
            { 
                new SqlParameter("@uid", uid),
                new SqlParameter("@planid", lb_lists.SelectedItem.Value),
                new SqlParameter("@milestone", txt_new_milestone.Text),
              new SqlParameter("@ismilestone", 1),
              new SqlParameter("@priority", ddl_priority.SelectedItem.Value)
            };
            DBHelper.Instance.ExeScalar(sql, parms);
            txt_new_milestone.Text = "";
            BindMileStone();
            Button b = (Button)sender;
            ScriptManager.RegisterStartupScript(b, typeof(Button), "init", "editLink();", true);
        }

        protected void lb_lists_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindMileStone();
            lbl_current_plan.Text = lb_lists.SelectedItem.Text;
            ListBox l = (ListBox)sender;
            ScriptManager.RegisterStartupScript(l, typeof(ListBox), "init", "editLink();", true);
        }

        protected void btn_add_target_Click(object sender, EventArgs e)
        {
            string planStartDate;
            string planEndDate;
            string actualStartDate;
            string actualEndDate;
            // Each empty date box falls back to the same fixed placeholder string instead of NULL.
            planStartDate = planEndDate = actualStartDate = actualEndDate = "1900-1-1";
            if (txtPlanStartDate.Text != "")
                planStartDate = txtPlanStartDate.Text;
            if (txtPlanEndDate.Text != "")
                planEndDate = txtPlanEndDate.Text;
            if (txtActualStartDate.Text != "")
                actualStartDate = txtActualStartDate.Text;
            if (txtActualEndDate.Text != "")
            {
                actualEndDate = txtActualEndDate.Text;
            }

            // The new line goes before the typed text: a timestamp, the user name and a fixed
            // note, then CRLF. For example, typing "late" stores the stamp line followed by
            // "late".
            txtReason.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm") + " " + UserHelper.GetUserName + " 添加了计划任务 \r\n" + txtReason.Text;

            sql = @"insert into worklog_plan_info(milestone,planstartdate,planenddate,actualstartdate,actualenddate,remarks,per,mid,reason) 
           values(@milestone,@planstartdate,@planenddate,@actualstartdate,@actualenddate,@remarks,@per,@mid,@reason)";
            // @mid comes from the posted current_mid value through Request's combined collections,
            // not from a server control.
            var parms = new SqlParameter[] 
            { 
                new SqlParameter("@milestone", txtTask.Text),
                new SqlParameter("@planstartdate", planStartDate),
              new SqlParameter("@planenddate", planEndDate),
          new SqlParameter("@actualstartdate", actualStartDate),
          new SqlParameter("@actualenddate", actualEndDate),
          new SqlParameter("@remarks", Remarks.Text),
          new SqlParameter("@per", per.Text), new SqlParameter("@reason", txtReason.Text),
            new SqlParameter("@mid", Request["current_mid"])
               
            };
            DBHelper.Instance.ExeNonquery(sql, parms);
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

    }
}
