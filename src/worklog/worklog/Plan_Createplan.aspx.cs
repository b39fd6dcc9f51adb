/*
 * Creates or edits a plan, stored as a worklog_plancat row whose parentid is the category chosen
 * in ddl_bigcat. An id query value switches the page to edit mode: cont is shown, and on the first
 * GET the row's name, parent and disabled flag are loaded and the add button is swapped for the
 * update button. A user with no categories gets a Helper.Result message pointing to
 * Plan_Category.aspx. Adding redirects to this page with the new id, so the next view is in edit
 * mode.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace worklog.worklog
{
    public partial class Plan_Createplan : System.Web.UI.Page
    {
        public string sql = "";
        public int uid = 0;
        /// <summary>
        /// "0" means create mode; any non-empty id query value replaces it on each request.
        /// </summary>
        public string id = "0";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            if (!string.IsNullOrEmpty(Request.QueryString["id"]))
            {
                id = Request.QueryString["id"];
                cont.Visible = true;
            }
            if (!Page.IsPostBack)
            {
                var ds = PlanHelper.GetPlanCategory(uid);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    ddl_bigcat.DataSource = ds;
                    ddl_bigcat.DataTextField = "catname";
                    ddl_bigcat.DataValueField = "id";
                    ddl_bigcat.DataBind();
                    if (id != "0")
                    {
                        cont.Visible = true;
                        int planId;
                        // TryParse leaves planId at 0 for non-numeric text, so only an integer
                        // reaches the query text.
                        int.TryParse(id, out planId);
                        ds = DBHelper.Instance.ExeDataSet("select parentid, catname,disabled from worklog_plancat where id=" + planId);
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            txt_planname.Text = ds.Tables[0].Rows[0]["catname"].ToString();
                            // Clearing first prevents two selected items once the stored parent is
                            // marked, which a DropDownList refuses to render. If the parent is not
                            // in the list, the caught null reference leaves nothing explicitly
                            // selected.
                            ddl_bigcat.SelectedIndex = -1;
                            try
                            {
                                ddl_bigcat.Items.FindByValue(ds.Tables[0].Rows[0]["parentid"].ToString()).Selected = true;
                            }
                            catch { }
                            if (ds.Tables[0].Rows[0]["disabled"].ToString() == "1")
                                cb_disable.Checked = true;
                            else
                                cb_disable.Checked = false;
                            lb_addPlan.Visible = false;
                            lb_updatePlan.Visible = true;
                        }

                    }
                }
                else
                {
                    Helper.Result(this, "请至少添加一个计划分类，然后再创建新的计划", "Plan_Category.aspx");
                }
            }
        }

        protected void lb_addPlan_Click(object sender, EventArgs e)
        {
            int disabled = cb_disable.Checked ? 1 : 0;
            sql = " insert into worklog_plancat(catname,parentid,uid, disabled) values(@catname,@parentid," + uid.ToString() + "," + disabled.ToString() + ");  select SCOPE_IDENTITY() ";
            var parms = new SqlParameter[] 
            { 
                new SqlParameter("@catname", txt_planname.Text),
                new SqlParameter("@parentid", ddl_bigcat.SelectedItem.Value)
            };
            // SCOPE_IDENTITY returns the id of the row just inserted; the redirect carries it as
            // the id query value.
            object o = DBHelper.Instance.ExeScalar(sql, parms);
            lb_addPlan.Visible = false;
            lb_updatePlan.Visible = true;
            cont.Visible = true;
            Response.Redirect("plan_createplan.aspx?id=" + o);
        }

      

        protected void lb_updatePlan_Click(object sender, EventArgs e)
        {
           
            int disabled = cb_disable.Checked ? 1 : 0;
            // The uid condition limits the update to the current user's rows. For anyone else's id
            // nothing changes, but the redirect still happens.
            sql = " update worklog_plancat set  disabled=" + disabled.ToString() + ", catname=@catname, parentid=@parentid where id=@id and uid=" + uid.ToString();
            var parms = new SqlParameter[] 
            { 
                new SqlParameter("@catname", txt_planname.Text),
                new SqlParameter("@parentid", ddl_bigcat.SelectedItem.Value),
                new SqlParameter("@id", id)
            };
            DBHelper.Instance.ExeNonquery(sql, parms);

            
            Response.Redirect("plan_createplan.aspx?id=" + id);
        }

    }
}
