using System.Web;

public static class WorklogStatus
{
    ///  角色

    /// <summary>
    /// 管理员
    /// </summary>
    public static string Administrator = "administrators";
    /// <summary>
    /// 总经理
    /// </summary>
    public static string GeneralrManager = "administrators;general manager;";
    /// <summary>
    /// 经理
    /// </summary>
    public static string Manager = "administrators;general manager;manager;";
    /// <summary>
    /// 主管
    /// </summary>
    public static string Supervisor = "administrators;general manager;manager;supervisor";


    /// <summary>
    /// 记录KPI用户session状态
    /// </summary>
    public static string Worklog_KPI_Users = "worklog_kpi_users_";

    /// <summary>
    /// 记录KPI列表session状态
    /// </summary>
    public static string Worklog_KPI_List = "worklog_kpi_list_";

    /// <summary>
    /// 记录日志用户session状态
    /// </summary>
    public static string Worklog_Project_Log = "worklog_project_log_";

    /// <summary>
    /// 记录日志列表session状态
    /// </summary>
    public static string Worklog_Project_Log_List = "worklog_project_log_List_";

    /// <summary>
    ///统计绩点
    /// </summary>
    public static string Worklog_Project_KPI_Point_List = "worklog_project_kpi_point_list_";
}
