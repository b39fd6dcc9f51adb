/*
 * Runs the current user's own work log page: adding entries, bulk-editing selected entries,
 * exporting the list and restoring a date range. Page_Load fills uid and username first on every
 * request. Every bulk action depends on them, because each statement is limited to rows whose uid
 * matches. Bulk actions read the comma-separated ids posted in the hidden field hf_ids and pass
 * them through Helper.FormatIds. Each then runs one statement and rebinds lv_logs so the list
 * shows the change. SqlDataSource1 feeds lv_logs and gets the user id through its Selecting event.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.SqlClient;


/// <summary>
/// 我的日志
/// </summary>
namespace worklog.worklog
{
    public class Log_My : System.Web.UI.Page
    {
        protected global::Worklog.UserControls.Logs log1;
        protected global::Worklog.UserControls.basicuserinfo basicuserinfo1;
        protected System.Web.UI.WebControls.Panel pnl_add;
        protected System.Web.UI.WebControls.TextBox txt_logdate;
        protected System.Web.UI.WebControls.RequiredFieldValidator RegularExpressionValidator2;
        protected System.Web.UI.WebControls.TextBox txt_during;
        protected System.Web.UI.WebControls.RequiredFieldValidator RegularExpressionValidator1;
        protected System.Web.UI.HtmlControls.HtmlAnchor a_setting;
        protected System.Web.UI.WebControls.TextBox txt_syscat;
        protected System.Web.UI.WebControls.Literal lt_syscat;
        protected System.Web.UI.WebControls.TextBox txt_catname;
        protected System.Web.UI.WebControls.TextBox txt_description;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.CheckBox cb_ispub;
        protected System.Web.UI.WebControls.Button AddEntry;
        protected System.Web.UI.WebControls.LinkButton lb_deletes;
        protected System.Web.UI.WebControls.LinkButton lb_top;
        protected System.Web.UI.WebControls.LinkButton lb_top2;
        protected System.Web.UI.WebControls.LinkButton lb_pub;
        protected System.Web.UI.WebControls.LinkButton lb_pub2;
        protected System.Web.UI.WebControls.LinkButton lb_mingtian;
        protected System.Web.UI.WebControls.LinkButton lb_houtian;
        protected System.Web.UI.WebControls.LinkButton LinkButton1;
        protected System.Web.UI.WebControls.LinkButton LinkButton2;
        protected System.Web.UI.WebControls.TextBox txt_from;
        protected System.Web.UI.WebControls.TextBox txt_end;
        protected System.Web.UI.WebControls.TextBox txt_key;
        protected System.Web.UI.WebControls.Button btn_search;
        protected System.Web.UI.WebControls.Button btn_export;
        protected System.Web.UI.WebControls.ListView lv_logs;
        protected System.Web.UI.WebControls.DataPager DataPager1;
        protected System.Web.UI.WebControls.SqlDataSource SqlDataSource1;

        /// <summary>
        /// Set in Page_Load before any handler runs; it is 0 only until then.
        /// </summary>
        public int uid = 0;
        public string username = "";
        public DateTime _tempDt=DateTime.Now;
        public int count = 0;
        public string _now = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            _now = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;

            // Handed to the user info control on every request, postbacks included.
            basicuserinfo1.uid = uid;

            // A dt query value wins on first load and sets both ends of the range to that single
            // day. Only when it is absent are the saved cookies used.
            if (!Page.IsPostBack && !string.IsNullOrEmpty(Request.QueryString["dt"]))
            {
                txt_end.Text =txt_from.Text= DateTime.Parse(Request.QueryString["dt"]).ToString("yyyy-MM-dd");
            }
            else if (!Page.IsPostBack)
            {
                if (Request.Cookies["cookielogdt1"] != null)
                {
                    // A cookie value that fails to parse as a date is swallowed and leaves the box
                    // as it was, so it cannot stop the page from loading.
                    try
                    {
                        if (Request.Cookies["cookielogdt1"].Value != "")
                        {
                            txt_from.Text = DateTime.Parse(Server.UrlDecode(Request.Cookies["cookielogdt1"].Value)).ToString("yyyy-MM-dd");
                        }
                    }
                    catch { 
                    
                    
                    }
                }
                if (Request.Cookies["cookielogdt2"] != null)
                {
                    try
                    {
                        if (Request.Cookies["cookielogdt2"].Value != "")
                        {
                            txt_end.Text = DateTime.Parse(Server.UrlDecode(Request.Cookies["cookielogdt2"].Value)).ToString("yyyy-MM-dd");
                        }
                    }
                    catch { 
                    
                    }
                }
            }
            // First-load setup: the new-entry date defaults to today and the category links are
            // built once. GetSysCat appends to lt_syscat, so calling it again would repeat them.
            if (!Page.IsPostBack)
            {
                txt_logdate.Text = DateTime.Today.ToString("yyyy-MM-dd");
                GetSysCat();

               
                // The settings link shows only for users holding the Supervisor role.
                if (UserHelper.IsInAnyRoles(WorklogStatus.Supervisor))
                {
                    a_setting.Visible = true;
                }
                else
                {
                    a_setting.Visible = false; 
                }
            }
        }

        protected void btn_search_Click(object sender, EventArgs e)
        {

        }
        protected void btn_export_click(object sender, EventArgs e)
        {
            // Rebinds first so the rendered list holds current data. It then writes the list's
            // HTML as the whole response under an xls file name and Excel content type.
            // Response.End stops the rest of the page from being written after it.
            lv_logs.DataBind();
            Response.Clear();
            Response.Charset = "utf-8";
            Response.Write("<meta http-equiv=Content-Type content=\"text/html;charset=utf-8\">");
            Response.AddHeader("content-disposition", "attachment;filename=mylog.xls");
            Response.ContentType = "application/ms-excel";
            StringWriter stringWrite = new StringWriter();
            HtmlTextWriter htmTextWriter = new HtmlTextWriter(stringWrite);
            lv_logs.RenderControl(htmTextWriter);
            Response.Write(stringWrite.ToString());
            Response.End();
        }
        /// <summary>
        /// Left empty so RenderControl in the export can render lv_logs outside the server form;
        /// the base check throws in that case.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
          
        }

        //取得系统分类
        public void GetSysCat() {
            // Lists enabled system categories set for the current user's department, matched
            // through users_users by department name.
            string sql = @" select syscat from worklog_syscat inner join users_users on worklog_syscat.dept=users_users.Department where uid="+uid+" and enabled=1 order by syscat asc  ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            foreach (DataRow r in ds.Tables[0].Rows)
            {
                // Each category becomes a list item link carrying its name in data-value. The text
                // is appended, so each call adds to what is already there.
                lt_syscat.Text += @"   <li><a href=# data-value=" + r["syscat"] + ">" + r["syscat"] + "</a></li> ";
            }
        }

        /// <summary>
        /// Shows a date in the MM-dd pattern followed by the week value from CldHelper in brackets.
        /// The input is parsed from its string form, so any object whose text is a date works.
        /// </summary>
        public string FormatDt(object dt)
        {
            DateTime _dt = DateTime.Parse(dt.ToString());
            return _dt.ToString("MM-dd") + "(" + CldHelper.Week(_dt) + ")";

        }
        /// <summary>
        /// Adds a category name for the current user only if that uid and name pair is not there
        /// yet. Repeated calls with the same name therefore insert one row.
        /// </summary>
        public void AddEditCat(string catname)
        {
            //检查是否已存在
            string sql = @" 
            if(not exists( select * from  worklog_category where uid=@uid and name=@name ))
            begin
             insert into worklog_category(uid,name) values(@uid, @name)
            end ";

            SqlParameter[] ps = new SqlParameter[] { new SqlParameter("@uid", uid), new SqlParameter("@name", catname) };
            DBHelper.Instance.ExeNonquery(sql, ps);

        }

        //添加
        protected void AddEntry_Click(object sender, EventArgs e)
        {
            // The chosen color arrives in the hf_color form field. A missing field becomes empty,
            // and the value #ffebcd is also stored as empty.
            string txt_color = Request["hf_color"]??"";
            if (txt_color == "#ffebcd")
            {
                txt_color = "";
            }
     
            // Each new entry starts with status 0, and ispub is 1 when the public box is checked,
            // else 0. The batch also returns the new row's identity value through scope_identity.
            string sql=@"
      insert into worklog_list (logdate,during,name,uid,username,status,catname,ispub,syscat,color)
      values(@logdate,@during,@name,@uid,@username,@status,@catname,@ispub,@syscat,@color); 
     select scope_identity();
";
            SqlParameter[] ps = new SqlParameter[] { new SqlParameter("@logdate", txt_logdate.Text),
            new SqlParameter("@during", txt_during.Text),
            new SqlParameter("@name", txt_description.Text),
            new SqlParameter("@uid", uid),
            new SqlParameter("@username", username),
             new SqlParameter("@status", "0"),
              new SqlParameter("@catname", txt_catname.Text),
               new SqlParameter("@ispub", cb_ispub.Checked?"1":"0"),
               new SqlParameter("@syscat", txt_syscat.Text),
                 new SqlParameter("@color", txt_color)
            };
            object obj=DBHelper.Instance.ExeScalar(sql, ps);
            lv_logs.DataBind();
            // Only the description is cleared, so date, duration and categories stay filled for
            // the next entry.
            ClearTextBox();
        }

        //清空文本框
        public void ClearTextBox() {
            txt_description.Text = "";
        }


        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            // Fills the data source's @uid so the list holds only this user's rows.
            e.Command.Parameters["@uid"].Value = uid;
        }


        //删除 
        protected void lb_deletes_click(object sender, EventArgs e)
        {
            string str_ids=Request["hf_ids"];
            if (!string.IsNullOrEmpty(str_ids))
            {
                str_ids = Helper.FormatIds( str_ids);
                // The uid condition limits the delete to entries owned by the current user,
                // whatever ids were posted.
                DBHelper.Instance.ExeNonquery(" delete from worklog_list where id in ( " + str_ids + " ) and uid=" + uid + "; ");
                lv_logs.DataBind();
            }

        }

        //不置顶 //置顶
        protected void lb_top_Click(object sender, EventArgs e)
        {
            // Shared by both top links: CommandArgument setTop stores istop 3, and any other
            // argument stores 0.
            bool istop = ((LinkButton)sender).CommandArgument == "setTop" ? true : false;
            string str_ids = Request["hf_ids"];
            if (!string.IsNullOrEmpty(str_ids))
            {
                str_ids = Helper.FormatIds(str_ids);
                DBHelper.Instance.ExeNonquery(" update  worklog_list set istop=" +  (istop ?  "3":"0") +" where id in ( " + str_ids + " ) and uid=" + uid + "; ");
                lv_logs.DataBind();
            }
        }


        //取消公开 公开
        protected void lb_pub_Click(object sender, EventArgs e)
        {
            // Shared by both publish links: CommandArgument setPub stores ispub 1, and any other
            // argument stores 0.
            bool ispub = ((LinkButton)sender).CommandArgument == "setPub" ? true : false;
            string str_ids = Request["hf_ids"];
            if (!string.IsNullOrEmpty(str_ids))
            {
                str_ids = Helper.FormatIds(str_ids);
                DBHelper.Instance.ExeNonquery(" update  worklog_list set ispub=" + (ispub ?  "1" : "0") + " where id in ( " + str_ids + " ) and uid=" + uid + "; ");
                lv_logs.DataBind();
            }
        }


        protected void lv_logs_ItemDeleted(object sender, ListViewDeletedEventArgs e)
        {
            RefreshCalendar();
        }
        //调到明天
        protected void lb_mingtian_Click(object sender, EventArgs e)
        {
            // Moves the selected entries to tomorrow, counted from today rather than from each
            // entry's own date.
            MoveDay(DateTime.Today.AddDays(1));
        }

        //调到后天
        protected void lb_houtian_Click(object sender, EventArgs e)
        {
            MoveDay(DateTime.Today.AddDays(2));
        }

           //提前一天
        protected void lb_tiqian_Click(object sender, EventArgs e)
        {         
            string str_ids = Request["hf_ids"];
            if (!string.IsNullOrEmpty(str_ids))
            {
                str_ids = Helper.FormatIds(str_ids);
                // Shifts each selected entry from its own date, one day earlier. lb_tuihou_Click
                // below does the same one day later.
                DBHelper.Instance.ExeNonquery(" update worklog_list set logdate=DATEADD(day,-1,logdate)  where id in ( " + str_ids + " ) and uid=" + uid + "; ");
                lv_logs.DataBind();
            }
        }
        //推后一天
        protected void lb_tuihou_Click(object sender, EventArgs e)
        {
            string str_ids = Request["hf_ids"];
            if (!string.IsNullOrEmpty(str_ids))
            {
                str_ids = Helper.FormatIds(str_ids);
                DBHelper.Instance.ExeNonquery(" update worklog_list set logdate=DATEADD(day,1,logdate)  where id in ( " + str_ids + " ) and uid=" + uid + "; ");
                lv_logs.DataBind();
            }
        }
        public void MoveDay(DateTime theday)
        {
            string str_ids = Request["hf_ids"];
            if (!string.IsNullOrEmpty(str_ids))
            {
                str_ids = Helper.FormatIds(str_ids);
                // Every selected entry gets the same date, written into the statement from
                // DateTime's default string form.
                DBHelper.Instance.ExeNonquery(" update   worklog_list set logdate='" + theday + "' where id in ( " + str_ids + " ) and uid=" + uid + "; ");
                lv_logs.DataBind();
            }
        }

        //上一月
        protected void lb_prev_Click(object sender, EventArgs e)
        {
            BindMonth(-1);
        }

       
        //下一月
        protected void lb_next_Click(object sender, EventArgs e)
        {
            BindMonth(1);
        }

        //本月
        protected void lb_current_Click(object sender, EventArgs e)
        {
            BindMonth(0);
        }
          
        
        //BindMonth
        public void BindMonth(int count) {
          
        }

      protected void cal_calendar_SelectionChanged(object sender, EventArgs e)
      {
          
      }


        /// <summary>
        /// 刷新日历
        /// </summary>
      public void RefreshCalendar() {

          
      }



      protected void cal_calendar_DayRender(object sender, DayRenderEventArgs e)
      {

      }



    }
}
