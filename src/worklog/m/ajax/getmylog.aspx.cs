/*
 * Returns one page of the current user's own log entries as JSON, newest first. pageIndex
 * (1-based, default 1) and pagesize (default 20) come from the request and are parsed as integers.
 * They are then placed in a T-SQL batch that numbers the user's rows by id descending and keeps
 * one window of those rows.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DoNet.Common;
using System.Security.Cryptography;
namespace Worklog.m.ajax
{
    public class GetMyLog : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.ContentType = "text/plain";
            // Only the first table is read; the batch's sole select produces it.
            DataTable dt = GetLog().Tables[0];
            Response.Write(JsonHelper.DateTableToJson(dt));
        }

        public DataSet GetLog()
        {

            int pageIndex = 1;
            //取当前页
            if (Request.Params["pageIndex"] != null)
            {
                pageIndex = int.Parse(Request.Params["pageIndex"]);
            }
            int pagesize = 20;
            if (Request.Params["pagesize"] != null)
            {
                pagesize = int.Parse(Request.Params["pagesize"]);
            }
            string sql = "";
            sql = "";
            sql += @"
            declare @uid int 
            declare @startRowIndex int 
            declare @pageIndex int 
            declare @pageSize int           
            set @pageIndex=" + pageIndex + " ";
            sql += " set @pageSize=" + pagesize + " ";
            sql += " set @uid=" + UserHelper.GetUserId + " ";
            // Converts the page to 1-based row numbers: pageIndex 3 with pageSize 20 gives
            // startRowIndex 41 and returns rows 41 to 60.
            sql += @"
            set @pageIndex=@pageIndex-1 
            set @startRowIndex=@pageIndex*@pageSize+1;
 
            WITH Logs AS
            (  
select ROW_NUMBER() OVER (ORDER BY id desc  ) as RowNum , 
id, types, description, entrydate,pname, cname, during from worklog_project_log where uid=@uid 
            )  
          ";
            sql += " select RowNum, id, types, description,pname, cname, CONVERT(varchar(12) , entrydate, 102 ) as logdate,during from  Logs where RowNum BETWEEN @startRowIndex AND (@startRowIndex + @pageSize-1)   order by id desc  ";

            return DBHelper.Instance.ExeDataSet(sql);
        }
    }
}
