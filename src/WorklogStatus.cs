/*
 * Shared role lists, each naming the role and all roles above it, plus key prefixes that KPIHelper
 * joins with year, period and user for Helper.GetSession.
 */
using System.Web;

public static class WorklogStatus
{
  public  static string Administrator = "administrators";
    public static    string GeneralManager = "administrators;general manager;";
        public   static string Manager = "administrators;general manager;manager;";
            public static string Supervisor = "administrators;general manager;manager;supervisor";

   public static    string Worklog_KPI_Users = "worklog_kpi_users_";
   public static    string  Worklog_KPI_List= "worklog_kpi_list_";

   public static string Worklog_Project_Log = "worklog_project_log_";
    public static    string Worklog_Project_Log_List ="worklog_project_log_List_";
    public static    string Worklog_Project_KPI_Point_List = "worklog_project_kpi_point_list_";
}
