namespace worklog.worklog
{
    public partial class worklog
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder head;
        protected global::System.Web.UI.WebControls.PlaceHolder pl_admin2;
        protected global::System.Web.UI.WebControls.Image img_avtor;
        protected global::System.Web.UI.WebControls.Literal lt_user;
        protected global::System.Web.UI.WebControls.PlaceHolder pl_admin;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
    }
}
