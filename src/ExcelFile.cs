/*
 * Plain row records that Routines turns into pipe-delimited upload lines. ExcelFile carries a
 * FileType and a cell Location, and ErrorFile keeps Location but has no FileType. ManualFile has
 * neither, so its upload uses a fixed type and leaves the location blank.
 */
namespace DraneLia
{
    public class ExcelFile
    {
        public string FileType { get; set; }
        public int RowID { get; set; }
        public string SheetName { get; set; }
        public string DataGroup { get; set; }
        public string Label { get; set; }
        public string Value { get; set; }
        public string Location { get; set; }
    }

    public class ManualFile
    {
        public int RowID { get; set; }
        public string SheetName { get; set; }
        public string DataGroup { get; set; }
        public string Label { get; set; }
        public string Value { get; set; }
    }

    public class ErrorFile
    {
        public int RowID { get; set; }
        public string SheetName { get; set; }
        public string DataGroup { get; set; }
        public string Label { get; set; }
        public string Value { get; set; }
        public string Location { get; set; }
    }
}
