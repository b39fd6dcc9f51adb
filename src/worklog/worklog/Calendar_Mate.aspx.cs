/*
 * Shows calendar entries for the current user's mates. On first load, the mate id list (fetched
 * once per session) binds a repeater of users, and the first mate's entries fill a DayPilot
 * calendar. Repeater commands either show a user-info control or load the calendar for the clicked
 * mate. The search button reloads the calendar from the chosen start day for the chosen number of
 * days. The selected mate's uid and name are kept in ViewState so later postbacks know whose
 * entries to load.
 */
namespace Worklog.worklog
{
    using System;
    using System.Data;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;

using DayPilot.Web.Ui.Events;
    using global::Worklog.BLL;

    using Worklog;    
using System.Data.SqlClient;

using UserInfoControl = global::Worklog.UserControls.UserInfoControl;


    public partial class Calendar_Mate : System.Web.UI.Page
    {
        public int uid = 0;
        public string loginname = "";
        /// <summary>
        /// Only BindUser fills this, and only on the first request; on postbacks it is empty, so
        /// Bind must run right after BindUser to see any rows.
        /// </summary>
        DataSet dsUser = new DataSet();

        protected void Page_Load(object sender, EventArgs e)
        {
            loginname = UserHelper.GetLoginName;
            uid = UserHelper.GetUserId;
            if (!IsPostBack)
            {
                txt_day.Text = DateTime.Today.ToString("yyyy-MM-dd");
                BindUser();
                Bind();
            }
        }

        
        public void BindUser()
        {
            // Session caches the comma-separated mate ids, so Logs.GetMateUids runs once per
            // session. A blank list means no mates, and the repeater stays unbound.
            string mateids = Session["mateid"] as string;
            if (mateids == null)
            {
                Session["mateid"] = mateids = Logs.GetMateUids(uid, loginname);
            }

            if (mateids.Trim() == "")
            {
                return;
            }
            // The current user is left out even if their own id appears in the mate list.
            dsUser = DBHelper.Instance.ExeDataSet(" select uid, displayname, email,avtor from users_users where uid in ("+mateids+" ) and uid!="+uid);

            this.rpt_users.DataSource = this.dsUser;
            this.rpt_users.DataBind();

        }


      

        public void Bind()
        {
            // With no mates the dataset has no table and the calendar stays unbound; otherwise the
            // first row becomes the selected mate.
            if (this.dsUser.Tables.Count > 0)
            {
                if (this.dsUser.Tables[0].Rows.Count > 0)
                {
                    this.ViewState["uid"] = this.dsUser.Tables[0].Rows[0]["uid"].ToString();
                    this.ViewState["currentname"] = this.lbl_currentname.Text = this.dsUser.Tables[0].Rows[0]["displayname"].ToString();
                    // Starts from the current time and passes 2 in the slot where the later loads
                    // pass the calendar's day count.
                    DataTable dt = Logs.GetMatLogData(int.Parse(this.ViewState["uid"].ToString()), DateTime.Now, 2).Tables[0];
                    this.dpc.DataSource = dt;
                    this.dpc.Visible = true;
                    // event field mapping
                    dpc.DataStartField = "starttime";
                    dpc.DataEndField = "endtime";
                    dpc.DataTextField = "name";
                    dpc.DataValueField = "id";

                    this.dpc.DataBind();
                }
            }

        }

      
        protected void rpt_users_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            string commandText = e.CommandName.ToString();
            // The command name carries the command and the display name joined by $, so
            // "calendar$Name" splits into calendar and Name. A command name with no $ makes the
            // [1] index throw.
            string commandName=commandText.Split('$')[0];

            ViewState["currentname"] = commandText.Split('$')[1];
            string uid = e.CommandArgument.ToString();
            this.ViewState["uid"] = uid;
            if (commandName.ToLower() == "userinfo")
            {
                this.pnl_userinfo.Visible = true;
                pnl_calendar.Visible = false;
                ph_search.Visible = false;
                this.pnl_userinfo.Controls.Clear();
                // The panel is cleared before a fresh control is added, so only one user-info
                // control is shown at a time.
                UserInfoControl ucItem1 = (UserInfoControl)this.Page.LoadControl("~/usercontrols/UserInfoControl.ascx");
                ucItem1.uid = int.Parse(uid);
                ucItem1.Bind();
                this.pnl_userinfo.Controls.Add(ucItem1);
            }
            else if (commandName.ToLower() == "calendar")
            {
                this.pnl_userinfo.Visible = false;
                pnl_calendar.Visible = true;
                ph_search.Visible = true;
                lbl_currentname.Text = this.ViewState["currentname"].ToString();

                // DateTime.Parse throws if the day box does not hold a parseable date.
                DataTable dt = Logs.GetMatLogData(int.Parse(this.ViewState["uid"].ToString()), DateTime.Parse(txt_day.Text.ToString()), this.dpc.Days).Tables[0];
                this.dpc.DataSource = dt;
                this.dpc.Visible = true;
                // event field mapping
                dpc.DataStartField = "starttime";
                dpc.DataEndField = "endtime";
                dpc.DataTextField = "name";
                dpc.DataValueField = "id";

                this.dpc.DataBind();
            }
        }

        protected void DayPilotCalendar1_BeforeEventRender(object sender, DayPilot.Web.Ui.Events.BeforeEventRenderEventArgs e)
        {
            // An event's first tag value becomes its bar, border and background colour; events
            // without tags keep the calendar's defaults.
            if (e.Tag.Count > 0)
            {
                e.DurationBarColor = e.Tag[0];
                e.BorderColor = e.Tag[0];
                e.BackgroundColor = e.Tag[0];
            }
            
            
        }
        protected void txt_search_Click(object sender, EventArgs e)
        {
            // Nothing happens until Bind or a repeater command has selected a mate.
            if (this.ViewState["uid"] != null)
            {
             
                lbl_currentname.Text = this.ViewState["currentname"].ToString();
                // The drop-down value sets the day span before the query, so the loaded data and
                // the displayed range cover the same days. StartDate then aligns the view with
                // that range.
                dpc.Days = int.Parse(ddl_day.SelectedItem.Value);
                DataTable dt = Logs.GetMatLogData(int.Parse(this.ViewState["uid"].ToString()), DateTime.Parse(txt_day.Text.ToString()), this.dpc.Days).Tables[0];
                this.dpc.DataSource = dt;
                this.dpc.StartDate = DateTime.Parse(txt_day.Text.ToString());
                // event field mapping
                dpc.DataStartField = "starttime";
                dpc.DataEndField = "endtime";
                dpc.DataTextField = "name";
                dpc.DataValueField = "id";

                this.dpc.DataBind();
            }
        }
    }
}
