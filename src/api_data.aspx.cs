/*
 * Writes the current user's log entries for a month as JSON. The year and month from the request
 * give Logs.GetLogData a start on the 1st and a span of 31. Each row becomes an object with id,
 * name and date.
 */
using System;
using System.Collections.Generic;

using Worklog.BLL;
using System.Web.Script.Serialization;

/// <summary>
/// API 列出工作日志
/// </summary>
public partial class api_data : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing or non-numeric year or month makes int.Parse throw before any query.
        int y = int.Parse(Request["year"]);
        int m= int.Parse(Request["month"]);

        var ds = Logs.GetLogData(UserHelper.GetUserId, DateTime.Parse( y.ToString()+"-"+ m.ToString( ) + "-1"), 31 , true);

        
        


        {
            List<object> list = new List<object>();

            foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
            {
                string id = dr["id"].ToString();
                string name = dr["name"].ToString();
                // The date uses yyyy-M-d without zero padding, so March 7 comes out as
                // "<year>-3-7".
                string day = DateTime.Parse(dr["starttime"].ToString()).ToString("yyyy-M-d");
                object s = new { id = id, name = name, date = day };
                list.Add(s);
            }


            var serializer = new JavaScriptSerializer();
            var json = serializer.Serialize(list);

            Response.Write(json);
        }
    }
}
