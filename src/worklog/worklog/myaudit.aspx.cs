/*
 * Lists reports awaiting the current user's review next to those already handled. SqlDataSource1
 * selects reports whose worklog_commlog row for this user has isprocess 0, and SqlDataSource2
 * those with isprocess 1, both newest first. GetCommStatus and GetList serve the markup.
 */
namespace Worklog.Worklog {
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class myaudit : System.Web.UI.Page {
    protected global::Worklog.UserControls.Rpt log1;
    protected ListView ListView1;
    protected SqlDataSource SqlDataSource1;
    protected GridView gv_audited;
    protected SqlDataSource SqlDataSource2;

    protected void Page_Load(object sender, EventArgs e)
    {

        this.SqlDataSource1.SelectCommand = @" select commstatus, contents, id,uid,username,types,createdate,subject from  worklog_report where       id in
(  
  select rid from worklog_commlog where toid=" + UserHelper.GetUserId + @" and isprocess=0
)    order by createdate desc
 ";


        this.SqlDataSource2.SelectCommand = @" select commstatus, contents, id,uid,username,types,createdate,subject from  worklog_report where       id in
(  
  select rid from worklog_commlog where toid=" + UserHelper.GetUserId + @" and isprocess=1
)    order by createdate desc
 ";

    }
    /// <summary>
    /// Maps a status to an icon. An empty value gives no markup, and -1 gives a fixed icon. Any
    /// other value goes after "00" in the file name, so 2 gives images/audit/002.small.gif. A null
    /// argument throws at ToString.
    /// </summary>
    public string GetCommStatus( object i)
    {
        if(i.ToString()==""){
            return "";
        }
        else if( i.ToString()=="-1"){
            return "<img src=images/move.png title=已提交审批 >";
        }

        return "<img src=images/audit/00" + i + ".small.gif >";
    }
    protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
    {

        e.Command.Parameters["@uid"].Value = UserHelper.GetUserId;
    }

    /// <summary>
    /// Returns a group's list entries in orderid order, found through worklog_list_group. gid's
    /// string form is placed directly into the SQL.
    /// </summary>
    public DataSet GetList(object gid)
    {
        string sql = @" select  id,name,color,logdate,status,catname from worklog_list where id in
 (
 select listid from worklog_list_group where groupid=" + gid +  @") order by orderid asc  ";

        return DBHelper.Instance.ExeDataSet(sql);
        
    }
}
}
