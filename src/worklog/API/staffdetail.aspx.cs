/*
 * JSON endpoint that returns the full profile for the uid in the query string. It copies each
 * returned row into a thestaffdetail object, which adds company, intro, city, staffcode, sex,
 * title and isstaff to the list fields. The serialized array is wrapped in a "statuses" object
 * with no page number.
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
    public class staffdetail : System.Web.UI.Page
    {
        #region 

        protected void Page_Load(object sender, EventArgs e)
        {
             
            // Unlike the staff list, no trailing slash is added here, so the avatar path is
            // appended directly to the configured url.
            string url = Helper.GetWebconfig("url");
            // uid is required. If it is missing, int.Parse receives null and throws; a non-numeric
            // value throws a FormatException.
            DataSet dsMore = StaffHelper.GetUser(int.Parse(Request.QueryString["uid"]));
            thestaffdetail item;
            List<thestaffdetail> arr = new List<thestaffdetail>();
            // Every returned row is serialized, so the output is an array even when only one user
            // matches.
            foreach (DataRow row in dsMore.Tables[0].Rows)
            { 
                item = new thestaffdetail();
                item.avtor = url + row["avtor"].ToString();
                item.username = row["username"].ToString();
                item.username = row["username"].ToString();
                item.displayname = row["displayname"].ToString();
                item.uid = row["uid"].ToString();
                item.tel = row["tel"].ToString();
                item.email = row["email"].ToString();
                item.office = row["office"].ToString();
                item.dept = row["Department"].ToString();
                item.ismgr = row["ismgr"].ToString();
                item.issec = row["issec"].ToString();
                item.fax = row["fax"].ToString();

                item.company = row["company"].ToString();
                item.intro = row["intro"].ToString();
                item.city = row["city"].ToString();
                item.staffcode = row["staffcode"].ToString();
                item.sex = row["sex"].ToString();
                item.title = row["title"].ToString();
                item.isstaff = row["isstaff"].ToString();
                 
                arr.Add(item);
                 

            }
            var serializer = new DataContractJsonSerializer(arr.GetType()); //将集合序列化  
            MemoryStream msObj = new MemoryStream();
            serializer.WriteObject(msObj, arr);
            byte[] dataBytes = new byte[msObj.Length];

            msObj.Position = 0;
            // The whole buffer is read back after rewinding; its length equals what the serializer
            // wrote.
            msObj.Read(dataBytes, 0, (int)msObj.Length);
            var json = Encoding.UTF8.GetString(dataBytes); 

             // For example {"statuses":[{...}]}; an unknown uid yields {"statuses":[]}.
             json = "{\"statuses\":" + json + "}";
            Response.ContentType = "text/plain";
            Response.Write(json);
        }
        #endregion
    }
}
