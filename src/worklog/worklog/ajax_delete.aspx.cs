/*
 * Deletes the worklog_report rows and their worklog_reportdetail rows whose ids arrive as a
 * comma-separated "ids" request value. The value is first reduced to integer tokens.
 */
namespace Worklog.Worklog
{
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;

    using System.Collections.Generic;
    using global::Worklog.BLL;

    using Worklog;
    using System.Data.SqlClient;

    public partial class ajax_delete : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string ids = Request["ids"];
            if (!string.IsNullOrEmpty(ids))
            {
              
                // One leading and one trailing comma are stripped, so ",3,7," becomes "3,7".
                if (ids.StartsWith(","))
                {
                    ids = ids.Substring(1, ids.Length-1);
                }
                if (ids.EndsWith(","))
                {
                    ids = ids.Substring(0, ids.Length - 1);
                }
                List<string> validIds = new List<string>();
                // Tokens that do not parse as int are dropped, so "3,x,7" ends as "3,7". Only
                // re-stringified integers reach the SQL text.
                foreach (string part in ids.Split(','))
                {
                    int id;
                    if (int.TryParse(part.Trim(), out id))
                    {
                        validIds.Add(id.ToString());
                    }
                }
                // When no token parses, no delete is sent.
                if (validIds.Count > 0)
                {
                    ids = string.Join(",", validIds);
                    string sql = @" delete from worklog_report where id in ( "+ids+" );  delete from worklog_reportdetail where  rid in ( " + ids + " ); ";
                    DBHelper.Instance.ExeNonquery(sql);
                }
                
            }
        }
    }
}
