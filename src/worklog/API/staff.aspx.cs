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


        public int _pageIndex = 0;
        public  string _deptname= "";
        public int _pagesize = 500;
        public string url = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            url = Helper.GetWebconfig("url");
            if (!url.EndsWith("/"))
            {
                url += "/";
            }
            if (Request.Params["pageIndex"] != null)
            {
                _pageIndex = int.Parse(Request.Params["pageIndex"]);
            }
            if (Request.Params["deptname"] != null)
            {
                _deptname = Request.Params["deptname"];
            }
            DataSet dsMore = StaffHelper.GetStaff(_pageIndex == 0 ? 1 : _pageIndex, _deptname, _pagesize);
            thestaff obj;
            List<thestaff> arr = new List<thestaff>();
            foreach (DataRow row in dsMore.Tables[0].Rows)
            {
                obj = new thestaff();
                obj.avtor = url+row["avtor"].ToString();
                obj.username = row["username"].ToString();
                obj.username = row["username"].ToString(); 
                obj.displayname = row["displayname"].ToString();   
                obj.uid = row["uid"].ToString(); 
                obj.tel = row["tel"].ToString();  
                obj.email = row["email"].ToString();     
                obj.office = row["office"].ToString(); 
                obj.dept = row["Department"].ToString();  
                obj.ismgr = row["ismgr"].ToString(); 
                obj.issec = row["issec"].ToString();  
                obj.fax = row["fax"].ToString(); 
                arr.Add(obj);
            }
            var json = new DataContractJsonSerializer(arr.GetType()); //将集合序列化  
            MemoryStream msObj = new MemoryStream();
            json.WriteObject(msObj, arr);
            byte[] dataBytes = new byte[msObj.Length];

            msObj.Position = 0;
            msObj.Read(dataBytes, 0, (int)msObj.Length);
            var ss = Encoding.UTF8.GetString(dataBytes);  

            ss = "{\"page\":" + _pageIndex + ",\"statuses\":" + ss + "}";
            Response.ContentType = "text/plain";
            Response.Write(ss);
        }
        #endregion
    }
    

}
