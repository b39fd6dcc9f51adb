/*
 * Reads and changes shared schedule entries in outlook_list and works out whose schedules a user
 * may see. GetLogData returns a user's own entries plus meetings they were invited to through
 * outlook_meetingrequest, optionally only public ones. The delete, date update and insert methods
 * call Helper.RefreshSession with the shared key after writing. GetMateUids merges three sources
 * of visible user ids: the user's department when the setting allows it, direct grants to the
 * login name, and grants to roles the user holds.
 */
using System;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
 

namespace Worklog.BLL
{
    public class Logs
    {
        /// <summary>
        /// Key passed to Helper.RefreshSession after delete, date update and insert.
        /// </summary>
        public static string key = "myoutlook";
        /// <summary>
        /// Static SQL text that no method uses any more: each declares a local of the same name,
        /// so concurrent requests do not overwrite each other's statement.
        /// </summary>
        public static string _sql = "";
    
        public static DataSet GetLogData(int uid,DateTime start, int day,bool isall=true)
        {
            // The window runs from start to start plus day days, e.g. a Monday 00:00 start with
            // day 7 ends at the next Monday 00:00.
            DateTime end= start.AddDays(day);
            SqlParameter[] parms = new SqlParameter[]{ 
        
            new SqlParameter("@start", SqlDbType.DateTime)
            ,new SqlParameter("@end", SqlDbType.DateTime)
            ,new SqlParameter("@uid",SqlDbType.Int)
           
            };
            parms[0].Value = start;
            parms[1].Value = end;
            parms[2].Value = uid;
            // The first half of the union lists entries the user owns, and the second lists
            // meetings the user was invited to, with buid always the owner; isall false adds
            // ispub=1 to both halves.
            string _sql;
            if (isall)
            {
                // The outer filter keeps the rows that overlap the window from @start to @end.
                _sql = @" select * from 
 ( 
select starttime,endtime,name,id,color,eventtype, uid as buid from outlook_list  where uid=@uid
union all
select  starttime,endtime,name,outlook_list.id,color,eventtype,outlook_list.uid as buid   from outlook_list 
 inner join outlook_meetingrequest on outlook_list.id=outlook_meetingrequest.meetingid where outlook_meetingrequest.uid=@uid
 ) A 
 where   NOT (([endtime] <= @start) or ([starttime] >= @end)) ";
            }
            else
            { _sql = @" select * from 
 ( 
select starttime,endtime,name,id,color,eventtype, uid as buid from outlook_list  where uid=@uid and ispub=1 
union all
select  starttime,endtime,name,outlook_list.id,color,eventtype,outlook_list.uid as buid   from outlook_list 
 inner join outlook_meetingrequest on outlook_list.id=outlook_meetingrequest.meetingid where outlook_meetingrequest.uid=@uid and ispub=1 
 ) A 
 where   NOT (([endtime] <= @start) or ([starttime] >= @end)) ";
            }
                return DBHelper.Instance.ExeDataSet(_sql, parms);
        }

        public static DataSet GetMatLogData(int uid, DateTime dt,int day=2)
        {

            return GetLogData(uid, dt, day, false);
        }

        /// <summary>
        /// An event is deleted only when the caller uid owns it. Any other entry type is deleted,
        /// together with its invitations, only when the caller uid owns it. An unknown id matches
        /// neither branch, so nothing is deleted.
        /// </summary>
        public static void DeleteLogData(int id,int uid)
        { 
            string   _sql = @"
declare @myid int
declare @id int 
set @myid=" + uid + @" 
set @id=" + id + @" 

declare @uid  int
declare @eventtype nvarchar(50)
select @uid=uid , @eventtype=eventtype from outlook_list where id=@id
  
if(@eventtype='event')
begin
  delete from outlook_list where id=@id and uid=@myid
end
else
 
if(@uid=@myid)
begin
    delete from outlook_list where id=@id
    delete from outlook_meetingrequest where meetingid=@id
end
 
";
       DBHelper.Instance.ExeNonquery(_sql);
       Helper.RefreshSession(key); 
        }

        /// <summary>
        /// Events are updated only when owned by uid, through the WHERE clause. Other types check
        /// ownership first, so both branches require the caller to be the owner.
        /// </summary>
        public static void UpdateLogDateData(int id, DateTime start,DateTime end,int uid)
        {
            string _sql = @"
declare @myid int
declare @id int 
declare @starttime  datetime
declare @endtime datetime
set @starttime='" + start + @"'
set @endtime='" + end + @"' 
set @myid=" + uid + @"
set @id=" + id + @" 
 
declare @uid  int
declare @eventtype nvarchar(50)
select @uid=uid , @eventtype=eventtype from outlook_list where id=@id
  
if(@eventtype='event')
begin
   update outlook_list set starttime=@starttime,endtime=@endtime  where id=@id and uid=@myid;
end
else
begin
   if(@uid=@myid)
   begin
     update outlook_list set starttime=@starttime,endtime=@endtime  where id=@id and uid=@myid;
   end
 
end
 
";
       DBHelper.Instance.ExeNonquery(_sql);
       Helper.RefreshSession(key);
        }

