// System Libraries
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

// Excel Library
using Excel;
using DraneLia.Models;

// Fenbedex Libraries
using DraneLia.Properties;

namespace DraneLia.Controls
{
    public partial class FileUploadControl : UserControl
    {
        // Defines the Lists and Variables
        private List<ExcelFile> excelFileList;
        /// <summary>
        /// Collects one ErrorFile per failed check during a browse. The list is replaced on every
        /// browse, and any entry at all stops the file from going on to the patient search; the
        /// full list is then passed to Routines.ImportExceptions.
        /// </summary>
        private List<ErrorFile> errorFileList;
        /// <summary>
        /// Both flags are set only in Row_DoubleClick, from the case file found for the chosen
        /// patient. vacImport picks "V" or "N" as the file type indicator.
        /// </summary>
        bool vacImport = false;
        bool mergeImport = false;
        /// <summary>
        /// Taken from the PatientMedFundNum row with non-breaking spaces removed. It stays null
        /// when the file has no such row or the row holds "Null". The same value feeds the patient
        /// search after browse and again on confirm, so both searches match.
        /// </summary>
        string medicalFundNumber;
        /// <summary>
        /// One territory per sheet, filled from its Territory row. An empty string means none was
        /// read, and only non-empty ones get a label after a successful browse.
        /// </summary>
        string assesmentTerritory = "";
        string progressTerritory = "";
        string stockOrderTerritory = "";
        /// <summary>
        /// Stay Guid.Empty until a patient row is double-clicked; caseFileID is then used to look
        /// up the case file.
        /// </summary>
        Guid patientID = Guid.Empty;
        Guid caseFileID = Guid.Empty;
        /// <summary>
        /// Comes from the looked-up case file and is null when none exists. It opens the generated
        /// name on the existing-patient confirm path.
        /// </summary>
        string caseFileNumber;
        /// <summary>
        /// This is captured once when the control is created, so every file name built by this
        /// instance carries the same timestamp. The text follows the current culture, and dashes,
        /// dots, colons, spaces and slashes are removed from it.
        /// </summary>
        string currentDate = DateTime.Now.ToString().Replace("-", "").Replace(".", "").Replace(":", "").Replace(" ", "").Replace("/", "");
        /// <summary>
        /// Only fileTypeIndicator gets an initial value here; the other five start null. fileName
        /// first holds the chosen file path and is then overwritten by a generated name.
        /// fileTerritory is seeded from the stock order territory and overwritten by the territory
        /// picked on confirm.
        /// </summary>
        string fileName, fileTitle, fileVersion, fileTerritory, AssPrgFile, fileTypeIndicator = "N";
        /// <summary>
        /// Read once, when the control is built, and written into every generated file name.
        /// </summary>
        string userName = Settings.Default.Username;
        /// <summary>
        /// fileProcess holds the bool from the last Routines.ImportISCFile call and is read when
        /// the progress bar reaches 100. createNewCaseFile is set by the case file button and
        /// cleared by each browse.
        /// </summary>
        bool fileProcess = false, createNewCaseFile = false;
        /// <summary>
        /// Filled from the PatientSurname row and used as the last part of the name on the new case
        /// file and process paths; Row_DoubleClick uses the grid row's LastName instead.
        /// </summary>
        string patientLastName;

