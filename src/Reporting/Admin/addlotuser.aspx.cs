namespace Reporting.Admin
{
    using DNHelper;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Worklog;

    public class addlotuser : Page
    {
        protected HtmlForm form1;
        protected Zalvatro.Controls.xMover BhMover1;
        protected Button Close;
        protected HtmlHead Head1;
        protected HiddenField hf_types;
        protected TextBox txt_username;
        protected Button Search;

        protected void Add_Click(object sender, EventArgs e)
        {
            if (base.Request.QueryString["page"] == "plan_createplan")
            {
                this.AddPlanUser();
            }
            else
            {
                this.AddKPIUser();
            }
        }

        public void AddKPIUser()
        {
            int getUserId = UserHelper.GetUserId;
            this.BhMover1.LeftItems.Clear();
            string str = "";
            foreach (ListItem item in this.BhMover1.RightItems)
            {
                string kid = int.Parse(item.Value).ToString();
                str = str + "\r\n        \r\nif (not exists(select * from worklog_kpi_users where kid=" + kid + " and cuid=" + getUserId.ToString() + "))\r\nbegin\r\n  insert into worklog_kpi_users(kid, cuid)values(" + kid + "," + getUserId.ToString() + " )\r\nend\r\n \r\n \r\n            ";
            }
            if (str != "")
            {
                DBHelper.Instance.ExeNonquery(str);
                base.Session[WorklogStatus.Worklog_KPI_Users] = null;
            }
            base.Page.RegisterClientScriptBlock("op", "<script>window.opener.location=window.opener.location;window.close();</script>");
        }

        public void AddPlanUser()
        {
            int num = int.Parse(base.Request.QueryString["planid"]);
            this.BhMover1.LeftItems.Clear();
            string str = "只读";
            if (base.Request.QueryString["t"] == "w")
            {
                str = "读写";
            }
            string str2 = "";
            foreach (ListItem item in this.BhMover1.RightItems)
            {
                string itemUid = int.Parse(item.Value).ToString();
                str2 = str2 + "\r\n        \r\nif (not exists(select * from worklog_plan_sec where uid=" + itemUid + " and planid=" + num.ToString() + "))\r\nbegin\r\n  insert into worklog_plan_sec(uid, planid,types)values(" + itemUid + "," + num.ToString() + ", '" + str + "' )\r\nend\r\nelse\r\nbegin \r\n update worklog_plan_sec set types='" + str + "' where uid=" + itemUid + " and planid=" + num.ToString() + " \r\n  \r\nend\r\n            ";
            }
            if (str2 != "")
            {
                DBHelper.Instance.ExeNonquery(str2);
            }
            base.Page.RegisterClientScriptBlock("op", "<script>window.opener.location='plan_createplan.aspx?id=" + num.ToString() + "';window.close();</script>");
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                this.BhMover1.LeftItems.Clear();
                this.SearchUser();
            }
        }

        protected void Search_Click(object sender, EventArgs e)
        {
            this.BhMover1.LeftItems.Clear();
            this.SearchUser();
        }

        private void SearchUser()
        {
            string text = this.txt_username.Text;
            string sql = " SELECT Uid, department+'-'+DisplayName+'('+UserName+')' as username   from users_users  where 1=1 ";
            if (text != "")
            {
                sql = sql + " and username like N'%" + text.Replace("'", "''") + "%'  ";
            }
            sql = sql + "   order by department asc  ";
            DataSet set = DBHelper.Instance.ExeDataSet(sql);
            this.BhMover1.LeftListDataSource = set;
            this.BhMover1.LeftListDataValueField = "uid";
            this.BhMover1.LeftListDataTextField = "username";
            this.BhMover1.DataBind();
        }
    }
}
