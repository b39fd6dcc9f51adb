/*
 * Returns one user's contact list from worklog_contact_list as a DataSet from DBHelper, highest
 * orderid first and, among ties, highest id first.
 */
using System.Data;

namespace Worklog.BLL
{
    /// <summary>
    /// 通讯录辅助类
    /// </summary>
    public class ContactHelper
    {

        /// <summary>
        /// 获取我的通讯录
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public static DataSet GetMyContact(int uid)
        {
            string sql = @"select * from worklog_contact_list  where uid=" + uid + @"  order by orderid desc, id desc ";
            return DBHelper.Instance.ExeDataSet(sql);

        }
    }
}