        public FileUploadControl()
        {
            InitializeComponent();

            // Add the correct actions to the specific events
            btnBrowse.Click += BtnBrowse_Click;

            btnProcess.Click += BtnProcess_Click;

            btnConfirm.Click += BtnConfirm_Click;

            btnCaseFile.Click += BtnCaseFile_Click;

            // An EventSetter in the row style attaches Row_DoubleClick to every row the grid
            // creates, so the sender that handler receives is the DataGridRow itself.
            var rowStyle = new Style(typeof(DataGridRow));
            rowStyle.Setters.Add(new EventSetter(Control.MouseDoubleClickEvent, new MouseButtonEventHandler(Row_DoubleClick)));

            dgPatientResults.RowStyle = rowStyle;

            // The bar's value doubles as the completion signal: once a worker drives it to 100,
            // the result label is shown.
            pgbProgress.ValueChanged += PgbProgress_ValueChanged;

            // Set the correct display on the Grids  
            gridBrowse.Visibility = Visibility.Visible;
            // The four grids act as steps (browse, process, patient results, territory choice),
            // and every handler sets their visibility directly.
            gridProcess.Visibility = Visibility.Hidden;
            gridResults.Visibility = Visibility.Hidden;
            gridTerritory.Visibility = Visibility.Hidden;

            // Fills the Territory combobox
            List<CaseFileRegionResult> source = Routines.GetFenbedexTerritory();
            // BtnConfirm_Click casts SelectedItem to CaseFileRegionResult and reads its
            // TerritoryCode, so the items must stay of that type; the selected value path is not
            // read by the handlers.
            cbConfirmTerritory.ItemsSource = null;
            cbConfirmTerritory.ItemsSource = source;
            cbConfirmTerritory.DisplayMemberPath = "Name";
            cbConfirmTerritory.SelectedValuePath = "CaseFileRegionID";
            cbConfirmTerritory.UpdateLayout();
        }

