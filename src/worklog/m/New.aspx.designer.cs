namespace Worklog.m
{
    public partial class New
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.UpdatePanel up_area;

        protected global::System.Web.UI.WebControls.DropDownList ddl_projectlist;

        protected global::System.Web.UI.WebControls.DropDownList ddl_categoryList;

        protected global::System.Web.UI.WebControls.TextBox txt_entrydate;

        protected global::System.Web.UI.WebControls.RadioButtonList ddl_priority;

        protected global::System.Web.UI.WebControls.RadioButtonList rbl_types;

        protected global::System.Web.UI.WebControls.TextBox txt_description;
    }
}
