using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Worklog.Worklog
{
    public partial class Project_AddMembers : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {

                BhMover1.LeftItems.Clear();

                SearchAD(string.Empty);
            }
        }
    

        protected void Add_Click(object sender, EventArgs e)
        {
            Session["GetMyProject"] = null;
            int pid=int.Parse(Request.QueryString["pid"]);
            ////清除
            BhMover1.LeftItems.Clear();

            string _cmdText = "";
           
            string item1 = "";
            foreach (ListItem li in BhMover1.RightItems)
            {
                item1 = li.Value;

                item1 = item1.Split('$')[0];
                int memberId;
                if (!int.TryParse(item1, out memberId)) continue;
                _cmdText = _cmdText + @"        
                if (not exists(select * from worklog_projectmembers where uid=" + memberId + " and pid=" + pid + @"))
                begin
                insert into worklog_projectmembers(uid,pid)values(" + memberId + "," + pid + @")
                end; 
            ";
            }   
            if (_cmdText != "")
            {
               DBHelper.Instance.ExeNonquery(_cmdText);
            }
            Page.RegisterClientScriptBlock("op", "<script>window.opener.location=window.opener.location;window.close();</script>");
        }

        protected void Search_Click(object sender, EventArgs e)
        {       
            BhMover1.LeftItems.Clear();

            SearchAD(txtAD.Text);

        }

        private void SearchAD(string search)
        {
              string _text="";
              string _value = "";
             
                  DataSet ds = new DataSet();
                  if (search == "")
                  {
                       ds = DBHelper.Instance.ExeDataSet(" select username,displayname,Department,tel,email,staffcode,uid from users_users order by Department asc , displayname asc ");
                  }
                  else
                  {
                       SqlParameter[] parameters = new SqlParameter[]{
                            new SqlParameter("@search","%" + search + "%")
                       };
                       ds = DBHelper.Instance.ExeDataSet(@" select username,displayname,Department,tel,email,staffcode,uid  from users_users where username+displayname like @search order by Department asc, displayname asc  ", parameters);
                  }
                  foreach (DataRow row in ds.Tables[0].Rows)
                  {

                      _text = row["DisplayName"].ToString()+" " +row["UserName"]+"（"+row["Department"]+"）";
                      _value = row["Uid"] + "$" + row["UserName"] + "$" + row["DisplayName"] + "$" + row["Department"] + "$" + row["Tel"] + "$" + row["Email"] + "$" + row["StaffCode"];
                      

                      
                      BhMover1.LeftItems.Add(new ListItem(_text, _value));
                  }
                
            
            
        }


        

    }
}
