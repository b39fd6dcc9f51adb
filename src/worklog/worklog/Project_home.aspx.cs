/*
 * Lists projects in gv_list for users who hold the Supervisor role, while others get a message and
 * are sent to default.aspx. Bind shows projects the user created or manages. With cb_showall
 * checked, it also adds projects whose creator or manager is in the user's department. Paging and
 * the checkbox both rebind, because the data source is set in code.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data;

namespace Worklog.Worklog
{
    public partial class Project_home : System.Web.UI.Page
    {
        public int uid = 0;
        public string username = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            if (!this.Page.IsPostBack)
            {
                if (UserHelper.IsInAnyRoles(WorklogStatus.Supervisor))
                {

                }
                else
                {
                    Helper.Result(this, "您没有权限访问", "default.aspx");
                }

                Bind();

            }
        }

        /// <summary>
        /// Creators and managers get an edit-and-delete button, and others get a view button.
        /// Values are compared as strings, so the column types do not matter.
        /// </summary>
        public string GetProjectLink(object cuid,object mgrid,object id)
        {
            if (cuid.ToString() ==uid.ToString() || mgrid.ToString() == uid.ToString())
            { return "<a href=Project_Addedit.aspx?pid="+id+"  class='btn btn-flat  btn-danger btn-sm' >编辑与删除</a>"; }
            else
                return "<a href=Project_Addedit.aspx?pid=" + id + "  class='btn btn-flat  btn-success btn-sm' >查看</a>";
        }
        protected void gv_list_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The new page index only takes effect after rebinding, since the grid's data is
            // assigned in code.
            gv_list.PageIndex = e.NewPageIndex;
            this.Bind();
        }
        public void Bind()
        {
                string temp = "select id,projectname,mgrname,status,visible,rate,porder,mgrid,uid,username  from worklog_projects ";
            // The list is sorted by porder ascending and then by newest id first.
            string temp2 = temp + "  where  (uid=" + uid + " or mgrid=" + uid + ") order by porder asc, id desc  ; ";
            if(this.cb_showall.Checked)
            {
                // The department is read into @dept for the current user. The union merges the
                // user's own projects with the department's projects and drops duplicates, and
                // wrapping it as A lets a single order by cover both parts.
                temp2 = "  declare @dept nvarchar(300) select @dept=department from users_users where uid=" + uid + ";  select * from  (" + temp + " where  (uid=" + uid + " or mgrid=" + uid + ")  union     "+temp+" where (mgrid in (select uid from users_users where Department=@dept)) or (uid in (select uid from users_users where Department=@dept)) ) A  order by porder asc , id desc ; ";
            }
            DataSet ds= DBHelper.Instance.ExeDataSet(temp2);
            this.gv_list.DataSource = ds;
            this.gv_list.DataBind();
            
        }


        protected void cb_showall_CheckedChanged(object sender, EventArgs e)
        {
            this.Bind();
        }
    }
}
