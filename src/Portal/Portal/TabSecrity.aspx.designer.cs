namespace Portal.Portal
{
    public partial class TabSecrity
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.CheckBox cb_defaultpub;
        protected global::System.Web.UI.WebControls.CheckBox cb_allowdept;
        protected global::System.Web.UI.WebControls.HyperLink hl_addright;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
