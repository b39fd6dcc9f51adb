/*
 * Shows one weekly report. It reads the report id from the request and fetches the report header
 * and its two kinds of detail rows in one batched query. It then fills the header labels and binds
 * the two repeaters. GetProcess is a public helper that turns a percentage value into nested
 * progress-bar divs.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Worklog.DAL;
using Worklog.BLL;
using Worklog.Model;

namespace helpdesk.helpdesk
{
    public class WeeklyReport_Detail : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Label lbl_types;
        protected System.Web.UI.WebControls.Label lbl_subject;
        protected System.Web.UI.WebControls.Label lbl_reportstart;
        protected System.Web.UI.WebControls.Label lbl_reportend;
        protected System.Web.UI.WebControls.Repeater rpt_report;
        protected System.Web.UI.WebControls.Label lbl_contents;
        protected System.Web.UI.WebControls.Label lbl_planstart;
        protected System.Web.UI.WebControls.Label lbl_planend;
        protected System.Web.UI.WebControls.Repeater rpt_plan;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The id must be present and an integer, because int.Parse throws otherwise and the
            // page fails before any query runs.
            int id = int.Parse(Request["id"]);
            // The three statements return three result tables in this order: the report row, its
            // 'worklog' detail rows and its 'plan' detail rows. The Tables[0], Tables[1] and
            // Tables[2] indexes below depend on that order.
            string sql = "\r\n select * from worklog_report where id=" + id + "; \r\n" +

 " select * from worklog_reportdetail where rid=" + id + " and types='worklog';" + "  \r\n" +

 " select * from worklog_reportdetail where rid=" + id + " and types='plan'\r\n" +

 "\r\n";

            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            DataTable dt = ds.Tables[0];
            // When no report row matches, the labels keep their markup values, but both repeaters
            // are still bound below.
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                this.lbl_types.Text = HttpUtility.HtmlEncode(dr["types"].ToString());
                this.lbl_contents.Text = dr["contents"].ToString();
                this.lbl_subject.Text = HttpUtility.HtmlEncode(dr["subject"].ToString());
                // A null date gives empty text. Any other value is reparsed from its string form
                // and shown as four-digit year, month and day joined by dashes.
                this.lbl_reportend.Text = dr["reportend"] == DBNull.Value ? "" : DateTime.Parse(dr["reportend"].ToString()).ToString("yyyy-MM-dd");
                this.lbl_reportstart.Text = dr["reportstart"] == DBNull.Value ? "" : DateTime.Parse(dr["reportstart"].ToString()).ToString("yyyy-MM-dd");

                this.lbl_planend.Text = dr["planend"] == DBNull.Value ? "" : DateTime.Parse(dr["planend"].ToString()).ToString("yyyy-MM-dd");
                this.lbl_planstart.Text = dr["planstart"] == DBNull.Value ? "" : DateTime.Parse(dr["planstart"].ToString()).ToString("yyyy-MM-dd");
            }

            this.rpt_report.DataSource = ds.Tables[1];
            this.rpt_report.DataBind();

            this.rpt_plan.DataSource = ds.Tables[2];
            this.rpt_plan.DataBind();

        }
        /// <summary>
        /// Empty or "0" gives the empty bar and "100" the full bar. Any other value, such as 45,
        /// gives a full bar 45% wide inside the empty one. The tests compare strings, so "0.0" or
        /// "100.00" fall to the last branch.
        /// </summary>
        public string GetProcess(object per)
        {
            if (per.ToString() == "" || per.ToString()=="0")
            {
                return "<div class=process0></div>";
            }
            else if (per.ToString() == "100")
            {
                return "<div class=process100></div>";
            }
            else
                return "<div class='process0'><div class='process100' style='width:" + HttpUtility.HtmlEncode(per.ToString()) + "%'></div> </div>";

        }
    }
}
