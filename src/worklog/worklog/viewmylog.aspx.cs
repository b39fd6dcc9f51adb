/*
 * Shows one user's log entries and audit for a single day, as linked from the calendar with uid
 * and dt, plus an optional pid. Page_Load works out the viewer's role, normalizes dt and pid, runs
 * the log and kpi queries, and looks up the avatar and display name. BindUserDateLog then builds
 * the HTML written to lbl_logs.
 */
using System;
using System.Data;
using System.Text;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Worklog;
 

namespace Worklog.worklog
{
    public partial class ViewMyLog : System.Web.UI.Page
    {
        public int myid = 0;
        public int uid = 0;
        public bool ismgr = false;
        public bool isself = false;
        protected void Page_Load(object sender, EventArgs e)
        {
            myid = UserHelper.GetUserId;
            // int.Parse throws when uid is missing or not numeric.
            uid =int.Parse ( Request.QueryString["uid"]);
            // A supervisor is treated as manager. Otherwise isself is set only when viewing one's
            // own log. Viewing another user without that role leaves both flags false.
            if (UserHelper.IsInAnyRoles(WorklogStatus.Supervisor))
            {
                ismgr = true;
            }
            else
            {
                if (myid == uid)
                {
                    ismgr = false;
                    isself = true;
                }
            }


            string tdt = Server.UrlDecode(Request.QueryString["dt"]);
            DateTime parsedDate;
            if (tdt != null)
            {
                // Any parseable dt is rewritten to yyyy-MM-dd. An unparseable one becomes "".
                tdt = DateTime.TryParse(tdt, out parsedDate) ? parsedDate.ToString("yyyy-MM-dd") : "";
            }

            string tpid =Request["pid"];
            if (string.IsNullOrEmpty(tpid))
            {
                tpid = "0";

            }
            int parsedPid;
            // A missing or non-numeric pid becomes "0", which adds no project filter.
            if (!int.TryParse(tpid, out parsedPid))
            {
                tpid = "0";
            }
            string logsql = " SELECT   *  FROM  worklog_project_log where uid=" + uid.ToString() + " and entrydate='" + tdt + "'  ";

            if (tpid != "" && tpid != "0")
            {
                logsql = logsql + " and projid=" + tpid;
            }
            // Entries are ordered by projid descending.
            logsql = logsql + " order by projid desc ";

            string auditsql = " select * from worklog_kpi where khuid=" + uid.ToString() + " and khdate='" + tdt + "'";
            DataSet dsLogs = DBHelper.Instance.ExeDataSet(logsql);
            DataSet dsAudit = DBHelper.Instance.ExeDataSet(auditsql);

            DataSet users = BLL.ProjectHelper.GetSimpleAllUser();
            // When the uid is not in the user list, the default avatar and an empty display name
            // are used.
            DataRow[] userRow = users.Tables[0].Select("uid=" + uid);
            string avtor = "images/avtor.jpg";
            string displayname = "";
            if (userRow.Length != 0)
            {
                avtor = userRow[0]["avtor"].ToString();
                displayname = userRow[0]["displayname"].ToString();
            }
      
            String log = BindUserDateLog(dsLogs, dsAudit, tdt, uid.ToString(), ismgr, avtor, displayname);
            lbl_logs.Text = log;

        }

    }
}
