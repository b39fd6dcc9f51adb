/*
 * Builds an export query from the "types" query-string value on each load. When Button1 is
 * clicked, it runs that query, writes the first result table to a new .xlsx file under ../temp and
 * redirects the browser to that file. The click handler reads the sql field that Page_Load fills
 * earlier in the same request, because ASP.NET creates a fresh page object for every request.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace helpdesk.helpdesk
{
    public partial class Export_Data:System.Web.UI.Page
    {
        string sql = "";
        string title = "";
        string types = "";
        protected void Page_Load(object sender, EventArgs e)
        {

            types = Request.QueryString["types"];
            // A missing or unrecognised types value matches no case, so title and sql stay empty.
            switch (types)
            {
                case "log":
                    title = "导出我的日志";
                    // Limits output to the current user's 3600 most recent entries by entrydate;
                    // CONVERT style 23 formats dates as yyyy-mm-dd.
                    sql =    @"  select top 3600 CONVERT(varchar(100), entrydate, 23)  as 日志日期,  pname as 项目名称, cname as 项目分类,  description as 工作内容, during as [花费时间(小时)],  CONVERT(varchar(100), cdate, 23)  as 填写时间 , types as 类型  from  worklog_project_log where uid=" + UserHelper.GetUserId + "  order by entrydate desc    ";
                    break;
                case "project":
                    title = "导出当前我所属的项目";
                    // Lists only projects whose id appears as a pid for the current user in
                    // worklog_projectmembers.
                    sql = @"
               
select ID as 项目标号, projectname as 项目名称,mgrname as 项目负责人, username as 项目建立人, CONVERT(varchar(100), startdate, 23)  as 启动日期,  priority as 优先级,  status as 状态, isclose as 是否关闭  from worklog_projects where id in (
select pid from worklog_projectmembers where uid="+UserHelper.GetUserId+@"
)   ";
                    break;
                case "kpi":
                    title = "导出绩效考评KPI";
                    sql = @"";
                    break;

                case "users":
                    title = "导出系统用户列表";
                    sql = @"
 
         select UID, UserName 登录名, displayName as 显示名, StaffCode as 员工号, Tel as 电话, fax 传真, email 邮件,Title as 职务, Department 部门, sex as 性别, Company as 公司组织 from  users_users  order by UserName asc 
";
                    break;

                case "dept":
                    title = "导出系统部门列表";
                    sql = @"
 
         select  id, catname as 部门名称 from users_dept 
";
                    break;

              

            }

            lbl_title.Text = title;
            hf_sql.Value = sql;
        }

      

        protected void Button1_Click(object sender, EventArgs e)
        {
            // A fresh GUID name gives each export its own file, so simultaneous downloads cannot
            // overwrite one another.
            string file = Guid.NewGuid().ToString();
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            // Only the first table of the returned DataSet is written.
            ExcelHelper.TableToExcel(ds.Tables[0], "../temp/" + file + ".xlsx");
            Response.Redirect("../temp/" + file + ".xlsx");

        }

    }
}
