/*
 * Shows one worklog_tasks row, picked by the tid query-string value, and lets only its author
 * change its status, edit its fields, close or reopen it, or delete it. Page_Load parses tid on
 * every request, so every handler acts on that row. On first load GetTaskInfo fills the form and
 * records the author's uid in hf_author, and GetLogInfo binds the assignee repeater. Most write
 * handlers redirect afterwards so that the next load re-reads the row. GetLog returns the
 * published worklog_list entries of a given uid whose catname equals the txt_attr text.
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
using System.Web.UI.WebControls.WebParts;

namespace Worklog.worklog
{
    public partial class Task_Detail : System.Web.UI.Page
    {
        /// <summary>
        /// Stays 0 until Page_Load runs, which happens before any postback event handler, so the
        /// handlers always see the parsed id.
        /// </summary>
        public int tid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            // int.Parse throws when tid is missing or not a number, so the page cannot load
            // without a valid id.
            tid = int.Parse(Request.QueryString["tid"]);
            if (!Page.IsPostBack)
            {
                GetTaskInfo();
                GetLogInfo();
            }
            // hf_author is a hidden field, so its value posts back; on first load it is only set
            // because GetTaskInfo ran just above.
            basicuserinfo1.uid = int.Parse(hf_author.Value);
           
        }

        public void GetTaskInfo()
        {
            string sql = " select *  from worklog_tasks where tid=" + tid;
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            // Rows[0] throws when no task has this tid.
            DataRow dr = ds.Tables[0].Rows[0];

            hf_author.Value = dr["uid"].ToString();

            // The status list, update button, delete link and close link are usable only when the
            // stored uid, compared as text, matches the current user's id.
            if (dr["uid"].ToString() == UserHelper.GetUserId.ToString())
            {

                rbl_status.Enabled = true;
                btnUpdate.Enabled = true;
                lb_del.Enabled = true;
                lb_close.Enabled = true;
            }
            else
            {
                rbl_status.Enabled = false;
                btnUpdate.Enabled = false;
                lb_del.Enabled = false;
                lb_close.Enabled = false;
            }


            // Clears any earlier selection so that only the stored status ends up selected.
            rbl_status.SelectedIndex = -1;

            // FindByValue returns null when the stored value is not in the list, and the resulting
            // exception lands in the catch, which selects the first status.
            try
            {
                rbl_status.Items.FindByValue(dr["status"].ToString()).Selected = true;
                ddl_priority.Items.FindByValue(dr["priority"].ToString()).Selected = true;
            }
            catch
            {
                rbl_status.SelectedIndex = 0;
            }
            txt_subject.Text = dr["subject"].ToString();
            txt_attr.Text = dr["attr"].ToString();
            txt_from.Text = WorklogHelper.FormatDt(dr["begintime"]);
            txt_to.Text = WorklogHelper.FormatDt(dr["endtime"]);
            txt_per.Text = dr["per"].ToString();
            txt_during.Text = dr["during"].ToString();
            txt_rang.Text = dr["rang"].ToString();
            txt_assignuser.Text = dr["assignto"].ToString();
            // CommandArgument holds the isclose value that Close_Task will write, so the link
            // toggles: a closed task ("1") offers reopening with 0, an open one offers closing
            // with 1.
            if (dr["isclose"].ToString() == "1")
            {
                lb_close.Text = "重新开启任务";
                lb_close.CommandArgument = "0";
            }
            else
            {
                // Only closing asks for confirmation in the browser; reopening posts straight
                // away.
                lb_close.Attributes.Add("onclick", " return confirm('确认关闭此任务吗？关闭后，将不在出现在用户日志的分类里');");
                lb_close.CommandArgument = "1";
                lb_close.Text = "关闭任务";
            }
        }


        protected void rbl_status_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Writes the newly chosen status at once and does not redirect, so the rest of the
            // form stays as posted.
            string sql = " update worklog_tasks set status=@status where tid=" + tid;
            SqlParameter[] ps ={
                                  new SqlParameter("@status",rbl_status.SelectedItem.Value)
                              };
            DBHelper.Instance.ExeNonquery(sql, ps);
        }

        protected void Delete_Task(object sender, EventArgs e)
        {
            // After deleting, the page redirects away because a reload here would find no row.
            string sql = " delete from  worklog_tasks where tid=" + tid;
            DBHelper.Instance.ExeNonquery(sql);
            Response.Redirect("Task_I_Asign.aspx");
        }
        protected void Close_Task(object sender, EventArgs e)
        {
            string sql = " update     worklog_tasks set isclose=@isclose where tid=" + tid;
            SqlParameter[] ps ={
                                  new SqlParameter("@isclose",lb_close.CommandArgument)
                              };
            DBHelper.Instance.ExeNonquery(sql, ps);
            // Reloading the same URL makes GetTaskInfo read the new isclose value and flip the
            // link text and argument.
            Response.Redirect(Request.Url.PathAndQuery);
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            // Every value is passed as form text, and the database converts it to the column type;
            // attr and assignto are shown but never written here.
            string sql = "update worklog_tasks set subject=@subject, priority=@priority, per=@per, begintime=@begintime, endtime=@endtime,during=@during,rang=@rang where tid=" + tid;
            SqlParameter[] ps={
			                      new SqlParameter("@subject",txt_subject.Text),
                                  new SqlParameter("@priority",ddl_priority.SelectedItem.Value),
                                   new SqlParameter("@per",txt_per.Text),
                                    new SqlParameter("@begintime",txt_from.Text),
                                    new SqlParameter("@endtime",txt_to.Text),
                                    new SqlParameter("@during",txt_during.Text),
                                    new SqlParameter("@rang",txt_rang.Text)
			                  };

            DBHelper.Instance.ExeNonquery(sql, ps);

            Response.Redirect(Request.Url.PathAndQuery);

        }

        public void GetLogInfo()
        {
            string sql = "   select uid,tid,point,username,createdate from worklog_assignme_tasks where tid=" + tid;
            rpt_users.DataSource = DBHelper.Instance.ExeDataSet(sql);
            rpt_users.DataBind();
        }

        public DataSet GetLog(object uid)
        {
            string sql = @"
 declare @key nvarchar(50)
 set @key='" + txt_attr.Text.Replace("'", "''") + @"' 
 select id, name, uid, username, logdate, during, syscat from worklog_list where uid=" + uid + @" and catname=@key and ispub=1  order by logdate desc  ";
            return DBHelper.Instance.ExeDataSet(sql);
        }
    }
}
