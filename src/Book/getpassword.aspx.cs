/*
 * The button handler tidies the entered address, calls SendCode and passes a success or failure
 * message to Helper.Result. SendCode finds the user by e-mail with a parameterised query and gets
 * a code from Helper.GetRand(6). It builds a chagepwd.aspx link carrying uid and code, stores the
 * code in users_getpwd, clears the user's Application counter and mails the link.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Security.Cryptography;

using System.Data.SqlClient;
// 通过邮件找回密码
namespace Book
{
public partial class getpassword : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected void btn_getpassword_Click(object sender, EventArgs e)
    {
        string txt = this.myemail.Text;
        txt = txt.Replace(" ", "").Replace("%", "");
        if (SendCode(txt))
        {
            Helper.Result(this, "系统已经把账户发送到您的邮件里，由于网络延时，可能需要几分钟");
        }
        else
        {
            Helper.Result(this, "该邮件对应的账户不存在或者系统发生错误");
        }
    }

    // 以邮件的形式发送随机验证码出去
    public static Boolean SendCode(string email)
    {

        // An address without '@' returns false before any database query.
        if (!email.Contains("@")) return false;
        string sql = "select uid,username,displayname from users_users where email=@email ";
        SqlParameter[] p = new SqlParameter[1];
        p[0] = new SqlParameter("@email", email);
        SqlDataReader dr= DBHelper.Instance.ExeDataReader( sql, p);
        
       // The scheme follows the current request, while host and port come from the configured url
       // setting.
       string http=  (HttpContext.Current.Request.IsSecureConnection ==true ? "https://":"http://");
        HttpContext currentContext = HttpContext.Current;

            // Read is called before HasRows. When no row matches, control falls through to close
            // the reader and return false. Otherwise only the first row is used, and its fields
            // are copied out before the reader closes.
            dr.Read();
            if (dr.HasRows)
            {
                string uid = dr["uid"].ToString();
                string display = dr["displayname"].ToString();
                string username = dr["username"].ToString();
                dr.Close();


                //获取 随机数
                string code = Helper.GetRand(6);




                 string apppath= AppHelper.GetAppPath();
                 // 链接的主机和端口取 web.config 的站点地址(url),不取请求里的主机名
                 Uri siteurl = new Uri(Helper.GetWebconfig("url"));
                 string url = "";
                 if (apppath == "/")
                 {
                     if (siteurl.Port == 80)
                     {
                         url = http + siteurl.Host + "/chagepwd.aspx?uid=" + uid + "&code=" + code;

                     }
                     else
                     {
                         url = http + siteurl.Host + ":" + siteurl.Port.ToString() + "/chagepwd.aspx?uid=" + uid + "&code=" + code;

                     }
                 }
                 else
                 {
                     // The trailing slash lets the path join directly with chagepwd.aspx.
                     if (!apppath.EndsWith("/")) apppath += "/";
                     if (siteurl.Port == 80)
                     {
                         url = http + siteurl.Host + apppath + "chagepwd.aspx?uid=" + uid + "&code=" + code;

                     }
                     else
                     {
                         url = http + siteurl.Host + ":" + siteurl.Port.ToString() + apppath + "chagepwd.aspx?uid=" + uid + "&code=" + code;

                     }

                 }
                string content = "Dear " + display + ":<br> 您已经要求取回密码，24小时内有效，您的用户名是" + username + ", 请单击  <a target=_blank href=" + url + " >" + url + "</a> 更改密码，如果此邮件不是您所申请，可以忽略";

                // One batch deletes users_getpwd rows whose createdate lies more than one day
                // boundary before today. It then inserts the uid and the new code, and the code
                // goes into the display column.
                string sql2 = " delete from users_getpwd where  datediff(d,getdate(),createdate)<-1 ;  insert into users_getpwd(uid,display) values(" + uid + "," + code + " )";
                DBHelper.Instance.ExeNonquery(sql2);
                // The Application key is "c" followed by the uid, for example "c42".
                currentContext.Application.Remove("c" + uid); // 新验证码重新计算修改失败次数

                // A failure in Helper.Sendmail returns false. By then the code row has already
                // been inserted.
                try
                {
                     Helper.Sendmail(email, "取回密码", content);
                    return true;
                }
                catch
                {
                    return false;
                }

            }
            dr.Close();
            return false;
    }
}
}
