namespace ExcelHelper
{
    /// <summary>
    /// Where one DataTable of the DataSet goes in the template workbook.
    /// </summary>
    public class WorkbookMappingModel
    {
        public string DataTableName { get; set; }
        public string WorkSheetName { get; set; }
        public int WorkSheetNumber { get; set; }
        public string StartColumnName { get; set; }
        public int StartRowNumber { get; set; }
        public bool AutoFit { get; set; }
    }
}
