/*
 * Work-log statistics for a chosen set of users over a date range. On first load the range
 * defaults to the last seven days, and the list box is filled with the users the current user may
 * see, as worked out by GetSql's script. btn_gen_Click turns the selection into a comma list of
 * ids. Depending on the radio choice, it then renders a per-day table, per-person template reports
 * or a ranking of summed hours, and shows only that choice's panel. GetWidth sizes the ranking's
 * bars from the total kept in hf_during.
 */
namespace Worklog.Worklog {
using System;
using System.Text;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public class kpitable : System.Web.UI.Page {
    protected ListBox ddl_listbox;
    protected TextBox txt_from;
    protected TextBox txt_end;
    protected RadioButtonList ddl_types;
    protected Button btn_gen;
    protected Panel pnl_table;
    protected Literal lt_tr;
    protected Panel pnl_list;
    protected Literal lt_list;
    protected Panel pnl_kpi;
    protected HiddenField hf_during;
    protected GridView gv_kpi;

    /// <summary>
    /// Set from the current user on every request, before GetSql embeds it in the script text.
    /// </summary>
    int uid = 0;
    protected void Page_Load(object sender, EventArgs e)
    {
        uid = UserHelper.GetUserId;

        if (!Page.IsPostBack)
        {
             
            txt_from.Text = DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd");
            txt_end.Text = DateTime.Today.ToString("yyyy-MM-dd");

            BindUsers();
        }

        
    }


    public void BindUsers()
    {
        // GetSql leaves @sql holding a UNION of uid queries. exec wraps that in an IN clause, so
        // the list box gets one item per visible user, with text "department-displayname" and
        // value uid.
        string sql = GetSql() + @"
            exec (' select uid, username ,email,department,office, (department+''-''+displayname) as displayname,sex,avtor from users_users where uid in ('+@sql+') order by department ')
        ";


        this.ddl_listbox.DataSource = DBHelper.Instance.ExeDataSet(sql);
        this.ddl_listbox.DataTextField = "displayname";
        this.ddl_listbox.DataValueField = "uid";
        this.ddl_listbox.DataBind();

    }

    public string GetSql()
    {
        string sql = @"  


declare @uid int
declare @c int
declare @allowdeptaccess int
declare @sql nvarchar(3000)

set @uid="+uid + @"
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
set @sql=@sql+ ' select  users_users.uid   from worklog_outlook_secrity inner join users_users on worklog_outlook_secrity.name=users_users.username where   attribute=''user'' and worklog_outlook_secrity.uid="+ uid + @"    union ' 

 
/* setting allow group */

set @sql=@sql+ 'select uid from
users_users where department in 
(select name from  worklog_outlook_secrity where  attribute=''group'' and worklog_outlook_secrity.uid=" + uid + " )   '\r\n\r\n "; 

        return sql;

    }


    protected void btn_gen_Click(object sender, EventArgs e)
    {
        

        // The end date gets one extra day so that "logdate < dt2" covers the whole end day. Equal
        // from and end dates therefore give a one-day range. A blank or malformed box makes
        // DateTime.Parse throw.
        DateTime dt1 = DateTime.Parse(txt_from.Text);
        DateTime dt2 = DateTime.Parse(txt_end.Text).AddDays(1);
        int days = (dt2 - dt1).Days;
        
        string ids = "";

        foreach (ListItem li in this.ddl_listbox.Items)
        {
            if (li.Selected)
            {
                // long.Parse keeps the list numeric. Selecting uids 3 and 7 builds "3,7,", and the
                // trailing comma is trimmed below.
                ids +=  long.Parse(li.Value).ToString() +",";
                
            }
        }

        if(ids.StartsWith(",")){
            ids = ids.Substring(1, ids.Length -1);
        }

        if (ids.EndsWith(","))
        {
            ids = ids.Substring(0, ids.Length - 1);
        }


        // An empty selection only shows a prompt and leaves the panels as they were.
        if (ids == ""){

             Helper.Result(this, "请选择用户");
        }else
        {
                // Each branch shows its own panel and hides the other two. A value matching none
                // of the branches changes nothing.
                if ( this.ddl_types.SelectedItem.Value == "day")
                {
                    this.pnl_table.Visible = true;
                    this.pnl_list.Visible = false;
                    this.pnl_kpi.Visible = false;

                    this.lt_tr.Text = ""; 
                    GenTable(dt1, dt2, ids); ;
                }

                if ( this.ddl_types.SelectedItem.Value == "people")
                {
                    this.pnl_table.Visible = false;
                    this.pnl_list.Visible = true;
                    this.pnl_kpi.Visible = false;

                    lt_list.Text = ""; 
                    GenList(dt1, dt2, ids);
                }


                if ( this.ddl_types.SelectedItem.Value == "kpi")
                {

                    // The combined hours of all selected users go into hf_during so that GetWidth
                    // can compute each row's share. A null or DBNull sum, which occurs when there
                    // are no rows, becomes "0".
                    object during = DBHelper.Instance.ExeScalar("select  SUM(during) as during  from  worklog_list  where logdate>='" + dt1 + "'   and logdate<'" + dt2 + "'  and uid in (" + ids + ")");

                    if (during == null || during ==DBNull.Value  ){ during = "0"; }
                    this.hf_during .Value = during .ToString(); 
                    this.pnl_table.Visible = false;
                    this.pnl_list.Visible = false;
                    this.pnl_kpi.Visible = true;
                    GenKpi(dt1, dt2, ids);
                }

        }


        

        
    }

    /// <summary>
    /// Returns an inline width as a percentage of the total. With hf_during "40" and a row value of
    /// 10, tt is 25 and the result is " style='width:25%'". An empty or "0" total returns an empty
    /// string.
    /// </summary>
    public string GetWidth(object currentduring)
    {
        if (hf_during.Value=="0" || hf_during.Value=="") 
            return "";
        else
        {
            float tt = (float.Parse(currentduring.ToString()) / float.Parse(hf_during.Value)) * 100;

            return " style='width:" +  tt  + "%'";
        }
    }
    public void GenKpi(DateTime dt1, DateTime dt2, string uids)
    {

         // Totals are grouped by username, largest first. The column aliases become the grid's
         // headers.
         string sql = @"  select username as 姓名,  SUM(during) as 时长  from  worklog_list  where logdate>='" + dt1 + "'   and logdate<'" + dt2 + "'  and uid in (" + uids + ")  group by username order by SUM(during) desc ";


         DataSet ds = DBHelper.Instance.ExeDataSet(sql);
        this.gv_kpi.DataSource = ds;
        this.gv_kpi.DataBind();

    }

    /// <summary>
    /// Sends three batches, each holding one SELECT per user in the order of uids. Table i of every
    /// DataSet therefore belongs to arr[i], and this pairing lets the loop below read one user's
    /// profile, totals and entries together.
    /// </summary>
    public void GenList(DateTime dt1, DateTime dt2, string uids)
    {
        StringBuilder sb = new StringBuilder();


        string[] arr = uids.Split(',');
        int length = arr.Length;

        string sql1 = "";
        string sql2 = "";
        string sql_users = "";



        for (int i = 0; i < length; i++)
        {
            // A uid with no users_users row yields an empty table i, and Rows[0] below then
            // throws.
            sql_users += " select  uid, displayname,Department,avtor from  users_users where  uid='" + arr[i] + "'; ";

            //这个人的所有任务时间之和
            sql1 += "  select sum(during) as during, COUNT(*) as count from worklog_list where logdate>='" + dt1 + "'   and logdate<'" + dt2 + "'  and  uid='" + arr[i] + "'; ";
             
            //这个人、这段时间、所有的任务条目
            sql2 += "  select  logdate, during, status, name, username from worklog_list  where logdate>='" + dt1 + "'   and logdate<'" + dt2 + "'  and  uid='" + arr[i] + "'; ";
        }

        DataSet dsUsers = DBHelper.Instance.ExeDataSet(sql_users);
        DataSet dsResult1 = DBHelper.Instance.ExeDataSet(sql1);
        DataSet dsResult2 = DBHelper.Instance.ExeDataSet(sql2);



        //1 得到模板
        string template = "";

        string detail = "";
        for (int i = 0; i < length; i++)
        {
             detail = "";  //清空一个人详细内容的记录

             // The template is read again for each user because the previous pass replaced its
             // placeholders. The path is relative to this page's folder. A user with no entries
             // has a DBNull sum, which shows as empty, while the count shows 0.
             template = System.IO.File.ReadAllText(Server.MapPath("../template/listreport.txt"));

             //2步  替换对应的变量
            
            //替换头像
             template = template.Replace("$avtor$", "<img class=theavtor src=" + dsUsers.Tables[i].Rows[0]["avtor"].ToString() + "> "); 
             //用户名
             template = template.Replace("$username$", "<div class=theusername>" + HttpUtility.HtmlEncode(dsUsers.Tables[i].Rows[0]["displayname"].ToString()) + " </div> ");
             //部门
             template = template.Replace("$dept$", "<div class=thedept>" + HttpUtility.HtmlEncode(dsUsers.Tables[i].Rows[0]["Department"].ToString()) + " </div> ");
             // 总时间
             template = template.Replace("$totalhour$", "<span class=thetotalhour>" + dsResult1.Tables[i].Rows[0]["during"].ToString() + " </span> ");
             // 总条目
             template = template.Replace("$count$", "<span class=thecount>" + dsResult1.Tables[i].Rows[0]["count"].ToString() + " </span> ");

             //生成明细统计

             detail = "<table class=thedetail>";

             DataRow dr;

             int totalcount = dsResult2.Tables[i].Rows.Count;
             // Each entry becomes a row holding its name and date, a status image chosen by the
             // status value, and its duration.
             for (int j = 0; j < totalcount; j++)
             {

                 dr = dsResult2.Tables[i].Rows[j];
                 detail += "<tr class=thetr>";
                 detail += "<td class=thecol3> <div class=thename>  " + HttpUtility.HtmlEncode(dr["name"].ToString()) + "(<span class=thehour>" + DateTime.Parse(dr["logdate"].ToString()).ToString("yyyy-MM-dd") + "</span>) </div>  </td>";
                 detail += "<td class=thecol2> <img src=images/status/" + dr["status"] + ".jpg> </td>";
                 detail += "<td class=thecol1>" + dr["during"] + "</td>";
                 detail += "</tr>";
             }

             detail += "</table>";

             // $detail$ is replaced last, so the earlier replacements never scan the detail HTML.
             template = template.Replace("$detail$", detail);
             sb.Append(template);


        }
        lt_list.Text = sb.ToString();


    }









    /// <summary>
    /// Renders one row per day, from dt1 up to but not including dt2. Both batches hold one SELECT
    /// per day, so table idx is that day's count in ds and that day's entries in ds2. idx advances
    /// once per pass to keep that pairing. DATEDIFF(d, day, logdate)=0 matches any time on that
    /// calendar day.
    /// </summary>
    public void GenTable(DateTime dt1, DateTime dt2, string ids)
    {
        StringBuilder sb =new StringBuilder();
        int days = (dt2 - dt1).Days;

        string item = "";
        string item2 = "";

        for (int i = 0; i < days; i++)
        {
            // A three-day range builds three statements, so each DataSet has tables 0 to 2.
            item += "  select  COUNT(*) as count from worklog_list where DATEDIFF(d,'" + dt1.AddDays(i) + "',logdate)=0  and  uid in (" + ids + ") ; ";
            item2 += "  select  name, username from worklog_list where DATEDIFF(d,'" + dt1.AddDays(i) + "',logdate)=0  and  uid in (" + ids + ") ; ";
        }

        DataSet ds = DBHelper.Instance.ExeDataSet(item);
        DataSet ds2 = DBHelper.Instance.ExeDataSet(item2);
         
        int idx = 0;

         string col1 = "";
         string col2 = "";
         string col3 = "";
         string col4 = "";
         string col5 = "";



        for (DateTime dt = dt1; dt < dt2; dt = dt.AddDays(1))
        {

            col1 = "";
            col2 = "";
            col3 = "";

             col1 = "<div class=date>"+ dt.ToString("yyyy-MM-dd") +   "</div>" +  CldHelper.Week(dt  );

             string txt = ds.Tables[idx].Rows[0]["count"].ToString();
             // A day without entries shows "--" instead of 0.
             if (txt == "0")
             {
                 txt = "--";
             }

            col2 = txt;
            int idx2 = 1;
            // Entries are numbered from 1 within each day. Each shows its name and username, both
            // HTML-encoded.
            foreach (DataRow dr in ds2.Tables[idx].Rows)
            {

                col3 += "<span class=idx>" + idx2 + ".</span>" + HttpUtility.HtmlEncode(dr["name"].ToString()) + "<span class=user>(" + HttpUtility.HtmlEncode(dr["username"].ToString()) + ")</span> <br>";
                idx2++;
            }

            idx++;

            
            // The last two cells are left empty.
            sb.Append("<tr class=item><td class=col1>"+ col1 +"</td> <td class=col2>"+ col2 +"</td> <td class=col3>"+ col3 +"</td> <td>&nbsp;</td> <td>&nbsp;</td></tr> " );

        }
        this.lt_tr.Text = sb.ToString();
    }


}
}
