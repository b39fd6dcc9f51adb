public class AdmMaster : System.Web.UI.MasterPage
{
    public void Page_Init()
    {
        CopyRight.Check(Page);
        if (!R.IsAdmin)
        {
            Response.Redirect("../deny.aspx");
        }
      
    }
}
