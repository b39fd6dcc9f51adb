/*
 * Lets a user pick people from a searchable user list in a two-list mover control and, on Add,
 * saves the chosen right-hand entries either as plan access rows or as KPI user rows, depending on
 * the page query value. Page_Load and Search_Click both clear the left list and call SearchUser to
 * refill it. Add_Click routes to one of two writers. Each writer builds a single SQL batch with
 * one guarded statement per selected item, runs it in one call, and then closes the popup after
 * refreshing its opener.
 */
namespace Reporting.Admin
{
    using System;
    using System.Data;
    using System.Configuration;
    using System.Linq;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.Configuration;using Worklog;

    public partial class addlotuser : System.Web.UI.Page
{
  protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            this.BhMover1.LeftItems.Clear();
            SearchUser();

        }
    }


    protected void Add_Click(object sender, EventArgs e)
    {
        // Only the exact value plan_createplan selects the plan branch; any other value, including
        // a missing one, writes KPI rows.
        if (Request.QueryString["page"] == "plan_createplan")
        {
            AddPlanUser();
        }
        else
        {
            AddKPIUser();
        }
    }



  public void AddKPIUser()
  {
      int UserID = UserHelper.GetUserId;
      BhMover1.LeftItems.Clear();
      string sql = "";
      foreach (ListItem li in BhMover1.RightItems)
      {
          int kid;
          // A right-hand item whose value is not an integer is skipped, so one bad entry does not
          // stop the others from being saved.
          if (!int.TryParse(li.Value, out kid))
          {
              continue;
          }
          // Each kid gets an insert guarded by not exists, so re-adding a kid/user pair that is
          // already stored changes nothing.
          sql += @"
        
if (not exists(select * from worklog_kpi_users where kid="+kid+" and cuid="+UserID+@"))
begin
  insert into worklog_kpi_users(kid, cuid)values("+kid+"," + UserID + @" )
end
 
 
            ";
      }

      // With no valid items the batch stays empty, nothing runs, and the session cache entry is
      // left as it was.
      if (sql != "")
      {
          DBHelper.Instance.ExeNonquery(sql);
          // The session entry is keyed by the user id, and clearing it forces the next reader of
          // that cache to reload the KPI user list.
          Session[WorklogStatus.Worklog_KPI_Users + UserID] = null;
      }
      
      Page.RegisterClientScriptBlock("op", "<script>window.opener.location=window.opener.location;window.close();</script>");
  
  }
  
  public void AddPlanUser()
  {
      // int.Parse throws if planid is missing or not numeric, before the mover lists are touched.
      int PlanID = int.Parse(Request.QueryString["planid"]);
      BhMover1.LeftItems.Clear();

      string types = "只读";
      if (Request.QueryString["t"] == "w")
      {
          types = "读写";
      }
      string sql = "";
      foreach (ListItem li in BhMover1.RightItems)
      {
          int userId;
          if (!int.TryParse(li.Value, out userId))
          {
              continue;
          }
          // Unlike the KPI batch, an existing uid/planid row is updated, so its types value
          // switches to the newly chosen read-only or read-write label.
          sql += @"
        
if (not exists(select * from worklog_plan_sec where uid=" + userId + " and planid=" + PlanID + @"))
begin
  insert into worklog_plan_sec(uid, planid,types)values(" + userId + "," + PlanID + ", '"+types+@"' )
end
else
begin 
 update worklog_plan_sec set types='"+types+"' where uid=" + userId + " and planid=" + PlanID + @" 
  
end
            ";
      }

      if (sql != "")
      {
          DBHelper.Instance.ExeNonquery(sql);
      }

      // The opener is sent to the plan page for this plan id rather than simply reloaded.
      Page.RegisterClientScriptBlock("op", "<script>window.opener.location='plan_createplan.aspx?id="+PlanID+"';window.close();</script>");

  }



  protected void Search_Click(object sender, EventArgs e)
    {
        this.BhMover1.LeftItems.Clear();
        SearchUser();
    }




    private void SearchUser()
    {

        string fieldvalue =this.txt_username.Text;
        
        // The always-true 1=1 lets the optional name filter be appended with a plain "and". Each
        // entry's text is department, a dash, the display name, and the login name in brackets.
        string sql = " SELECT Uid, department+'-'+DisplayName+'('+UserName+')' as username   from users_users  where 1=1 ";
        if (fieldvalue != "")
        {
            // Quotes in the search text are doubled so the text stays inside the N'...' literal;
            // the match is a substring match on username.
            sql += " and username like N'%" + fieldvalue.Replace("'", "''") + "%'  ";
        }
        sql += "   order by department asc  ";
        DataSet ds =DBHelper.Instance.ExeDataSet(sql);
        this.BhMover1.LeftListDataSource = ds;
        this.BhMover1.LeftListDataValueField = "uid";
        this.BhMover1.LeftListDataTextField = "username";
        this.BhMover1.DataBind();
    }
}
}
