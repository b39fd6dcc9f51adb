namespace Worklog.worklog
{
    public partial class Task_Detail
    {
        protected global::System.Web.UI.WebControls.HiddenField hf_author;

        protected global::Worklog.UserControls.basicuserinfo basicuserinfo1;

        protected global::System.Web.UI.WebControls.RadioButtonList rbl_status;

        protected global::System.Web.UI.WebControls.LinkButton lb_close;

        protected global::System.Web.UI.WebControls.LinkButton lb_del;

        protected global::System.Web.UI.WebControls.TextBox txt_subject;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::System.Web.UI.WebControls.TextBox txt_attr;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator4;

        protected global::System.Web.UI.WebControls.TextBox txt_from;

        protected global::System.Web.UI.WebControls.TextBox txt_to;

        protected global::System.Web.UI.WebControls.TextBox txt_per;

        protected global::System.Web.UI.WebControls.DropDownList ddl_priority;

        protected global::System.Web.UI.WebControls.TextBox txt_during;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;

        protected global::System.Web.UI.WebControls.TextBox txt_rang;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;

        protected global::System.Web.UI.WebControls.TextBox txt_assignuser;

        protected global::System.Web.UI.WebControls.Button btnUpdate;

        protected global::System.Web.UI.WebControls.Repeater rpt_users;
    }
}
