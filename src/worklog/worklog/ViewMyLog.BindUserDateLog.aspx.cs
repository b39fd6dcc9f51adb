/*
 * Renders one user's entries for one day into the worklog template, and returns an empty string
 * when ds has no rows for that day and user. Each row's types value sends it to the log table, the
 * plan lines or the feedback lines. dsAudit supplies that day's appraisal, which becomes the
 * audited template, an unaudited template for managers, or nothing. Text fields are HTML-encoded
 * before the template placeholders are replaced.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;


using Worklog.BLL;

using System.Data;
using System.IO;

namespace Worklog.worklog
{
    public partial class ViewMyLog : System.Web.UI.Page
    {
        //获得某个人某天得日志 dt 格式为 2014-12-3

        public string BindUserDateLog(DataSet ds, DataSet dsAudit, string dt, string uid, bool ismgr, string avtor, string displayname)
        {
            // The template is read on every call from the template folder one level above the
            // page.
            string temp = File.ReadAllText(Server.MapPath("../template/worklog.html"));
            DataTable table = ds.Tables[0];
            // Quotes are doubled so dt stays inside the filter literal, and null becomes empty;
            // for example, "a'b" becomes "a''b". uid goes in unquoted, so it must be numeric text.
            string dtfilter = (dt ?? "").Replace("'", "''");
            //按日期筛选同时筛选uid
            DataRow[] rows = table.Select("entrydate='" + dtfilter + "'"+" and uid="+uid );
            DataRow[] auditrows = dsAudit.Tables[0].Select("khdate='" + dtfilter + "'"+" and khuid=" + uid);
            if (rows.Length > 0)
            {

                string strinput = temp;
                StringBuilder sbplan = new StringBuilder();
                StringBuilder sblog = new StringBuilder();
                StringBuilder sbcomm = new StringBuilder();
                StringBuilder sbaudit = new StringBuilder();

                string logstr = "";
                string totalmsg = "";
                int i = 0;
                foreach (DataRow dr in rows)
                {

                    logstr = dr["types"].ToString();


                    // Rows with any other types value are skipped.
                    switch (logstr)
                    {
                        case "日志":
                            totalmsg = "<tr><td>" + HttpUtility.HtmlEncode(dr["description"].ToString()) + "&nbsp;" + dr["attach"].ToString() + "</td> <td>" + HttpUtility.HtmlEncode(dr["pname"].ToString()) + " / " + HttpUtility.HtmlEncode(dr["cname"].ToString()) + "</td> " +
                                "<td>" + HttpUtility.HtmlEncode(dr["priority"].ToString()) + "</td> <td>" +( dr["during"].ToString() == "0.00" ? "--" : HttpUtility.HtmlEncode(dr["during"].ToString())) + "</td></tr>";
                            sblog.Append(totalmsg);
                            break;
                        case "计划":
                            sbplan.Append(HttpUtility.HtmlEncode(dr["description"].ToString()) + "&nbsp;" + dr["attach"].ToString() + "<br>");
                            break;
                        case "问题反馈":
                            sbcomm.Append(HttpUtility.HtmlEncode(dr["description"].ToString()) + "&nbsp;" + dr["attach"].ToString() + "<br>");

                            break;

                    }





                    i++;

                }



                string sbaudit0;
                // Managers always get an appraisal block: either the existing appraisal, or the
                // unaudited template carrying $khuid$ and $khdate$ for this user and day.
                if (ismgr)
                {
                    //输出评价

                    if (auditrows.Length > 0)
                    {
                        sbaudit0 = File.ReadAllText(Server.MapPath("../template/audited.html"));
                        // Puts "comment by name / yyyy-MM-dd" into $comm$ and the score into
                        // $num$; only the first appraisal row is used.
                        sbaudit0 = sbaudit0.Replace("$comm$", HttpUtility.HtmlEncode(auditrows[0]["comm2"].ToString()) + " by " + HttpUtility.HtmlEncode(auditrows[0]["commusername2"].ToString()) + " / " + DateTime.Parse(auditrows[0]["opdate"].ToString()).ToString("yyyy-MM-dd"));
                        sbaudit0 = sbaudit0.Replace("$num$", HttpUtility.HtmlEncode(auditrows[0]["point2"].ToString()));
                        sbaudit.Append(sbaudit0);
                    }
                    else
                    {
                        sbaudit0 = File.ReadAllText(Server.MapPath("../template/unaudited.html"));
                        sbaudit0 = sbaudit0.Replace("$khuid$", HttpUtility.HtmlEncode(uid));
                        sbaudit0 = sbaudit0.Replace("$khdate$", HttpUtility.HtmlEncode(dt));
                        sbaudit.Append(sbaudit0);
                    }
                }
                else
                {
                    //输出自己被评价的
                    if (isself)
                    {

                        if (auditrows.Length > 0)
                        {

                            sbaudit0 = File.ReadAllText(Server.MapPath("../template/audited.html"));

                            sbaudit0 = sbaudit0.Replace("$comm$", HttpUtility.HtmlEncode(auditrows[0]["comm2"].ToString()) + " by " + HttpUtility.HtmlEncode(auditrows[0]["commusername2"].ToString()) + " / " + DateTime.Parse(auditrows[0]["opdate"].ToString()).ToString("yyyy-MM-dd"));
                            sbaudit0 = sbaudit0.Replace("$num$", HttpUtility.HtmlEncode(auditrows[0]["point2"].ToString()));
                            sbaudit.Append(sbaudit0);
                        }
                        else
                        {
                            sbaudit.Append("");
                        }
                    }
                    else
                    {
                        sbaudit.Append("");
                    }


                }


                // avtor is attribute-encoded, while the name and date are HTML-encoded.
                strinput = strinput.Replace("$username$", HttpUtility.HtmlEncode(displayname)).Replace("$entrydate$", HttpUtility.HtmlEncode(dt)).Replace("$avtor$", HttpUtility.HtmlAttributeEncode(avtor));
                // Empty plan and feedback sections get a non-breaking space, but an empty log
                // section stays empty.
                if (sbcomm.ToString() == "")
                {
                    sbcomm.Append("&nbsp;");
                }
                if (sbplan.ToString() == "")
                {
                    sbplan.Append("&nbsp;");
                }
                // All four sections are substituted into the template in one chain of
                // replacements.
                return strinput.Replace("$worklog$", sblog.ToString()).Replace("$suggest$", sbcomm.ToString()).Replace("$plan$", sbplan.ToString()).Replace("$audit$", sbaudit.ToString());


            }
            else
            {
                return "";
            }

        }
    }
}
