using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using System.Text;
using System.Data.SqlClient;
using DayPilot.Web.Ui;
using Worklog.BLL;
namespace Worklog.worklog
{
    public partial class Mate_Log : System.Web.UI.Page
    {

        public int uid = 0;

        public string username = "";

        public bool ismgr = false;

        public string worklogtemplate = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;



            worklogtemplate = File.ReadAllText(Server.MapPath("../template/worklog.html"));
            if (hf_ispc.Value == "0")
            {
                worklogtemplate = File.ReadAllText(Server.MapPath("../template/worklog_m.html"));
            }

            if (this.Page.IsPostBack == false)
            {
                if (UserHelper.IsInAnyRoles(WorklogStatus.Supervisor))
                {
                    hf_ismgr.Value = "1";
                }
                //从14天前起始
                txt_from.Text = DateTime.Today.AddDays(-14).ToString("yyyy-MM-dd");
                txt_end.Text = DateTime.Today.ToString("yyyy-MM-dd");


                //绑定mgr
                DataSet ds = ProjectHelper.GetMyMateDeptAndUsers(uid);
                this.lv_proj.Items.Clear();
                this.lv_proj.Items.Add(new ListItem("==所有用户==", "0"));
                lv_proj.AppendDataBoundItems = true;
                lv_proj.DataSource = ds;
                lv_proj.DataTextField = "displayname";
                lv_proj.DataValueField = "uid";
                lv_proj.DataBind();
                lv_proj.SelectedIndex = 0;



                Bind();
            }

        }




        public void Bind()
        {

            //取出我管理的所有子集  工程师 的用户id集合
            string uids = "";
            foreach (ListItem  li in lv_proj.Items)
            {
                uids += li.Value + ",";
            }
            //去除分割符号,,,
            uids = Helper.FormatIds(uids);

            //保存到viewstate里面得.方便后期使用,不用再次查询
            ViewState["uids"] = uids;

            //绑定所有用户日志
            BindLabel(uids);

        }


        public void BindLabel(string uids)
        {


            //绑定所有用户
            DataSet users = ProjectHelper.GetSimpleAllUser();
            //一次性取出所有日志数据
            string sql1 = @"  select description,attach,cname,entrydate,priority,types,during, username,uid from worklog_project_log where uid in (" + uids + ") and entrydate>='" + DateTime.Parse(txt_from.Text).ToString("yyyy-MM-dd") + "' and entrydate<='" + DateTime.Parse(txt_end.Text).ToString("yyyy-MM-dd") + "' ";


            DataSet ds = DBHelper.Instance.ExeDataSet(sql1);

            string sql2 = @" select khuid,khdate,commuid2,comm2, commusername2,point2,opdate from worklog_kpi   where khuid in (" + uids + ") and khdate>='" + DateTime.Parse(txt_from.Text).ToString("yyyy-MM-dd") + "' and khdate<='" + DateTime.Parse(txt_end.Text).ToString("yyyy-MM-dd") + "' ";

            DataSet dsAudt = DBHelper.Instance.ExeDataSet(sql2);

            //吧日期拆分到天
            string[] uidarr = uids.Split(',');
            DateTime startdate = DateTime.Parse(txt_from.Text);
            DateTime enddate = DateTime.Parse(txt_end.Text);
            int days = (enddate - startdate).Days;

            StringBuilder sb = new StringBuilder();
            string template = "";
            for (int j = days; j >= 0; j--)
            {
                foreach (string uid in uidarr)
                {
                    if (uid != "")
                    {
                        template = BindUserDateLog(ds, dsAudt, startdate.AddDays(j), uid, hf_ismgr.Value == "1" ? true : false, users);
                        sb.Append(template);
                    }
                }
            }

            lbl_logs.Text = sb.ToString();
        }


