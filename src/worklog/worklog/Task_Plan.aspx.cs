/*
 * Lists the milestones of plans that other users have shared with the current user, and their
 * sub-items. BindCat fills ddl_plan from the user's worklog_plan_sec rows and leaves out plans the
 * user owns. On first load the planid query value preselects a plan, then BindPanel loads its
 * milestones and the user's access type. Changing the dropdown redirects with the new planid, so
 * the same first-load path runs again.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;



namespace worklog.worklog
{
    public partial class Task_Plan : System.Web.UI.Page
    {
        public int uid = 0;
        public string planid = "0";
        /// <summary>
        /// Only GetDetail assigns this field; BindCat and BindPanel declare local sql variables
        /// that hide it.
        /// </summary>
        public string sql = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            if (!Page.IsPostBack)
            {
                BindCat();
                if (Request.QueryString["planid"] != null)
                {
                    try
                    {
                        ddl_plan.SelectedIndex = -1;
                        // An unknown planid gives a null item, and the exception is swallowed, so
                        // the dropdown keeps its default selection.
                        ddl_plan.Items.FindByValue(Request.QueryString["planid"]).Selected = true;
                    }
                    catch { }
                }
                BindPanel();
            }
        }


        public void BindCat()
        {

            string sql = @"
 select worklog_plancat.id, catName, worklog_plancat.uid,username,displayname from worklog_plancat
 inner join users_users on worklog_plancat.uid=users_users.uid
 where disabled=0 and  worklog_plancat.id  in ( Select planid from worklog_plan_sec where uid=" + uid + " ) and worklog_plancat.uid<>" + uid;
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Shown as "displayname-catname", with the plan id as the value that BindPanel
                // reads.
                ddl_plan.Items.Add(new ListItem(dr["displayname"] + "-" + dr["catname"], dr["id"].ToString()));
            }

        }

        protected void ddl_plan_SelectedIndexChanged(object sender, EventArgs e)
        {
            Response.Redirect("Task_Plan.aspx?planid=" + ddl_plan.SelectedItem.Value);
        }


        public void BindPanel()
        {
            // SelectedItem is null when the dropdown is empty; planid then stays "0" and the
            // method returns without binding.
            if (ddl_plan.SelectedItem != null)
            {
                planid = ddl_plan.SelectedItem.Value;               
            }

            if (planid == "0")
                return;

            // One batch returns two tables: the plan's milestones in order, and this user's access
            // type for the plan.
            string sql = @" select * from worklog_plan_info where planid=" + planid + @" and ismilestone=1   order by orderid asc, id asc ;  select types from  worklog_plan_sec where planid=" + planid + @" and uid=" + uid;
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            rpt_milestone.Visible = true;
            rpt_milestone.DataSource = ds.Tables[0];
            rpt_milestone.DataBind();

            if (ds.Tables[1].Rows.Count > 0)
            {
                // The edit panel is shown only for access type "读写"; with no access row it stays
                // as declared.
                if (ds.Tables[1].Rows[0]["types"].ToString() == "读写")
                    pnl_canedit.Visible = true;
            }

        }
        public DataSet GetDetail(object mid)
        {
            // An empty milestone id returns null instead of querying.
            if (mid.ToString() == "")
                return null;

            sql = @"   select id, mid,milestone,islock, planstartdate,planenddate,actualstartdate,actualenddate,per from worklog_plan_info where ismilestone=0  and mid=" + mid + @" order by milestone asc   ";
            return DBHelper.Instance.ExeDataSet(sql);
        }
    }
}
