namespace worklog.worklog
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Data;
    using System.Data.SqlClient;
    using DNHelp.common;
    using DNHelp.sqldal;

 

    public partial class Plan_Createplan : System.Web.UI.Page
    {

       
        public string sql = "";

        public int uid = 0;

        public string id = "0";

        protected void Page_Load(object sender, EventArgs e)
        {

            uid = UserHelper.GetUserId;

            if (!String.IsNullOrEmpty(Request.QueryString["id"]))
            {
                id = Request.QueryString["id"];
                cont.Visible = true;
            }

            if (!Page.IsPostBack)
            {

                DataSet dsCat = PlanHelper.GetPlanCategory(uid);

                // 没有大分类
                if (dsCat.Tables[0].Rows.Count <= 0)
                {
                    Helper.Result(this, "请至少添加一个计划分类，然后再创建新的计划", "Plan_Category.aspx");
                    return;
                }
                              
                ddl_bigcat.DataSource = dsCat;
                ddl_bigcat.DataTextField = "catname";
                ddl_bigcat.DataValueField = "id";
                ddl_bigcat.DataBind();

                // 已经有小分类
                if (id != "0")
                {
                    cont.Visible = true;
                    DataSet ds = DBHelper.Instance.ExeDataSet("select parentid, catname,disabled from worklog_plancat where id=" + int.Parse(id));
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        txt_planname.Text = ds.Tables[0].Rows[0]["catname"].ToString();

                        ddl_bigcat.SelectedIndex = -1;
                        try
                        {
                            ddl_bigcat.Items.FindByValue(ds.Tables[0].Rows[0]["parentid"].ToString()).Selected = true;

                        }
                        catch { }

                        if (ds.Tables[0].Rows[0]["disabled"].ToString() == "1") cb_disable.Checked = true;
                        else cb_disable.Checked = false;

                        lb_addPlan.Visible = false;
                        lb_updatePlan.Visible = true;

                   
                    }

                }
            }
        }


        protected void lb_addPlan_Click(object sender, EventArgs e)
        {
            int disabled = cb_disable.Checked ? 1 : 0;
            sql = " insert into worklog_plancat(catname,parentid,uid, disabled) values(@catname,@parentid," + uid + "," + disabled + ");  select SCOPE_IDENTITY() ";
            SqlParameter[] para =
            {
                new SqlParameter("@catname", txt_planname.Text),
                new SqlParameter("@parentid", ddl_bigcat.SelectedItem.Value)
            };
           object id =  DBHelper.Instance.ExeScalar(sql, para);

            lb_addPlan.Visible = false;
            lb_updatePlan.Visible = true;
            cont.Visible = true;

            Response.Redirect("plan_createplan.aspx?id=" + id);

            
        }

        protected void lb_updatePlan_Click(object sender, EventArgs e)
        {
            int disabled = cb_disable.Checked ? 1 : 0;

            sql = " update worklog_plancat set  disabled=" + disabled + ", catname=@catname, parentid=@parentid where id=@id";
            SqlParameter[] para =
            {
                new SqlParameter("@catname", txt_planname.Text),
                new SqlParameter("@parentid", ddl_bigcat.SelectedItem.Value),
                new SqlParameter("@id", id)
            };
            DBHelper.Instance.ExeNonquery(sql, para);
            
            Response.Redirect("plan_createplan.aspx?id=" + id);
            
        }




      
    }
}
