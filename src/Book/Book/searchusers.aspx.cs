/*
 * Lists users in a repeater filtered by the search box text. The first GET binds using the box's
 * initial text, and each search click rebinds using whatever was typed, because both paths share
 * Bind.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Book.Book
{
    public partial class Searchusers : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Bind();
            }
        }
        
        public void Bind()
        {
            DataSet ds = UsersHelper.GetAllUsers(txt_search.Text);
            rpt_notad.DataSource = ds;
            rpt_notad.DataBind();
        }

        protected void btn_search_Click(object sender, EventArgs e)
        {
            Bind();
        }
    }
}
