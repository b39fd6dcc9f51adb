using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Worklog;

namespace Worklog.worklog
{
    public partial class Stat_Report : System.Web.UI.Page
    {

        public int uid = 0;
        public string username = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;

            basicuserinfo1.uid = uid;

            if (!Page.IsPostBack)
            {
                int curyear = DateTime.Today.Year;
                ViewState["year"] = curyear;
                setCurrentYear(curyear,true );
                GetData();
            }
        }




        public void setCurrentYear(int year ,bool init)
        {
            foreach (WebControl item in ph_year.Controls)
            {
                if (item is LinkButton)
                {
                    LinkButton l = (LinkButton)(Object)item;
                    if (init)
                    {
                        l.Text = (year + int.Parse(l.CommandArgument.ToString())).ToString();
                    }

                    if (l.Text == year.ToString())
                    {
                        l.CssClass = "btn btn-flat   bg-green";
                    }
                    else
                    {
                        l.CssClass = "btn btn-flat ";
                    }
                }
            }
        }

        protected void lby_click(object sender, EventArgs e)
        {
            LinkButton l = (LinkButton)sender;

            ViewState["year"] = l.Text;
            setCurrentYear(int.Parse(l.Text),false );
            GetData();

        }


        /// <summary>
        /// 获取统计数据
        /// </summary>
        public void GetData()
        {
            string sDate = ViewState["year"].ToString() + "-1-1";
        
            DateTime d = DateTime.Parse(sDate );
            d = d.AddYears(1);

            string eDate = d.ToString("yyyy-MM-dd");

            string sql = " select   CONVERT(varchar(2), entrydate , 1) as name, COUNT(*) value ,'日志数量' as [group]  from   worklog_project_log where uid=" + uid.ToString() + " and entrydate>='"+sDate+"' and entrydate<'"+eDate+"' \r\n" +
                                "                            group by  CONVERT(varchar(2), entrydate , 1)   union all  ";
            sql = sql +   " select   CONVERT(varchar(2), entrydate , 1) as name, Sum(during) value ,'日志时长' as [group]  from   worklog_project_log where uid=" + uid.ToString() + " and entrydate>='" + sDate + "' and entrydate<'" + eDate + "' \r\n" +
                                "                            group by  CONVERT(varchar(2), entrydate , 1)    union all " ;
            sql = sql + "  select  CONVERT(varchar(2), khdate , 1) as name, SUM(point2) as value,'考核分数' from  worklog_kpi where khuid=" + uid.ToString() + " and khdate>='" + sDate + "' and khdate<'" + eDate + "' group by CONVERT(varchar(2), khdate , 1)   order by [group] , name" ;

            DataTable dt =DBHelper.Instance.ExeDataSet(sql).Tables[0];

        
            System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
            foreach(DataRow item in dt.Rows){
                var c = new { name = item["name"], value = item["value"], group = item["group"] };
                list.Add(c);
             
            }
            System.Web.Script.Serialization.JavaScriptSerializer oSerializer =
                                    new System.Web.Script.Serialization.JavaScriptSerializer();
            lbl_data.Text = "<script>data=" +oSerializer.Serialize(list)+"</script>";

            //日期序列
            string trTh = "<table class='table table-bordered'><tr><th></th>";
            for (int i = 1; i < 13; i++)
            {
                trTh = trTh + "<th>" + i.ToString() + "月 </th>";

            }
            trTh = trTh + "</tr>";

            DataView dv = new DataView();
            string tempValue = "--";
            //日志数量
            trTh = trTh + "<tr>";
            for (int i = 0; i < 13; i++)
            {
                if (i == 0)
                {
                    trTh = trTh + "<th>日志数量(个)</th>";
                }
                else
                {
                    tempValue = "--";
                    dv = new DataView(dt);
                    dv.RowFilter = "name=" + i.ToString() + " and group='日志数量' ";
                    if (dv.Count > 0)
                    {
                        tempValue = dv[0]["value"].ToString().Replace(".00", "");
                    }

                    trTh = trTh + "<td>" + tempValue + "</td>";
                }
            }
            trTh = trTh + "</tr>";

            //日志时长
            trTh = trTh + "<tr>";
            tempValue = "--";
            for (int i = 0; i < 13; i++)
            {
                if (i == 0)
                {
                    trTh = trTh + "<th>日志时长（小时）</th>";
                }
                else
                {
                    tempValue = "--";
                    dv = new DataView(dt);
                    dv.RowFilter = "name=" + i.ToString() + " and group='日志时长' ";
                    if (dv.Count > 0)
                    {
                        tempValue = dv[0]["value"].ToString();
                    }
                    trTh = trTh + "<td>" + tempValue + "</td>";
                }
            }
            trTh = trTh + "</tr>";


            //考核分数
            trTh = trTh + "<tr>";
            tempValue = "--";
            for (int i = 0; i < 13; i++)
            {
                if (i == 0)
                {
                    trTh = trTh + "<th>考评分数</th>";
                }
                else
                {
                    tempValue = "--";
                    dv = new DataView(dt);
                    dv.RowFilter = "name=" + i.ToString() + " and group='考核分数' ";
                    if (dv.Count > 0)
                    {
                        tempValue = dv[0]["value"].ToString();
                    }
                    trTh = trTh + "<td>" + tempValue + "</td>";
                }
            }
            trTh = trTh + "</tr>";






            trTh = trTh + "<tr><td colspan=20></td></tr></table>";
            lbl_month.Text = trTh;
        }

    }
}
