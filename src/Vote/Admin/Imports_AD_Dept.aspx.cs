/*
 * Creates department records from Active Directory. btn_import_Click gets users from
 * ADHelper.SearchAdUsers and keeps their non-empty department names. DeptComparer removes
 * duplicates that differ only by case, and each remaining name is inserted into users_dept unless
 * a row with that catname already exists. All inserts run on one open connection with one reused
 * command.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.DirectoryServices;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
namespace Vote.Admin
{
    public class Imports_AD_Dept : AdmBase
    {
        protected HtmlForm form1;
        protected Button btn_import;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btn_import_Click(object sender, EventArgs e)
        {
            List<ADUserInfo> adUsers = ADHelper.SearchAdUsers("");
            List<Dept> deptlist = new List<Dept>();
            foreach (ADUserInfo user in adUsers)
            {
                if (user.Department != "")//没有部门的用户不建空部门
                    deptlist.Add(new Dept(user.Department));
            }
            // Distinct keeps the first spelling it sees, so "Sales" followed by "sales" gives a
            // single insert of "Sales".
            IEnumerable<Dept> distinctDepts = deptlist.Distinct(new DeptComparer());

            SqlConnection con = new SqlConnection(Helper.GetCon());
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = con;
            cmd.CommandTimeout = 900;//15分钟
            con.Open();
            foreach (Dept dept in distinctDepts)
            {

                // New departments get parentid 0, and names that already exist are left untouched.
                cmd.CommandText = @" 
                if(not exists( select * from users_dept where catname=@catname ))
                begin  
                   INSERT INTO users_dept(catname,parentid)
                   values(@catname,0) 
                end 
               ";

                cmd.Parameters.AddWithValue("@catname", dept.Name);
                cmd.ExecuteNonQuery();
                // Clearing lets the next iteration add @catname again, instead of adding a second
                // parameter with the same name.
                cmd.Parameters.Clear();

            }
            con.Close(); Helper.Result(this, "操作成功，重新打开‘部门管理’链接可以看到效果"); return;
        }


    }

    #region DeptComparer
    /// <summary>
    /// Compares names as lower-case text. GetHashCode lower-cases the same way so equal names share
    /// a hash; a null name hashes to 0.
    /// </summary>
    class DeptComparer : IEqualityComparer<Dept>
    {
        #region IEqualityComparer<Dept> 成员
        public bool Equals(Dept x, Dept y)
        {
            return x.Name.ToLower() == y.Name.ToLower();
        }
        public int GetHashCode(Dept dept)
        {
            return dept.Name == null ? 0 : dept.Name.ToLower().GetHashCode();
        }
        #endregion
    }


    public class Dept
    {
        public Dept(string name) {

            this.Name = name;
        }

        private string _Name;
        public string Name    //属性
        {
            get { return _Name; }
            set { _Name = value; }
        }
    }
    #endregion
}
