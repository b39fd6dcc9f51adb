using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Worklog.m
{
    public partial class Cal : System.Web.UI.Page
    {
        public int year = 2000;
        public int month = 1;
        public int day = 1;


        protected void Page_Load(object sender, EventArgs e)
        {


            if (!Page.IsPostBack)
            {
                DateTime dt = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01"));
                string sdt = "", predt = "", nextdt = "";


                if (Request.QueryString["dt"] != null)
                {
                    dt = DateTime.Parse(Server.UrlDecode(Request.QueryString["dt"]));
                    sdt = dt.ToString("yyyy-MM-dd");
                    predt = dt.AddMonths(-1).ToString("yyyy-MM-dd");
                    nextdt = dt.AddMonths(1).ToString("yyyy-MM-dd");
                }
                else
                {
                    sdt = dt.ToString("yyyy-MM-dd");
                    predt = dt.AddMonths(-1).ToString("yyyy-MM-dd");
                    nextdt = dt.AddMonths(1).ToString("yyyy-MM-dd");


                }
                year = dt.Year;
                month = dt.Month;
                day = 1;


                string sql = "  select id as cid,  CONVERT(varchar(8) , starttime, 112 ) as thedt , name AS coursename from   outlook_list where DATEDIFF(m,starttime,'" + sdt + "')=0  ";

                DataSet ds= DBHelper.Instance.ExeDataSet(sql);
                string json = JsonHelper.DateTableToJson(ds.Tables[0]);
                if (json == "")
                {
                    Page.RegisterClientScriptBlock("json", "<script>var records=[];</script>");
                }
                else {
                    Page.RegisterClientScriptBlock("json", "<script>var records=" + json + "</script>");
                
                }
            }
        }

        protected void btn_prev_Click(object sender, EventArgs e)
        {
            string arg = ((LinkButton)sender).CommandArgument;
            string yy = arg.Substring(0, 4);
            string mm = arg.Substring(5, 2);
            string dd = arg.Substring(8, 2);
            Response.Redirect("cal.aspx?dt=" + Server.UrlEncode(yy + "-" + mm + "-" + dd));


        }

        protected void btn_next_Click(object sender, EventArgs e)
        {
            string arg = ((LinkButton)sender).CommandArgument;
            string yy = arg.Substring(0, 4);
            string mm = arg.Substring(5, 2);
            string dd = arg.Substring(8, 2);
            Response.Redirect("cal.aspx?dt=" + Server.UrlEncode(yy + "-" + mm + "-" + dd));
        }
    }
}
