/*
 * Renders a pair of multi-select lists with move buttons and carries both lists across postbacks
 * in hidden fields. Data binding fills LeftItems and RightItems from their sources. Render writes
 * the two selects, four buttons and two hidden inputs preset to Pack of each list. Before each
 * submit the registered script rewrites the hidden inputs from the current options, and
 * LoadPostData unpacks them back, so both collections hold the user's moves after a postback.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Zalvatro.Controls
{
    /// <summary>
    /// 左右两个列表框和移动按钮,左边是待选项,右边是已选项。
    /// 右边列表框的客户端id为 ClientID + "_rightlstbox",左边为 ClientID + "_leftlstbox";
    /// 提交前两边的项(值:文本)写入隐藏域,回发后由 LeftItems/RightItems 读出。
    /// </summary>
    [ToolboxData("<{0}:xMover runat=server></{0}:xMover>")]
    public class xMover : WebControl, IPostBackDataHandler, INamingContainer
    {
        /// <summary>
        /// Neither collection is saved in view state here: after a postback the contents come from
        /// LoadPostData, otherwise from data binding.
        /// </summary>
        private ListItemCollection leftItems = new ListItemCollection();
        private ListItemCollection rightItems = new ListItemCollection();

        public ListItemCollection LeftItems
        {
            get { return leftItems; }
        }

        public ListItemCollection RightItems
        {
            get { return rightItems; }
        }

        public object LeftListDataSource { get; set; }
        public string LeftListDataTextField { get; set; }
        public string LeftListDataValueField { get; set; }
        public object RightListDataSource { get; set; }

        protected override void OnDataBinding(EventArgs e)
        {
            base.OnDataBinding(e);
            if (LeftListDataSource != null)
            {
                Fill(leftItems, LeftListDataSource, LeftListDataTextField, LeftListDataValueField);
            }
            if (RightListDataSource != null)
            {
                // The right list is filled with no field names, so each object's string form
                // becomes both text and value; a string array {"a","b"} gives the items a/a and
                // b/b.
                Fill(rightItems, RightListDataSource, null, null);
            }
        }

        //数据源可以是 DataSet、DataTable 或任意集合
        private static void Fill(ListItemCollection items, object source, string textfield, string valuefield)
        {
            items.Clear();
            // Only the first table of a DataSet is read. An IListSource such as a DataTable then
            // yields its list of rows, which DataBinder.GetPropertyValue reads by column name. A
            // source that is not enumerable fails the cast below.
            if (source is System.Data.DataSet) source = ((System.Data.DataSet)source).Tables[0];
            if (source is IListSource) source = ((IListSource)source).GetList();
            IEnumerable list = (IEnumerable)source;
            foreach (object o in list)
            {
                string text = string.IsNullOrEmpty(textfield) ? Convert.ToString(o) : DataBinder.GetPropertyValue(o, textfield, null);
                string value = string.IsNullOrEmpty(valuefield) ? text : DataBinder.GetPropertyValue(o, valuefield, null);
                items.Add(new ListItem(text, value));
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // xMover_move moves the selected options, or all of them when the flag is true; i--
            // keeps the option that shifts into a removed slot from being skipped. xMover_save
            // writes each list as comma-joined value:text pairs, with both parts escaped so inner
            // commas and colons cannot split them.
            Page.ClientScript.RegisterClientScriptBlock(typeof(xMover), "xMover", @"<script type=""text/javascript"">
function xMover_move(id, from, to, all) {
    var f = document.getElementById(id + from), t = document.getElementById(id + to);
    for (var i = 0; i < f.options.length; i++) {
        var o = f.options[i];
        if (all || o.selected) { t.options.add(new Option(o.text, o.value)); f.remove(i); i--; }
    }
}
function xMover_save(id) {
    var names = ['_leftlstbox', '_rightlstbox'], fields = ['_left', '_right'];
    for (var k = 0; k < 2; k++) {
        var l = document.getElementById(id + names[k]), s = [];
        if (!l) return;
        for (var i = 0; i < l.options.length; i++) s.push(encodeURIComponent(l.options[i].value) + ':' + encodeURIComponent(l.options[i].text));
        document.getElementById(id + fields[k]).value = s.join(',');
    }
}
</script>");
            // Each ClientID registers its own submit statement, so every instance on the page
            // saves its lists before the form posts.
            Page.ClientScript.RegisterOnSubmitStatement(typeof(xMover), ClientID, "xMover_save('" + ClientID + "');");
        }

        protected override void Render(HtmlTextWriter writer)
        {
            string id = ClientID;
            writer.Write("<table id=\"" + id + "\" class=\"xmover\"><tr><td>");
            RenderList(writer, id + "_leftlstbox", leftItems);
            writer.Write("</td><td style=\"text-align:center\">");
            RenderButton(writer, "&gt;", "'_leftlstbox','_rightlstbox',false");
            RenderButton(writer, "&gt;&gt;", "'_leftlstbox','_rightlstbox',true");
            RenderButton(writer, "&lt;", "'_rightlstbox','_leftlstbox',false");
            RenderButton(writer, "&lt;&lt;", "'_rightlstbox','_leftlstbox',true");
            writer.Write("</td><td>");
            RenderList(writer, id + "_rightlstbox", rightItems);
            writer.Write("</td></tr></table>");
            // Pack's percent-escaped output contains no quote or angle characters, so it goes into
            // the value attribute unencoded.
            writer.Write("<input type=\"hidden\" id=\"" + id + "_left\" name=\"" + UniqueID + "$left\" value=\"" + Pack(leftItems) + "\" />");
            // Naming this input with UniqueID is what makes the page call LoadPostData. That
            // method reads the right list under this key and the left list under UniqueID +
            // "$left".
            writer.Write("<input type=\"hidden\" id=\"" + id + "_right\" name=\"" + UniqueID + "\" value=\"" + Pack(rightItems) + "\" />");
        }

        private void RenderList(HtmlTextWriter writer, string id, ListItemCollection items)
        {
            writer.Write("<select id=\"" + id + "\" multiple=\"multiple\" size=\"12\" style=\"width:220px\">");
            foreach (ListItem li in items)
            {
                writer.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(li.Value) + "\">" + HttpUtility.HtmlEncode(li.Text) + "</option>");
            }
            writer.Write("</select>");
        }

        private void RenderButton(HtmlTextWriter writer, string text, string args)
        {
            writer.Write("<input type=\"button\" value=\"" + text + "\" style=\"display:block;width:40px;margin:4px\" onclick=\"xMover_move('" + ClientID + "'," + args + ")\" />");
        }

        //值:文本,逗号分隔,各自 URI 编码
        private static string Pack(ListItemCollection items)
        {
            StringBuilder sb = new StringBuilder();
            foreach (ListItem li in items)
            {
                // For the items (1, "A b") and (2, "C:D") this yields "1:A%20b,2:C%3AD"; escaping
                // turns every literal comma and colon in a value or text into %2C or %3A.
                if (sb.Length > 0) sb.Append(',');
                sb.Append(Uri.EscapeDataString(li.Value)).Append(':').Append(Uri.EscapeDataString(li.Text));
            }
            return sb.ToString();
        }

        private static void Unpack(ListItemCollection items, string packed)
        {
            items.Clear();
            if (string.IsNullOrEmpty(packed)) return;
            foreach (string s in packed.Split(','))
            {
                // Each pair splits at its only raw colon, and a pair with no colon uses its value
                // as its text. An empty field clears the list and adds nothing.
                string[] vt = s.Split(':');
                string v = Uri.UnescapeDataString(vt[0]);
                items.Add(new ListItem(vt.Length > 1 ? Uri.UnescapeDataString(vt[1]) : v, v));
            }
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            Unpack(rightItems, postCollection[UniqueID]);
            Unpack(leftItems, postCollection[UniqueID + "$left"]);
            // Returning false means RaisePostDataChangedEvent is never called, so no change event
            // follows when the lists were edited.
            return false;
        }

        public void RaisePostDataChangedEvent()
        {
        }
    }
}
