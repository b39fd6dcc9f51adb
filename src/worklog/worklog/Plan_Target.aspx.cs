/*
 * Adds or edits one target row in worklog_plan_info under milestone mid. The page is in edit mode
 * when both mid and tid are in the query string; a fresh GET in that mode loads the row through
 * RestoreTarget. Saving stores blank dates as the 1900-1-1 sentinel, and RestoreTarget hides that
 * sentinel again when reading back. Saving also prepends a timestamped line to the reason, then
 * either updates the row matching id and mid or inserts a new one. After an insert, it reloads the
 * parent page and closes the layer dialog.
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
using Worklog;
namespace Worklog.Worklog
{
    public partial class Plan_Target : System.Web.UI.Page
    {
        /// <summary>
        /// Plan start, plan end, actual start and actual end as text; they are set only in
        /// lbSaveTask_Click.
        /// </summary>
        private string PS;
        private string PE;
        private string AS;
        private string AE;
        public string mid = "0";
        //targetid
        public string tid = "0";
        /// <summary>
        /// Recomputed on every Page_Load, including postbacks, so lbSaveTask_Click sees the right
        /// mode.
        /// </summary>
        public bool isedit = false;
        public string sql = "";
        /// <summary>
        /// Stands in for an empty date; RestoreTarget compares against its yyyy-MM-dd form,
        /// "1900-01-01".
        /// </summary>
        private string basic = "1900-1-1";
        private string temp = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if( UserHelper.GetUserId<=0)
            {
                // The single-argument Redirect ends the response, so nothing below runs for a user
                // without an id.
                Response.Redirect("../login.aspx");
            }
            mid = Request.QueryString["mid"];
            tid = Request.QueryString["tid"];
            if (mid != null && tid != null)
            {
                isedit = true;
                if (!this.Page.IsPostBack)
                {
                    RestoreTarget();
                }
            }
        }

        public void RestoreTarget()
        {
            // Both mid and tid must be numeric, because int.Parse throws otherwise.
            DataSet ds = DBHelper.Instance.ExeDataSet(" select * from worklog_plan_info where mid=" + int.Parse(mid) + " and id=" + int.Parse(tid));
            if (ds.Tables[0].Rows.Count > 0)
            {
                DataRow mydr = ds.Tables[0].Rows[0];
                txtTask.Text = mydr["milestone"].ToString();
                temp = mydr["planstartdate"].ToString();
                // A DBNull column gives an empty string and is skipped. Otherwise the date is
                // reformatted so the sentinel can be matched; for example, a stored 1900-01-01
                // 00:00 becomes "1900-01-01" and the box stays empty.
                if (temp != "")
                {
                    temp = DateTime.Parse(temp).ToString("yyyy-MM-dd");
                    if (temp != "1900-01-01")
                        txtPlanStartDate.Text = temp;
                }

                temp = mydr["planenddate"].ToString();
                if (temp != "")
                {
                    temp = DateTime.Parse(temp).ToString("yyyy-MM-dd");
                    if (temp != "1900-01-01")
                        txtPlanEndDate.Text = temp;
                }
                temp = mydr["actualstartdate"].ToString();
                if (temp != "")
                {
                    temp = DateTime.Parse(temp).ToString("yyyy-MM-dd");
                    if (temp != "1900-01-01")
                        txtActualStartDate.Text = temp;
                }
                temp = mydr["actualenddate"].ToString();
                if (temp != "")
                {
                    temp = DateTime.Parse(temp).ToString("yyyy-MM-dd");
                    if (temp != "1900-01-01")
                        txtActualEndDate.Text = temp;
                }

                Remarks.Text = mydr["remarks"].ToString();
                per.Text = mydr["per"].ToString();
                txtReason.Text = mydr["reason"].ToString();
                // For a locked row, only the save button is disabled, after the fields have
                // already been filled.
                if (mydr["islock"].ToString() == "1")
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
            // All four dates start at the sentinel and are replaced only by non-empty text. If
            // only the plan dates are entered, both actual dates are stored as 1900-1-1.
            PS = PE = AS = AE = basic;
            if (txtPlanStartDate.Text != "")
                PS = txtPlanStartDate.Text;

            if (txtPlanEndDate.Text != "")
                PE = txtPlanEndDate.Text;

            if (txtActualStartDate.Text != "")
                AS = txtActualStartDate.Text;

            if (txtActualEndDate.Text != "")
            {
                AE = txtActualEndDate.Text;
            }


            if (isedit)
            {
                // The new line goes first, so the newest entry is on top. The text is written back
                // into the box so the page shows what was stored.
                txtReason.Text = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm") + " " + UserHelper.GetUserName + " 修改了计划任务 \r\n" + txtReason.Text;
                // mid is both assigned and matched through the same @mid, so an update never moves
                // a target to another milestone.
                sql = "update worklog_plan_info set  milestone=@milestone,planstartdate=@planstartdate,planenddate=@planenddate,actualstartdate=@actualstartdate,actualenddate=@actualenddate,remarks=@remarks,per=@per,mid=@mid,reason=@reason where id=@id and mid=@mid";
                System.Data.SqlClient.SqlParameter[] parms = { 
                                                                  new System.Data.SqlClient.SqlParameter("@milestone",txtTask.Text),
                                                                 new System.Data.SqlClient.SqlParameter("@planstartdate",PS),
                                                                 new System.Data.SqlClient.SqlParameter("@planenddate",PE),
                                                                  new System.Data.SqlClient.SqlParameter("@actualstartdate",AS),
                                                                  new System.Data.SqlClient.SqlParameter("@actualenddate",AE),
                                                                 new System.Data.SqlClient.SqlParameter("@remarks",Remarks.Text),
                                                                 new System.Data.SqlClient.SqlParameter("@per",per.Text),
                                                                  new System.Data.SqlClient.SqlParameter("@reason",txtReason.Text),
                                                                 new System.Data.SqlClient.SqlParameter("@mid",mid),
                                                                 new System.Data.SqlClient.SqlParameter("@id",tid)
                                                             };
                DBHelper.Instance.ExeNonquery(sql, parms);
                Helper.Result(this, "操作成功");
            }
            else
            {
                txtReason.Text = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm")   +" "+UserHelper .GetUserName +" 添加了计划任务 \r\n"+ txtReason.Text;
                sql = @"insert into worklog_plan_info(milestone,planstartdate,planenddate,actualstartdate,actualenddate,remarks,per,mid,reason) 
           values(@milestone,@planstartdate,@planenddate,@actualstartdate,@actualenddate,@remarks,@per,@mid,@reason)";
                System.Data.SqlClient.SqlParameter[] parms = { 
                                                                new System.Data.SqlClient.SqlParameter("@milestone",txtTask.Text),
                                                                 new System.Data.SqlClient.SqlParameter("@planstartdate",PS),
                                                                 new System.Data.SqlClient.SqlParameter("@planenddate",PE),
                                                                  new System.Data.SqlClient.SqlParameter("@actualstartdate",AS),
                                                                  new System.Data.SqlClient.SqlParameter("@actualenddate",AE),
                                                                 new System.Data.SqlClient.SqlParameter("@remarks",Remarks.Text),
                                                                 new System.Data.SqlClient.SqlParameter("@per",per.Text),
                                                                 new System.Data.SqlClient.SqlParameter("@mid",mid),
                                                                  new System.Data.SqlClient.SqlParameter("@reason",txtReason.Text)
                                                             };
                DBHelper.Instance.ExeNonquery(sql, parms);
                // Only inserts close the dialog; an update stays on the page with its message.
                this.Page.RegisterClientScriptBlock("close", "<script>parent.location.href=parent.location.href; var index = parent.layer.getFrameIndex(window.name);parent.layer.close(index);</script>");
            }


            
        }
    }
}
