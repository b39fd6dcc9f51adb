/*
 * Lists the current user's plan milestones with lock and open/close toggles. Page_Load handles
 * three kinds of GET in order: Tlock sets islock and redirects, tid flips isclose and redirects,
 * and anything else fills the category and plan lists, restores earlier choices from Session and
 * binds the milestones. The links built in gv_Task_databind point back to this page with TLock or
 * TID, and QueryString lookups ignore case, so they reach those first two branches. Changing
 * either drop-down stores the choice in Session and rebinds.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace Worklog.Worklog
{
    public partial class Plan_Lights : System.Web.UI.Page
    {
        public string catid="";
        public string planid="";
        public int uid = 0;

        public string sql = "";
        public static string temp = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            if (!this.Page.IsPostBack)
            {
                if (Request.QueryString["Tlock"] != null)
                {
                    // The new lock value comes from the separate "lock" parameter, which the
                    // generated links set to 0 or 1.
                    System.Data.SqlClient.SqlParameter[] parms = {
                                                                     new System.Data.SqlClient.SqlParameter("@islock", Request.QueryString["lock"]),
                                                                     new System.Data.SqlClient.SqlParameter("@id", Request.QueryString["Tlock"])
                                                                 };
                    // The update only touches rows whose mid is a row in a plan listed for this
                    // uid in v_smallcat.
                    DBHelper.Instance.ExeNonquery(" update worklog_plan_info set islock=@islock where id=@id and mid in (select id from worklog_plan_info where planid in (select id from v_smallcat where uid=" + uid + "))", parms);
                    // endResponse true stops the page here. The reload drops the query string, so
                    // refreshing the page does not repeat the change.
                    Response.Redirect("plan_lights.aspx", true);
                }
                else 
                {
                    if (Request.QueryString["tid"] != null)
                    {
                        string myclose = DBHelper.Instance.ExeScalar(" select isclose from worklog_plan_info where id=" + int.Parse(Request.QueryString["tid"])).ToString();
                        // Flips the flag: "0" becomes "1", and any other stored value, including
                        // "1", becomes "0".
                        if (myclose == "0")
                            myclose = "1";
                        else
                            myclose = "0";
                        DBHelper.Instance.ExeNonquery(" update worklog_plan_info set isclose=" + myclose + " where id=" + int.Parse(Request.QueryString["tid"]) + " and mid in (select id from worklog_plan_info where planid in (select id from v_smallcat where uid=" + uid + "))");
                        Response.Redirect("plan_lights.aspx",true);
                    }
                    else
                    {
                        // Order matters. Categories are filled and restored first, because
                        // GetMyPlan fills the plans for the selected category; only then is the
                        // plan restored and the milestones bound.
                        GetMyPlanCat();
                        try
                        {
                            if (Session["plancat"] != null)
                            {
                               // The current selection is cleared first, because a DropDownList
                               // with two items marked Selected throws when it renders. A saved
                               // value that is no longer listed makes FindByValue return null,
                               // which the catch ignores.
                               ddl_plancatname .SelectedIndex =-1;
                               ddl_plancatname .Items.FindByValue (Session["plancat"].ToString()).Selected =true ;
                            }
                        }
                        catch
                        {
                        }
                        GetMyPlan();
                        try
                        {
                            if (Session["planname"] != null)
                            {
                                ddl_planname.SelectedIndex = -1;
                                ddl_planname.Items.FindByValue(Session["planname"].ToString()).Selected = true;
                            }
                        }
                        catch
                        {
                        }
                        BindMilestone();
                    }
                }
            }
        }

        public void GetMyPlanCat()
        {
            DdlHelper.FillPlanCat(ddl_plancatname,uid);
        }
        public void GetMyPlan()
        {
            DdlHelper.FillPlan(ddl_planname, ddl_plancatname.SelectedItem.Value, uid);
        }
        /// <summary>
        /// Picks one of three scopes. With no category selected, it shows every enabled plan of the
        /// user. With a category but no plan, it shows the plans with that Pid. With a plan
        /// selected, it shows that plan alone. Results are ordered by orderid, then milestone.
        /// </summary>
        public void BindMilestone()
        {
            if (ddl_plancatname.SelectedValue == "")
            {
                // Here, and in the category branch, ismilestone=1 is part of the v_smallcat
                // subquery; in the single-plan branch it filters worklog_plan_info directly.
                sql = @"select id , planid, milestone, isclose, islock, ismilestone  from  worklog_plan_info where planid in
 ( SELECT id   FROM  [v_smallcat] where disabled=0 and uid=" + uid.ToString() + " and ismilestone=1 ) order by orderid asc , milestone asc   ";
            }
            else
            {
                if (ddl_planname.SelectedValue == "")
                {
                    sql = @"select id , planid,  milestone, isclose, islock, ismilestone  from  worklog_plan_info where planid in
 ( SELECT id   FROM  [v_smallcat] where disabled=0 and uid=" + uid.ToString() + " and Pid=" + int.Parse(ddl_plancatname .SelectedItem.Value) + " and ismilestone=1 ) order by orderid asc  , milestone asc  ";
                }
                else
                {
                    sql = " select id , planid,  milestone, isclose, islock, ismilestone  from  worklog_plan_info where planid=" + int.Parse(ddl_planname.SelectedItem.Value) + " and ismilestone=1 order by orderid asc  , milestone asc  ";
                }
            }

            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            rpt_Milestone.DataSource = ds;
            rpt_Milestone.DataBind();
        }

        protected void rpt_Milestone_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
     
        }

        public DataSet GetTargetFromMid(object mid)
        {
            // Returns the child rows whose mid equals the given milestone id, in orderid order.
            return DBHelper.Instance.ExeDataSet(" select * from worklog_plan_info where mid=" + Convert.ToInt32(mid) + " order by orderid ");
        }

        /// <summary>
        /// Only data rows get links. A locked row gets an unlock link (lock=0), and an unlocked row
        /// gets a lock link (lock=1). A closed row gets a reopen link, and an open one gets a close
        /// link. Each link asks for confirmation first. The TID link carries no target state,
        /// because Page_Load flips whatever is stored.
        /// </summary>
        public  void gv_Task_databind(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                DataRowView myview = e.Row.DataItem as DataRowView; ;

                GridViewRow row = e.Row;
                Literal lt = (row.FindControl("ltSignoff") as Literal);
                Literal lt1 = (row.FindControl("ltLock") as Literal);
                if (myview["islock"].ToString() == "1")
                {
                    lt1.Text = " <a  onclick=\"return confirm('解锁将可以编辑进度，确定吗？');\" href=\"Plan_Lights.aspx?TLock=" + myview["id"].ToString() + "&lock=0\" ><img src=images/lock.jpg   border=0 title='目标锁定中，单击解锁以便编辑' ></a>";

                }
                else
                {
                    lt1.Text = " <a onclick=\"return confirm('警告!  一旦任务目标被锁定，将无法删除或者编辑此任务.确定锁定吗？');\" href=\"Plan_Lights.aspx?TLock=" + myview["id"].ToString() + "&lock=1\" ><img src=images/unlock.jpg  border=0 title='单击锁定任务，禁止编辑' ></a>";

                }
                if (myview["IsClose"].ToString() == "1")
                {
                    lt.Text = "<a onclick=\"return confirm('确认打开任务吗？');\" href=Plan_Lights.aspx?TID=" + myview["id"].ToString() + "><img src=images/open.gif  border=0  title='任务已经关闭，单击启用灯的状态' /></a>";
                }
                else
                {
                    lt.Text = "<a onclick=\"return confirm('确认关闭任务吗？');\" href=Plan_Lights.aspx?TID=" + myview["id"].ToString() + "><img src=images/close.jpg  border=0  title='任务进行中，点击禁用灯的状态' /></a>";
                }
            }

        }

        protected void ddl_plancatname_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The category is saved before the plan list is refilled, so a later fresh load
            // restores it. Session["planname"] is left as is and is reapplied only if that value
            // exists in the refilled list.
            Session["plancat"] = ddl_plancatname.SelectedItem.Value;
            DdlHelper.FillPlan(ddl_planname, ddl_plancatname.SelectedItem.Value, uid);

            // The plan list is usable only when a real category is selected.
            if (!ddl_plancatname.Enabled || ddl_plancatname.SelectedItem.Value == "")
            {
                ddl_planname.Enabled = false;
            }
            else
            {
                ddl_planname.Enabled = true;
            }
            BindMilestone();
        }

        protected void ddl_planname_SelectedIndexChanged(object sender, EventArgs e)
        {
            Session["planname"] = ddl_planname.SelectedItem.Value;
            BindMilestone();
        }


    }
}
