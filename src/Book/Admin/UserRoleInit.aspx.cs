/*
 * Role management page built on a GridView. It lists roles, lets non-system roles be edited or
 * deleted, and adds new ones. Every change goes through UsersHelper, then calls Helper.Refresh
 * with "users_roles_", then rebinds. The add panel is hidden while a row is in edit mode and shown
 * again when editing ends.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Book.Admin
{
    public class Editroles : System.Web.UI.Page
    {          
		#region Page handlers
		
		protected System.Web.UI.WebControls.GridView RoleList;
		protected System.Web.UI.WebControls.Panel pnlAddRole;
		protected System.Web.UI.WebControls.TextBox txtNewRole;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.Button btnAdd;
		protected void Page_Load(object sender, EventArgs e)
		{
			if(!IsPostBack)
			{
				Bind();
			}
		}
		
        /// <summary>
        /// The grid does not reload itself, so every handler calls Bind after changing EditIndex or
        /// the data.
        /// </summary>
        public  void Bind()
        {
            RoleList.DataSource=UsersHelper.GetAllRoles();
            RoleList.DataBind();
        }
		public void RoleList_EditCommand(object s,GridViewEditEventArgs e)
        {
            RoleList.EditIndex=e.NewEditIndex;
            pnlAddRole.Visible=false;
            Bind();
        }
		protected void RoleList_RowDataBound(object sender, GridViewRowEventArgs e)
        {
			if(e.Row.RowType == DataControlRowType.DataRow)
            {
				System.Data.DataRowView rowView = (System.Data.DataRowView)e.Row.DataItem;

				// Only the exact string "1" marks a system role; any other value, including an
				// empty one, counts as not system.
				bool isSysRole = rowView["issystem"].ToString()=="1";

				if (isSysRole)
				{
					e.Row.Cells[2].Text = "是";

					// Cells 3 and 4 are expected to hold the edit and delete controls. Clearing
					// them leaves system roles with no way to be edited or deleted from this grid.
					e.Row.Cells[3].Controls.Clear();
					e.Row.Cells[4].Controls.Clear();

				}
				else
				{
					e.Row.Cells[2].Text="否";
				}
			}
		}
		protected void RoleList_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
			GridViewRow row = RoleList.Rows[e.RowIndex];

			// The key comes from DataKeys, which needs DataKeyNames to be set on the grid.
			// Int32.Parse throws if the key is not an integer.
			int roleid= Int32.Parse(RoleList.DataKeys[e.RowIndex].Value.ToString());
			// In edit mode, Controls[0] of cell 1 is the generated TextBox. The cast breaks if the
			// column layout changes.
			string rolename = ((TextBox)row.Cells[1].Controls[0]).Text;

			UsersHelper.UpdateRoles(roleid,rolename );

			// Resetting EditIndex to -1 before Bind renders the row in read mode again.
			RoleList.EditIndex=-1;

			Helper.Refresh("users_roles_");
			Bind();

			pnlAddRole.Visible=true;
		}
		protected void RoleList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            int roleid=Int32.Parse(RoleList.DataKeys[e.RowIndex].Value.ToString());

			UsersHelper.DeleteRoles(roleid);

			Helper.Refresh("users_roles_");
			Bind();
			pnlAddRole.Visible=true;
		}
        protected void RoleList_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            RoleList.EditIndex=-1;

			Bind();
			pnlAddRole.Visible=true;
		}
		protected void btnAdd_Click(object s, EventArgs e)
        {
            // The name is passed exactly as typed, without trimming. The box is cleared afterwards
            // so the next entry starts empty.
            string roleName=txtNewRole.Text;

			UsersHelper.CreateRoles(roleName);

			txtNewRole.Text="";

			Helper.Refresh("users_roles_");
			Bind();
		}

        #endregion  
        
    }
}
