using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using DotNet.Model;
using roleHelper = Portal.DAO.RolesHelper;
using userHelper = Portal.DAO.UsersHelper;
using DotNet.BLL;

namespace Portal.Portal
{
    public partial class Popup : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                BhMover1.LeftItems.Clear();
                SearchAD(string.Empty, Request.QueryString["type"]);
            }
        }

        protected void Add_Click(object sender, EventArgs e)
        {
            BhMover1.LeftItems.Clear();
            string values = "";
            foreach (ListItem li in BhMover1.RightItems)
            {
                values += li.Value + ",";
            }
            string script = "<script>window.opener.document.getElementById('" + hf_types.Value + "').value=window.opener.document.getElementById('" + hf_types.Value + "').value+'," + values + "';window.close();</script>";
            Page.RegisterStartupScript("returnvalue", script);
        }

        protected void Search_Click(object sender, EventArgs e)
        {
            BhMover1.LeftItems.Clear();
            SearchAD(txtAD.Text, Request.QueryString["type"]);
        }

        private void SearchAD(string searchkey, string type)
        {
            if (Request.QueryString["type"] == "group")
            {
                DataSet ds = new DataSet();
                if (searchkey == "")
                {
                    ds = DBHelper.Instance.ExeDataSet(" select rolename as name from users_roles");

                }
                else
                {
                    ds = DBHelper.Instance.ExeDataSet(" select rolename as name from users_roles where rolename like '%" + searchkey.Replace("'", "''") + "%'");

                }

                BhMover1.LeftListDataSource = ds;
                BhMover1.LeftListDataValueField = "name";
                BhMover1.LeftListDataTextField = "name";
                BhMover1.DataBind();
            }


            if (Request.QueryString["type"] == "user")
            {
                DataSet ds = new DataSet();

                if (searchkey == "")
                {
                    ds = DBHelper.Instance.ExeDataSet(" select username as name from users_users");
                }
                else
                {
                    ds = DBHelper.Instance.ExeDataSet(" select username as name from users_users where username like '%" + searchkey.Replace("'", "''") + "%' ");
                }

                BhMover1.LeftListDataSource = ds;
                BhMover1.LeftListDataValueField = "name";
                BhMover1.LeftListDataTextField = "name";
                BhMover1.DataBind();
            }
        }
    }
}
