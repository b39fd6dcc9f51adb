/*
 * Static data access for plan milestones in tb_milestones and their tasks in tb_target, which are
 * linked by mid. DeleteMileStone copies every task row of a milestone into tb_UpdateLogs and only
 * afterwards deletes the milestone and its tasks. The three lookups return milestones by tree id,
 * a milestone by id, or a milestone's tasks sorted by orderid. Each method first runs its id
 * through long.Parse, so non-numeric input throws FormatException before any SQL is built.
 */
using System.Data;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public static class Workplan
{
     
    //删除lean里程碑
    public static void DeleteMileStone(string mid)
    {
        // The long.Parse round trip leaves only a canonical integer in the SQL text: " 42" becomes
        // "42", while "abc" or an out-of-range number throws.
        mid = long.Parse(mid).ToString();
        // The inner join yields one row per task, so a milestone without tasks writes no log rows
        // but is still deleted below. Because tb_milestones.id is not in the select list, dr["id"]
        // below is the task's id from tb_target.*.
        string sql = " select userid,groupid,projectid,departid,createtime,milestonetype,milestones,orderid,tb_target.* from tb_milestones inner join tb_target on tb_milestones.id=tb_target.mid where tb_milestones.id=" + mid;
        DataSet ds = DBHelper.Instance.ExeDataSet(sql);
        // One connection and one command are reused for every insert. The parameters are cleared
        // at the top of each pass so that names do not pile up across rows.
        SqlConnection connection = new SqlConnection(Helper.GetCon());
        SqlCommand cmd = new SqlCommand();
        cmd.Connection = connection;
        connection.Open();
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            cmd.Parameters.Clear();
            cmd.CommandText = @" insert into tb_UpdateLogs (mid,taskid,userid,groupid,projectid,departid,
milestonecreatedate,milestonetype,milestones,target,PlanStartDate,PlanEndDate,ActualStartDate,ActualEndDate,
percentage,remarks,isclose,taskcreatedate,operate,note,deleteUserid,reason) values (@mid,@taskid,@userid,@groupid,@projectid,@departid,@milestonecreatedate,@milestonetype,@milestones,@target,@PlanStartDate,@PlanEndDate,@ActualStartDate,@ActualEndDate,@percentage,@remarks,@isclose,@taskcreatedate,@operate,@note,@deleteUserid,@reason)";
            cmd.Parameters.AddWithValue("@mid", mid); 
            cmd.Parameters.AddWithValue("@taskid", dr["id"].ToString());
            cmd.Parameters.AddWithValue("@userId", dr["userid"].ToString());
            cmd.Parameters.AddWithValue("@groupid", dr["groupid"].ToString());
            cmd.Parameters.AddWithValue("@projectid", dr["projectid"].ToString());
            cmd.Parameters.AddWithValue("@departid", dr["departid"].ToString());
            cmd.Parameters.AddWithValue("@milestonecreatedate", dr["createtime"].ToString());
            cmd.Parameters.AddWithValue("@milestonetype", dr["milestonetype"].ToString());
            cmd.Parameters.AddWithValue("@milestones", dr["milestones"].ToString());
            cmd.Parameters.AddWithValue("@orderid", dr["orderid"].ToString());
            cmd.Parameters.AddWithValue("@target", dr["target"].ToString());
            cmd.Parameters.AddWithValue("@PlanStartDate", dr["PlanStartDate"].ToString());
            cmd.Parameters.AddWithValue("@PlanEndDate", dr["PlanEndDate"].ToString());
            cmd.Parameters.AddWithValue("@ActualStartDate", dr["ActualStartDate"].ToString());
            cmd.Parameters.AddWithValue("@ActualEndDate", dr["ActualEndDate"].ToString());
            cmd.Parameters.AddWithValue("@percentage", dr["percentage"].ToString());
            cmd.Parameters.AddWithValue("@remarks", dr["remarks"].ToString());
            cmd.Parameters.AddWithValue("@isclose", dr["isclose"].ToString());
            cmd.Parameters.AddWithValue("@reason", dr["reason"]==null?"":dr["reason"].ToString());

            cmd.Parameters.AddWithValue("@taskcreatedate", dr["taskcreatedate"].ToString());
            // Each log row is tagged as a delete, with a note naming the milestone id, and the
            // current user is recorded as the deleter.
            cmd.Parameters.AddWithValue("@operate", "Delete");
            cmd.Parameters.AddWithValue("@note", "用户删除了ID为" + mid + " 的任务"); 
            cmd.Parameters.AddWithValue("@deleteUserid", UserHelper.GetUserId);      
          
            cmd.ExecuteNonQuery(); 
        }
        connection.Close();
        // Both deletes, milestone first and then its tasks, go to DBHelper as one batch after
        // logging has finished and the connection is closed.
        DBHelper.Instance.ExeNonquery(" delete from tb_milestones where id=" + mid + " delete from tb_target where mid="+mid);
    }

    //根据计划模板里程碑ID查明细
    public static DataSet GetMileStoneBytreeid(string treeid)
    {
        treeid = long.Parse(treeid).ToString();
        string sql = "  select * from tb_milestones where treeid=" + treeid;
        return DBHelper.Instance.ExeDataSet(sql);
    }

    //根据计划里程碑ID查明细
    public static SqlDataReader GetMilestonebymid(string mid)
    {
        mid = long.Parse(mid).ToString();
        string sql = "  select * from tb_milestones where id=" + mid;
        // The caller receives the reader and is responsible for closing it.
        return DBHelper.Instance.ExeDataReader(sql);
    }
    //根据任务里程碑ID查明细
    public static DataSet GetTasksByMid(string mid)
    {
        mid = long.Parse(mid).ToString();
        string sql = "  select * from tb_target where mid=" + mid + " order by orderid";
        return DBHelper.Instance.ExeDataSet(sql);
    }





}
