// Stand-in for the Excel reading library that FileUploadControl and InvoiceFileUploadControl
// call: only the members they use, with the reading of the workbook handed to ExcelDataReader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ExcelDataReader;

namespace Excel
{
    public static class Workbook
    {
        /// <summary>
        /// The workbook's sheets in order, each with every row, header and blank rows included.
        /// </summary>
        public static IEnumerable<Worksheet> Worksheets(string path)
        {
            // ExcelDataReader needs the code page encodings, which .NET does not load by itself.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            var sheets = new List<Worksheet>();
            using (var stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    var sheet = new Worksheet { NumberOfColumns = reader.FieldCount };
                    while (reader.Read())
                    {
                        var cells = new Cell[reader.FieldCount];
                        for (int i = 0; i < cells.Length; i++)
                        {
                            object value = reader.GetValue(i);
                            if (value != null)
                            {
                                // Dates are given as their serial number, as the sheet stores them.
                                string text = value is DateTime date ? date.ToOADate().ToString() : Convert.ToString(value);
                                cells[i] = new Cell { Text = text, Value = text };
                            }
                        }
                        sheet.Rows.Add(new Row { Cells = cells });
                    }
                    sheets.Add(sheet);
                }
                while (reader.NextResult());
            }
            return sheets;
        }
    }

    public class Worksheet
    {
        public List<Row> Rows { get; } = new List<Row>();

        public int NumberOfColumns { get; set; }
    }

    public class Row
    {
        /// <summary>
        /// One slot per column of the sheet, null where the cell is empty.
        /// </summary>
        public Cell[] Cells { get; set; }
    }

    public class Cell
    {
        public string Text { get; set; }

        public string Value { get; set; }
    }
}
