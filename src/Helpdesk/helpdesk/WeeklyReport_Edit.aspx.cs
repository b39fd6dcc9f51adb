/*
 * Loads one weekly report into the edit form and writes the edited version back. On the first
 * request, Restore fills the form fields from the report row. It also renders the existing worklog
 * and plan items as HTML from text templates through ProcessTable, ProcessPlanTable and
 * GetProcess. On submit, btnSubmit_Click checks that the report belongs to the current user,
 * updates the report row, and then replaces all of its detail rows with the posted report, per and
 * plan fields. Both paths use the report id taken from the query string on every request and kept
 * in the id field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.IO;
namespace helpdesk.helpdesk
{
    public partial class WeeklyReport_Edit : System.Web.UI.Page
    {
        /// <summary>
        /// Report id from the query string, set by Page_Load on every request before any event
        /// handler runs.
        /// </summary>
        public int id = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            // int.Parse throws when the id parameter is missing or not a number, so the page
            // cannot load without a numeric id.
            id = int.Parse(Request.QueryString["id"]);
           // Restore runs only on the first request; on a postback the controls keep what the user
           // typed, which btnSubmit_Click then reads.
           if (!Page.IsPostBack)
            {
                Restore(id);
            }
          
        }
 
        protected void btnSubmit_Click(object sender, EventArgs e)
        {
            int userid = UserHelper.GetUserId;
            string userName = UserHelper.GetUserName;
            string subject = txt_subject.Text;
            // Repeated form fields arrive as arrays in posting order; a null result (field absent)
            // becomes an empty array so the loops below run zero times.
            string[] worklogs = Request.Params.GetValues("report") ?? new string[0];
            string[] pers = Request.Params.GetValues("per") ?? new string[0];
            string[] plans = Request.Params.GetValues("plan") ?? new string[0];
            var planstart = txt_planstart.Text;
            var planend = txt_planend.Text;
            var reportstart = txt_reportstart.Text;
            var reportend = txt_reportend.Text;
            var types = ddl_types.SelectedItem.Value;
            // 只能修改自己的报告
            if (Convert.ToInt32(DBHelper.Instance.ExeScalar("select count(*) from worklog_report where id=@id and uid=@uid", new SqlParameter("@id", id), new SqlParameter("@uid", userid))) == 0)
            {
                // When no row matches both the report id and the current user id, the handler
                // returns without writing anything and without a message.
                return;
            }
            // The update matches on the report id alone; ownership was checked just above.
            string sql = @" update  worklog_report set  subject=@subject,contents=@contents, reportstart=@reportstart, reportend=@reportend, planstart=@planstart,planend=@planend,types=@types where id=@id ; 
       
      select scope_identity(); ";
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@contents", txt_contents.Text), 
            new SqlParameter("@id",id),
            new SqlParameter("@username", userName) ,
               new SqlParameter("@subject", subject) ,
                  new SqlParameter("@types",types),
           new SqlParameter("@reportstart",reportstart),
           new SqlParameter("@reportend", reportend),
           new SqlParameter("@planstart", planstart),
           new SqlParameter("@planend", planend)
            };
            DBHelper.Instance.ExeNonquery(sql,parameters);
            // All detail rows of the report are removed and rebuilt from the posted arrays; this
            // delete must run before the inserts, or old and new items would both remain.
            DBHelper.Instance.ExeNonquery(" delete from worklog_reportdetail where rid=" + id);
            //先删除在更新
            object rid = id;
            string detailSql = "";
            List<SqlParameter> detailParameters = new List<SqlParameter>();
            int worklogCount = worklogs.Length;
            int planCount = plans.Length;

            // Each worklog item is paired with the progress value at the same index, and a missing
            // progress value becomes an empty string. Empty items are skipped but still use up
            // their index, so parameter names stay unique: posted items "a", "", "c" produce
            // @report0 and @report2.
            for (int i = 0; i < worklogCount; i++)
            {
                // Apostrophes are replaced by a typographic right quote before the text is stored.
                string content = worklogs[i].Replace("'", "’");
                string per = i < pers.Length ? pers[i] : "";
                if (!string.IsNullOrEmpty(content))
                {
                    // Every insert is appended to one batch with its own parameters and runs as a
                    // single command below.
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
                    // Plan rows are stored with an empty progress value.
                    detailSql += (" insert into worklog_reportdetail(contents,rid,types,per) values (@plan" + i + ", " + rid + ", 'plan','"+"')");
                    detailParameters.Add(new SqlParameter("@plan" + i, content));
                }
            }
            // Skipped when every posted item was empty, which leaves the report with no detail
            // rows.
            if (detailSql != "")
            {
                DBHelper.Instance.ExeNonquery(detailSql, detailParameters.ToArray());
            }
            // Passes a success message and the user's report list page to Helper.Result.
            Helper.Result(this, "更新成功", "WeeklyReport_My.aspx");
            
        }
        public void Restore(int id)
        {
            // Three selects run in one batch, so the result tables arrive in a fixed order: the
            // report row, its worklog items, then its plan items.
            string sql = @"
 select * from worklog_report where id=" + id + @"; 
 select * from worklog_reportdetail where rid=" + id + @" and types='worklog';  
 select * from worklog_reportdetail where rid=" + id + @" and types='plan'

";
            var ds = DBHelper.Instance.ExeDataSet(sql);
            var dt = ds.Tables[0];
            // With no matching report row the form fields keep their defaults, while the item
            // lists below are still rendered from the detail tables.
            if (dt.Rows.Count > 0)
            {
                var dr = dt.Rows[0];
                // Setting a DropDownList's Text to a value not among its items throws; the empty
                // catch leaves the current selection in that case.
                try
                {
                    ddl_types.Text = dr["types"].ToString();
                }
                catch
                { }
                txt_contents.Text = dr["contents"].ToString();
                txt_subject.Text  = dr["subject"].ToString();
                // Dates are parsed and reformatted so the text boxes show yyyy-MM-dd; a null date
                // column becomes an empty string and makes DateTime.Parse throw.
                txt_reportend.Text = DateTime.Parse(dr["reportend"].ToString()).ToString("yyyy-MM-dd");
                txt_reportstart.Text = DateTime.Parse(dr["reportstart"].ToString()).ToString("yyyy-MM-dd"); ;
                txt_planend.Text = DateTime.Parse(dr["planend"].ToString()).ToString("yyyy-MM-dd");
                txt_planstart.Text = DateTime.Parse(dr["planstart"].ToString()).ToString("yyyy-MM-dd");
            }
            _lt_worklog.Text = ProcessTable(ds.Tables[1]);
            _lt_plan.Text = ProcessPlanTable(ds.Tables[2]);


        }
        /// <summary>
        /// 处理 工作要点
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public string ProcessTable(DataTable dt)
        {
           

            string table = "";
            foreach (DataRow each in dt.Rows)
            {

                // The template file is read again for every row; $Value$ receives the HTML-encoded
                // item text and $Process$ the progress template chosen by the row's per value. An
                // empty table returns an empty string.
                var inner = File.ReadAllText(Server.MapPath("../template/table1.txt"));
                var value = each["contents"].ToString();
                inner =  inner.Replace("$Value$", HttpUtility.HtmlEncode(value));
                // A null per column becomes an empty string, which GetProcess maps to p0.txt.
                inner = inner.Replace("$Process$", GetProcess(each["per"].ToString()));
                table += inner;

            }

            return table;
        }

        /// <summary>
        /// 处理 计划表格
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public string ProcessPlanTable(DataTable dt)
        {
            string table = "";
            foreach (DataRow each in dt.Rows)
            {
                // Reads the template per row, as ProcessTable does, but plan rows fill only
                // $Value$.
                var inner = File.ReadAllText(Server.MapPath("../template/table2.txt"));
                var value = each["contents"].ToString();
                inner = inner.Replace("$Value$", HttpUtility.HtmlEncode(value));
                table += inner;

            }

            return table;
        }

        /// <summary>
        /// 返回需要的进度一个模板
        /// </summary>
        /// <param name="per"></param>
        /// <returns></returns>
        public string GetProcess(string per)
        {
            string template = "";
            // An empty progress value falls back to 0, so per "" reads p0.txt and per "50" reads
            // p50.txt.
            if (per == "")
                per = "0";
            // Path.GetFileName keeps only the last path segment of the built name, so the file is
            // looked up directly under the template folder; a missing file throws.
            template = File.ReadAllText(Server.MapPath("../template/" + Path.GetFileName("p"+per+".txt")));
           
        
         
            return template;
        }
    }
}
