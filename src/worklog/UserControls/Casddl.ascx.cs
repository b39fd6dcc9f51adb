/*
 * Keeps two linked drop-down lists, projects and the categories of the chosen project, and
 * remembers both choices in session state. On first load it fills the projects and restores the
 * session's project, then fills that project's categories and restores the session's category.
 * Each user change writes the new value to session and raises CasChanged so the hosting page can
 * react.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Worklog.BLL;


namespace Worklog.UserControls
{
    /// <summary>
    /// 二级联动
    /// </summary>
    public partial class Casddl : System.Web.UI.UserControl
    {
        /// <summary>
        /// Raised after either list changes, each time with a new CasEventArgs.
        /// </summary>
        public event CasChangedEventHandler CasChanged;
        protected void Page_Load(object sender, EventArgs e)
        {
            if(!this.Page.IsPostBack)
            {
               // The project list must be filled and its selection restored first, because
               // FillCatName below reads the selected project.
               DdlHelper.FillProject(ddl_projectname);
               
               try
               {
                   // A saved value that is not in the list makes FindByValue return null; the
                   // empty catch then leaves the default selection in place.
                   if(Session["ProjectName"]!=null)
                  ddl_projectname.Items.FindByValue(Session["ProjectName"].ToString()).Selected=true;
               }
               catch
               {
               }

               DdlHelper.FillCatName(ddl_catname, ddl_projectname.SelectedItem.Value);
               try
               {
                   if (Session["CatName"] != null)
                       ddl_catname.Items.FindByValue(Session["CatName"].ToString()).Selected = true;
               }
               catch
               {
               }

            }
        }

        protected void ddl_projectname_SelectedIndexChanged(object sender, EventArgs e)
        {
            Session["ProjectName"] = ddl_projectname.SelectedItem.Value;


            // The categories are refilled for the new project. The category list is disabled when
            // the project list is disabled or when the empty-valued item is selected.
            DdlHelper.FillCatName(ddl_catname,ddl_projectname.SelectedItem.Value);
            if (!ddl_projectname.Enabled || ddl_projectname.SelectedItem.Value == "")
            {
                ddl_catname.Enabled = false;
                 
            }
            else
            {
                ddl_catname.Enabled = true;
            }
      
               OnCasChanged(new CasEventArgs());
            
           
        }

        protected void ddl_catname_SelectedIndexChanged(object sender, EventArgs e)
        {

            Session["CatName"] = ddl_catname.SelectedItem.Value;

            OnCasChanged(new CasEventArgs());
        }






        protected void OnCasChanged(CasEventArgs e)
        {
            if (CasChanged != null)
                CasChanged(this, e);
        }

    }
}
