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
    public class staffdetail : System.Web.UI.Page
    {
        #region 

        protected void Page_Load(object sender, EventArgs e)
        {
             
            string url = Helper.GetWebconfig("url");
            DataSet dsMore = StaffHelper.GetUser(int.Parse(Request.QueryString["uid"]));
            thestaffdetail obj;
            List<thestaffdetail> arr = new List<thestaffdetail>();
            foreach (DataRow row in dsMore.Tables[0].Rows)
            { 
                obj = new thestaffdetail();
                obj.avtor = url + row["avtor"].ToString();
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

                obj.company = row["company"].ToString();
                obj.intro = row["intro"].ToString();
                obj.city = row["city"].ToString();
                obj.staffcode = row["staffcode"].ToString();
                obj.sex = row["sex"].ToString();
                obj.title = row["title"].ToString();
                obj.isstaff = row["isstaff"].ToString();
                 
                arr.Add(obj);
                 

            }
            var json = new DataContractJsonSerializer(arr.GetType()); //将集合序列化  
            MemoryStream msObj = new MemoryStream();
            json.WriteObject(msObj, arr);
            byte[] dataBytes = new byte[msObj.Length];

            msObj.Position = 0;
            msObj.Read(dataBytes, 0, (int)msObj.Length);
            var ss = Encoding.UTF8.GetString(dataBytes); 

             ss = "{\"statuses\":" + ss + "}";
            Response.ContentType = "text/plain";
            Response.Write(ss);
        }
        #endregion
    }
}
