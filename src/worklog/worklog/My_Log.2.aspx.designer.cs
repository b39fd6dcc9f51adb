namespace Worklog.Worklog
{
    public partial class My_Log
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.DropDownList ddl_projectlist;
        protected global::System.Web.UI.WebControls.DropDownList ddl_categoryList;
        protected global::System.Web.UI.WebControls.TextBox txt_entrydate;
        protected global::System.Web.UI.WebControls.DropDownList txt_during;
        protected global::System.Web.UI.WebControls.DropDownList ddl_priority;
        protected global::System.Web.UI.WebControls.RadioButtonList rbl_types;
        protected global::System.Web.UI.WebControls.TextBox txt_description;
        protected global::System.Web.UI.WebControls.TextBox txt_attach;
        protected global::System.Web.UI.WebControls.LinkButton AddEntry;
        protected global::System.Web.UI.WebControls.TextBox txt_from;
        protected global::System.Web.UI.WebControls.TextBox txt_end;
        protected global::System.Web.UI.WebControls.TextBox txt_key;
        protected global::System.Web.UI.WebControls.DropDownList ddl_priority2;
        protected global::System.Web.UI.WebControls.DropDownList ddl_types2;
        protected global::System.Web.UI.WebControls.Button btn_search;
        protected global::System.Web.UI.WebControls.Button btn_export;
        protected global::System.Web.UI.UpdatePanel UpdatePanel2;
        protected global::System.Web.UI.WebControls.GridView gv_list;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
