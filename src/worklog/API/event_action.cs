/*
 * Handles calendar entries in outlook_list according to the t parameter. "add" inserts a one-hour
 * event, "del" deletes by id within the inherited uid, and "get" returns that uid's entries for
 * one day as JSON. Any other t value reaches no branch and writes nothing.
 */
using DNHelper;
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Worklog.API
{
    public class Event_Action : ApiBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            string date = Request["date"];
            string start = Request["start"];
            string end = Request["end"];
            string displayname = Request["displayname"];
            string content = Server.UrlDecode(Request["content"]);

            string t = Request["t"];

            if (t == "add")
            {
                string sdatetime, edatetime;
                // The slot starts at the top of the current hour and ends one hour later, e.g. at
                // 14:25 it runs from 14:00:00 to 15:00:00 on the requested date. After 23:00 the
                // end hour wraps to 00:00:00 but keeps the requested date.
                sdatetime = DateTime.Now.ToString("HH:00:00");
                edatetime = DateTime.Now.AddHours(1).ToString("HH:00:00");

                // Color "#1E9FFF", ispub "1" and eventtype "event" are fixed here, so
                // Logs.DeleteLogData and UpdateLogDateData treat the row as an event and match it
                // by owner in their WHERE clause.
                BLL.Logs.InsertLogData(content, DateTime.Parse(date + " " + sdatetime), DateTime.Parse(date + " " + edatetime), uid, displayname, "#1E9FFF", "1", "event");
            }

            if (t == "del")
            {
                string id = Request["id"];
                SqlParameter[] ps = { new SqlParameter("@id", id) };
                // The uid condition limits the delete to the caller's own rows, so an id owned by
                // another user removes nothing.
                DBHelper.Instance.ExeNonquery(" delete from  outlook_list where id=@id and uid="+uid.ToString(), ps);
            }


            if (t == "get")
            {
                // datediff(day, ...)=0 keeps entries whose start falls on the same calendar day as
                // @day, so only the date part of date plus start matters.
                string sql = " SELECT id   ,name   ,starttime    ,endtime      from  outlook_list  where uid=" + uid.ToString() + " and datediff(day,starttime,@day)=0 ";
                SqlParameter[] ps = { new SqlParameter("@day", date + " " + start) };
                DataSet ds = DBHelper.Instance.ExeDataSet(sql, ps);

                Response.Write(DNHelper.JsonHelper.DateTableToJson(ds.Tables[0]));            
            }


        }
    }
}
