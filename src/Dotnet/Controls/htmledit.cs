/*
 * Wraps one TextBox, content, as a user control. Width and Height read and write its size in
 * pixels, Text passes straight through, and the write-only HtmlModule property switches between
 * single-line and multi-line editing and shows or hides the pnlmodule panel. SetControl and
 * GetControl have empty bodies.
 */
namespace Dotnet.Controls {
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class HtmlEdit : System.Web.UI.UserControl
{
    protected Panel pnlmodule;
    protected TextBox content;

    private void Page_Load(object sender, EventArgs e)
    {
        
    }
    public void SetControl(System.Web.UI.Control ctrl)
    {
    }

    public void GetControl(System.Web.UI.WebControls.Wizard ctrl)
    {
    }

    /// <summary>
    /// The getter returns Unit.Value without its unit type, so a size set elsewhere in another unit
    /// comes back as a bare number.
    /// </summary>
    public double  Width
    {
        get
        {
            return this.content.Width.Value;
        }
        set
        {
            this.content.Width = new Unit(value, UnitType.Pixel);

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
            this.content.Height = new Unit(value, UnitType.Pixel);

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

    /// <summary>
    /// Matching ignores case. "MultiLine" shows pnlmodule, "SimpleMultiline" hides it, and any
    /// other value leaves both the panel and the text mode unchanged. A null value throws at
    /// ToLower.
    /// </summary>
    public string HtmlModule
    {
        set {

            if (value.ToLower() == "multiline") {
                this.pnlmodule.Visible = true;
                this.content.TextMode = TextBoxMode.MultiLine;
            }

            if (value.ToLower() == "simplemultiline")
            {
                this.pnlmodule.Visible = false;
                this.content.TextMode = TextBoxMode.MultiLine;
            }
            if (value.ToLower() == "singleline")
            {
                this.pnlmodule.Visible = false;
                this.content.TextMode = TextBoxMode.SingleLine;
            }  
                

        }
    }
}
}
