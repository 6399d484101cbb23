/*
 * Validates one or more selected Excel invoice workbooks row by row and imports those that pass.
 * The browse handler reads the first worksheet of each file. It checks the sheet's shape, then
 * checks each labelled row. It collects ExcelFile records and ErrorFile entries in per-file lists.
 * A file with any error is listed as failed and sent to Routines.ImportExceptions; otherwise it is
 * renamed from shared fields and passed to Routines.ImportInvoiceFile. A BackgroundWorker then
 * steps the progress bar to 100, and reaching 100 shows the success list.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DraneLia.Controls
{
    /// <summary>
    /// Interaction logic for InvoiceFileUploadControl.xaml
    /// </summary>
    public partial class InvoiceFileUploadControl : UserControl
    {
        /// <summary>
        /// Record for the row being parsed; a fresh instance is created and appended to
        /// excelFileList for every accepted row.
        /// </summary>
        private ExcelFile excelFile;
        /// <summary>
        /// Rows collected for the current file only; recreated at the start of each file, so one
        /// import never carries rows from another file.
        /// </summary>
        private List<ExcelFile> excelFileList;
        /// <summary>
        /// Errors for the current file only; AddErrorMessageToList appends here, and any entry
        /// stops the file from being imported.
        /// </summary>
        private List<ErrorFile> errorFileList;
        /// <summary>
        /// Titles of imported files across one browse selection; recreated on each browse and read
        /// when the progress bar reaches 100.
        /// </summary>
        private List<string> fileListSuccess;
        private List<string> fileListFailed;
        /// <summary>
        /// Set only when a PatientMedFundNum row is seen. Like caseFileNumber, fileVersion and
        /// patientLastName, it is not reset between files, so a later file lacking that row reuses
        /// the earlier file's value in its import name.
        /// </summary>
        private string medicalFundNumber;
        private string caseFileNumber;
        /// <summary>
        /// Timestamp computed once when the control is built, with separators stripped from the
        /// culture's date format; every file imported by this control instance shares it.
        /// </summary>
        private string currentDate = DateTime.Now.ToString().Replace("-", "").Replace(".", "").Replace(":", "").Replace(" ", "").Replace("/", "");
        /// <summary>
        /// fileName first holds the selected path for reading the workbook, then is overwritten
        /// with the generated import name before ImportInvoiceFile is called.
        /// </summary>
        private string fileName, fileTitle, fileVersion;
        private bool fileProcess;
        private string patientLastName;
        /// <summary>
        /// Read once from application settings at construction, so a later change to the setting is
        /// not seen by this instance.
        /// </summary>
        private string userName = Properties.Settings.Default.Username;

        public InvoiceFileUploadControl()
        {
            InitializeComponent();
            btnBrowse.Click += BtnBrowse_Click;
            pgbProgress.ValueChanged += PgbProgress_ValueChanged;
        }

        /// <summary>
        /// Runs the end-of-run display once a worker has driven the bar to exactly 100, the last
        /// value Worker_DoWork reports.
        /// </summary>
        private void PgbProgress_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (e.NewValue == 100)
            {
                btnProcess.Visibility = Visibility.Hidden;
                pgbProgress.Visibility = Visibility.Hidden;
                btnProcess.UpdateLayout();
                pgbProgress.UpdateLayout();

                // fileListSuccess is always created by BtnBrowse_Click before any worker starts,
                // so it is non-null whenever the bar can reach 100.
                if (fileListSuccess.Any())
                {
                    lblSuccessFiles.Foreground = Brushes.Green;
                    lblSuccessFiles.Content = "The following Files has Processed Successfully" + Environment.NewLine + Environment.NewLine;
                    lblSuccessFiles.Visibility = Visibility.Visible;

                    foreach (string success in fileListSuccess)
                    {
                        lblSuccessFiles.Foreground = Brushes.Green;
                        lblSuccessFiles.Content += success + Environment.NewLine;
                    }
                }
                lblSuccessFiles.UpdateLayout();
            }
        }

        /// <summary>
        /// Handles the whole pipeline for a selection: reset the UI, pick files, validate each,
        /// then either report errors or import and start a progress run.
        /// </summary>
        private void BtnBrowse_Click(object sender, RoutedEventArgs e)
        {
            bool isValidInvoice = false;

            // Clears the previous run's bar and result labels before the dialog opens, so old
            // results are not shown next to new ones.
            pgbProgress.Value = 0;
            pgbProgress.Visibility = Visibility.Hidden;
            pgbProgress.UpdateLayout();
            btnProcess.Visibility = Visibility.Hidden;
            btnProcess.UpdateLayout();

            lblSuccessFiles.Visibility = Visibility.Hidden;
            lblSuccessFiles.UpdateLayout();
            lblFailedFiles.Visibility = Visibility.Hidden;
            lblFailedFiles.UpdateLayout();
            lblFailedFileList.Visibility = Visibility.Hidden;
            lblFailedFileList.UpdateLayout();

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ".xlsm";
            openFileDialog.Filter = "Excel File|*.xlsm";
            // Multiple files may be chosen; each is validated and imported on its own in the loop
            // below.
            openFileDialog.Multiselect = true;

            fileListSuccess = new List<string>();
            fileListFailed = new List<string>();

            string message = "";

            // ShowDialog returns a nullable bool; only an explicit true (OK) proceeds, and cancel
            // leaves the UI reset and the lists empty.
            if (openFileDialog.ShowDialog() == true)
            {
                // Shared across all files in the selection, so the failed-files label shows the
                // accumulated errors of every failed file, not just the last one.
                StringBuilder errorString = new StringBuilder();
                foreach (string file in openFileDialog.FileNames)
                {
                    // Resets the per-file state so that nothing from the previous file's
                    // validation leaks into this one.
                    isValidInvoice = false;
                    errorFileList = null;
                    excelFileList = null;
                    excelFile = null;

                    errorFileList = new List<ErrorFile>();
                    excelFile = new ExcelFile();
                    excelFileList = new List<ExcelFile>();

                    fileName = file;
                    fileTitle = Path.GetFileName(file);

                    // Only the first worksheet is examined; further sheets in the workbook are
                    // ignored.
                    foreach (var worksheet in Excel.Workbook.Worksheets(fileName).Take(1))
                    {
                        // The sheet passes the shape check only with exactly 73 rows and 6 or 11
                        // columns. With 73 rows and another column count, isValidInvoice stays
                        // false from its reset above.
                        if (worksheet.Rows.Count() == 73)
                        {
                            if (worksheet.NumberOfColumns == 6 || worksheet.NumberOfColumns == 11)
                            {
                                isValidInvoice = true;
                            }    
                        }
                        else
                        {
                            isValidInvoice = false;
                        }
                        if (isValidInvoice)
                        {
                            foreach (var row in worksheet.Rows)
                            {
                                // Skips rows with a missing or empty first cell, and the header
                                // row whose first cell reads RowID.
                                if (row.Cells[0] != null && row.Cells[0].Text != "" && row.Cells[0].Text != "RowID")
                                {
                                    // Rows whose cell count is neither 11 nor 6 are skipped
                                    // silently without an error.
                                    if (row.Cells.Count() == 11 || row.Cells.Count() == 6)
                                    {
                                        // A first cell that is not a whole number rejects the
                                        // file.
                                        bool cellRowIsNumber = int.TryParse(row.Cells[0].Text, out int cellRow);
                                        string cellSheetName = row.Cells[1].Text;
                                        string cellDataGroup = row.Cells[2].Text;
                                        string cellLabel = row.Cells[3].Text;
                                        // Column 4 is read through Value rather than Text; the
                                        // date checks below allow for this content being either a
                                        // date string or a numeric day count.
                                        string cellValue = row.Cells[4].Value;
                                        string cellLocation = row.Cells[5].Text;

                                        // When parsing fails, TryParse leaves cellRow at 0, so
                                        // this error and the row's ExcelFile record both carry row
                                        // ID 0.
                                        if (!cellRowIsNumber)
                                        {
                                            message = "Data Validation:  Row ID's Format Incorrect";
                                            AddErrorMessageToList(cellRow, cellSheetName, cellDataGroup, cellLabel, cellValue, message);
                                        }

                                        // Error Checking
                                        // PNP Checking
                                        if (cellLabel == "InvoicePNP")
                                        {
                                            // An empty lookup result for the value is treated as
                                            // an unknown PNP and recorded as an error.
                                            if (!Routines.GetUserByMobile(cellValue).Any())
                                            {
                                                message = string.Format("PNP '{0}' Don't Exist", cellValue);
                                                AddErrorMessageToList(cellRow, cellSheetName, cellDataGroup, cellLabel, cellValue, message);
                                            }
                                        }

                                        // Patient Name
                                        if (cellLabel == "PatientName")
                                        {
                                            // The literal text Null marks a missing value
                                            // throughout these checks; an empty string is not
                                            // treated as missing here.
                                            if (cellValue == "Null")
                                            {
                                                message = "Missing Value:  Patient Name";
                                                AddErrorMessageToList(cellRow, cellSheetName, cellDataGroup, cellLabel, cellValue, message);
                                            }
                                            else
                                            {
                                                // Spaces become underscores because this value is
                                                // embedded in the generated import file name.
                                                patientLastName = cellValue.Replace(" ", "_");
                                            }
                                        }

                                        // Patient Date of Birth
                                        if (cellLabel == "DOB")
                                        {
                                            if (cellValue == "Null")
                                            {
                                                message = "Missing Value:  Patient Date Of Birth";
                                                AddErrorMessageToList(cellRow, cellSheetName, cellDataGroup, cellLabel, cellValue, message);
                                            }
                                            else
                                            {
                                                // Expects eight characters split as ABCDEFGH to
                                                // ABCD-EF-GH, that is year, month and day; any other
                                                // length is rejected.
                                                if (cellValue.Length == 8)
                                                {
                                                    if (DateTime.TryParse(cellValue.Substring(0, 4) + "-" + cellValue.Substring(4, 2) + "-" + cellValue.Substring(6, 2), out DateTime dob) == false)
                                                    {
                                                        message = "Data Validation:  Patient Date of Birth's Format Incorrect";
                                                        AddErrorMessageToList(cellRow, cellSheetName, cellDataGroup, cellLabel, cellValue, message);
                                                    }
                                                }
                                                else
                                                {
                                                    message = "Data Validation:  Patient Date of Birth's Format Incorrect";
                                                    AddErrorMessageToList(cellRow, cellSheetName, cellDataGroup, cellLabel, cellValue, message);
                                                }
                                            }
                                        }

                                        //Medical Fund
                                        if (cellLabel == "PatientMedFund")
                                        {
                                            if (cellValue == "Null")
                                            {
                                                message = "Missing Value:  Medical Fund";
                                                AddErrorMessageToList(cellRow, cellSheetName, cellDataGroup, cellLabel, cellValue, message);
                                            }
                                        }

                                        // Medical Fund Number
                                        if (cellLabel == "PatientMedFundNum")
                                        {
                                            if (cellValue == "Null")
                                            {
                                                message = "Missing Value:  Medical Fund Number";
                                                AddErrorMessageToList(cellRow, cellSheetName, cellDataGroup, cellLabel, cellValue, message);
                                            }
                                            else
                                            {
                                                // Non-breaking spaces are removed before the lookup
                                                // so that the case file search matches the bare
                                                // number.
                                                medicalFundNumber = cellValue.Replace("\u00A0", "");
                                                // No matching case file gives the placeholder
                                                // 000000, which then leads the import file name.
                                                if (Routines.GetCaseFileByMedicalFund(medicalFundNumber) == null)
                                                {
                                                    caseFileNumber = "000000";
                                                }
                                                else
                                                {
                                                    caseFileNumber = Routines.GetCaseFileByMedicalFund(medicalFundNumber).CaseFileNumber;
                                                }
                                            }
                                        }

                                        // Invoice Date
                                        if (cellSheetName == "Otherinvoice" && cellDataGroup == "Invoice" && cellLabel == "Invoicedate" )
                                        {
                                            if (cellValue != "Null")
                                            {
                                                // A 5 or 6 character value is read as an OLE
                                                // Automation day count. If those characters are not
                                                // numeric, the format is incorrect.
                                                if (cellValue.Length == 5 || cellValue.Length == 6)
                                                {
                                                    // Parses the text as a day count and converts it
                                                    // with FromOADate. The result is then round-tripped
                                                    // through ToString and TryParse; either step failing
                                                    // records the format error.
                                                    if (double.TryParse(cellValue, out double invoiceDateNumber) == false || DateTime.TryParse(DateTime.FromOADate(invoiceDateNumber).ToString(), out DateTime invoiceDate) == false)
                                                    {
                                                        message = "Data Validation:  Invoice Date's Format Incorrect";
                                                        AddErrorMessageToList(cellRow, cellSheetName, cellDataGroup, cellLabel, cellValue, message);
                                                    }
                                                    else
                                                    {
                                                        // The stored value becomes the culture's short date
                                                        // string instead of the raw day count.
                                                        cellValue = invoiceDate.ToShortDateString();
                                                    }
                                                }
                                                else
                                                {
                                                    message = "Data Validation:  Invoice Date's Format Incorrect";
                                                    AddErrorMessageToList(cellRow, cellSheetName, cellDataGroup, cellLabel, cellValue, message);
                                                }
                                            }
                                        }

                                        // Dates
                                        if (cellSheetName == "Otherinvoice" && cellDataGroup == "Invoice" && cellLabel.StartsWith("Date"))
                                        {
                                            if (cellValue != "Null")
                                            {
                                                if (cellValue.Length == 5 || cellValue.Length == 6)
                                                {
                                                    if (double.TryParse(cellValue, out double invoiceLineDateNumber) == false || DateTime.TryParse(DateTime.FromOADate(invoiceLineDateNumber).ToString(), out DateTime invoiceLineDate) == false)
                                                    {
                                                        message = "Data Validation:  Invoice Line Date's Format Incorrect";
                                                        AddErrorMessageToList(cellRow, cellSheetName, cellDataGroup, cellLabel, cellValue, message);
                                                    }
                                                }
                                                else
                                                {
                                                    message = "Data Validation:  Invoice Line Date's Format Incorrect";
                                                    AddErrorMessageToList(cellRow, cellSheetName, cellDataGroup, cellLabel, cellValue, message);
                                                }
                                            }
                                        }

                                        // Version
                                        if (cellLabel == "Version")
                                        {
                                            // A value of 3, for example, becomes V3, which is
                                            // appended directly after the timestamp in the import
                                            // name.
                                            fileVersion = "V" + cellValue;
                                        }

                                        // Dates All
                                        if (cellLabel.Contains("Date"))
                                        {
                                            if (cellValue != "Null")
                                            {
                                                // A #REF value in a date cell is reported as the
                                                // invoice having more than eight lines.
                                                if (cellValue.Contains("#REF"))
                                                {
                                                    message = "Invoice Contains more than 8 Lines. Please split invoice into 2 invoices.";
                                                    AddErrorMessageToList(cellRow, cellSheetName, cellDataGroup, cellLabel, cellValue, message);
                                                }
                                                else
                                                {
                                                    // A value that already parses as a date is
                                                    // normalised first; only otherwise is it read as a
                                                    // day count after stripping non-breaking spaces.
                                                    if (DateTime.TryParse(cellValue, out DateTime date))
                                                    {
                                                        cellValue = date.ToShortDateString();
                                                    }
                                                    else if (double.TryParse(cellValue.Replace("\u00A0", ""), out double dateNumber))
                                                    {
                                                        DateTime dateValue = DateTime.FromOADate(dateNumber);
                                                        // The round trip through ToString and TryParse
                                                        // normally succeeds; the else branch formats the
                                                        // converted date directly.
                                                        if (DateTime.TryParse(dateValue.ToString(), out DateTime invoiceLineDate))
                                                        {
                                                            cellValue = invoiceLineDate.ToShortDateString();
                                                        }
                                                        else
                                                        {
                                                            cellValue = dateValue.ToShortDateString();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        message = string.Format("Data Validation:  {0}'s Format Incorrect", cellLabel);
                                                        AddErrorMessageToList(cellRow, cellSheetName, cellDataGroup, cellLabel, cellValue, message);
                                                    }
                                                }
                                            }
                                        }

                                        // Every row that reaches this point is collected, even
                                        // when it produced errors; the error list alone decides
                                        // whether the file is imported.
                                        excelFile = new ExcelFile();
                                        excelFileList.Add(excelFile);

                                        excelFile.FileType = "Otherinvoice";
                                        excelFile.RowID = cellRow;
                                        excelFile.SheetName = cellSheetName;
                                        excelFile.DataGroup = cellDataGroup;
                                        excelFile.Label = cellLabel;
                                        excelFile.Value = cellValue;
                                        excelFile.Location = cellLocation;
                                    }
                                }
                            }
                        }
                        
                    }

                    // Also covers a workbook with no worksheets, since the loop then never sets
                    // the flag.
                    if (!isValidInvoice)
                    {
                        // Error not an Invoice, doesn't contain enough legitimate data.
                        message = "File '" + fileTitle + "' Corrupt, File do not contain complete set of Data, can't Process.";
                        // The recorded value is the collected row count, which is always 0 here
                        // because rows are collected only after the shape check passes.
                        AddErrorMessageToList(0, "Main", "File", "Row Count", excelFileList.Count.ToString(), message);
                    }

                        // One or more errors of any kind blocks the import of this file.
                        if (errorFileList.Any())
                    {
                        lblFailedFiles.Visibility = Visibility.Visible;

                        fileListFailed.Add(fileTitle);
                        
                        // Display Errors to user in file
                        errorString.Append("____________________________________________________________________________________________________________________________________________");
                        errorString.Append(Environment.NewLine);
                        errorString.Append("File Name: " + fileTitle);
                        errorString.Append(Environment.NewLine);
                        errorString.Append("Errors: " + errorFileList.Count());
                        errorString.Append(Environment.NewLine);
                        errorString.Append(Environment.NewLine);
                        int count = 0;
                        foreach (ErrorFile error in errorFileList)
                        {
                            count += 1;
                            // ErrorFile.Location holds the message text, since
                            // AddErrorMessageToList stores the message in that property.
                            errorString.Append(string.Format("{0}: {1}", count, error.Location));
                            errorString.Append(Environment.NewLine);
                        }

                        btnProcess.Visibility = Visibility.Hidden;
                        pgbProgress.Visibility = Visibility.Hidden;
                        lblFailedFileList.Foreground = Brushes.Red;
                        lblFailedFileList.Content = errorString.ToString();
                        lblFailedFileList.Visibility = Visibility.Visible;
                        btnProcess.UpdateLayout();
                        pgbProgress.UpdateLayout();
                        lblFailedFileList.UpdateLayout();
                        // Insert record to Import Exceptions table
                        Routines.ImportExceptions(errorFileList, fileTitle);
                    }
                    else
                    {
                        // For example, caseFileNumber 000000, timestamp S, fileVersion V2,
                        // userName u and patientLastName A_B give 000000_SV2_Inv_u_A_B.
                        fileName = string.Format("{0}_{1}{2}_Inv_{3}_{4}", caseFileNumber,currentDate, fileVersion, userName, patientLastName);

                        // The import runs synchronously here, before the progress bar starts. A
                        // file joins the success list if the import returns true, and the failed
                        // list otherwise.
                        fileProcess = Routines.ImportInvoiceFile(excelFileList, fileName);

                        if (fileProcess)
                        {
                            fileListSuccess.Add(fileTitle);
                        }
                        else
                        {
                            // An import failure is appended to the same shared error text as
                            // validation failures.
                            lblFailedFiles.Visibility = Visibility.Visible;
                            fileListFailed.Add(fileTitle);
                            errorString.Append("File Name: " + fileTitle + "  File Process Failed.");
                            errorString.Append(Environment.NewLine);
                            lblFailedFileList.Foreground = Brushes.Red;
                            lblFailedFileList.Content = errorString.ToString();
                            lblFailedFileList.Visibility = Visibility.Visible;
                        }

                        // A new worker is started for every file that was imported or failed to
                        // import. With several such files, several runs drive the same bar, and
                        // each one reaching 100 reruns the success display.
                        BackgroundWorker worker = new BackgroundWorker()
                        {
                            WorkerReportsProgress = true
                        };
                        worker.DoWork += Worker_DoWork;
                        worker.ProgressChanged += Worker_ProgressChanged;

                        pgbProgress.Visibility = Visibility.Visible;
                        worker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// BackgroundWorker raises ProgressChanged on the thread that started it, here the UI
        /// thread, so the bar can be set directly.
        /// </summary>
        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            pgbProgress.Value = e.ProgressPercentage;
            // Send Update Layout Command
            pgbProgress.UpdateLayout();
        }

        /// <summary>
        /// Reports 0 through 100, 101 steps, pausing 50 ms after each for a run of about five
        /// seconds; it does no import work itself.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i <= 100; i++)
            {
                // Send Value to Control
                (sender as BackgroundWorker).ReportProgress(i);
                //Sleep For Example Purpose
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Stores the message in the Location property of the ErrorFile; the error display reads it
        /// from there.
        /// </summary>
        private void AddErrorMessageToList(int rowID, string sheetName, string dataGroup, string label, string value, string errorMessage)
        {
            errorFileList.Add(new ErrorFile() { RowID = rowID, SheetName = sheetName, DataGroup = dataGroup, Label = label, Value = value, Location = errorMessage });
        }
    }
}
