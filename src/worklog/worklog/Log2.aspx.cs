/*
 * Shows the work log entries of colleagues the current user may view, one calendar month at a
 * time, chosen by person or by department. GetSql produces a T-SQL prefix that fills a variable
 * with the allowed user ids. BindUser, BindList and BindListByDept each append a query that runs
 * against that set. The viewing mode lives in ViewState under ViewBy and the shown month in
 * lb_current.CommandArgument, and every handler routes through the same mode check to rebuild the
 * list. The final select is kept in ViewState so paging postbacks reuse it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


/// <summary>
///  按人查看
/// </summary>
namespace worklog.worklog
{
   public class Log_Mate : System.Web.UI.Page
    {
        protected System.Web.UI.ScriptManager ScriptManager1;
        protected global::Worklog.UserControls.Logs log1;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected System.Web.UI.WebControls.LinkButton lb_people;
        protected System.Web.UI.WebControls.LinkButton lb_dept;
        protected System.Web.UI.WebControls.CheckBoxList cbl_users;
        protected System.Web.UI.WebControls.LinkButton lb_prev;
        protected System.Web.UI.WebControls.LinkButton lb_current;
        protected System.Web.UI.WebControls.LinkButton lb_next;
        protected System.Web.UI.WebControls.CheckBox cb_px;
        protected System.Web.UI.WebControls.ListView lv_logs;
        protected System.Web.UI.WebControls.DataPager DataPager1;
        protected System.Web.UI.WebControls.SqlDataSource sqldatasource1;

       public int uid=0;
        public string username="";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid =UserHelper.GetUserId;
            username = UserHelper.GetUserName;
            if (!Page.IsPostBack)
            {
                // The shown month starts at today. Its full date string in CommandArgument is the
                // anchor that BindMonth parses and the month filter uses.
                lb_current.Text = DateTime.Today.ToString("yyyy年MM月");
                lb_current.CommandArgument = DateTime.Today.ToString();
                lb_people.CssClass = "btn btn-primary";
                lb_dept.CssClass="btn btn-default";
                // People mode is the default. The mode is stored as the link's CommandName and
                // compared against ViewByPeople everywhere.
                ViewState["ViewBy"] = lb_people.CommandName;
                Bind();
             
            }
            else if (ViewState["sql"] != null)
            {
                // Restores the saved statement so a paging postback queries the same selection as
                // before.
                sqldatasource1.SelectCommand = ViewState["sql"].ToString();//翻页时沿用所选的查询
            }
        }

       

        /// <summary>
        /// 绑定人员
        /// </summary>
       public void Bind()
       {
           // The checkbox list is rebuilt first because both list methods read its items and
           // selection.
           BindUser();
           if (ViewState["ViewBy"].ToString() == "ViewByPeople")
           {
               BindList();
           }
           else
           {
               BindListByDept(); 
           }
       }

        /// <summary>
        /// 上一月
        /// </summary>
       protected void lb_prev_Click(object sender, EventArgs e)
       {
           BindMonth(-1);
       }

        /// <summary>
        /// 下一月
        /// </summary>
       protected void lb_next_Click(object sender, EventArgs e)
       {
           BindMonth(1);
       }

        /// <summary>
        /// 本月
        /// </summary>
        protected void lb_current_Click(object sender, EventArgs e)
        {
            BindMonth(0);
        }

       public void BindMonth(int count) {
           // Moves the anchor by count months from its stored value, so 0 keeps the shown month
           // and lb_current_Click only rebinds. From a day in January, -1 lands on the same day in
           // December of the year before.
           DateTime dt = DateTime.Parse(lb_current.CommandArgument.ToString()).AddMonths(count);
           lb_current.Text =  dt.ToString("yyyy年MM月");
           lb_current.CommandArgument = dt.ToString();
           if (ViewState["ViewBy"].ToString() == "ViewByPeople")
           {
               BindList();
           }
           else
           {
               BindListByDept(); 
           }
       }


       /// <summary>
       /// 绑定人员
       /// </summary>
       public void BindUser()
       {
           cbl_users.Items.Clear();
           string sql="";
           // People mode lists each allowed user as display name with department, valued by uid.
           // Department mode lists each distinct department once, with the name as both text and
           // value.
           if(ViewState["ViewBy"].ToString()=="ViewByPeople"){
               sql = GetSql() + " exec (' select uid, displayname,department from users_users where uid in ('+@sql+')')";
               DataSet ds = DBHelper.Instance.ExeDataSet(sql);
               ListItem li=new ListItem();
               foreach (DataRow r in ds.Tables[0].Rows)
               {
                   li = new ListItem();
                   li.Text = r["displayname"] + "(" + r["department"] + ")";
                   li.Value = r["uid"].ToString();
                   cbl_users.Items.Add(li);
               }
           }
           else
           {
               sql = GetSql()+" exec (' select department from users_users where uid in ('+@sql+') group by department ')   ";
               DataSet ds = DBHelper.Instance.ExeDataSet(sql);
               ListItem li=new ListItem();
               foreach (DataRow r in ds.Tables[0].Rows)
               {
                   li = new ListItem();
                   li.Text = r["department"].ToString();
                   li.Value = r["department"].ToString();
                   cbl_users.Items.Add(li);
               }
           }
       }

       public string GetSql() {
           
           // The batch fills @sql with up to three subqueries joined by union. The first adds
           // users in the caller's own department, unless a worklog_outlook_setting row for the
           // caller sets allowdeptaccess to something other than 1. The second adds users granted
           // by username with attribute user, and the third adds users in departments granted with
           // attribute group. Quotes inside are doubled because the text is later run through
           // exec. Callers append their own exec that uses @sql.
           string sql = @"  

declare @uid int
declare @c int
declare @allowdeptaccess int
declare @sql nvarchar(3000)

set @uid="+uid+@"
set @allowdeptaccess=1
set @sql='' 
select @c=count(*) from worklog_outlook_setting where uid=@uid

if(@c>0)
begin
 select @allowdeptaccess=allowdeptaccess from worklog_outlook_setting where uid=@uid
end

if(@allowdeptaccess=1)
begin
  /* allow dept access */
