using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using ClosedXML.Excel;

namespace ExcelHelper
{
    /// <summary>
    /// Result of an export: Status 1 when the workbook was written, 0 when it failed.
    /// </summary>
    public class ExcelResponseModel
    {
        public int Status { get; set; }
    }

    /// <summary>
    /// Fills a copy of an .xlsx template with the tables of a DataSet.
    /// </summary>
    public class ExcelUtility
    {
        // Copies the template to exportPath and writes each mapped table into its worksheet
        // (found by name, else by number) from the start cell; column names are written first
        // when writeColumnNames is true.
        public ExcelResponseModel ExportToExcel(DataSet dataSet, string templatePath, List<WorkbookMappingModel> mappings, string exportPath, bool writeColumnNames)
        {
            ExcelResponseModel response = new ExcelResponseModel();
            try
            {
                File.Copy(templatePath, exportPath, true);
                using (XLWorkbook workbook = new XLWorkbook(exportPath))
                {
                    foreach (WorkbookMappingModel mapping in mappings)
                    {
                        DataTable table = dataSet.Tables[mapping.DataTableName];
                        IXLWorksheet worksheet;
                        if (!workbook.Worksheets.TryGetWorksheet(mapping.WorkSheetName, out worksheet))
                            worksheet = workbook.Worksheet(mapping.WorkSheetNumber);
                        int row = mapping.StartRowNumber;
                        if (writeColumnNames)
                        {
                            int column = XLHelper.GetColumnNumberFromLetter(mapping.StartColumnName);
                            foreach (DataColumn dataColumn in table.Columns)
                                worksheet.Cell(row, column++).Value = dataColumn.ColumnName;
                            row++;
                        }
                        worksheet.Cell(row, mapping.StartColumnName).InsertData(table);
                        if (mapping.AutoFit)
                            worksheet.Columns().AdjustToContents();
                    }
                    workbook.Save();
                }
                response.Status = 1;
            }
            catch (Exception)
            {
                response.Status = 0;
            }
            return response;
        }
    }
}
