using System;
using System.Data;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class api_data : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        int year = int.Parse(Request["year"]);
        int month = int.Parse(Request["month"]);

        int uid = UserHelper.GetUserId;
        DataSet result = Worklog.BLL.Logs.GetLogData(uid, DateTime.Parse(year + "-" + month + "-1"),31,true);

 
        List<Object> newData = new List<Object>();
        foreach (DataRow dr in result.Tables[0].Rows)
        {

            string id = dr["id"].ToString();
            string name = dr["name"].ToString();
            string starttime = DateTime.Parse(dr["starttime"].ToString()).ToString("yyyy-M-d");
            var row = new { id, name, starttime };
            newData.Add(row);
        }



        System.Web.Script.Serialization.JavaScriptSerializer objJSS = new System.Web.Script.Serialization.JavaScriptSerializer();
        string jsonResult = objJSS.Serialize(newData);            //jsonResult变量中，存储就是序列化后的集合对象
        Response.Write(jsonResult);

    }
}