        /// <summary>
        /// Choosing a new case file makes confirm build a name with the "000000" prefix and the "C"
        /// indicator, whether or not a patient was found.
        /// </summary>
        private void BtnCaseFile_Click(object sender, RoutedEventArgs e)
        {
            createNewCaseFile = true;
            gridBrowse.Visibility = Visibility.Hidden;
            gridProcess.Visibility = Visibility.Hidden;
            gridResults.Visibility = Visibility.Hidden;
            gridTerritory.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Does nothing until a territory is chosen. It then writes the territory into the row data
        /// and takes one of three paths: new case file, existing patient, or the process panel when
        /// no patient matches.
        /// </summary>
        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            if (cbConfirmTerritory.SelectedItem != null)
            {
                fileTerritory = ((CaseFileRegionResult)cbConfirmTerritory.SelectedItem).TerritoryCode;

                // The search uses medicalFundNumber from the last browse, so it gives the same
                // answer as the search done there; it decides between the second and third branch
                // below.
                List<PatientResult> patientList = Routines.SearchPatient(medicalFundNumber);

                gridTerritory.Visibility = Visibility.Hidden;

                // Positions 14 and 110 count only the rows that were kept, since header and blank
                // rows are skipped. This needs at least 111 kept rows and a fixed row layout, and
                // the chosen territory overrides whatever the file held there.
                if (excelFileList[14].Value != fileTerritory)
                {
                    excelFileList[14].Value = fileTerritory;
                }

                if (excelFileList[110].Value != fileTerritory)
                {
                    excelFileList[110].Value = fileTerritory;
                }

                // The new case file choice is checked first, so it wins even when patients
                // matched.
                if (createNewCaseFile)
                {
                    // The indicator stays "C" until the next browse puts it back to "N".
                    fileTypeIndicator = "C";
                    // With fileVersion "V3", AssPrgFile "Ass", territory "GP", user "u1", surname
                    // "Doe" and currentDate written as D, this gives "000000CDV3_AssGP_u1_Doe".
                    fileName = string.Format("{0}{1}{2}{3}_{4}{5}_{6}_{7}", "000000", fileTypeIndicator, currentDate, fileVersion, AssPrgFile, fileTerritory, userName, patientLastName);

                    // The import runs here on the UI thread and finishes before the worker starts,
                    // so the bar below shows elapsed time, not import progress.
                    fileProcess = Routines.ImportISCFile(excelFileList, fileName);

                    // Progress reports are raised on the thread that started the worker, here the
                    // UI thread, so Worker_ProgressChanged can set the bar directly.
                    var worker = new BackgroundWorker { WorkerReportsProgress = true };
                    worker.DoWork += Worker_DoWork;
                    worker.ProgressChanged += Worker_ProgressChanged;

                    worker.RunWorkerAsync();
                }
                else if (patientList.Any())
                {
                    // Uses the caseFileNumber and indicator left by Row_DoubleClick and replaces
                    // the name built there. A null caseFileNumber is formatted as empty text, so
                    // the name then starts with the indicator.
                    fileName = string.Format("{0}{1}{2}{3}_{4}{5}_{6}_{7}", caseFileNumber, fileTypeIndicator, currentDate, fileVersion, AssPrgFile, fileTerritory, userName, patientLastName);

                    fileProcess = Routines.ImportISCFile(excelFileList, fileName);

                    var worker = new BackgroundWorker { WorkerReportsProgress = true };
                    worker.DoWork += Worker_DoWork;
                    worker.ProgressChanged += Worker_ProgressChanged;

                    worker.RunWorkerAsync();
                }
                else
                {
                    // No matching patient and no new case file: the process panel is shown, and
                    // BtnProcess_Click builds the "000000" name.
                    gridBrowse.Visibility = Visibility.Hidden;
                    gridProcess.Visibility = Visibility.Visible;
                    gridResults.Visibility = Visibility.Hidden;
                    gridTerritory.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Acts only on exactly 100, the last value Worker_DoWork reports. Resetting the bar to 0
        /// on browse does not trigger it.
        /// </summary>
        private void PgbProgress_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (e.NewValue == 100)
            {
                gridResults.Visibility = Visibility.Hidden;
                gridProcess.Visibility = Visibility.Hidden;
                gridBrowse.Visibility = Visibility.Visible;

                // fileProcess comes from the ImportISCFile call made before the worker started.
                if (fileProcess)
                {
                    lblProcessResult.Foreground = System.Windows.Media.Brushes.Green;
                    lblProcessResult.Content = "File Process Successfully.";
                }
                else
                {
                    lblProcessResult.Foreground = System.Windows.Media.Brushes.Red;
                    lblProcessResult.Content = "File Process Failed.";
                }

                lblProcessResult.Visibility = Visibility.Visible;
                lblProcessResult.UpdateLayout();
            }
        }

        /// <summary>
        /// Reads the first worksheet of the chosen workbook, checks its shape, then validates each
        /// data row. Every kept row goes into excelFileList and every failed check into
        /// errorFileList; with no errors the patient search runs, otherwise the numbered errors are
        /// shown and logged.
        /// </summary>
        private void BtnBrowse_Click(object sender, RoutedEventArgs e)
        {
            // briretixCustomer is set by the PatientMedFund row and used by the PatientMedFundNum
            // row, so their order in the sheet matters. pnpProgressAvailable latches on the first
            // filled Progress wound row and is never cleared within one browse.
            bool dataStructureIsCorrect = false;
            bool briretixCustomer = false;
            bool pnpProgressAvailable = false;

            // Reset the Progress Bar
            pgbProgress.Value = 0;
            // Starting from 0 lets the next run climb to 100 again and fire the completion
            // handler.
            pgbProgress.UpdateLayout();

            // Read file
            Microsoft.Win32.OpenFileDialog openFileDlg = new Microsoft.Win32.OpenFileDialog();

            openFileDlg.DefaultExt = ".xlsm";
            openFileDlg.Filter = "Excel File|*.xlsm";

            // The lists are replaced even if the dialog is cancelled afterwards.
            excelFileList = new List<ExcelFile>();
            errorFileList = new List<ErrorFile>();

            // Each file starts afresh: nothing read from an earlier file or chosen for it carries over.
            createNewCaseFile = false;
            fileTypeIndicator = "N";
            assesmentTerritory = progressTerritory = stockOrderTerritory = "";
            medicalFundNumber = fileVersion = AssPrgFile = patientLastName = null;
            lblSelectedTerritoryAssessment.Content = "Assessment: ";
            lblSelectedTerritoryProgress.Content = "Progress: ";
            lblSelectedTerritoryStockOrder.Content = "Stock Order: ";

            string errorMessage = "";

            // ShowDialog returns a nullable bool; only true goes on, and cancelling leaves the
            // reset state with the panels unchanged.
            Nullable<bool> result = openFileDlg.ShowDialog();

            if (result == true)
            {
                // Save document
                fileName = openFileDlg.FileName;
                fileTitle = openFileDlg.SafeFileName;

                // Take(1) limits reading to the first sheet; any further sheets are ignored.
                foreach (var sheet in Workbook.Worksheets(openFileDlg.FileName).Take(1))
                {
                    // 533 or 534 rows with exactly 11 columns count as a valid layout. 73 or 74
                    // rows get the invoice message, and any other count fails the layout check.
                    if (sheet.Rows.Count() == 533 || sheet.Rows.Count() == 534)
                    {
                        if (sheet.NumberOfColumns == 11)
                        {
                            dataStructureIsCorrect = true;
                        }
                        else
                        {
                            dataStructureIsCorrect = false;
                        }
                    }
                    else if (sheet.Rows.Count() == 73 || sheet.Rows.Count() == 74)
                    {
                        // Marking the layout correct here keeps the corrupt-file message below
                        // from being added, and the invoice error alone already blocks processing.
                        // excelFileList is still empty at this point, so the logged value is "0".
                        dataStructureIsCorrect = true;
                        errorMessage = "Can't Process Invoices here.  Please use the Invoice Uploader.";

                        AddErrorMessageToList(0, "Main", "File", "Row Count", excelFileList.Count.ToString(), errorMessage);
                    }
                    else
                    {
                        dataStructureIsCorrect = false;
                    }

                    if (dataStructureIsCorrect)
                    {
                        foreach (var row in sheet.Rows)
                        {
                            // Skips rows whose first cell is missing or empty and the header row
                            // whose first cell reads "RowID". Rows with a cell count other than 11
                            // or 6 are dropped without an error.
                            if (row.Cells[0] != null && row.Cells[0].Text != "" && row.Cells[0].Text != "RowID")
                            {
                                if (row.Cells.Count() == 11 || row.Cells.Count() == 6)
                                {
                                    // A first cell that is not a whole number is reported below.
                                    bool rowIDIsNumber = int.TryParse(row.Cells[0].Value.ToString(), out int rowID);
                                    string sheetName = row.Cells[1].Text;
                                    string dataGroup = row.Cells[2].Text;
                                    string label = row.Cells[3].Text;
                                    // The value comes from the cell's Value, not its Text. Only
                                    // "\n" is stripped from it below, so any "\r" stays.
                                    string value = row.Cells[4].Value.ToString();
                                    string location = row.Cells[5].Text;

                                    if (value.Contains("\n"))
                                    {
                                        value = value.Replace("\n", "");
                                    }

                                    if (!rowIDIsNumber)
                                    {
                                        errorMessage = "Data Validation:  Row ID's Format Incorrect";
                                        AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                    }

                                    // Every check below runs on each row in turn, and one row can
                                    // match several of them. The literal text "Null" marks an
                                    // empty field throughout.
                                    if (label == "PNP" && !Routines.GetUserByMobile(value).Any())
                                    {
                                        errorMessage = string.Format("PNP '{0}' Don't Exist", value);
                                        AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                    }

                                    if (label == "PatientName" && value == "Null")
                                    {
                                        errorMessage = "Missing Value:  Patient Name";
                                        AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                    }

                                    if (label == "PatientSurname")
                                    {
                                        if (value == "Null")
                                        {
                                            errorMessage = "Missing Value:  Patient Surname";
                                            AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                        }
                                        else
                                        {
                                            // If the sheet has several PatientSurname rows, the
                                            // last one is kept.
                                            patientLastName = value;
                                        }
                                    }

                                    // A value of 8 characters is read as year, month and day in
                                    // 4-2-2 order and re-joined with dashes for TryParse. A
                                    // 9-character value fails at once, as does a month part of 13.
                                    // The value itself is stored unchanged, since the generic date
                                    // step below skips this label.
                                    if (label == "PatientDateOfBirth")
                                    {
                                        if (value == "Null")
                                        {
                                            errorMessage = "Missing Value:  Patient Date Of Birth";
                                            AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                        }
                                        else if (value.Length == 8)
                                        {
                                            if (!DateTime.TryParse(value.Substring(0, 4) + "-" + value.Substring(4, 2) + "-" + value.Substring(6, 2), out DateTime selectedDate))
                                            {
                                                errorMessage = "Data Validation:  Patient Date of Birth's Format Incorrect";
                                                AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                            }
                                        }
                                        else
                                        {
                                            errorMessage = "Data Validation:  Patient Date of Birth's Format Incorrect";
                                            AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                        }
                                    }

                                    if (label == "PatientMedFund")
                                    {
                                        if (value == "Null")
                                        {
                                            errorMessage = "Missing Value:  Medical Fund";
                                            AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                        }
                                        else
                                        {
                                            // A match on any of these six fund values sets the
                                            // flag that enables the extra number checks. If the
                                            // fund row comes after the number row, those checks
                                            // never run.
                                            if (value == "1427B839-AC7C-463A-A244-5F2DA707258A" || value == "DCB077F7-9A2B-4B7E-AAC5-5F42758AEF5C" || value == "D19965AC-B157-413D-A94E-7E23C31DAA98" || value == "C07C3751-6E41-4EBA-8C9B-AA32C64E5DFC" || value == "3E6D21BB-DB89-458D-885A-CDB1FCCE5CAC" || value == "D946CDE1-4290-4701-944F-F1D77617B66F")
                                            {
                                                briretixCustomer = true;
                                            }
                                            else
                                            {
                                                briretixCustomer = false;
                                            }
                                        }
                                    }

                                    if (label == "PatientMedFundNum")
                                    {
                                        if (value == "Null")
                                        {
                                            errorMessage = "Missing Value:  Medical Fund Number";
                                            AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                        }
                                        else
                                        {
                                            // Removes non-breaking spaces (U+00A0), and the
                                            // cleaned number is also what gets stored. For a
                                            // flagged fund, "012345678" passes, while "12345678"
                                            // fails both checks and adds two errors.
                                            medicalFundNumber = value.Replace("\u00A0", "");
                                            value = medicalFundNumber;

                                            if (briretixCustomer)
                                            {
                                                if (label == "PatientMedFundNum" && !value.StartsWith("0"))
                                                {
                                                    errorMessage = "The Patient's Medical Fund Number is not starting with '0'.";

                                                    AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                                }

                                                if (label == "PatientMedFundNum" && value.Length != 9)
                                                {
                                                    errorMessage = "The Length of the Patient's Medical Fund Number is not '9'.";

                                                    AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                                }
                                            }

                                            // Reset the BRIRETIX customer back to false
                                            briretixCustomer = false;
                                        }
                                    }

                                    // Check if Wound 1 is filled in
                                    if (label == "AssessWd1Location" && value == "Null")
                                    {
                                        errorMessage = "Missing Value:  Wound 1";
                                        AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                    }

                                    // Check if DeliveryAddress1 is filled in on Stock Order
                                    if (sheetName == "StockOrder" && label == "DeliveryAddress1" && value == "Null")
                                    {
                                        errorMessage = "Missing Value:  Delivery Address on Stock Order";
                                        AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                    }

                                    if (sheetName == "Assessment" && label == "Territory")
                                    {
                                        if (value == "Null")
                                        {
                                            errorMessage = "Missing Value:  Assessment Territory";
                                            AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                        }
                                        else
                                        {
                                            assesmentTerritory = value;
                                        }
                                    }

                                    // The match on "progresswd" is case-sensitive. Because the
                                    // flag latches, the ProgressTerritory row is only checked and
                                    // captured when a filled wound row comes before it.
                                    if (sheetName == "Progress" && label.Contains("progresswd") && value != "Null")
                                    {
                                        pnpProgressAvailable = true;
                                    }

                                    if (pnpProgressAvailable && label == "ProgressTerritory")
                                    {
                                        if (value == "Null")
                                        {
                                            errorMessage = "Missing Value:  Progress Territory";
                                            AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                        }
                                        else
                                        {
                                            progressTerritory = value;
                                        }
                                    }

                                    if (sheetName == "StockOrder" && label == "Lines" && value != "Null")
                                    {
                                        // The cell value is parsed as a GUID and looked up; an
                                        // inactive item is reported under its display name.
                                        StockListResult stockItem = Routines.CheckActiveStock(Guid.Parse(value));

                                        if (!stockItem.IsActive)
                                        {
                                            errorMessage = string.Format("Data Validation:  Stock Item {0} Is Not Active.", stockItem.DisplayName);

                                            AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                        }
                                    }

                                    if (sheetName == "StockOrder" && label == "Territory")
                                    {
                                        if (value == "Null")
                                        {
                                            errorMessage = "Missing Value:  Stock Order Territory";
                                            AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                        }
                                        else
                                        {
                                            // The stock order territory also seeds fileTerritory,
                                            // which confirm later overwrites with the picked
                                            // territory.
                                            stockOrderTerritory = value;
                                            fileTerritory = stockOrderTerritory;
                                        }
                                    }

                                    if (label == "ProgressReportDate")
                                    {
                                        if (value != "Null")
                                        {
                                            // AssPrgFile becomes "Prg" when a progress report date
                                            // is filled and "Ass" when it is "Null". It stays null
                                            // when the row is absent.
                                            AssPrgFile = "Prg";
                                        }
                                        else
                                        {
                                            AssPrgFile = "Ass";
                                        }
                                    }

                                    if (label == "Version")
                                    {
                                        // A version cell of "3" becomes "V3" in the generated
                                        // name.
                                        fileVersion = "V" + value;
                                    }

                                    // Treats any label containing "Date" (case-sensitive) as a
                                    // date unless it also contains "Exudate", and rewrites valid
                                    // values to the current culture's short date form.
                                    if (label.Contains("Date") && !label.Contains("Exudate"))
                                    {
                                        if (value != "Null" && label != "PatientDateOfBirth")
                                        {
                                            if (value.Contains("#REF"))
                                            {
                                                errorMessage = "File Contains invalid Reference.  Please contact Support.";
                                                AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                            }
                                            else
                                            {
                                                // Text that parses as a date is used directly.
                                                // Failing that, a number is read as an OLE
                                                // Automation date, the serial form Excel stores, and
                                                // its time-of-day fraction is dropped by the short
                                                // date format. Anything else is reported.
                                                if (DateTime.TryParse(value, out DateTime selectedDate))
                                                {
                                                    value = selectedDate.ToShortDateString();
                                                }
                                                else if (double.TryParse(value.Replace("\u00A0", ""), out double dateNumber))
                                                {
                                                    var convertedDate = DateTime.FromOADate(dateNumber);

                                                    // Both branches end up with the short date of
                                                    // convertedDate; the round trip through text only
                                                    // re-checks that the date parses.
                                                    if (DateTime.TryParse(convertedDate.ToString(), out selectedDate))
                                                    {
                                                        value = selectedDate.ToShortDateString();
                                                    }
                                                    else
                                                    {
                                                        value = convertedDate.ToShortDateString();
                                                    }
                                                }
                                                else
                                                {
                                                    errorMessage = string.Format("Data Validation:  {0}'s Format Incorrect", label);
                                                    AddErrorMessageToList(rowID, sheetName, dataGroup, label, value, errorMessage);
                                                }
                                            }
                                        }
                                    }

                                    // Each kept row adds exactly one entry, even when it failed
                                    // checks, so list positions follow the sheet's kept rows in
                                    // order.
                                    ExcelFile excelFile = new ExcelFile();
                                    excelFileList.Add(excelFile);
                                    excelFile.FileType = "CaseFile";
                                    excelFile.RowID = rowID;
                                    excelFile.SheetName = sheetName;
                                    excelFile.DataGroup = dataGroup;
                                    excelFile.Label = label;
                                    excelFile.Value = value;
                                    excelFile.Location = location;
                                }
                            }
                        }
                    }
                }

                // Also reached when the workbook has no sheets, since the flag then stays false.
                // The value logged is the number of rows that were kept.
                if (!dataStructureIsCorrect)
                {
                    errorMessage = "File Corrupt, File do not contain complete set of Data, can't Process.";

                    AddErrorMessageToList(0, "Main", "File", "Row Count", excelFileList.Count.ToString(), errorMessage);
                }

                if (!errorFileList.Any())
                {
                    // Check if Patient Exist                    
                    List<PatientResult> patientList = Routines.SearchPatient(medicalFundNumber);

                    gridTerritory.Visibility = Visibility.Hidden;

                    if (!string.IsNullOrEmpty(assesmentTerritory))
                    {
                        // The territory is appended to the label's heading, which each browse
                        // puts back.
                        lblSelectedTerritoryAssessment.Content += string.Format("{0} ({1})", Routines.GetFenbedexTerritoryName(assesmentTerritory).Name, Routines.GetFenbedexTerritoryName(assesmentTerritory).TerritoryCode);

                        lblSelectedTerritoryAssessment.UpdateLayout();
                    }

                    if (!string.IsNullOrEmpty(progressTerritory))
                    {
                        lblSelectedTerritoryProgress.Content += string.Format("{0} ({1})", Routines.GetFenbedexTerritoryName(progressTerritory).Name, Routines.GetFenbedexTerritoryName(progressTerritory).TerritoryCode);

                        lblSelectedTerritoryProgress.UpdateLayout();
                    }

                    if (!string.IsNullOrEmpty(stockOrderTerritory))
                    {
                        lblSelectedTerritoryStockOrder.Content += string.Format("{0} ({1})", Routines.GetFenbedexTerritoryName(stockOrderTerritory).Name, Routines.GetFenbedexTerritoryName(stockOrderTerritory).TerritoryCode);

                        lblSelectedTerritoryStockOrder.UpdateLayout();
                    }

                    // With matches, the results grid opens next to the still-visible browse panel,
                    // and the next step is a double-click on a row.
                    if (patientList.Any())
                    {
                        gridResults.Visibility = Visibility.Visible;

                        dgPatientResults.ItemsSource = null;
                        dgPatientResults.ItemsSource = patientList;

                        gridResults.UpdateLayout();
                    }
                    else
                    {
                        // Without matches, the territory panel opens directly. Confirm then
                        // repeats the same search, finds nothing again, and moves on to the
                        // process panel unless the case file button was used.
                        gridBrowse.Visibility = Visibility.Hidden;
                        gridProcess.Visibility = Visibility.Hidden;
                        gridResults.Visibility = Visibility.Hidden;
                        gridTerritory.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    StringBuilder messageBuilder = new StringBuilder();
                    // With two errors the label reads "File Can't be Processed.  File Contain 2
                    // errors.", then "See Errors below:", then lines "1: ..." and "2: ..."
                    // carrying the messages stored in Location.
                    messageBuilder.Append("File Can't be Processed.  File Contain " + errorFileList.Count() + " errors.");
                    messageBuilder.Append(Environment.NewLine);
                    messageBuilder.Append("See Errors below:");
                    messageBuilder.Append(Environment.NewLine);
                    messageBuilder.Append(Environment.NewLine);

                    int errorCounter = 0;
                    foreach (ErrorFile file in errorFileList)
                    {
                        errorCounter += 1;

                        messageBuilder.Append(string.Format("{0}: {1}", errorCounter, file.Location));
                        messageBuilder.Append(Environment.NewLine);
                    }

                    gridBrowse.Visibility = Visibility.Visible;
                    gridProcess.Visibility = Visibility.Hidden;
                    gridResults.Visibility = Visibility.Hidden;
                    gridTerritory.Visibility = Visibility.Hidden;

                    lblProcessResult.Foreground = System.Windows.Media.Brushes.Red;
                    lblProcessResult.Content = messageBuilder.ToString();
                    lblProcessResult.Visibility = Visibility.Visible;
                    lblProcessResult.UpdateLayout();

                    // The errors are logged under the file's name without its folder, after they
                    // are shown.
                    Routines.ImportExceptions(errorFileList, fileTitle);
                }
            }
        }

        /// <summary>
        /// This sets caseFileNumber and fileTypeIndicator (V or N) for the confirm step, which
        /// replaces the name built here.
        /// </summary>
        private void Row_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The row's Item is the PatientResult bound from the patient list given to the grid
            // after browse.
            DataGridRow row = sender as DataGridRow;
            var currentPatient = (PatientResult)row.Item;
            patientID = currentPatient.PatientID;
            caseFileID = currentPatient.CaseFileID;

            // No case file clears both flags. A case file with status ID 20 gives "V"; any other
            // status gives "N".
            var caseFile = Routines.GetCaseFile(caseFileID);

            if (caseFile == null)
            {
                mergeImport = false;
                vacImport = false;
            }
            else
            {
                mergeImport = true;

                if (caseFile.CaseFileStatusID == 20)
                {
                    vacImport = true;
                }
                else
                {
                    vacImport = false;
                }
            }

            // The null-conditional yields a null number when no case file was found.
            caseFileNumber = caseFile?.CaseFileNumber;

            // Get a new file name.
            string vacOrNot;

            if (vacImport)
            {
                vacOrNot = "V";
            }
            else
            {
                vacOrNot = "N";
            }

            fileName = string.Format("{0}{1}{2}{3}_{4}{5}_{6}_{7}", caseFileNumber, vacOrNot, currentDate, fileVersion, AssPrgFile, fileTerritory, userName, currentPatient.LastName);
            fileTypeIndicator = vacOrNot;

            gridResults.Visibility = Visibility.Hidden;
            gridResults.UpdateLayout();

            // Confirm comes next; its repeated search finds patients again, so it takes the
            // existing-patient path unless the case file button was pressed.
            gridTerritory.Visibility = Visibility.Visible;
            gridTerritory.UpdateLayout();
        }

        /// <summary>
        /// Reached from the process panel after confirm found no patient, so fileTerritory already
        /// holds the picked territory; the same 14 and 110 overwrite applies.
        /// </summary>
        private void BtnProcess_Click(object sender, RoutedEventArgs e)
        {
            if (excelFileList[14].Value != fileTerritory)
            {
                excelFileList[14].Value = fileTerritory;
            }

            if (excelFileList[110].Value != fileTerritory)
            {
                excelFileList[110].Value = fileTerritory;
            }

            // fileTypeIndicator is "N" here, as each browse puts it back.
            fileName = string.Format("{0}{1}{2}{3}_{4}{5}_{6}_{7}", "000000", fileTypeIndicator, currentDate, fileVersion, AssPrgFile, fileTerritory, userName, patientLastName);

            // As in confirm, the import finishes synchronously here before the worker animates the
            // bar.
            fileProcess = Routines.ImportISCFile(excelFileList, fileName);

            var worker = new BackgroundWorker { WorkerReportsProgress = true };
            worker.DoWork += Worker_DoWork;
            worker.ProgressChanged += Worker_ProgressChanged;

            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the UI thread; the value reaching 100 fires PgbProgress_ValueChanged.
        /// </summary>
        private void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            pgbProgress.Value = e.ProgressPercentage;
            pgbProgress.UpdateLayout();
        }

        /// <summary>
        /// Reports 0 through 100, 101 steps, sleeping 50 ms after each, so the bar takes about five
        /// seconds. ReportProgress works only because each worker is created with
        /// WorkerReportsProgress set to true.
        /// </summary>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            for (int i = 0; i <= 100; i++)
            {
                (sender as BackgroundWorker).ReportProgress(i);
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// The message is stored in the ErrorFile's Location field, which is the field the error
        /// summary prints.
        /// </summary>
        private void AddErrorMessageToList(int rowID, string sheetName, string dataGroup, string label, string value, string errorMessage)
        {
            errorFileList.Add(new ErrorFile()
            {
                RowID = rowID,
                SheetName = sheetName,
                DataGroup = dataGroup,
                Label = label,
                Value = value,
                Location = errorMessage
            });
        }
    }
}
