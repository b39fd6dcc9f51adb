/*
 * Fills the fv_user FormView with the table that UsersHelper.GetUserInfoById returns for the uid
 * field, so uid must be set before Bind is called.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

    namespace Worklog.UserControls
{
    public partial class basicuserinfo : System.Web.UI.UserControl
    {
        protected FormView fv_user;




        public void Bind()
        {
            DataTable dt = UsersHelper.GetUserInfoById(uid);
            fv_user.DataSource = dt;
            fv_user.DataBind();
        }
    }
}
