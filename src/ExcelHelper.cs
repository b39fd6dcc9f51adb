/*
 * Writes a DataTable with NPOI as an xlsx file on the server: column names go in row 0 of Sheet1
 * and data starts at row 1.
 */
using System.Data;
using System.IO;
using System.Web;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

/// <summary>
/// Excel 导出
/// </summary>
public class ExcelHelper
{
    /// <summary>
    /// 把 DataTable 写成 xlsx 文件(首行为列名),path 为相对当前页的虚拟路径
    /// </summary>
    public static void TableToExcel(DataTable dt, string path)
    {
        IWorkbook workbook = new XSSFWorkbook();
        ISheet sheet = workbook.CreateSheet("Sheet1");
        IRow header = sheet.CreateRow(0);
        for (int i = 0; i < dt.Columns.Count; i++)
        {
            header.CreateCell(i).SetCellValue(dt.Columns[i].ColumnName);
        }
        for (int r = 0; r < dt.Rows.Count; r++)
        {
            IRow row = sheet.CreateRow(r + 1);
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                // Every value is written as text, so numbers and dates do not become numeric
                // cells, and DBNull becomes empty.
                row.CreateCell(i).SetCellValue(dt.Rows[r][i].ToString());
            }
        }
        // FileMode.Create overwrites an existing file, but the folder must already exist.
        using (FileStream fs = new FileStream(HttpContext.Current.Server.MapPath(path), FileMode.Create))
        {
            workbook.Write(fs);
        }
    }
}
