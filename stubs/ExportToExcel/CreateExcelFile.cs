// Stand-in for the outside ExportToExcel library (CreateExcelFile), which is not served here:
// the one member the controllers call, written on ClosedXML.
using System;
using System.Data;
using ClosedXML.Excel;

namespace ExportToExcel
{
    public static class CreateExcelFile
    {
        // Writes one worksheet per table (named after the table): a header row of column names,
        // then the rows. Returns false when the file could not be written.
        public static bool CreateExcelDocument(DataSet ds, string excelFilename)
        {
            try
            {
                using (XLWorkbook workbook = new XLWorkbook())
                {
                    foreach (DataTable table in ds.Tables)
                    {
                        // A sheet name holds at most 31 characters; a header is text even when it reads as a date.
                        IXLWorksheet worksheet = workbook.Worksheets.Add(table.TableName.Length > 31 ? table.TableName.Substring(0, 31) : table.TableName);
                        for (int column = 0; column < table.Columns.Count; column++)
                            worksheet.Cell(1, column + 1).SetValue(table.Columns[column].ColumnName);
                        worksheet.Cell(2, 1).InsertData(table);
                    }
                    workbook.SaveAs(excelFilename);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