        public string BindUserDateLog(DataSet ds, DataSet dsAudit, DateTime dt, string uid, bool ismgr, DataSet users)
        {

            DataTable dt1 = ds.Tables[0];
            DataTable dt2 = dsAudit.Tables[0];


            DataRow[] drs = dt1.Select("entrydate='" + dt + "' and uid=" + uid);
            DataRow[] drsAudit = dt2.Select("khdate='" + dt + "' and khuid=" + uid);

            DataRow[] drsUser = users.Tables[0].Select("uid=" + uid);
            if (drs.Length <= 0)
            {
                return "";
            }


            string template = worklogtemplate;




            //显示[项目] [分类]日志
            StringBuilder sb = new StringBuilder();
            //显示[我的计划]
            StringBuilder sb2 = new StringBuilder();
            //显示[问题反馈]
            StringBuilder sb3 = new StringBuilder();

            //显示审批
            StringBuilder sb4 = new StringBuilder();
            string html = "";
            string html2 = "";
            string html3 = "";
            string html4 = "";
            int j = 0;


            string avtor = "images/avtor.jpg";
            if (drsUser.Length > 0)
            {
                avtor = drsUser[0]["avtor"].ToString();
            }
            foreach (DataRow dr in drs)
            {
                if (j == 0)
                {
                    //获取当前.用户名
                    html = dr["username"].ToString();
                    html2 = DateTime.Parse(dr["entrydate"].ToString()).ToString("yyyy-MM-dd");

                }

                //获取日志.绑定 &&&&&&&&&&&&&
                string types = dr["types"].ToString();
                switch (types)
                {
                    case "日志":
                        if (hf_ispc.Value == "1")
                        {
                            html3 = "<tr><td>" + dr["description"].ToString() + "&nbsp;" + dr["attach"].ToString() + "</td> <td>" + dr["cname"].ToString() + "</td> <td>" + dr["priority"].ToString() + "</td> <td>" + dr["during"].ToString() + "</td></tr>";

                        }
                        else
                        {
                            html3 = "<tr><td>" + dr["description"].ToString() + "&nbsp;" + dr["attach"].ToString() + "</td>  </tr>";

                        }
                        sb.Append(html3);
                        break;
                    case "计划":

                        sb2.Append(dr["description"].ToString() + "&nbsp;" + dr["attach"].ToString() + "<br>");

                        break;
                    case "问题反馈":
                        sb3.Append(dr["description"].ToString() + "&nbsp;" + dr["attach"].ToString() + "<br>");

                        break;
                    default:
                        break;
                }

                j++;


            }


            //如果是组长,则显示审批日志
            if (ismgr)
            {
                if (drsAudit.Length > 0)
                {
                    // &&&&&&  获取审批 
                    string template4 = System.IO.File.ReadAllText(Server.MapPath("../template/audited.html"));
                    template4 = template4.Replace("$comm$", drsAudit[0]["comm2"].ToString() + " by " + drsAudit[0]["commusername2"].ToString()+" / "+ DateTime.Parse(drsAudit[0]["opdate"].ToString()).ToString("yyyy-MM-dd")).Replace("$num$", drsAudit[0]["point2"].ToString());
                    sb4.Append(template4);
                }
                else
                {
                    string template4 = System.IO.File.ReadAllText(Server.MapPath("../template/unaudited.html"));
                    template4 = template4.Replace("$khuid$", uid).Replace("$khdate$", dt.ToString("yyyy-MM-dd"));
                    sb4.Append(template4);
                }
            }
            else
            {
                sb4.Append("");
            }

            template = template.Replace("$username$", html).Replace("$entrydate$", html2).Replace("$avtor$", avtor);

            if (sb3.ToString() == "")
            {
                sb3.Append("&nbsp;");
            }
            if (sb2.ToString() == "")
            {
                sb2.Append("&nbsp;");
            }
            return template.Replace("$worklog$", sb.ToString()).Replace("$suggest$", sb3.ToString()).Replace("$plan$", sb2.ToString()).Replace("$audit$", sb4.ToString());




        }

        protected void btn_search_Click(object sender, EventArgs e)
        {
            if (this.ViewState["uids"] != null)
            {
                if (this.ViewState["uids"].ToString() != "")
                {
                    BindLabel(this.ViewState["uids"].ToString());
                }
            }
        }

        protected void btn_quick_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;

            string arg = btn.CommandArgument.ToString();

            if (arg == "today")
            {
                txt_from.Text = txt_end.Text = DateTime.Today.ToString("yyyy-MM-dd");
            }
            else if (arg == "tommorrow")
            {
                txt_from.Text = txt_end.Text = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");
            }
            else if (arg == "yestoday")
            {
                txt_from.Text = txt_end.Text = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            }
            else if (arg == "prev")
            {
                //后退1天
                txt_end.Text = txt_from.Text = DateTime.Parse(txt_from.Text).AddDays(-1).ToString("yyyy-MM-dd");

            }
            else if (arg == "next")
            {   //前进1天
                txt_from.Text = txt_end.Text = DateTime.Parse(txt_end.Text).AddDays(1).ToString("yyyy-MM-dd");

            }

            if (this.ViewState["uids"] != null)
            {
                if (this.ViewState["uids"].ToString() != "")
                {
                    BindLabel(this.ViewState["uids"].ToString());
                }
            }
        }

        protected void lv_proj_SelectedIndexChanged(object sender, EventArgs e)
        {
            string uids = "";
            if (lv_proj.SelectedItem.Value == "0")
            {
                foreach (ListItem li in lv_proj.Items)
                {
                    uids += li.Value + ",";
                }
                //去除分割符号,,,
                uids = Helper.FormatIds(uids);

                //保存到viewstate里面得.方便后期使用,不用再次查询
                ViewState["uids"] = uids;

            }
            else
            {
                //保存到viewstate里面得.方便后期使用,不用再次查询
                ViewState["uids"] = uids = lv_proj.SelectedItem.Value;

            }

            //绑定所有用户日志
            BindLabel(uids);
        }
    }
}
