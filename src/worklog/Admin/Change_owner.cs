/*
 * Reassigns the worklog project given by the pid query value to the user whose username is typed
 * in.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
namespace Worklog.Admin
{

	public class Change_owner : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.WebControls.TextBox txt_username;
		protected System.Web.UI.WebControls.Button btn_update;

		protected void Page_Load(object sender, EventArgs e)
		{

		}

		protected void btn_update_Click(object sender, EventArgs e)
		{
			string sql="";

			// One batch looks up the uid and display name for the username, then writes both onto
			// the project. If no user matches, the variables stay NULL and the project's uid and
			// username become NULL.
			sql=@"
declare @uid int
declare @displayname nvarchar(200)
declare @name nvarchar(200)
set @name='"+txt_username.Text.Replace("'", "''")+@"'  
select @displayname=displayname, @uid=uid from users_users where username=@name
update worklog_projects set uid=@uid, username=@displayname where id =" +int.Parse(Request.QueryString["pid"]);

			
			DBHelper.Instance.ExeNonquery(sql);

			Helper.Result(this,"操作成功");
		}
	}
}
