using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using TalriNo.Data;
using System.Data;
using System.Data.SqlClient;
using TalriNo.Data.SqlClient;

namespace Book.Book
{
    public partial class Searchusers : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                Bind();
            }
        }
        public void Bind()
        {
            DataSet dsPress =UsersHelper.GetAllUsers(txt_search.Text);
            rpt_notad.DataSource = dsPress;
            rpt_notad.DataBind();
        }

        protected void btn_search_Click(object sender, EventArgs e)
        {
            Bind();
        }
    }
}
