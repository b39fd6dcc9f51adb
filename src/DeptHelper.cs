using System.Data;

/// <summary>
/// 部门
/// </summary>
public class DeptHelper
{
    /// <summary>
    /// 所有部门,按 orderid 排序
    /// </summary>
    public static DataTable GetDept()
    {
        return DBHelper.Instance.ExeDataSet("select id,catname,orderid,parentid from users_dept order by orderid,id").Tables[0];
    }
}
