/*
 * Admin page that rebuilds the department list from user records: clicking Button1 empties
 * users_dept and refills it with one row for each distinct Department value found in users_users.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Appform.Admin
{
    public class Reset_Dept : System.Web.UI.Page
    {
        #region 设计器类型代码
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Button Button1;
        #endregion
        #region 初始化
        protected void Page_Load(object sender, System.EventArgs e)
        {

        }
        #endregion
        #region 重新应用部门信息
        protected void Button1_Click(object sender, System.EventArgs e)
        {

            // The truncate must run before the insert, or names already in the table would be
            // added a second time.
            string sql = @"
truncate table users_dept
insert into users_dept(catname)
select distinct Department from users_users 
";

            DBHelper.Instance.ExeNonquery(sql);


            Helper.Result(this, "操作成功");
        }
        #endregion
    }
}
