namespace Worklog.Worklog
{
    public partial class Project_Addedit
    {
        protected global::System.Web.UI.WebControls.TextBox txt_startdate;
        protected global::System.Web.UI.WebControls.TextBox txt_during;
        protected global::System.Web.UI.WebControls.TextBox txt_description;
        protected global::System.Web.UI.WebControls.TextBox txt_projectname;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.DropDownList ddl_projectmgr;
        protected global::System.Web.UI.WebControls.RadioButtonList rbl_status;
        protected global::System.Web.UI.WebControls.RadioButtonList rbl_visible;
        protected global::System.Web.UI.WebControls.TextBox txt_rate;
        protected global::System.Web.UI.WebControls.TextBox txt_porder;
        protected global::System.Web.UI.WebControls.Button lb_addProj;
        protected global::System.Web.UI.WebControls.Button btn_edit;
        protected global::System.Web.UI.WebControls.Button btn_del;
        protected global::System.Web.UI.WebControls.PlaceHolder ph_back;
        protected global::System.Web.UI.WebControls.PlaceHolder ph_back2;
        protected global::System.Web.UI.WebControls.Panel pnl_detail;
        protected global::System.Web.UI.WebControls.TextBox txt_catname;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.DropDownList ddl_visible;
        protected global::System.Web.UI.WebControls.TextBox txt_orderid;
        protected global::System.Web.UI.WebControls.LinkButton lb_addcat;
        protected global::System.Web.UI.WebControls.ListView ListView1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_add;
        protected global::System.Web.UI.WebControls.ListView lv_member;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource2;
    }
}
