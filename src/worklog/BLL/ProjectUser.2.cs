using System.Linq;
using System.Web;
using System.Data;

namespace Worklog.BLL
{
    /// <summary>
    /// 上级：总经理，经理，主管，皆可以
    /// 项目成员都可以
    /// </summary>
    public class ProjectUser
    {
        public static DataSet GetManage()
        {
            ////获取所有总经理，经理,主管（部内人员）
            string sql = @"
select users_users.uid, displayname+' ('+username+'-'+department+')' as name from users_users inner join users_usersinroles on
users_users.uid=users_usersinroles.uid
where rolename='manager' or rolename='supervisor'  or rolename='general manager' 
group by  users_users.uid, displayname,username, department
order by department,displayname,username
";
            return  DBHelper.Instance.ExeDataSet(sql);
        }

        public static DataSet GetProjectMembers(int pid)
        {
            #region
            string sql = @" select users_users.uid,username from 
worklog_projectmembers inner join users_users
on worklog_projectmembers.uid=users_users.uid
where pid=" + pid;
            return DBHelper.Instance.ExeDataSet(sql);
            #endregion
        }
    }
}
