/*
 * A CheckBoxList whose items are one data column used as both text and value, with a selection
 * that can be assigned before the items exist. The SelectedItems setter stores the array and ticks
 * the matching items. OnDataBound then reapplies the stored array once binding has filled Items.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Zalvatro.Controls
{
    /// <summary>
    /// 复选框列表:数据源的 DataField 列各成一项,SelectedItems 为勾选的项
    /// </summary>
    [ToolboxData("<{0}:ListPicker runat=server></{0}:ListPicker>")]
    public class ListPicker : CheckBoxList
    {
        private string[] selectedItems = new string[0];

        public string DataField
        {
            get { return DataTextField; }
            // Setting both fields makes each item's Value equal its Text, and Value is what
            // SelectedItems compares against.
            set { DataTextField = value; DataValueField = value; }
        }

        public string[] SelectedItems
        {
            get
            {
                List<string> list = new List<string>();
                foreach (ListItem li in Items)
                {
                    if (li.Selected) list.Add(li.Value);
                }
                return list.ToArray();
            }
            set
            {
                // Stored so that a later DataBind, which rebuilds Items, can reapply it in
                // OnDataBound. The getter reads Items instead. A null array would make
                // Array.IndexOf throw.
                selectedItems = value;
                foreach (ListItem li in Items)
                {
                    li.Selected = Array.IndexOf(value, li.Value) >= 0;
                }
            }
        }

        //绑定数据后勾选先前给定的项
        protected override void OnDataBound(EventArgs e)
        {
            base.OnDataBound(e);
            SelectedItems = selectedItems;
        }
    }
}