        /// <summary>
        /// Renames an entry by id alone and, unlike the other writers, makes no
        /// Helper.RefreshSession call.
        /// </summary>
        public static void UpdateLogContentsData(int id, string contents,int uid)
        { 
         
           string updateSql = "   update outlook_list set name=@name where id=@id  ";
           SqlParameter[] parms = new SqlParameter[]{ 
            
            new SqlParameter("@name", SqlDbType.NVarChar)
            ,new SqlParameter("@id", SqlDbType.Int)
             
            };
           parms[0].Value = contents;
           parms[1].Value = id; 
           DBHelper.Instance.ExeNonquery(updateSql, parms);
        }

        public static void InsertLogData(string name,DateTime starttime,DateTime endtime,int uid,string username,string color,string ispub,string eventtype)
        {
           string _sql = "insert into outlook_list(name,starttime,endtime,uid,username,color,ispub,eventtype) values(@name,@starttime,@endtime,@uid,@username,@color,@ispub,@eventtype)";
           // Null strings are sent as empty strings, while ispub is passed as given.
           SqlParameter[] parms = new SqlParameter[]{
            new SqlParameter("@name", name ?? "")
            ,new SqlParameter("@starttime", starttime)
            ,new SqlParameter("@endtime", endtime)
            ,new SqlParameter("@uid", uid)
            ,new SqlParameter("@username", username ?? "")
            ,new SqlParameter("@color", color ?? "")
            ,new SqlParameter("@ispub", ispub)
            ,new SqlParameter("@eventtype", eventtype ?? "")
            };
           DBHelper.Instance.ExeNonquery(_sql, parms);
           Helper.RefreshSession(key);
        }

        /// <summary>
        /// Each part is empty or ends with a comma, so the joined text can look like "3,4,,,7,"
        /// (department "3,4,", no direct grants, role grants "7,") before Helper.FormatIds receives
        /// it.
        /// </summary>
        public static string GetMateUids(int uid, string loginname)
        {

            string part1 = GetDeptMateIds(uid);
            string part2 = GetUserMateIds(loginname);
            string part3 = GetGroupMateIds(uid);
            string newid = part1 + "," + part2 + "," + part3;
            newid = Helper.FormatIds(newid);
            return newid;

        }
        private static string GetDeptMateIds(int uid)
        {
            //查询可见部门人员权限
            string _sql = " select  allowdeptaccess from worklog_outlook_setting where uid=" + uid;
            object schedulerRight = DBHelper.Instance.ExeScalar(_sql);
            bool schedulervisible = false;
            // A missing setting row or a NULL value counts as allowed; only a stored value other
            // than "1" hides the department.
            if (schedulerRight == null || schedulerRight == DBNull.Value)
            {

                schedulervisible = true;
            }
            else
            {
                if (schedulerRight.ToString() == "1")
                {

                    schedulervisible = true;
                }
                else
                {
                    schedulervisible = false;
                }
            }
            string deptNewid = "";
            if (schedulervisible)
            {
                //先获取当前登录用户的部门 
                _sql = "  select uid from users_users where department =(select department from users_users where uid=" + uid + ")";
                // Returns every user in the caller's department, the caller included; an unknown
                // uid yields no rows.
                DataSet ds = DBHelper.Instance.ExeDataSet(_sql);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {

                    deptNewid += dr["uid"] + ",";

                }


            }
            return deptNewid;
        }
        private static string GetUserMateIds(string loginname)
        {


            // Users who granted access directly to this login name; a null loginname is sent as an
            // empty string.
            string _sql = "select distinct uid from worklog_outlook_secrity where name=@name and attribute='user'";
            SqlParameter[] parms = new SqlParameter[]{
            new SqlParameter("@name", SqlDbType.NVarChar)
            };
            parms[0].Value = loginname ?? "";
            string userNewid = "";

            DataSet userMateid = DBHelper.Instance.ExeDataSet(_sql, parms);
            foreach (DataRow dr in userMateid.Tables[0].Rows)
            {

                userNewid += dr["uid"] + ",";

            }
            return userNewid;
        }

        private static string GetGroupMateIds(int uid)
        {
           
             // Users who granted access to a role the caller holds, matched through
             // users_usersinroles; without distinct, the same owner appears once per shared role.
             string _sql = @"select worklog_outlook_secrity.uid 
 from worklog_outlook_secrity inner join 
 users_usersinroles on worklog_outlook_secrity.name=users_usersinroles.rolename  where   attribute='group' 
  and users_usersinroles.uid=" + uid;
       string newid = "";
            DataSet ds = DBHelper.Instance.ExeDataSet(_sql);
            foreach (DataRow dr in ds.Tables[0].Rows)
            {

                newid += dr["uid"] + ",";

            }
            return newid;
        }
    }
    
}
