/*
 * Reads department and staff rows for a staff directory through DBHelper.Instance and returns each
 * result as a DataSet. GetStaff builds a single T-SQL batch that sets variables, numbers the
 * matching users by display name with ROW_NUMBER, and returns one page of them.
 */
using System.Data;

/// <summary>
/// 员工目录辅助类
/// </summary>
public class StaffHelper
{
    public StaffHelper()
    {
       
    }

    /// <summary>
    /// 获取各个部门
    /// </summary>
    /// <returns></returns>
    public static DataSet GetDept()
    {
        string sql = " select * from users_dept order by orderid asc ";
        return DBHelper.Instance.ExeDataSet(sql);
    }

    /// <summary>
    /// 获取人员基本信息
    /// </summary>
    /// <returns></returns>
    public static DataSet GetUser(int uid)
    {
        string sql = " select * from users_users where uid="+uid +" order by displayName asc ";
        return DBHelper.Instance.ExeDataSet(sql);
    }

    /// <summary>
    /// 按部门获取人员资料
    /// </summary>
    /// <param name="_pageIndex"></param>
    /// <param name="_deptname"></param>
    /// <param name="_pageSize"></param>
    /// <returns></returns>
    public static DataSet GetStaff(int _pageIndex, string _deptname, int _pageSize)
    {
        string sql = "";
        sql += @"
        declare @startRowIndex int 
        declare @pageIndex int 
        declare @pageSize int 
        declare @Department nvarchar(400) 
        set @pageIndex=" + _pageIndex + @" ";
        // An empty department name switches the filter off through the @Department='' test, so all
        // staff are listed.
        sql += " set @Department='" + SqlSafe.Text(_deptname) + "' ";
        
        sql += " set @pageSize=" + _pageSize + @" ";

        // Pages are 1-based. For example, page 3 with page size 10 gives @pageIndex 2,
        // @startRowIndex 21 and a range of 21 to 30. Page 0 gives a range of -9 to 0, which
        // matches no row.
        sql += @"
set @pageIndex=@pageIndex-1 
set @startRowIndex=@pageIndex*@pageSize+1;


WITH Staff AS
( 
select   ROW_NUMBER() OVER (ORDER BY   displayname asc    ) as RowNum , 
 uid, avtor,ismgr, issec, username, displayname, tel, email, fax, department,office from users_users where 
  (@Department='' or  Department=@Department)    
    
)  ";
        sql += @" select *   from  Staff where RowNum BETWEEN @startRowIndex AND (@startRowIndex + @pageSize-1)          ";
         
        return DBHelper.Instance.ExeDataSet(sql);
    }
}
