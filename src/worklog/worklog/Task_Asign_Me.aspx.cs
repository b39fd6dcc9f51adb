/*
 * Lists tasks assigned to the signed-in user, with filter buttons and bulk status actions inside
 * UpdatePanels. SqlDataSource1 supplies the rows, and its Selecting handler sets @uid to the
 * current user. FillData sets the data source's filter defaults, and changeStatus applies an
 * action to the ids posted in hf_ids. Read and processed flags live on this user's row in
 * worklog_assignme_tasks, while finished and unfinished change the shared status in worklog_tasks,
 * limited to tasks assigned to this user. Each handler registers a startup call to InitClick()
 * under the key "init".
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace worklog.worklog
{
    public class Task_Asign_Me : System.Web.UI.Page
    {
        protected Worklog.UserControls.task taskmenu;
        protected ScriptManager ScriptManager1;
        protected UpdatePanel UpdatePanel1;
        protected TextBox txt_searchKey;
        protected Button btn_search;
        protected UpdatePanel UpdatePanel2;
        protected LinkButton lb_all;
        protected LinkButton lb_unfinished;
        protected LinkButton lb_unread;
        protected LinkButton lb_process;
        protected UpdatePanel UpdatePanel3;
        protected LinkButton lb_quick_process_finished;
        protected LinkButton lb_quick_read;
        protected LinkButton lb_change_processed;
        protected LinkButton lb_change_unprocessed;
        protected LinkButton lb_change_finished;
        protected LinkButton lb_change_unfinished;
        protected LinkButton lb_change_read;
        protected LinkButton lb_change_unread;
        protected UpdatePanel UpdatePanel4;
        protected ListView lv_task;
        protected DataPager DataPager1;
        protected SqlDataSource SqlDataSource1;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            // The id comes from the signed-in user rather than from any request value.
            e.Command.Parameters["@uid"].Value = UserHelper.GetUserId;
        }

        protected void changeStatus(object sender, EventArgs e)
        {
            LinkButton lb = (LinkButton)sender;
            string status = lb.CommandArgument;
            // Raw hf_ids from the request are passed through Helper.FormatIds before being placed
            // in the IN lists.
            string ids = Request["hf_ids"];
            ids = Helper.FormatIds(ids);
            int uid = UserHelper.GetUserId;
            // An unknown CommandArgument matches no case: nothing is updated, but the list is
            // still rebound.
            switch (status)
            {
                case "read":
                    DBHelper.Instance.ExeNonquery(" update worklog_assignme_tasks set isread=1 where  uid=" + uid + @" and  tid in ( " + ids + @" ); ");
                    break;
                case "unread":
                    DBHelper.Instance.ExeNonquery(" update worklog_assignme_tasks set isread=0 where  uid=" + uid + @" and  tid in ( " + ids + @" ); ");
                    break;
                case "processed":
                    DBHelper.Instance.ExeNonquery(" update worklog_assignme_tasks set isprocess=1 where  uid=" + uid + @" and  tid in ( " + ids + @" ); ");
                    break;
                case "unprocessed":
                    DBHelper.Instance.ExeNonquery(" update worklog_assignme_tasks set isprocess=0 where  uid=" + uid + @" and  tid in ( " + ids + @" ); ");
                    break;
                case "finished":
                    // The subquery limits the shared status change to tasks that have an
                    // assignment row for this user.
                    DBHelper.Instance.ExeNonquery(" update worklog_tasks set status='finished' where   tid in ( " + ids + @" ) and tid in ( select tid from worklog_assignme_tasks where uid=" + uid + @" ); ");
                    break;
                case "unfinished":
                    DBHelper.Instance.ExeNonquery(" update worklog_tasks set status='unfinished' where   tid in ( " + ids + @" ) and tid in ( select tid from worklog_assignme_tasks where uid=" + uid + @" ); ");
                    break;
                case "process_finished":
                    // Two statements run in one batch: this user's row is marked processed, then
                    // the task is set to finished.
                    DBHelper.Instance.ExeNonquery(" update worklog_assignme_tasks set isprocess=1 where  uid=" + uid + @" and  tid in ( " + ids + @" );   update worklog_tasks set status='finished' where   tid in ( " + ids + @" ) and tid in ( select tid from worklog_assignme_tasks where uid=" + uid + @" ); ");
                    break;
            }
            this.lv_task.DataBind();
            ScriptManager.RegisterStartupScript(lb, typeof(LinkButton), "init", "InitClick();", true);
        }

        protected void FillData(object sender, EventArgs e)
        {
            LinkButton lb = (LinkButton)sender;
            string status = lb.CommandArgument;
            // Each case sets all three defaults, so switching filters never leaves an earlier one
            // behind. An argument matching no case leaves the current defaults unchanged. These
            // arguments ("unprocess") are separate from the ones changeStatus uses.
            switch (status)
            {
                case "":
                    SqlDataSource1.SelectParameters["isprocess"].DefaultValue = "";
                    SqlDataSource1.SelectParameters["isread"].DefaultValue = "";
                    SqlDataSource1.SelectParameters["status"].DefaultValue = "";
                    break;
                case "unfinished":
                    SqlDataSource1.SelectParameters["isprocess"].DefaultValue = "";
                    SqlDataSource1.SelectParameters["isread"].DefaultValue = "";
                    SqlDataSource1.SelectParameters["status"].DefaultValue = "unfinished";
                    break;
                case "unread":
                    SqlDataSource1.SelectParameters["isprocess"].DefaultValue = "";
                    SqlDataSource1.SelectParameters["isread"].DefaultValue = "0";
                    SqlDataSource1.SelectParameters["status"].DefaultValue = "";
                    break;
                case "unprocess":
                    SqlDataSource1.SelectParameters["isprocess"].DefaultValue = "0";
                    SqlDataSource1.SelectParameters["isread"].DefaultValue = "";
                    SqlDataSource1.SelectParameters["status"].DefaultValue = "";
                    break;
            }
            ScriptManager.RegisterStartupScript(lb, typeof(LinkButton), "init", "InitClick();", true);
        }

        protected void btn_search_Click(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Holds the end time of the most recently bound row.
        /// </summary>
        public string dt = "";
        protected void lv_task_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                
                Label lbl_status = e.Item.FindControl("lbl_status") as Label;
                DataRowView row = e.Item.DataItem as DataRowView;
                // Lowercased and trimmed only for the label switch; only "unfinished" gets a
                // style, the letter U and the tooltip 未完成.
                string status = row["status"].ToString();
                status = status.ToLower().Trim();
                
                Label lb = e.Item.FindControl("lt_timeout") as Label;
                switch (status)
                {
                    case "unfinished":
                        lbl_status.CssClass = "label label-primary";
                        lbl_status.ToolTip = "未完成";
                        lbl_status.Text = "U";
                        break;
                }
                dt = row["endtime"].ToString();
                DateTime dtime = DateTime.Parse(dt);
                // An end time in year 1900 is skipped, so such rows never get the overdue mark.
                if (dtime.Year != 1900)
                {
                    if (dtime < DateTime.Now)
                    {
                        // The overdue image needs a past end time and a raw status of exactly
                        // "unfinished".
                        if (row["status"].ToString() == "unfinished")
                        {
                            lb.Text = " <img src=images/red.jpg title='时间超时'>";
                        }
                    }
                }
            }
        }
    }
}
