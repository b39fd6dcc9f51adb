namespace Worklog.m
{
    public partial class addcal
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txt_content;
        protected global::System.Web.UI.WebControls.TextBox txt_date;
        protected global::System.Web.UI.WebControls.TextBox txt_start;
        protected global::System.Web.UI.WebControls.TextBox txt_end;
        protected global::System.Web.UI.WebControls.Button btn_add;
        protected global::System.Web.UI.WebControls.Repeater rpt_lists;
    }
}
