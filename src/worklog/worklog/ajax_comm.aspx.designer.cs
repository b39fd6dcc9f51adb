namespace Worklog.Worklog
{
    public partial class ajax_comm
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Panel pnl_rb;
        protected global::System.Web.UI.WebControls.RadioButton rbl_10;
        protected global::System.Web.UI.WebControls.RadioButton rbl_9;
        protected global::System.Web.UI.WebControls.RadioButton rbl_8;
        protected global::System.Web.UI.WebControls.RadioButton rbl_7;
        protected global::System.Web.UI.WebControls.RadioButton rbl_6;
        protected global::System.Web.UI.WebControls.RadioButton rbl_5;
        protected global::System.Web.UI.WebControls.RadioButton rbl_4;
        protected global::System.Web.UI.WebControls.RadioButton rbl_3;
        protected global::System.Web.UI.WebControls.RadioButton rbl_2;
        protected global::System.Web.UI.WebControls.TextBox txt_comm;
        protected global::System.Web.UI.WebControls.Button btnsubmit;
    }
}
