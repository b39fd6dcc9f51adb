using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Worklog.Worklog
{
	public class ajax_delete : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			string ids=Request["ids"];
			if(!string.IsNullOrEmpty(ids))
			{
				if (ids.StartsWith(","))
				{
					ids = ids.Substring(1,ids.Length-1);
				}
				if (ids.EndsWith(","))
				{
					ids = ids.Substring(0, ids.Length - 1);
				}
				foreach (string id in ids.Split(','))
				{
					int parsedId;
					if (!int.TryParse(id, out parsedId))
					{
						return;
					}
				}
				
				DBHelper.Instance.ExeNonquery(" delete from worklog_report where id in ( "+ids+" );  delete from whelpdesk_reportdetail where  rid in ( " + ids + " ); ");
			}
		}
	}
}
