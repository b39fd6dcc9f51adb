/*
 * On first load, fills ddl_mgr with the managers returned by ProjectUser.GetManage, showing the
 * name column and using uid as the value.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
namespace Worklog.Admin {
	

	public class Dept_Log : AdmBase {

		protected System.Web.UI.WebControls.DropDownList ddl_mgr;
		protected System.Web.UI.WebControls.GridView gv_list;
		protected System.Web.UI.WebControls.SqlDataSource sds;

		#region Init

		protected void Page_Load (object sender,System.EventArgs e) {

			if( !this.Page.IsPostBack) {
				DataSet ds=global::Worklog.BLL.ProjectUser.GetManage();
				this.ddl_mgr.DataSource=ds;
				this.ddl_mgr.DataTextField="name";
				this.ddl_mgr.DataValueField="uid";
				this.ddl_mgr.DataBind();
			}
		}



		#endregion







	}
}
