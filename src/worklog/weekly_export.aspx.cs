/*
 * Exports one of the current user's weekly reports to an .xlsx file. Button1_Click loads the
 * report row and its worklog and plan items in one batch and flattens them into nine label/value
 * pairs. Each pair becomes a row of a two-column NPOI sheet, with taller, left-aligned rows for
 * the three multi-line fields. The workbook is saved under ~/temp with a unique name, and the
 * browser is redirected to it.
 */
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Linq;
using NPOI.XSSF.UserModel;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.Util;
using System.Text.RegularExpressions;
using System.Data;
using DNHelper;
namespace Worklog
{
    /// <summary>
    /// 导出数据至excel
    /// </summary>
    public partial class Weekly_Export : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {


        } //end pageload

        protected void Button1_Click(object sender, EventArgs e)
        {
            string id = Request.QueryString["id"];
            int reportId;
            // A missing or non-numeric id leaves reportId at 0.
            int.TryParse(id, out reportId);
            // The report row is filtered by the current user as well as the id; the item queries
            // use the id alone.
            string sql = @"
 select * from worklog_report where id=" + reportId + @" and uid=" + UserHelper.GetUserId + @"; 
 select * from worklog_reportdetail where rid=" + reportId + @" and types='worklog';  
 select * from worklog_reportdetail where rid=" + reportId + @" and types='plan'

";
            MemoryStream ms = new MemoryStream();//这里可以省略
            var ds = DBHelper.Instance.ExeDataSet(sql);
            // Rows[0] throws when no report row matched, for example for another user's report id,
            // and nothing is exported.
            string username = ds.Tables[0].Rows[0]["username"].ToString();
            string createDate = DateTime.Parse (ds.Tables[0].Rows[0]["createdate"].ToString()).ToString("yyyy-MM-dd");
            string types = ds.Tables[0].Rows[0]["types"].ToString();
            string reportstart = DateTime.Parse(ds.Tables[0].Rows[0]["reportstart"].ToString()).ToString("yyyy-MM-dd");
            string reportend = DateTime.Parse(ds.Tables[0].Rows[0]["reportend"].ToString()).ToString("yyyy-MM-dd");
            string planend = DateTime.Parse(ds.Tables[0].Rows[0]["planend"].ToString()).ToString("yyyy-MM-dd");
            string planstart = DateTime.Parse(ds.Tables[0].Rows[0]["planstart"].ToString()).ToString("yyyy-MM-dd");
            string subject = ds.Tables[0].Rows[0]["subject"].ToString();
            var contents = ds.Tables[0].Rows[0]["contents"].ToString();
            // Lazily matches from a < to the next >, stripping tags from the rich-text summary, so
            // "<p>Done</p>" becomes "Done".
            var WebPageText = "[<].*?[>]";//定义过滤用的正则变量
            contents = Regex.Replace(contents, WebPageText, "");
            contents = contents.Trim();
            string repoDate = reportstart + "~" + reportend; //报告范围
            string planDte = planstart + "~" + planend;
            string works = "";
           foreach (var row in ds.Tables[1].Rows)
            {
                var rs = row as DataRow;
                // One line per worklog item with its progress in parentheses; contents "Fix login"
                // with per 50 gives "Fix login(50%)".
                works += (rs["contents"] + "(" + rs["per"] + "%)  \r\n");
       
            } 

          string works2 = "";
           foreach (var row in ds.Tables[2].Rows)
           {
               var rs = row as DataRow;
               // Plan items are listed one per line, without a progress value.
               works2 += (rs["contents"] + " \r\n");

           } 


            // Insertion order sets the row order, so indexes 5, 6 and 8 below are the worklog
            // items, the summary and the plan items. Add throws on a repeated key.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("报告编写人", username);
            dict.Add("编写时间", createDate);
            dict.Add("报告类型", types);
            dict.Add("报告主题", subject);
            dict.Add("报告时间范围", repoDate);
            dict.Add("工作要点", works);
            dict.Add("工作总结", contents);
            dict.Add("计划时间",planDte);
            dict.Add("计划要点", works2);
            IWorkbook hssfworkbook; //xlsx
            // XSSFWorkbook writes the .xlsx format used in the output file name.
            hssfworkbook = new XSSFWorkbook();

            ISheet sheet = hssfworkbook.CreateSheet(username+"工作" + types);


    
            // Widths are in 1/256 of a character: 20 characters for labels and 100 for values.
            sheet.SetColumnWidth(0, 256 * 20);
            sheet.SetColumnWidth(1, 256 * 100);
            NPOI.SS.UserModel.IFont cellfont = hssfworkbook.CreateFont();
            cellfont.FontName = "微软雅黑";
            cellfont.FontHeightInPoints = 9;
            // Four styles are built: cellstyle for plain values (9 pt), cellstyle2 for labels
            // (bold 10 pt), and case2 and case3, the label and value styles for the multi-line
            // rows, which add vertical centring and left alignment.
            NPOI.SS.UserModel.ICellStyle cellstyle = hssfworkbook.CreateCellStyle();
            cellstyle.SetFont(cellfont);


            NPOI.SS.UserModel.IFont keycellfont = hssfworkbook.CreateFont();
            keycellfont.FontName = "微软雅黑";
            keycellfont.FontHeightInPoints = 10;
            keycellfont.Boldweight = (short)NPOI.SS.UserModel.FontBoldWeight.Bold;
            NPOI.SS.UserModel.ICellStyle cellstyle2 = hssfworkbook.CreateCellStyle();
            cellstyle2.SetFont(keycellfont);

       
          

            NPOI.SS.UserModel.IFont hkeycellfont = hssfworkbook.CreateFont();
            hkeycellfont.FontName = "微软雅黑";
            hkeycellfont.FontHeightInPoints = 10;
            hkeycellfont.Boldweight = (short)NPOI.SS.UserModel.FontBoldWeight.Bold;
            NPOI.SS.UserModel.ICellStyle case2 = hssfworkbook.CreateCellStyle();
            case2.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            case2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;

            case2.SetFont(hkeycellfont);
       

            NPOI.SS.UserModel.IFont hcellfont = hssfworkbook.CreateFont();
            hcellfont.FontName = "微软雅黑";
            hcellfont.FontHeightInPoints = 9;
            NPOI.SS.UserModel.ICellStyle case3 = hssfworkbook.CreateCellStyle();
            case3.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            case3.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;

            case3.SetFont(hcellfont);
       
            int rowIndex = 0;

            string Key = "";
            string Value = "";
            foreach (var keypair in dict)
            {
                Key = keypair.Key;
                Value = keypair.Value;
                IRow dataRow = sheet.CreateRow(rowIndex);
                // Height is in 1/20 point, so 20 * 20 is 20 pt; the multi-line rows use 20 * 45,
                // which is 45 pt.
                dataRow.Height = 20 * 20;

                ICell newCell = dataRow.CreateCell(0);
                newCell.SetCellValue(Key);
                newCell.CellStyle = cellstyle2;
                // Indexes 5, 6 and 8 rely on the dictionary enumerating entries in the order they
                // were added.
                if ((rowIndex == 5) || (rowIndex == 6) || (rowIndex ==8))
                {
                    dataRow.Height = 20 * 45;
                    newCell.CellStyle = case2;
                   
                }
                else
                {

                    newCell.CellStyle = cellstyle2;
                }
                ICell newCell2 = dataRow.CreateCell(1);
                newCell2.SetCellValue(Value);
                newCell2.CellStyle = cellstyle;

                if ((rowIndex == 5) || (rowIndex == 6) || (rowIndex == 8))
                {
                    dataRow.Height = 20 * 45;
                    newCell2.CellStyle = case3;
                }
                else
                {

                    newCell2.CellStyle = cellstyle;
                }
               
              

                rowIndex++;
            }

            // The GUID stops repeated exports of the same report from sharing a file name; the
            // temp folder must exist for File.Create to succeed.
            string filepath = "~/temp/" + "weeklyreport_" + reportId + "_" + Guid.NewGuid().ToString() + ".xlsx";
            FileStream file = File.Create(HttpContext.Current.Server.MapPath(filepath));
            hssfworkbook.Write(file);
            file.Close();
            // Sends the browser to the saved file's virtual path; Response.Redirect ends the
            // current response.
            Response.Redirect(filepath);



        } //end btnclick


        private string StripHT(string strHtml)
        {
           
            return "";
        }
        }
} //end nameSpace
