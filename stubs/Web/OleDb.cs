// Stand-in for the Windows OLE DB providers Jet 4.0 (.xls) and ACE 12.0 (.xlsx), written for this project, with only
// the members the Excel import pages call. It takes the place of System.Data's types of the same names (the compiler
// warns with CS0436 and uses these) and reads the workbook named by Data Source with NPOI: the schema lists each
// sheet as "<name>$" in TABLE_NAME, and "select * from [<name>$]" fills a table whose columns are the sheet's
// first row (HDR=YES) and whose rows are the further rows, as text.
using System;
using System.Data.Common;
using System.IO;
using NPOI.SS.UserModel;

namespace System.Data.OleDb
{
    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    public class OleDbConnection
    {
        private readonly string dataSource;
        internal IWorkbook Workbook;

        public OleDbConnection(string connectionString)
        {
            dataSource = new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"].ToString();
        }

        public void Open()
        {
            using (FileStream fs = File.OpenRead(dataSource))
            {
                Workbook = WorkbookFactory.Create(fs);
            }
        }

        public void Close()
        {
            Workbook.Close();
        }

        /// <summary>The workbook's sheets (schema Tables), one row each, TABLE_NAME "<name>$".</summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            DataTable dt = new DataTable("Tables");
            dt.Columns.Add("TABLE_CATALOG");
            dt.Columns.Add("TABLE_SCHEMA");
            dt.Columns.Add("TABLE_NAME");
            dt.Columns.Add("TABLE_TYPE");
            for (int i = 0; i < Workbook.NumberOfSheets; i++)
            {
                dt.Rows.Add(null, null, Workbook.GetSheetName(i) + "$", "TABLE");
            }
            return dt;
        }
    }

    public class OleDbDataAdapter
    {
        private readonly string selectCommand;
        private readonly string connectionString;

        public OleDbDataAdapter(string selectCommand, string connectionString)
        {
            this.selectCommand = selectCommand;
            this.connectionString = connectionString;
        }

        /// <summary>select * from [<name>$]: the first row names the columns, each further row is a row of text.</summary>
        public int Fill(DataTable dataTable)
        {
            int start = selectCommand.IndexOf('[') + 1;
            string sheetName = selectCommand.Substring(start, selectCommand.LastIndexOf("$]") - start);
            OleDbConnection conn = new OleDbConnection(connectionString);
            conn.Open();
            ISheet sheet = conn.Workbook.GetSheet(sheetName);
            DataFormatter formatter = new DataFormatter();
            IRow header = sheet.GetRow(sheet.FirstRowNum);
            for (int i = 0; i < header.LastCellNum; i++)
            {
                dataTable.Columns.Add(formatter.FormatCellValue(header.GetCell(i)));
            }
            int count = 0;
            for (int r = sheet.FirstRowNum + 1; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row == null) continue;
                DataRow dr = dataTable.NewRow();
                for (int i = 0; i < dataTable.Columns.Count; i++)
                {
                    dr[i] = formatter.FormatCellValue(row.GetCell(i));
                }
                dataTable.Rows.Add(dr);
                count++;
            }
            conn.Close();
            return count;
        }
    }
}
