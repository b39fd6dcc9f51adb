/// <summary>
/// 目录
/// </summary>
public class thedept
{
    public string deptname;
    public thedept()
    {

    }
}
/// <summary>
/// 员工目录
/// </summary>
public class thestaff
{
    /// <summary>
    /// These field names match columns that StaffHelper.GetStaff selects from users_users, such as
    /// avtor, ismgr and issec.
    /// </summary>
    public   string  avtor   ;
     public string username;
     public string displayname;
     public string uid;
     public string tel;
     public string email;
     public string office;
     public string dept;

     /// <summary>
     /// The flags are strings rather than booleans; the admin pages store such flags as "1" or "0".
     /// </summary>
     public string ismgr;
     public string issec;

     public string fax;
     public thestaff()
    {

    }
}

/// <summary>
/// Adds profile fields such as company, title, staffcode, sex and intro to the basic directory
/// entry.
/// </summary>
public class thestaffdetail : thestaff
{
    public string company;
    public string intro;
    public string city;
    public string staffcode;
  
    public string sex;
    public string title;

    public string isstaff;

    public thestaffdetail()
    {

    }
}
