/*
 * Holds a small day record and builds a SQL fragment excluding every user with the exclude role.
 * GetMgrIds returns text like " and uid not in (-1, 5 ,8 , -2)". The -1 and -2 bracket the list,
 * so it stays valid SQL when nobody has the role.
 */
using System.Data;
using System.Data.SqlClient;

  public class TheDay
  {
      public int index;
      public string dt;
      public string week;
      

  }

  public class UserRoleHelper
  {
      public static string GetMgrIds()
      {
      


          string _sql = " select  distinct uid from users_usersinroles where rolename='exclude'  ";
          string excluder = " and uid not in (-1, ";

          DataSet ds = DBHelper.Instance.ExeDataSet(_sql);
          foreach (DataRow dr in ds.Tables[0].Rows)
          {

              excluder += dr["uid"] + " ,";

          }
          excluder += " -2)";


          return excluder;
      }
      
  }
