/*
 * Edits or deletes one worklog_plan_info row named by mid. InitMid loads the milestone text and
 * priority into the form. Save and delete put mid in an @id parameter and add uid to the WHERE
 * clause, so a row owned by a different uid is left unchanged.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace Worklog.Worklog
{
    public partial class Plan_AddEditMilestone : System.Web.UI.Page
    {
        public string mid = "0";
        public int uid = 0;
        public string sql = "";
        public void InitMid()
        {
            sql = " select * from  worklog_plan_info where id=" + int.Parse(mid);
            System.Data.SqlClient.SqlDataReader dr = DBHelper.Instance.ExeDataReader(sql);
            // HasRows is checked after Read, so when it is true the reader is already on the first
            // row.
            dr.Read();
            if (dr.HasRows)
            {
                txtMilestone.Text = dr["milestone"].ToString();
                try
                {
                    // If the stored priority is not listed, FindByValue returns null, and the
                    // catch keeps the list's default selection.
                    ddl_priority.Items.FindByValue(dr["priority"].ToString()).Selected = true;
                }
                catch
                {
                }

            }
            dr.Close();
        }

        protected void gv_list_RowDataBound(object sender, GridViewRowEventArgs e)
        {

        }

        protected void btnDel_Click(object sender, EventArgs e)
        {
            // When id and uid match no row, nothing is deleted, yet the same message is still
            // shown.
            sql = " delete from worklog_plan_info where id=@id and uid=" + uid;
            System.Data.SqlClient.SqlParameter[] parms = {
                                                             new System.Data.SqlClient.SqlParameter("@id", mid)
                                                         };
            DBHelper.Instance.ExeNonquery(sql, parms);
            Helper.Result(this, "操作成功");
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            // The priority comes from the selected list item's value, which is the same value
            // InitMid matches against.
            sql = " update worklog_plan_info set milestone=@milestone, priority=@priority where id=@id and uid=" + uid;
            System.Data.SqlClient.SqlParameter[] parms = {
                                                             new System.Data.SqlClient.SqlParameter("@milestone", txtMilestone.Text),
                                                             new System.Data.SqlClient.SqlParameter("@priority", ddl_priority.SelectedItem.Value),
                                                             new System.Data.SqlClient.SqlParameter("@id", mid)
                                                         };
            DBHelper.Instance.ExeNonquery(sql, parms);
            Helper.Result(this, "更新成功");
        }
    }
}
