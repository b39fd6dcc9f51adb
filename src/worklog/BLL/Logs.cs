using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using DNHelper;
//工作日志 数据访问类
namespace Worklog.BLL
{
    public class Logs
    {

        public static string key = "myoutlook";

        public static string _sql = "";

        //工作日志 的明细数据
        public static DataSet GetLogData(int uid,DateTime start,int day,bool isall=true)
        {
            DateTime dtend=start.AddDays(day);

            SqlParameter[] ps = {
                                    new SqlParameter("@start",start),
                                    new SqlParameter("@end", dtend),
                                    new SqlParameter("@uid", uid)                        
                                };

             if (isall)
             {
                 _sql = " select * from \r\n ("
               + " select starttime,endtime,name,id,color,eventtype, uid as buid from outlook_list"
                + " where uid=@uid"
                + "\r\n union all\r\n"
                + " select  starttime,endtime,name,outlook_list.id,color,eventtype,outlook_list.uid as buid"
                + "   from outlook_list"
                + " inner join outlook_meetingrequest on outlook_list.id=outlook_meetingrequest.meetingid"
                + " where outlook_meetingrequest.uid=@uid"
                + "\r\n ) A \r\n"
                + " where "
                + "  NOT (([starttime] <= @start) or ([endtime] >= @end))"
                + " ";
             }
             else
             {
                 _sql = " select * from \r\n ("
               + " select starttime,endtime,name,id,color,eventtype, uid as buid from outlook_list"
                + " where uid=@uid and ispub=1"
                + "\r\n union all\r\n"
                + " select  starttime,endtime,name,outlook_list.id,color,eventtype,outlook_list.uid as buid"
                + "   from outlook_list"
                + " inner join outlook_meetingrequest on outlook_list.id=outlook_meetingrequest.meetingid"
                + " where outlook_meetingrequest.uid=@uid and ispub=1"
                + "\r\n ) A \r\n"
                + " where "
                + "  NOT (([starttime] <= @start) or ([endtime] >= @end))"
                + " ";
             }

             return DBHelper.Instance.ExeDataSet(_sql, ps);
        }

        //获取指定日期起的公开日志数据
        public static DataSet GetMatLogData(int uid, DateTime dt,int day=2)
        { 

          return GetLogData(uid,dt,day,false);
        }

        //删除工作日志的一条数据
        public static void DeleteLogData(int id,int uid)
        {
            string sql = @"
declare @myid int
declare @id int 
set @myid=" + uid.ToString() + @" 
set @id=" + id.ToString() + @" 

declare @uid  int
declare @eventtype nvarchar(50)
select @uid=uid , @eventtype=eventtype from outlook_list where id=@id
  
if(@eventtype='event')
begin
  delete from outlook_list where id=@id
end
else
 
if(@uid=@myid)
begin
    delete from outlook_list where id=@id
    delete from outlook_meetingrequest where meetingid=@id
end
 
";
            DBHelper.Instance.ExeNonquery(sql);

            Helper.RefreshSession(key);
        }

        //更新事件的时间
        public static void UpdateLogDateData(int id, DateTime start, DateTime end, int uid)
        {
             _sql = @"
declare @myid int
declare @id int 
declare @starttime  datetime
declare @endtime datetime
set @starttime='"+start.ToString()+@"'
set @endtime='" + end.ToString() + @"' 
set @myid=" + uid.ToString() + @"
set @id=" + id.ToString() + @" 
 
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

        //更新日志名字
        public static void UpdateLogContentsData(int id, string contents, int uid)
        {
            SqlParameter[] sqlps ={ 
                               new SqlParameter("@name", contents),
                               new SqlParameter("@id", id)
                                                        
                           };

            DBHelper.Instance.ExeNonquery("   update outlook_list set name=@name where id=@id  ", sqlps);
        }

        //插入数据
        public static void InsertLogData(string name, DateTime starttime, DateTime endtime, int uid, string username, string color, string ispub, string eventtype)
        {

            SqlParameter[] sqlps ={ 
                               new SqlParameter("@name", name),
                               new SqlParameter("@username", username),
                               new SqlParameter("@color", color ?? ""),
                               new SqlParameter("@ispub", ispub),
                               new SqlParameter("@eventtype", eventtype ?? "")
                                                        
                           };
            _sql = "insert into outlook_list(name,starttime,endtime,uid,username,color,ispub,eventtype) values(@name,N'" + starttime.ToString() + "',N'" + endtime.ToString() + "',N'" + uid.ToString() + "',@username,@color,@ispub,@eventtype)";

            DBHelper.Instance.ExeNonquery(_sql, sqlps);
            Helper.RefreshSession(key);
        }

        //获取我的伙伴的uid 形式：1,2,3,4,5
        public static string GetMateUids(int uid,string loginname)
        {
           //得到本部门的所有人员 并且允许查看的

           string s=GetDeptMateID1(uid);
          
           //得到对指定用户 允许查看的人员
           string s2=GetUserMateID2(loginname);
        
           //计算本人所在组都有哪些用户
           string s3 = GetGroupMateID3(uid);

           string idsnow = s+ "," + s2+","+s3;
           idsnow=Helper.FormatIds(idsnow);
            return idsnow;
        }

        //1.得到本部门的所有人员 并且允许查看的
        private static  string GetDeptMateID1(int uid)
        {
            //先判断本部门是否允许查看
            string sql1=" select  allowdeptaccess from worklog_outlook_setting where uid=" + uid.ToString();
            object objvalue = DBHelper.Instance.ExeScalar(sql1);
            bool isdeptaccess = true;

            if (objvalue == null ||  objvalue == DBNull.Value)
                isdeptaccess = true;
            else
            {
                if (objvalue.ToString() == "1")
                    isdeptaccess = true;
                else
                    isdeptaccess = false;
            }


            string idsBuDept = "";

            if (isdeptaccess)
            {

                sql1 = "  select uid from users_users where department =(select department from users_users where uid=" + uid.ToString() + ")";

                DataSet ds1 = DBHelper.Instance.ExeDataSet(sql1);

                foreach (DataRow dr in ds1.Tables[0].Rows)
                {
                    idsBuDept += dr["uid"].ToString() + ","; 
                }
            }

            return idsBuDept;
        }

        //2得到 对指定用户 允许查看的人员
        private static string GetUserMateID2(string loginname)
        {

            string sql=@"select distinct uid from worklog_outlook_secrity where name=@name and attribute='user'";

            SqlParameter[] ps = { new SqlParameter("@name", loginname ?? "") };

            string idsuser="";
            DataSet ds2 = DBHelper.Instance.ExeDataSet(sql, ps);

            foreach (DataRow dr in ds2.Tables[0].Rows)
            {
                idsuser += dr["uid"].ToString() + ",";
            }

            return idsuser;
        }

        //3 得到该用户所在组 允许查看的人员
        private static string GetGroupMateID3(int uid)
        {

            string sql3 = @"select worklog_outlook_secrity.uid 
 from worklog_outlook_secrity inner join 
 users_usersinroles on worklog_outlook_secrity.name=users_usersinroles.rolename  where   attribute='group' 
  and users_usersinroles.uid="+uid.ToString();
            string idsgroup = "";

            DataSet ds3 = DBHelper.Instance.ExeDataSet(sql3);

            foreach (DataRow dr in ds3.Tables[0].Rows)
            {
                idsgroup += dr["uid"].ToString() + ",";
            }

            return idsgroup;
        }
    }
}
