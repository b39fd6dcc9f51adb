/*
 * Lists tasks the signed-in user created and assigned to others, and lets them add tasks, filter
 * by status, delete in bulk or change status in bulk. uid and username are read on every load into
 * fields that the handlers and the Selecting event use. Adding a task inserts it into
 * worklog_tasks, resolves each assignee display name, adds a worklog_assignme_tasks row for each
 * match, and rewrites assignto with only the names found. Delete and status changes are limited by
 * uid to tasks this user created. Each handler registers a startup call to InitClick().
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
    public class Task_I_Asign : System.Web.UI.Page
    {
        protected ScriptManager ScriptManager1;
        protected Worklog.UserControls.task taskmenu;
        protected UpdatePanel UpdatePanel2;
        protected TextBox txt_searchKey;
        protected Button btn_search;
        protected UpdatePanel UpdatePanel3;
        protected LinkButton lb_all;
        protected LinkButton lb_finished;
        protected LinkButton lb_unfinished;
        protected LinkButton lb_pause;
        protected LinkButton lb_pending;
        protected LinkButton lb_cancel;
        protected LinkButton lb_waitforconfirm;
        protected UpdatePanel UpdatePanel4;
        protected LinkButton lb_deletes;
        protected LinkButton lb_change_finished;
        protected LinkButton lb_change_unfinished;
        protected LinkButton lb_change_pause;
        protected LinkButton lb_change_pending;
        protected LinkButton lb_change_cancel;
        protected UpdatePanel UpdatePanel1;
        protected ListView lv_task;
        protected DataPager DataPager1;
        protected SqlDataSource SqlDataSource1;
        protected UpdatePanel UpdatePanel5;
        protected TextBox txt_subject;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox txt_attr;
        protected RequiredFieldValidator RequiredFieldValidator4;
        protected TextBox txt_from;
        protected TextBox txt_to;
        protected TextBox txt_per;
        protected DropDownList ddl_priority;
        protected TextBox txt_during;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox txt_rang;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected TextBox txt_assignuser;
        protected LinkButton lb_addtask;

        /// <summary>
        /// Set in Page_Load, which runs before the event handlers and before the data source
        /// selects.
        /// </summary>
        public int uid = 0;
        public string username = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
        }

        protected void lb_addtask_Click(object sender, EventArgs e)
        {
            // SCOPE_IDENTITY returns the new task's tid, which is used for the assignment rows.
            // assignto first gets the raw text typed by the user.
            string strinsert = @"
INSERT INTO [worklog_tasks]    ([uid]  ,[username]  ,[begintime] ,[endtime]   ,[per]  ,[subject]     ,[priority]  ,assignto ,during, rang,attr   )
     VALUES (@uid, @username, @begintime, @endtime, @per,@subject,@priority,@assignto, @during, @rang, @attr) 
     select SCOPE_IDENTITY();
   ";
            // Dates and per are passed as text, so SQL Server does the conversion. Priority takes
            // the selected item's Text, not its Value.
            SqlParameter[] parameters ={
													 new SqlParameter("@uid",uid), 
													 new SqlParameter("@username",username),
													 new SqlParameter("@begintime",txt_from.Text),
													 new SqlParameter("@endtime",txt_to.Text),
													 new SqlParameter("@per",txt_per.Text),
                                                     new SqlParameter("@subject",txt_subject.Text),
                                                     new SqlParameter("@priority",this.ddl_priority.SelectedItem.Text),
                                                     new SqlParameter("@assignto",txt_assignuser.Text),
                                                     new SqlParameter("@during",txt_during.Text),
                                                     new SqlParameter("@rang",txt_rang.Text),
                                                     new SqlParameter("@attr",txt_attr.Text),
                                                 };
            object taskid = DBHelper.Instance.ExeScalar(strinsert, parameters);

            // Normalised and deduplicated first, so a name typed twice produces one assignment
            // row.
            string staffnames = Formatname(txt_assignuser.Text);
            string[] staffs = staffnames.Split(';');
            string assignto = "";
            object userid = "0";
            strinsert = "";
            bool hasInvalidUsers = false;

            foreach (string staff in staffs)
            {
                if (!string.IsNullOrEmpty(staff))
                {
                    // When several users share a display name, the one with the highest uid is
                    // used.
                    userid = DBHelper.Instance.ExeScalar(" select top 1 uid from users_users where displayname='" + staff.Replace("'", "''") + @"' order by uid desc ");
                    if (userid == null || userid == DBNull.Value)
                    {
                        // A name with no match is left out of both the assignment rows and the
                        // rewritten assignto.
                        hasInvalidUsers = true;
                    }
                    else
                    {
                        assignto += staff + ";";

                        // The inserts build up into one batch, which runs only after the loop.
                        strinsert += " insert into worklog_assignme_tasks(tid,uid, username) values(" + taskid + "," + userid + ",'" + staff.Replace("'", "''") + "'); ";
                    }

                }
            }
            // If no name resolves, no batch runs and assignto keeps the raw text from the first
            // insert.
            if (strinsert != "")
            {
                // assignto is replaced by the resolved names, each followed by ";", for example
                // "Ann;Bob;".
                DBHelper.Instance.ExeNonquery(strinsert + " ; update worklog_tasks set assignto='" + assignto.Replace("'", "''") + "' where tid=" + taskid);
            }

            // The list is rebound so the new task shows, then the entry fields are reset.
            this.lv_task.DataBind();
            this.txt_from.Text = "";
            this.txt_to.Text = "";
            this.txt_per.Text = "";
            this.txt_subject.Text = "";
            this.txt_assignuser.Text = "";
            this.ddl_priority.SelectedIndex = 0;

            LinkButton lb = (LinkButton)sender;
            ScriptManager.RegisterStartupScript(lb, typeof(LinkButton), "init", "InitClick();", true);
        }

        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            e.Command.Parameters["@uid"].Value = uid;
        }

        /// <summary>
        /// No filtering happens here; the handler only registers InitClick for the partial update.
        /// </summary>
        protected void btn_search_Click(object sender, EventArgs e)
        {
            Button lb = (Button)sender;
            ScriptManager.RegisterStartupScript(lb, typeof(Button), "init", "InitClick();", true);
        }

        protected void lb_deletes_Click(object sender, EventArgs e)
        {
            LinkButton lb = (LinkButton)sender;
            string ids = Request["hf_ids"];
            if (!string.IsNullOrEmpty(ids))
            {
                ids = Helper.FormatIds(ids);
                // The uid condition limits the delete to tasks this user created. An empty hf_ids
                // skips the delete and the rebind.
                DBHelper.Instance.ExeNonquery(" delete from worklog_tasks where uid=" + uid + " and tid in ( " + ids + " ); ");
                lv_task.DataBind();
            }
            ScriptManager.RegisterStartupScript(lb, typeof(LinkButton), "init", "InitClick();", true);
        }

        protected void FillData(object sender, EventArgs e)
        {
            LinkButton lb = (LinkButton)sender;
            string status = lb.CommandArgument;
            // The button's CommandArgument becomes the status filter as is.
            SqlDataSource1.SelectParameters["status"].DefaultValue = status;
            ScriptManager.RegisterStartupScript(lb, typeof(LinkButton), "init", "InitClick();", true);
        }

        protected void ChangeStatus(object sender, EventArgs e)
        {
            LinkButton lb = (LinkButton)sender;
            string status = lb.CommandArgument;
            string ids = Request["hf_ids"];

            if (!string.IsNullOrEmpty(ids))
            {
                ids = Helper.FormatIds(ids);
                // The status text comes from the button's CommandArgument, and the uid condition
                // limits the change to this user's tasks.
                DBHelper.Instance.ExeNonquery(" update worklog_tasks set status='" + status + "' where uid=" + uid + " and tid in ( " + ids + " ); ");
                lv_task.DataBind();
            }

            ScriptManager.RegisterStartupScript(lb, typeof(LinkButton), "init", "InitClick();", true);
        }

        /// <summary>
        /// Scratch fields that each bound row overwrites.
        /// </summary>
        public string dt = "";
        private string status = "";
        private string isclose = "";
        protected void lv_task_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                Label lb = e.Item.FindControl("lt_timeout") as Label;
                Label lbl_status = e.Item.FindControl("lbl_status") as Label;
                DataRowView row = e.Item.DataItem as DataRowView;

                status = row["status"].ToString();
                isclose = row["isclose"].ToString();

                lbl_status.Text = status;
                dt = row["endtime"].ToString();
                DateTime dtime = DateTime.Parse(dt);

                // An end time in year 1900 is skipped. The overdue image also needs status
                // "unfinished" and isclose "0".
                if (dtime.Year != 1900)
                {
                    if (dtime < DateTime.Now)
                    {
                        if (status == "unfinished" && isclose == "0")
                        {
                            lb.Text = " <img src=images/red.jpg title='时间超时'>";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 将人员名称拆分并去重，以分号分隔
        /// </summary>
        public static string Formatname(string name)
        {
            string input = name;
            string result = "";
            // ASCII and full-width commas and semicolons and CRLF all become ";"; Trim affects
            // only the ends of the whole string.
            input = input.Replace("，", ";").Replace(",", ";").Replace("；", ";").Replace("\r\n", ";").Trim();
            string[] names = input.Split(';');
            int l = names.Length;
            for (int i = 0; i < l; i++)
            {
                // Matching ignores case. Example: "Ann; Bob;ann" splits into "Ann", " Bob", "ann".
                // "ann;" is already in "ann; bob;", so the result is "Ann; Bob".
                if (!result.ToLower().Contains((names[i] + ";").ToLower()))
                {
                    result = result + names[i] + ";";
                }
            }
            // Removes the ";" that follows the last kept name.
            if (result.EndsWith(";"))
            {
                result = result.Substring(0, result.Length - 1);
            }
            // An empty first piece adds a leading ";". Example: ";Ann" builds ";Ann;", which this
            // step reduces to "Ann". Later empty pieces are dropped as duplicates.
            if (result.StartsWith(";"))
            {
                result = result.Substring(1, result.Length - 1);
            }
            return result;
        }
    }
}
