/*
 * Queries users for project pages. GetManage lists users holding any of three manager-like roles,
 * and GetProjectMembers lists the uid and username of each member of one project.
 */
using System.Linq;
using System.Web;
using DNHelper;
using System.Data;

namespace Worklog.BLL
{
    public class ProjectUser
    {
        public static DataSet GetManage()
        {
      
            // group by merges a user who holds several of the three roles into one row, and name
            // reads as displayname (username-department).
            string sql=@"
select users_users.uid, displayname+' ('+username+'-'+department+')' as name from users_users inner join users_usersinroles on
users_users.uid=users_usersinroles.uid
where rolename='manager' or rolename='supervisor'  or rolename='general manager' 
group by  users_users.uid, displayname,username, department
order by department,displayname,username
";
            return DBHelper.Instance.ExeDataSet(sql);
        }

        //找出项目成员
        public static DataSet GetProjectMembers(int pid)
        {

            // Returns one row per membership row of the project, joined to users_users on uid.
            string sql = " select users_users.uid,username from \r\nworklog_projectmembers inner join users_users\r\non worklog_projectmembers.uid=users_users.uid\r\nwhere pid=" + pid.ToString();
            return DBHelper.Instance.ExeDataSet(sql);
        }
    }
}
