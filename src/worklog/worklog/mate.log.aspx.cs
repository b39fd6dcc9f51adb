/*
 * Renders an HTML feed of work log entries for the current user's mates, one card per user per
 * day, over the range in txt_from and txt_end. Page_Load reloads the card template on every
 * request, choosing the mobile variant when hf_ispc is "0", because BindUserDateLog fills it. On
 * first load it also fills lv_proj and sets the default range. Bind or a list selection stores a
 * comma id list in ViewState["uids"], and the search and quick buttons reuse it. BindLabel runs
 * one log query and one audit query for the whole range. BindUserDateLog then filters those
 * results in memory for each day and user and fills the template placeholders.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Worklog;
 

namespace Worklog.worklog
{
    public partial class Mate_Log : System.Web.UI.Page
    {
        public int uid = 0;
        public string username = "";
        public bool ismgr = false;

        /// <summary>
        /// This field does not survive postbacks, so Page_Load must set it before any binding runs.
        /// </summary>
        public string worklogtemplate = "";



        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            // The PC template is read first and replaced only when hf_ispc holds "0".
            worklogtemplate = File.ReadAllText(Server.MapPath("../template/worklog.html"));
            if (hf_ispc.Value == "0")
            {
                worklogtemplate = File.ReadAllText(Server.MapPath("../template/worklog_m.html"));
            }
            if (!Page.IsPostBack)
            {
                if (R.IsSupervisor)
                {
                    hf_ismgr.Value = "1";
                }

                // The default range covers fourteen days back through today, fifteen days
                // inclusive.
                txt_from.Text = DateTime.Today.AddDays(-14).ToString("yyyy-MM-dd");
                txt_end.Text = DateTime.Today.ToString("yyyy-MM-dd");


                DataSet ds = BLL.ProjectHelper.GetMyMateDeptAndUsers(uid);
                lv_proj.Items.Clear();
                // The "0" entry means all users. AppendDataBoundItems keeps it at the top when the
                // data binds.
                lv_proj.Items.Add(new ListItem("==所有用户==", "0"));
                lv_proj.AppendDataBoundItems = true;
                this.lv_proj.DataSource = ds;
                this.lv_proj.DataTextField = "displayname";
                this.lv_proj.DataValueField = "uid";
                this.lv_proj.DataBind();
                this.lv_proj.SelectedIndex = 0;

                Bind();
            }
        }

        public void Bind()
        {
            string uids = "";
            // Every item value, including the "0" of the all-users entry, is joined with trailing
            // commas and passed through Helper.FormatIds.
            foreach (ListItem item in lv_proj.Items)
            {
                uids += item.Value + ",";
            }
            uids = Helper.FormatIds(uids);
            ViewState["uids"] = uids;
            BindLabel(uids);
        }


        public void BindLabel(string uids)
        {
            // If either box does not parse as a date, the response ends and nothing is rendered.
            try { DateTime.Parse(txt_from.Text); }
            catch { Response.End(); return; }
            try { DateTime.Parse(txt_end.Text); }
            catch { Response.End(); return; }
            DateTime from = DateTime.Parse(txt_from.Text);
            DateTime end = DateTime.Parse(txt_end.Text);
            // Both bounds are midnight. The end filter uses <= so rows stamped at midnight of the
            // end day are included.
            string fromText = from.ToString("yyyy-MM-dd HH:mm:ss");
            string endText = end.ToString("yyyy-MM-dd HH:mm:ss");
            DataSet dsUsers = BLL.ProjectHelper.GetSimpleAllUser();
            string logsql = "  select description,attach,cname,entrydate,priority,types,during, username,uid from worklog_project_log where uid in (" +
              uids + ") and entrydate>='" + fromText + "' and entrydate<='" + endText + "' ";
            DataSet dsLogs = DBHelper.Instance.ExeDataSet(logsql);

            string auditsql = " select khuid,khdate,commuid2,comm2, commusername2,point2,opdate from worklog_kpi   where khuid in (" + uids + ") and khdate>='" + fromText + "' and khdate<='" + endText + "' ";
            DataSet dsAudit = DBHelper.Instance.ExeDataSet(auditsql);

            string[] uidArr = uids.Split(',');
            // Whole days between the bounds. From day 1 to day 3 gives 2, so the loop visits i =
            // 2, 1, 0, which is three days, newest first.
            int days = (end - from).Days;

            StringBuilder sb = new StringBuilder();
            string tempUserWorklog = "";
            for (int i = days; i >= 0; i--)
            {
                // Within each day, every user in the id list is visited in list order.
                foreach (string uid in uidArr)//循环每个人
                {
                    // Empty tokens from the split are skipped.
                    if (uid != "")
                    {
                        tempUserWorklog = BindUserDateLog(dsLogs, dsAudit, from.AddDays(i), uid, R.IsSupervisor, dsUsers);
                        sb.Append(tempUserWorklog);
                    }
                }
            }
            lbl_logs.Text = sb.ToString();
        }


        /// <summary>
        /// Returns "" when the user has no log row for dt, so days without entries produce no card.
        /// Otherwise it returns the template with its placeholders replaced from the logs, the
        /// audit and the avatar.
        /// </summary>
        public string BindUserDateLog(DataSet ds, DataSet dsAudit, DateTime dt, string uid, bool ismgr, DataSet users)
        {
            DataTable dtLog = ds.Tables[0];
            DataTable dtAudit = dsAudit.Tables[0];

            //查询某天的日志
            DataRow[] rowsLogs = dtLog.Select("entrydate='" + dt.ToString() + "' and uid=" + uid);
            // Both filters compare against dt at midnight in the current culture and concatenate
            // the uid into the expression.
            DataRow[] rowAudit = dtAudit.Select("khdate='" + dt.ToString() + "' and khuid=" + uid);

            DataRow[] userRow = users.Tables[0].Select("uid=" + uid);

            if (rowsLogs.Length == 0) return "";
            string html = worklogtemplate;

            StringBuilder sb = new StringBuilder();      //日志内容 个人
            StringBuilder sb_plan = new StringBuilder(); //计划内容 个人
            StringBuilder sb_s = new StringBuilder();     //化联系建议 个人
            StringBuilder sb_audit = new StringBuilder();     //考核结果 个人
            string username = "";
            string entrydate = "";
            string tempType = "";
            string sbr = "";
            // The counter only serves to take the username and entry date from the first row.
            int i = 0;//循环标志，判断是否首次日志

            // This default avatar stays in place when the user is missing from the all-user list.
            string avtor = "images/avtor.jpg";

            if (userRow.Length != 0)
            {
                avtor = userRow[0]["avtor"].ToString();
            }

            foreach (DataRow item in rowsLogs)//循环每条日志内容
            {
                if (i == 0)
                {   //获取日志发布人及日期
                    username = HttpUtility.HtmlEncode(item["username"].ToString());
                    entrydate = DateTime.Parse(item["entrydate"].ToString()).ToString("yyyy-MM-dd");//提取日志日期
                }
                tempType = item["types"].ToString();
                // Rows typed 日志 become table rows, four columns on PC and one on mobile. Rows
                // typed 计划 go to the plan block and rows typed 问题反馈 go to the suggest block. Any
                // other type is ignored.
                switch (tempType)
                {
                    case "日志":
                        if (hf_ispc.Value == "1")
                        {
                            sbr = "<tr><td>" + HttpUtility.HtmlEncode(item["description"].ToString()) + "&nbsp;" + item["attach"].ToString() +
 "</td> <td>" + HttpUtility.HtmlEncode(item["cname"].ToString()) +
 "</td> <td>" + item["priority"].ToString() +
 "</td> <td>" + item["during"].ToString() + "</td></tr>";

                        }
                        else
                        {
                            sbr = "<tr><td>" + HttpUtility.HtmlEncode(item["description"].ToString()) + "&nbsp;" + item["attach"].ToString() + "</td>  </tr>";

                        }
                           
                        sb.Append(sbr);
                        break;
                    case "计划":
                        sb_plan.Append(HttpUtility.HtmlEncode(item["description"].ToString()) + "&nbsp;" + item["attach"].ToString() + "<br>");
                        break;
                    case "问题反馈":
                        sb_s.Append(HttpUtility.HtmlEncode(item["description"].ToString()) + "&nbsp;" + item["attach"].ToString() + "<br>");
                        break;
                    default:
                        break;
                }
                i++;
            }



            //仅管理员 统计结果打分
            if (ismgr)
            {
                // Only the first audit row is used. It fills the comment, the scorer, the
                // operation date and the points. Without an audit row, the unaudited template gets
                // this user's id and day in its khuid and khdate placeholders.
                if (rowAudit.Length != 0)
                {
                    // Audit templates are read from disk on every call, which means once per
                    // rendered card.
                    string auditHtml = File.ReadAllText(Server.MapPath("../template/audited.html"));
                    auditHtml = auditHtml.Replace("$comm$", HttpUtility.HtmlEncode(rowAudit[0]["comm2"].ToString())
                        + " by " + HttpUtility.HtmlEncode(rowAudit[0]["commusername2"].ToString()) + " / " + DateTime.Parse(rowAudit[0]["opdate"].ToString()).ToString("yyyy-MM-dd"));

                    auditHtml = auditHtml.Replace("$num$", rowAudit[0]["point2"].ToString());
                    sb_audit.Append(auditHtml);
                }
                else
                {
                    string auditHtml = File.ReadAllText(Server.MapPath("../template/unaudited.html"));
                    auditHtml = auditHtml.Replace("$khuid$", uid.ToString());
                    auditHtml = auditHtml.Replace("$khdate$", dt.ToString("yyyy-MM-dd"));
                    sb_audit.Append(auditHtml);
                }
            }
            else
            {
                sb_audit.Append(""); 
            }
            html = html.Replace("$username$", username).Replace("$entrydate$", entrydate).Replace("$avtor$", avtor);
            // Empty plan or suggest blocks get a non-breaking space instead of an empty string.
            if (sb_s.ToString() == "") sb_s.Append("&nbsp;");
            if (sb_plan.ToString() == "") sb_plan.Append("&nbsp;");
            html = html.Replace("$worklog$", sb.ToString())
                .Replace("$suggest$", sb_s.ToString())
                .Replace("$plan$", sb_plan.ToString())
                .Replace("$audit$", sb_audit.ToString());

            return html;
        }

        protected void btn_search_Click(object sender, EventArgs e)
        {
            // No rebind happens when no non-empty id list has been stored yet.
            if (ViewState["uids"] != null)
            {
                if (ViewState["uids"].ToString() != "")
                {
                    this.BindLabel(ViewState["uids"].ToString());
                }
            }
        }

        protected void btn_quick_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            string quicktype = btn.CommandArgument.ToString();
            string quickclick = "";
            // Each quick type sets both boxes to the same day, so a range collapses to one day.
            // The keys must match CommandArgument exactly. An unknown key leaves the boxes
            // unchanged and only rebinds.
            if (quicktype == "today")
            {
                txt_from.Text = txt_end.Text = quickclick = DateTime.Today.ToString("yyyy-MM-dd");
            }
            else if (quicktype == "tommorrow")
            {
                txt_from.Text = txt_end.Text = quickclick = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");
            }
            else if (quicktype == "yestoday")
            {
                txt_from.Text = txt_end.Text = quickclick = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            }
            else if (quicktype == "prev")
            {
                // "prev" steps back from txt_from and "next" steps forward from txt_end. Parse
                // throws here if the box is not a date, before BindLabel's own check runs.
                txt_from.Text = txt_end.Text = quickclick = DateTime.Parse(txt_from.Text).AddDays(-1).ToString("yyyy-MM-dd");
            }
            else if (quicktype == "next")
            {
                txt_from.Text = txt_end.Text = quickclick = DateTime.Parse(txt_end.Text).AddDays(1).ToString("yyyy-MM-dd");
            }

            if (ViewState["uids"] != null)
            {
                if (ViewState["uids"].ToString() != "")
                {
                    this.BindLabel(ViewState["uids"].ToString());
                }
            }
        }

        protected void lv_proj_SelectedIndexChanged(object sender, EventArgs e)
        {
            string uids = "";
            // Choosing "0" rebuilds the full list the same way Bind does. Any other choice narrows
            // the feed to that single uid.
            if (lv_proj.SelectedItem.Value == "0")
            {
                foreach (ListItem item in lv_proj.Items)
                {
                    uids += item.Value + ",";
                }
                uids = Helper.FormatIds(uids);
                ViewState["uids"] = uids;
            }
            else
            {
                ViewState["uids"] = uids = lv_proj.SelectedItem.Value;
            }

            BindLabel(uids);
        }
    }
}
