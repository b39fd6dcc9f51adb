/*
 * Shows a project tree and, for a chosen tree node, the milestones under it with their targets. It
 * also acts on query-string commands that delete a milestone, lock or unlock a target, or toggle a
 * target's closed flag. All of this runs only on the first request, not on postbacks: the tree is
 * built first, then each command is checked in turn. The lock and close commands end the response
 * with a redirect to the bare page, so a request carrying either never reaches milestone binding.
 * The row handler builds the links that produce those same TLock, lock and TID query values.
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
using System.Data.SqlClient;
using System.Web.UI.WebControls.Expressions;

namespace Worklog.Worklog
{
    public class Project_plan : System.Web.UI.Page
    {
        protected TreeView tv_dept;
        protected HtmlGenericControl content;
        protected Repeater rpt_Milestone;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // The tree is rebuilt before any command below is handled, so it is built even
                // when a later command redirects away.
                WorklogHelper.CreateTreeViewRecursive(this.tv_dept, WorklogHelper.GetAllProject(), 0, "Project_plan.aspx");
                // Deleting a milestone does not redirect, so processing continues and milestones
                // are still bound if an id is also given.
                if (Request.QueryString["mid"] != null)
                {
                    Workplan.DeleteMileStone(Request.QueryString["mid"]);
                }
                //锁定/解锁、关闭/打开目标；已锁定的目标只有管理员可以解锁、关闭或打开
                string locked = UserHelper.IsInAnyRoles("administrators") ? "" : " and islock=0";
                if (Request.QueryString["TLock"] != null)
                {
                    // Only lock=1 locks; any other value, or no value, unlocks. int.Parse throws
                    // on a non-numeric TLock. The redirect ends the request, so the TID and id
                    // branches are skipped.
                    DBHelper.Instance.ExeNonquery(" update tb_target set islock=@islock where id=@id" + locked, new SqlParameter("@islock", Request.QueryString["lock"] == "1" ? 1 : 0), new SqlParameter("@id", int.Parse(Request.QueryString["TLock"])));
                    Response.Redirect("Project_plan.aspx", true);
                }
                if (Request.QueryString["TID"] != null)
                {
                    // The CASE flips isclose: 1 becomes 0, and any other value, NULL included,
                    // becomes 1.
                    DBHelper.Instance.ExeNonquery(" update tb_target set isclose=case when isclose=1 then 0 else 1 end where id=@id" + locked, new SqlParameter("@id", int.Parse(Request.QueryString["TID"])));
                    Response.Redirect("Project_plan.aspx", true);
                }
                if (Request.QueryString["id"] != null)
                {
                    this.BindMilestone(Request.QueryString["id"]);
                }
            }
        }
        /// <summary>
        /// TryParse leaves id at 0 on failure, so non-numeric input queries treeid=0 instead of
        /// throwing, and only an integer ever reaches the SQL text.
        /// </summary>
        public void BindMilestone(string treeid)
        {
            int id;
            int.TryParse(treeid, out id);
            DataSet ds = DBHelper.Instance.ExeDataSet(" select * from tb_milestones where treeid=" + id );
            this.rpt_Milestone.DataSource = ds;
            this.rpt_Milestone.DataBind();
        }
        /// <summary>
        /// Takes an object so a data-bound value can be passed as is; DBNull converts to an empty
        /// string and so to 0. Targets come back in orderid order.
        /// </summary>
        public DataSet GetTaskFromMid(object mid)
        {
            int midValue;
            int.TryParse(Convert.ToString(mid), out midValue);
            return DBHelper.Instance.ExeDataSet(" select * from tb_target where mid=" + midValue + " order by orderid ");
        }
        protected void rpt_Milestone_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
        }



        /// <summary>
        /// Fills two literals for each data row; header and footer rows are skipped. ltLock gets
        /// the lock icon or link and ltSignoff gets the open or close icon or link, chosen from
        /// islock, IsClose and the user's role.
        /// </summary>
        public void rpt_Task_databind(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                DataRowView row = e.Row.DataItem as DataRowView;
                GridViewRow gvrow = e.Row;
                Literal lt = gvrow.FindControl("ltSignoff") as Literal;
                Literal ltlock = gvrow.FindControl("ltLock") as Literal;


                if (row["islock"].ToString() == "1")
                {
                    ltlock.Text = " <img src='style/plan/images/lock.jpg'   border=0 alt='This target has been locked and it only be unlocked by Administrator!' >";


                    // A locked target shows administrators a link carrying lock=0, which unlocks
                    // it through Page_Load.
                    if (User.IsInRole("administrators"))
                    {
                        ltlock.Text = " <a href=\"Project_plan.aspx?TLock=" + row["id"].ToString() + "&lock=0\" ><img src='style/plan/images/lock.jpg'   border=0 alt='lock the milestones' ></a>";
                    }
                    else
                    {
                        ltlock.Text = " <img src='style/plan/images/lock.jpg'   border=0 alt='This target has been locked and it only be unlocked by Administrator!' >";
                    }
                }
                else
                {
                    // An unlocked target gives every user a link carrying lock=1 behind a confirm
                    // prompt. Once it is locked, only administrators can change it, because
                    // Page_Load adds the islock=0 filter for everyone else.
                    ltlock.Text = " <a onclick=\"return confirm('WARNING! Once lock the target, you will not be able to edit the target ,and it can be unlock by Administrator.');\" href=\"Project_plan.aspx?TLock=" + row["id"].ToString() + "&lock=1\" ><img src='style/plan/images/unlock.jpg'  border=0 alt='lock the milestones' ></a>";
                }




                // Sign-off cell: on a locked target administrators get a toggle link and others a
                // static icon, while on an unlocked target everyone gets the toggle link. The open
                // icon marks a closed target and the close icon an open one.
                if (row["islock"].ToString() == "1")
                {
                    if (UserHelper.IsInAnyRoles("administrators"))
                    {

                        if (row["IsClose"].ToString() == "1")
                        {
                            lt.Text = "<a onclick=\"return confirm('Please confirm to open this task.');\" href=Project_plan.aspx?TID=" + row["id"].ToString() + "><img src=style/plan/images/open.gif  border=0  alt='This task had been closed' /></a>";
                        }

                        else
                        {
                            lt.Text = "<a onclick=\"return confirm('Please confirm to sign off this task.');\" href=Projectplan.aspx?TID=" + row["id"].ToString() + "><img src=style/plan/images/close.gif  border=0  alt='This task is going on' /></a>";
                        }
                    }
                    else
                    {
                        if (row["IsClose"].ToString() == "1")
                        {
                            lt.Text = "<img src='style/plan/images/open.gif'  border=0  alt='This task had been lock' />";
                        }
                        else
                        {
                            lt.Text = "<img src='style/plan/images/close.gif'  border=0  alt='This task had been lock' />";
                        }
                    }
                }
                else
                {

                    if (row["IsClose"].ToString() == "1")
                    {
                        lt.Text = "<a onclick=\"return confirm('Please confirm to open this task.');\" href=Project_plan.aspx?TID=" + row["id"].ToString() + "><img src='style/plan/images/open.gif'  border=0  alt='This task had been closed' /></a>";
                    }

                    else
                    {
                        lt.Text = "<a onclick=\"return confirm('Please confirm to sign off this task.');\" href=Project_plan.aspx?TID=" + row["id"].ToString() + "><img src='style/plan/images/close.gif'  border=0  alt='This task is going on' /></a>";
                    }

                }

            }



        }
    }
}
