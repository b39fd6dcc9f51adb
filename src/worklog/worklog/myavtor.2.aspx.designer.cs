namespace Worklog.worklog
{
    public partial class MyAvtor
    {
        protected global::System.Web.UI.WebControls.Image img_avtor;
    }
}
