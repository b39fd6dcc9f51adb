namespace Worklog.worklog
{
    using DayPilot.Web.Ui;
    using DayPilot.Web.Ui.Events;
    using DNHelper;
    using System;
    using System.Data;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Worklog;
    using Worklog.BLL;
    using Worklog.UserControls;

    public class Calendar_Mate : Page
    {
        private DataSet dsUser = new DataSet();
        public string loginname = "";
        protected Repeater rpt_users;
        protected Panel ph_search;
        protected TextBox txt_day;
        protected DropDownList ddl_day;
        protected Button txt_search;
        protected Label lbl_currentname;
        protected Panel pnl_userinfo;
        protected Panel pnl_calendar;
        protected DayPilotCalendar dpc;
        public int uid = 0;

        protected void DayPilotCalendar1_BeforeEventRender(object sender, BeforeEventRenderEventArgs e)
        {
            if (e.Tag.Count > 0)
            {
                e.DurationBarColor = e.Tag[0];
                e.BorderColor = e.Tag[0];
                e.BackgroundColor = e.Tag[0];
            }
        }

        public void Bind()
        {
            if (this.dsUser.Tables.Count > 0)
            {
                if (this.dsUser.Tables[0].Rows.Count > 0)
                {
                    this.ViewState["uid"] = this.dsUser.Tables[0].Rows[0]["uid"].ToString();
                    this.lbl_currentname.Text = this.dsUser.Tables[0].Rows[0]["displayname"].ToString();
                    DataTable table = Logs.GetMatLogData(int.Parse(this.ViewState["uid"].ToString()), DateTime.Now, 2).Tables[0];
                    this.dpc.DataSource = table;
                    this.dpc.Visible = true;
                    this.dpc.DataStartField = "starttime";
                    this.dpc.DataEndField = "endtime";
                    this.dpc.DataTextField = "name";
                    this.dpc.DataValueField = "id";
                    this.dpc.DataBind();
                }
            }
        }

        public void BindUser()
        {
            string mateids = base.Session["mateid"] as string;
            if (mateids == null)
            {
                base.Session["mateid"] = mateids = Logs.GetMateUids(this.uid, this.loginname);
            }
            if (mateids.Trim() != "")
            {
                this.dsUser = DBHelper.Instance.ExeDataSet("select uid, displayname, email,avtor from users_users where uid in (" + mateids + " ) and uid!=" + this.uid.ToString());
                this.rpt_users.DataSource = this.dsUser;
                this.rpt_users.DataBind();
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            this.loginname = UserHelper.GetLoginName;
            this.uid = UserHelper.GetUserId;
            if (!base.Page.IsPostBack)
            {
                this.txt_day.Text = DateTime.Today.ToString("yyyy-MM-dd");
                this.BindUser();
                this.Bind();
            }
        }

        protected void rpt_users_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            string commandName = e.CommandName.ToString();
            string str2 = commandName.Split(new char[] { '$' })[0];
            this.ViewState["currentname"] = commandName.Split(new char[] { '$' })[1];
            string str3 = e.CommandArgument.ToString();
            this.ViewState["uid"] = str3;
            if (str2.ToLower() == "userinfo")
            {
                this.pnl_userinfo.Visible = true;
                this.pnl_calendar.Visible = false;
                this.ph_search.Visible = false;
                this.pnl_userinfo.Controls.Clear();
                UserInfoControl control = (UserInfoControl) base.Page.LoadControl("~/usercontrols/UserInfoControl.ascx");
                control.uid = int.Parse(str3);
                control.Bind();
                this.pnl_userinfo.Controls.Add(control);
            }
            if (str2.ToLower() == "calendar")
            {
                this.pnl_userinfo.Visible = false;
                this.pnl_calendar.Visible = true;
                this.ph_search.Visible = true;
                this.lbl_currentname.Text = this.ViewState["currentname"].ToString();
                DataTable table = Logs.GetMatLogData(int.Parse(this.ViewState["uid"].ToString()), DateTime.Parse(this.txt_day.Text.ToString()), this.dpc.Days).Tables[0];
                this.dpc.DataSource = table;
                this.dpc.Visible = true;
                this.dpc.DataStartField = "starttime";
                this.dpc.DataEndField = "endtime";
                this.dpc.DataTextField = "name";
                this.dpc.DataValueField = "id";
                this.dpc.DataBind();
            }
        }

        protected void txt_search_Click(object sender, EventArgs e)
        {
            if (this.ViewState["uid"] != null)
            {
                this.lbl_currentname.Text = this.ViewState["currentname"].ToString();
                this.dpc.Days = int.Parse(this.ddl_day.SelectedItem.Value);
                DataTable table = Logs.GetMatLogData(int.Parse(this.ViewState["uid"].ToString()), DateTime.Parse(this.txt_day.Text.ToString()), this.dpc.Days).Tables[0];
                this.dpc.DataSource = table;
                this.dpc.StartDate = DateTime.Parse(this.txt_day.Text.ToString());
                this.dpc.DataStartField = "starttime";
                this.dpc.DataEndField = "endtime";
                this.dpc.DataTextField = "name";
                this.dpc.DataValueField = "id";
                this.dpc.DataBind();
            }
        }
    }
}
