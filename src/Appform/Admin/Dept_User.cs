/*
 * Lists users grouped by a category the admin picks in rbl_types: department, office, or otherwise
 * title. BindCat builds one query for the category names, bound to rpt_cat, and one for the users,
 * bound to rpt_lists, with the grouping column aliased as keys. Clicking a category re-runs
 * BindCat and then narrows the users to that key with a DataView row filter. The sql and users
 * fields only carry the chosen queries within a single request.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Appform.Admin
{
    public class Dept_User : AdmBase
    {
        #region 设计器类型代码
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.RadioButtonList rbl_types;
        protected System.Web.UI.WebControls.Repeater rpt_cat;
        protected System.Web.UI.WebControls.Repeater rpt_lists;
        #endregion

        private DataView dv = new DataView();
        private string sql = "";
        private string users = "";

        #region 初始化
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Selects the first option so that BindCat, which reads SelectedItem, has an item
                // to read on first load.
                rbl_types.SelectedIndex = 0;
                BindCat();
            }
        }
        #endregion

        #region 绑定分类
        public void BindCat()
        {
            // Any value other than dept or office falls through to the title grouping.
            if (rbl_types.SelectedItem.Value == "dept")
            {
                sql = " select catname as name from users_dept order by catname asc  ";
                // Each users query names its grouping column keys, so btnFilter can filter on a
                // single column name whatever the choice.
                users = " select staffcode, uid, department as keys ,displayname ,username, email,tel,department as dept  from users_users order by department asc ,displayname asc ";
            }
            else if (rbl_types.SelectedItem.Value == "office")
            {
                sql = " select office as name from users_users  group by office order by office asc   ";
                users = " select staffcode, uid, office as keys ,displayname ,username, email,tel,department as dept  from users_users order by office asc ,displayname asc ";
            }
            else
            {
                sql = " select title as name from users_users  group by title order by Title asc   ";
                users = " select staffcode,uid, title as keys ,displayname ,username, email,tel,department as dept  from users_users order by title asc ,displayname asc ";
            }

            rpt_cat.DataSource = DBHelper.Instance.ExeDataSet(sql);
            rpt_cat.DataBind();

            rpt_lists.DataSource = DBHelper.Instance.ExeDataSet(users);
            rpt_lists.DataBind();
        }
        #endregion

        protected void btnFilter(object sender, System.EventArgs e)
        {
            // BindCat runs again because the repeater's DataSource is not kept across postbacks.
            // Single quotes in the key are doubled for the filter expression, so O'Neil becomes
            // keys='O''Neil'.
            string key = ((LinkButton)sender).CommandArgument;
            BindCat();
            dv = ((DataSet)rpt_lists.DataSource).Tables[0].DefaultView;
            dv.RowFilter = "keys='" + key.Replace("'", "''") + "'";
            rpt_lists.DataSource = dv;
            rpt_lists.DataBind();
        }

        protected void rbl_types_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            BindCat();
        }
    }
}
