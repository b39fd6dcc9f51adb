namespace Worklog.Worklog
{
    public partial class Default
    {
        protected global::EeekSoft.Web.PopupWin popupWin;
    }
}
