/*
 * KPI page for the current user: it passes the user's id to the basicuserinfo control and shows a
 * fixed notice that managers assess the user's project logs to produce a KPI score.
 */
using System;
using System.Web.UI.WebControls;
using Worklog.BLL;
namespace Worklog.worklog
{
    public class My_KPI : System.Web.UI.Page
    {
        protected global::Worklog.UserControls.basicuserinfo basicuserinfo1;
        protected Label lbl_intro;
        protected GridView gv_list;
        protected SqlDataSource SqlDataSource1;
        public int uid = 0;
        public string username = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            basicuserinfo1.uid = uid;
            lbl_intro.Text = @"
 <div style='margin-bottom:10px; padding:10px; background-color:#fd0367;  color:#ffffff'> 
             <b>说明：</b>
       部门经理或者主管根据您的项目日志进行考核。启明星工作系统系统将通过绩效考评，项目权重等一系列算法，最终生成您的KPI绩效分数。
           </div>
               ";
            
            
        }
        protected void SqlDataSource1_Selecting(object sender, System.Web.UI.WebControls.SqlDataSourceSelectingEventArgs e)
        {
            // Supplies @uid to SqlDataSource1 just before each select, binding the grid's query to
            // the signed-in user's id.
            e.Command.Parameters["@uid"].Value = UserHelper.GetUserId;
        }
    }    
}