set @sql=@sql+ ' select uid from users_users where department =(select department from users_users where uid='+CONVERT(nvarchar(20),@uid)+')     union  '
end


/* setting allow user */
set @sql=@sql+ ' select  users_users.uid   from worklog_outlook_secrity inner join users_users on worklog_outlook_secrity.name=users_users.username where   attribute=''user'' and worklog_outlook_secrity.uid=" + uid + "    union ' \r\n\r\n \r\n/* setting allow group */\r\n\r\nset @sql=@sql+ 'select uid from\r\nusers_users where department in \r\n(select name from  worklog_outlook_secrity where  attribute=''group'' and worklog_outlook_secrity.uid=" + uid + " )   '\r\n\r\n ";
           
           return sql;
       }


       /// <summary>
       /// 绑定日志
       /// </summary>
      public void BindList() {
            string ids="";
            string ids2="";
            string uids="";
            string sql="";
            // Collects ids of checked items and, separately, of all items, so an empty selection
            // falls back to everyone listed.
            foreach (ListItem li in cbl_users.Items)
            {
                //单选
                if (li.Selected)
                {
                    if (li.Value != "")
                    {
                        ids = ids + li.Value + ",";
                    }
                }
                //全选
                if (li.Value != "")
                {
                    ids2 = ids2 + li.Value + ",";    
                }
            }
            if (!string.IsNullOrEmpty(ids))
            {
                uids = Helper.FormatIds(ids);
            }
            else
            {
                uids = Helper.FormatIds(ids2);
            }

            // With no ids left the method stops, and the list keeps its previous binding.
            if (uids == "") return;
            sql = " select id, status, name, logdate, catname, syscat, username from worklog_list  where uid in (" + uids + ") ";
            // A month difference of 0 keeps only entries in the same calendar month as the anchor
            // date.
            sql = sql + " and datediff(m,logdate,'" + lb_current.CommandArgument + "')=0   ";

            // Checking cb_px shows the newest date first; unchecked shows the oldest first.
            if (cb_px.Checked)
            {
                sql = sql + " order by logdate desc  ";
            }
            else
            {
                sql = sql + " order by logdate asc  ";
            }

                sqldatasource1.SelectCommand = sql;
                // Saved so Page_Load can restore it on later postbacks.
                ViewState["sql"] = sql;
               
                lv_logs.DataBind();
        }

        public void BindListByDept()
        {
            string sql = GetSql()+ " exec (' select uid  from users_users where uid in ('+@sql+')')";
            // Start of a second statement that keeps only allowed users whose department matches
            // one of the checked items. Its parentheses and string are closed after the loop.
            string sql2 = GetSql()+ " exec (' select uid from users_users where uid in ('+@sql+') and (     ";
            DataSet ds = new DataSet();
            string ids = "";
            string ids2 = "";
            string uids = "";
            string selected = "";
            foreach (ListItem li in cbl_users.Items)
            {
                //单选
                if (li.Selected)
                {
                    if (li.Value != "")
                    {
                        selected = selected + "1";
                        // Quotes in department names are quadrupled because the name sits inside a
                        // string that is itself inside the exec string. Each condition ends in or,
                        // so a fixed final condition is added after the loop to close the chain.
                        sql2 = sql2 + " ( Department=''" + li.Text.Replace("'", "''''") + "'' ) or ";
                    }
                }
            }
            // selected acts only as a flag; with no department checked, all allowed users are
            // used.
            if (selected != "")
            {
                sql2 =sql2+ " ( Department=''dotnet'' )) ')";
                ds = DBHelper.Instance.ExeDataSet(sql2);
            }
            else {
                ds = DBHelper.Instance.ExeDataSet(sql);
            }

            foreach (DataRow r in ds.Tables[0].Rows)
            {
                // The matching user ids are joined with commas and then passed through
                // Helper.FormatIds, as in BindList.
                uids = uids + r["uid"] + ",";
            }

            if (!string.IsNullOrEmpty(uids))
            {
                ids = Helper.FormatIds(uids);
            }

            if (ids == "") return;
            string sql3 = " select id, status, name, logdate,catname, syscat, username from worklog_list  where uid in (" + ids + ") ";
            sql3 = sql3 + " and datediff(m,logdate,'" + lb_current.CommandArgument + "')=0   ";

            if (cb_px.Checked)
            {
                sql3 = sql3 + " order by logdate desc  ";
            }
            else
            {
                sql3 = sql3 + " order by logdate asc  ";
            }
     
            sqldatasource1.SelectCommand = sql3;
            ViewState["sql"] = sql3;
            
            lv_logs.DataBind();
        }

       public string FormatDt(object dt) {
            DateTime _dt = DateTime.Parse(dt.ToString());
            return _dt.ToString("MM-dd") + "(" + CldHelper.Week(_dt) + ")";
       
       }

 
       //绑定日志
       protected void cbl_users_SelectedIndexChanged(object sender, EventArgs e)
       {
           if (ViewState["ViewBy"].ToString() == "ViewByPeople")
           {
               BindList();
           }
           else
           {
               BindListByDept();
           }
       }
       /// <summary>
       /// Binds in people mode whatever the current mode is.
       /// </summary>
       protected void Button1_Click(object sender, EventArgs e)
       {
           BindList();
       }

       protected void lb_people_Click(object sender, EventArgs e)
       {
           lb_people.CssClass = "btn btn-primary";
           lb_dept.CssClass = "btn btn-default";
           // Switching mode swaps which link is highlighted and rebuilds the checkbox list, since
           // its items differ between people and departments.
           ViewState["ViewBy"] = lb_people.CommandName;
           Bind();
           
       }
       protected void lb_dept_Click(object sender, EventArgs e)
       {
           lb_people.CssClass = "btn btn-default";
           lb_dept.CssClass = "btn btn-primary";
           ViewState["ViewBy"] = lb_dept.CommandName;
           Bind();
       }
       protected void cb_type_CheckedChanged(object sender, EventArgs e)
       {

           if (ViewState["ViewBy"].ToString() == "ViewByPeople")
           {
               BindList();
           }
           else
           {
               BindListByDept();
           }

       }
    }
}
