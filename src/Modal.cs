/*
 * Registers a startup script that passes a result to the parent page's ModalClosed and then closes
 * the layer frame.
 */
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;

/// <summary>
/// 弹出层(layer iframe)中的页面关闭自己:把结果交给父页面打开弹出层时给的回调 ModalClosed(result),再关闭弹出层
/// </summary>
public class Modal
{
    public static void Close(Page page)
    {
        Close(page, null);
    }

    public static void Close(Page page, object result)
    {
        // Serialize(null) emits null, so the parameterless Close still calls ModalClosed, with
        // null.
        string script = "var p=window.parent;if(p.ModalClosed)p.ModalClosed(" + new JavaScriptSerializer().Serialize(result) + ");"
            + "if(p.layer)p.layer.close(p.layer.getFrameIndex(window.name));";
        // Because the key is fixed, a second Close in the same request has no effect.
        page.ClientScript.RegisterStartupScript(typeof(Modal), "close", script, true);
    }
}
