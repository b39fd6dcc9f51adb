/*
 * Creates a weekly report from the form. btnSubmit_Click inserts the report row for the current
 * user and reads back its new id. It then inserts one detail row for each non-empty posted worklog
 * item, with its progress value, and for each non-empty plan item, batching these the same way the
 * edit page does. The repeated report, per and plan form fields are read as arrays in posting
 * order.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace helpdesk.helpdesk
{
    public partial class WeeklyReport_New : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        public void InitLog(string ids) 
        { 
        
        }
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            int userid = UserHelper.GetUserId;
            string userName = UserHelper.GetUserName;
            string subject = txt_subject.Text;
            // A missing field yields null, which is replaced by an empty array so the loops run
            // zero times.
            string[] worklogs = Request.Params.GetValues("report") ?? new string[0];
            string[] pers = Request.Params.GetValues("per") ?? new string[0];
            string[] plans = Request.Params.GetValues("plan") ?? new string[0];
            var planstart = txt_planstart.Text;
            var planend = txt_planend.Text;
            var reportstart = txt_reportstart.Text;
            var reportend = txt_reportend.Text;
            var types = ddl_types.SelectedItem.Value;
            
            // The select after the insert returns the identity value of the new report row, which
            // ExeScalar hands back as rid.
            string sql = @" insert into worklog_report (subject,contents,uid,username, reportstart, reportend, planstart,planend,types) 
                               values (@subject, @contents,@uid,@username,@reportstart, @reportend, @planstart,@planend,@types);
      select scope_identity(); ";
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@contents", txt_contents.Text), 
            new SqlParameter("@uid", userid),
            new SqlParameter("@username", userName) ,
               new SqlParameter("@subject", subject) ,
                  new SqlParameter("@types",types),
           new SqlParameter("@reportstart",reportstart),
           new SqlParameter("@reportend", reportend),
           new SqlParameter("@planstart", planstart),
           new SqlParameter("@planend", planend)
            };
            // rid is concatenated into every detail insert, which attaches the details to the
            // report created here.
            object rid = DBHelper.Instance.ExeScalar(sql, parameters);
            string detailSql = "";
            List<SqlParameter> detailParameters = new List<SqlParameter>();
            int worklogCount = worklogs.Length;
            int planCount = plans.Length;

            // Progress values pair with items by index. Empty items are skipped but keep their
            // index in parameter names, so items "x", "", "z" give @report0 and @report2.
            for (int i = 0; i < worklogCount; i++)
            {
                // Apostrophes are replaced by a typographic right quote before the text is stored.
                string content = worklogs[i].Replace("'", "’");
                string per = i < pers.Length ? pers[i] : "";
                if (!string.IsNullOrEmpty(content))
                {
                    detailSql += (" insert into worklog_reportdetail(contents,rid,types,per) values (@report" + i + ", " + rid + ", 'worklog',@per" + i + ")");
                    detailParameters.Add(new SqlParameter("@report" + i, content));
                    detailParameters.Add(new SqlParameter("@per" + i, per ?? ""));
                }
            }
            //计划
            for (int i = 0; i < planCount; i++)
            {
                string content = plans[i].Replace("'", "’");
                if (!string.IsNullOrEmpty(content))
                {
                    // Plan rows carry an empty progress value.
                    detailSql += (" insert into worklog_reportdetail(contents,rid,types,per) values (@plan" + i + ", " + rid + ", 'plan','"+"')");
                    detailParameters.Add(new SqlParameter("@plan" + i, content));
                }
            }
            // When every item is empty, no detail command runs and the report is saved without
            // details.
            if (detailSql != "")
            {
                DBHelper.Instance.ExeNonquery(detailSql, detailParameters.ToArray());
            }
            // Passes an add-success message and the user's report list page to Helper.Result.
            Helper.Result(this, "添加成功", "WeeklyReport_My.aspx");

        }
    }
}
