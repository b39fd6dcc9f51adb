/*
 * Returns a JSON array with one item for each category of each project found for the inherited
 * uid. Each item pairs the project id and name with the category id and name. Projects come from
 * ProjectHelper.GetMyProject, and each project's categories come from GetMyProjectCat. A project
 * with no categories adds no items, and an empty list serializes as "[]".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;

namespace Worklog.API
{
    //获取日志所属项目，类型
    public class MyNewLogCat : ApiBase
    {

        /// <summary>
        /// Json.NET serializes the public fields one by one, so these field names become the JSON
        /// keys the client reads.
        /// </summary>
        public class LogCatItem 
        {

            public string projid;
            public string pname;
            public string catid;
            public string cname;

        }

        protected void Page_Load(object sender, EventArgs e)
        {
            List<LogCatItem> list = new List<LogCatItem>();


            DataSet ds1 = BLL.ProjectHelper.GetMyProject(uid);

            foreach (DataRow dr in ds1.Tables[0].Rows)
            {
                string projid = dr["id"].ToString();
                string pname = dr["projectname"].ToString();

                // projid was read back from the id column as text, so it is parsed to int again
                // for the category lookup.
                DataSet ds2 = BLL.ProjectHelper.GetMyProjectCat(int.Parse(projid));

                foreach (DataRow dr2 in ds2.Tables[0].Rows)
                {
                     
                     LogCatItem logitem = new LogCatItem();
                     logitem.projid = projid;
                     logitem.pname = pname;
                     logitem.catid = dr2["id"].ToString();
                     logitem.cname = dr2["catname"].ToString();
                     list.Add(logitem);


                }


            }
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(list);

            Response.Write( json );   

        }
    }
}
