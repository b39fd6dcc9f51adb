/*
 * Returns as JSON one row per mate who logged work on a given day, with that mate's entries joined
 * into an HTML detail string. The day is today shifted by the sub parameter, and the mates come
 * from the ids parameter, normalized to numbers. Two queries run in one batch: the first groups
 * log rows into one per user and date, the second lists the entries, and each summary row picks
 * its entries from the second table by uid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Worklog.BLL;

namespace Worklog.m.ajax
{
    public class GetMateLog : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.ContentType = "text/plain";

            DataTable dt = GetMateLogDetail();
            Response.Write(JsonHelper.DateTableToJson(dt));

        }

        public DataTable GetMateLogDetail()
        {
            DateTime dt = DateTime.Now;
            // ToNumericIdList re-parses every comma-separated part as a long, so only numbers
            // reach the IN list; a non-numeric part throws FormatException.
            string ids = ToNumericIdList(Helper.FormatIds(Request.Params["ids"]));
            if (Request.Params["sub"] != null)
            {
                // sub is a day offset: sub=-1 selects yesterday and sub=0 selects today.
                dt = dt.AddDays(int.Parse(Request.Params["sub"]));
            }
            string sql = "";
            // datediff(D, ...)=0 keeps rows whose calendar day matches dt whatever the time of
            // day; style 102 formats the date as yyyy.mm.dd.
            sql += @" select username , uid,  CONVERT(varchar(12) , entrydate, 102 ) as logdate  from  worklog_project_log where   uid in (" + ids + ") and  datediff(D, entrydate,  '" + dt + @"')=0    group by username, uid , CONVERT(varchar(12) , entrydate, 102 ) ; ";
            sql += @" select  uid,  types, description, pname, cname, CONVERT(varchar(12) , entrydate, 102 ) as logdate, during from  worklog_project_log where   uid in (" + ids + ") and  datediff(DAY, entrydate,  '" + dt + @"')=0   order by uid asc, id desc  ";

            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            DataTable dtNew = CreateDataTable();
            string uid = "0";
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                DataRow newdr = dtNew.NewRow();
                uid = dr["uid"].ToString();
                newdr["uid"] = uid;
                newdr["username"] = HttpUtility.HtmlEncode(dr["username"].ToString());
                newdr["logdate"] = dr["logdate"].ToString();
                string detail = "";

                // Selects this user's entries from the second result set, whose order by uid, id
                // desc puts the newest entry first.
                DataRow[] drSub = ds.Tables[1].Select("uid=" + uid);
                foreach (DataRow drs in drSub)
                {
                    // Each entry is HTML-encoded before its <br> is appended, so only the
                    // separators remain live markup; an entry reads like [Proj/Cat/type]text(2).
                    detail += HttpUtility.HtmlEncode("[" + drs["pname"] + "/" + drs["cname"] + "/" + drs["types"] + "]" + drs["description"] + "(" + drs["during"] + ")") + "<br>";
                }
                newdr["detail"] = detail;

                dtNew.Rows.Add(newdr);
            }

            return dtNew;
        }

        private static string ToNumericIdList(string ids)
        {
            List<string> list = new List<string>();
            foreach (string part in (ids ?? "").Split(','))
            {
                string p = part.Trim();
                if (p.Length == 0) continue;
                // Round-tripping through long drops spaces and leading zeros, so " 007, 12"
                // becomes 7,12; empty parts are skipped, and null input yields an empty string.
                list.Add(long.Parse(p).ToString());
            }
            return string.Join(",", list);
        }

        /// <summary>  
        /// 创建Datatable数据  
        /// </summary>  
        public DataTable CreateDataTable()
        {
            // The result table has an Int32 uid column marked unique, followed by string columns
            // username, logdate and detail.
            DataTable dt = new DataTable("log");
            DataColumn dc;

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Int32");
            dc.ColumnName = "uid";
            dc.ReadOnly = false;
            dc.Unique = true;
            dt.Columns.Add(dc);

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "username";
            dc.AutoIncrement = false;
            dc.Caption = "username";
            dc.ReadOnly = false;
            dc.Unique = false;
            dt.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "logdate";
            dc.AutoIncrement = false;
            dc.Caption = "logdate";
            dc.ReadOnly = false;
            dc.Unique = false;
            dt.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "detail";
            dc.AutoIncrement = false;
            dc.Caption = "detail";
            dc.ReadOnly = false;
            dc.Unique = false;
            dt.Columns.Add(dc);

            return dt;
        }
    }
}
