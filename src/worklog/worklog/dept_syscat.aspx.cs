/*
 * Lets a user add categories for their own department to worklog_syscat. Page_Load records the
 * current user's id and, on first load, puts their department, name and id into hidden fields.
 * add_Click inserts the typed name as an enabled category and rebinds the grid.
 */
namespace Worklog.worklog {
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public class Dept_SysCat : System.Web.UI.Page {
    protected TextBox txt_catname;
    protected Button add;
    protected HiddenField hf_dept;
    protected HiddenField hf_uid;
    protected HiddenField hf_displayname;
    protected GridView GridView1;
    protected SqlDataSource SqlDataSource1;

    /// <summary>
    /// Public so that markup can read it. Page_Load overwrites the "0" default on every request,
    /// postbacks included, before add_Click runs.
    /// </summary>
    public string uid = "0";
    protected void Page_Load(object sender, EventArgs e)
    {

        uid = UserHelper.GetUserId.ToString();
        if (!Page.IsPostBack)
        {

            //部门 
            this.hf_dept.Value = DBHelper.Instance.ExeScalar("select  department from users_users where uid=" + uid).ToString();
        
            //姓名
            this.hf_displayname.Value = UserHelper.GetUserName;
            //id
            this.hf_uid.Value = uid;

        }


    }

    protected void add_Click(object sender, EventArgs e)
    {

        string sql = @" insert into worklog_syscat (syscat,dept,enabled,cuid,cdisplayname) values ( @syscat,@dept,@enabled,@cuid,@cdisplayname) ";

        SqlParameter[] ps = new SqlParameter[] { 
                new SqlParameter("@syscat",this.txt_catname.Text),
                  new SqlParameter("@dept",DBHelper.Instance.ExeScalar("select  department from users_users where uid=" + uid).ToString()),
                    new SqlParameter("@enabled",1),
                      new SqlParameter("@cuid",uid),
                        new SqlParameter("@cdisplayname",UserHelper.GetUserName),
           }; 

        DBHelper.Instance.ExeNonquery(sql, ps); 
        txt_catname.Text = ""; 
        // Rebinding makes the grid, which SqlDataSource1 feeds, show the new row on the same
        // postback.
        GridView1.DataBind();
    }
}
}
