namespace Worklog.worklog
{
    public partial class Mate_Log
    {
        protected global::System.Web.UI.WebControls.HiddenField hf_ispc;

        protected global::System.Web.UI.WebControls.HiddenField hf_ismgr;

        protected global::System.Web.UI.WebControls.ListBox lv_proj;

        protected global::System.Web.UI.WebControls.TextBox txt_from;

        protected global::System.Web.UI.WebControls.TextBox txt_end;

        protected global::System.Web.UI.WebControls.Button btn_search;

        protected global::System.Web.UI.WebControls.Button Button1;

        protected global::System.Web.UI.WebControls.Button Button2;

        protected global::System.Web.UI.WebControls.Button Button3;

        protected global::System.Web.UI.WebControls.Button Button4;

        protected global::System.Web.UI.WebControls.Button Button5;

        protected global::System.Web.UI.WebControls.Label lbl_logs;
    }
}
