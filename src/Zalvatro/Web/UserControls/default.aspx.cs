/*
 * User control that edits a list of name and value pairs stored in an XML file,
 * app_data/pitems.xml by default, and shows them in a grid under the ConfigName caption. Every
 * handler reloads the file into a DataSet through BindGrid, changes the loaded table, writes it
 * back and binds again. The file is therefore the only state that lasts between requests.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Zalvatro.Web.UserControls
{
    public class PItemsControl : System.Web.UI.UserControl
    {
        protected Label lblname;
        protected GridView gv;
        protected TextBox name;
        protected TextBox value;
        protected Button btn_add;

         public string  XmlPath = "~/app_data/pitems.xml";
        public  string  ConfigName="配置";
   


        protected void Page_Load(object sender, EventArgs e)
        {
            // The path is mapped from virtual to physical on each load, so a host page that sets
            // XmlPath must give a virtual path.
            XmlPath = System.Web.HttpContext.Current.Server.MapPath(XmlPath);

            lblname.Text = ConfigName;
      
            if (!Page.IsPostBack)
            {
                BindGrid();
            }
        }

        //绑定查询数据
        public void BindGrid()
        {
            System.Data.DataSet ds = new System.Data.DataSet();
            ds.ReadXml(XmlPath);
            // A file with no data elements yields no tables, and the grid is then bound to
            // nothing.
            if (ds.Tables.Count > 0)
            {
                gv.DataSource = ds;
                gv.DataBind();
            }
            else
            {
                gv.DataSource = null;
                gv.DataBind();
            }
        }
        //添加Item项
        protected void AddRow(object sender, EventArgs e)
        {
            PItems pitems = new PItems();
            pitems.ReadXml(XmlPath);
            // The new pair is added to the rows loaded from the file, and the whole file is
            // rewritten.
            pitems.PItem.AddPItemRow(name.Text, value.Text);
            pitems.WriteXml(XmlPath);
            BindGrid();
        }

        //删除行
        protected void gv_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // Rebinding first makes gv.DataSource a freshly read DataSet that the row index is
            // then applied to.
            BindGrid();
            DataSet ds = (DataSet)gv.DataSource;
            ds.Tables[0].Rows[e.RowIndex].Delete();
            ds.WriteXml(XmlPath);
            BindGrid();
        }

        //开始编辑行
        protected void gv_RowEditing(object sender, GridViewEditEventArgs e)
        {
            gv.EditIndex = e.NewEditIndex;
            BindGrid();
        }

        //取消编辑行
        protected void gv_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
        {
            gv.EditIndex = -1;
            BindGrid();
        }

        protected void gv_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            // DataItemIndex, the row's position in the bound table, is read before rebinding.
            // Cells 2 and 3 hold the edit boxes for the name and value.
            int indexLine = gv.Rows[e.RowIndex].DataItemIndex;
            string temp_name = ((TextBox)gv.Rows[e.RowIndex].Cells[2].Controls[0]).Text;
            string temp_value = ((TextBox)gv.Rows[e.RowIndex].Cells[3].Controls[0]).Text;
            // Leaving edit mode before the rebind makes the grid show normal rows after the save.
            gv.EditIndex = -1;
            BindGrid();
            DataSet ds = (DataSet)gv.DataSource;
            ds.Tables[0].Rows[indexLine][0] = temp_name;
            ds.Tables[0].Rows[indexLine][1] = temp_value;
            ds.WriteXml(XmlPath);
            BindGrid();
        }
    }
}
