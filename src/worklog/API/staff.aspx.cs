/*
 * JSON endpoint that returns one page of staff records, optionally filtered by department name. It
 * reads pageIndex and deptname from the request and asks StaffHelper for up to 500 rows. Each row
 * is copied into a thestaff object with the avatar path prefixed by the configured base url. The
 * list is serialized and wrapped in an object carrying the page number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Json;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Worklog.api
{
    public class staff : System.Web.UI.Page
    {
        #region 


        /// <summary>
        /// This stays 0 when pageIndex is absent. Page 1 is then fetched, but the output still
        /// reports "page":0.
        /// </summary>
        public int _pageIndex = 0;
        public  string _deptname= "";
        /// <summary>
        /// Page size is fixed at 500; the request cannot change it.
        /// </summary>
        public int _pagesize = 500;
        public string url = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            url = Helper.GetWebconfig("url");
            // Adds a trailing slash so the relative avatar path joins cleanly. For example, "site"
            // becomes "site/", and with "img/a.jpg" the result is "site/img/a.jpg".
            if (!url.EndsWith("/"))
            {
                url += "/";
            }
            if (Request.Params["pageIndex"] != null)
            {
                // int.Parse throws a FormatException on a non-numeric pageIndex.
                _pageIndex = int.Parse(Request.Params["pageIndex"]);
            }
            if (Request.Params["deptname"] != null)
            {
                _deptname = Request.Params["deptname"];
            }
            DataSet dsMore = StaffHelper.GetStaff(_pageIndex == 0 ? 1 : _pageIndex, _deptname, _pagesize);
            thestaff item;
            List<thestaff> arr = new List<thestaff>();
            foreach (DataRow row in dsMore.Tables[0].Rows)
            {
                item = new thestaff();
                item.avtor = url+row["avtor"].ToString();
                item.username = row["username"].ToString();
                item.username = row["username"].ToString(); 
                item.displayname = row["displayname"].ToString();   
                item.uid = row["uid"].ToString(); 
                item.tel = row["tel"].ToString();  
                item.email = row["email"].ToString();     
                item.office = row["office"].ToString(); 
                // The dept value is read from the column named "Department".
                item.dept = row["Department"].ToString();  
                item.ismgr = row["ismgr"].ToString(); 
                item.issec = row["issec"].ToString();  
                item.fax = row["fax"].ToString(); 
                arr.Add(item);
            }
            // DataContractJsonSerializer writes UTF-8 by default, which matches the UTF8 decode
            // below. The stream is rewound to position 0 so the read starts at the first byte.
            var serializer = new DataContractJsonSerializer(arr.GetType()); //将集合序列化  
            MemoryStream msObj = new MemoryStream();
            serializer.WriteObject(msObj, arr);
            byte[] dataBytes = new byte[msObj.Length];

            msObj.Position = 0;
            msObj.Read(dataBytes, 0, (int)msObj.Length);
            var json = Encoding.UTF8.GetString(dataBytes);  

            // Wraps the array, for example as {"page":2,"statuses":[...]}.
            json = "{\"page\":" + _pageIndex + ",\"statuses\":" + json + "}";
            Response.ContentType = "text/plain";
            Response.Write(json);
        }
        #endregion
    }
    

}
