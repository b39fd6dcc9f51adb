/*
 * Wraps a text box named content so a page can size it in pixels, read and write its text, and
 * switch between single-line and multi-line modes through HtmlModule. The multiline mode is the
 * only one that also shows pnlmodule.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace helpdesk.helpdesk
{
	public partial class HtmlEdit : System.Web.UI.UserControl
	{	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		public void SetControl(Control ctrl)
		{
		}
		public void GetControl(Wizard ctrl)
		{
		}
		public double Width
		{
			get
			{				
				// Value drops the unit, so the getter returns a bare number such as 300 for a
				// width set to 300px.
				return this.content.Width.Value;
			}
			set
			{
				Unit nv = new Unit(value ,UnitType.Pixel);
				this.content.Width = nv;				
			}
		}
        public double Height
        {
            get
            {
                return this.content.Height.Value;
            }
            set
            {
                Unit nv = new Unit(value, UnitType.Pixel);
                this.content.Height = nv;
            }
        }
        public string Text
		{
			get
			{				
				return this.content.Text;
			}
			set
			{
				this.content.Text = value;
			}
		}
		public string HtmlModule
		{
			set
			{
				// Matching ignores case, and a value matching none of the three names leaves the
				// control unchanged. A null value throws at ToLower.
				if( value.ToLower() =="multiline"  )
				{
					pnlmodule.Visible = true;
					this.content.TextMode =  TextBoxMode.MultiLine;
				}
				if( value.ToLower() =="simplemultiline"  )
				{
					pnlmodule.Visible = false;
					this.content.TextMode =  TextBoxMode.MultiLine;
				}
				if( value.ToLower() =="singleline"  )
				{
					pnlmodule.Visible = false;
					this.content.TextMode =  TextBoxMode.SingleLine;
				}

			}
		}
	}
}
