/*
 * Collects a manual patient assessment through a tabbed WPF wizard and exports it as a list of
 * labelled rows. The constructor wires the buttons and can fill the name and birth date of a
 * stored patient. The Loaded handler then fills the drop-down lists and creates the shared row
 * list. Each Next click moves forward one tab and copies the fields of the tab just left into that
 * list through SaveData and AddToManualFile. Rows are keyed by a numeric row id, so a page saved
 * twice overwrites its earlier values. Submit builds a file name from a time stamp, the territory
 * code, the configured user and the surname kept by the first page, then passes the list to
 * Routines.ImportManualFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DraneLia.Models;

namespace DraneLia
{
    public partial class ManualCaptureWindow : Window
    {
        #region Globals
        /// <summary>
        /// Time stamp set on submit and used only inside the export file name.
        /// </summary>
        string currentDate;
        string fileVersion;
        /// <summary>
        /// Fixed part of the file name, set on submit.
        /// </summary>
        string AssPrgFile;
        /// <summary>
        /// Territory code copied from the territory list when the first page is saved; it stays
        /// null until then.
        /// </summary>
        string fileTerritory;
        /// <summary>
        /// Trimmed, upper-case surname kept by SavePage1 for the file name.
        /// </summary>
        string patientLastName;
        /// <summary>
        /// Rows gathered from every page and shared by all save methods. The Loaded handler creates
        /// it, and that replaces the null that Init stores for an empty patient id, because Loaded
        /// fires after the constructor has returned.
        /// </summary>
        List<ManualFile> manualFileList;
        #endregion

        #region Constructors
        /// <summary>
        /// patientID may be Guid.Empty for a patient not yet stored, in which case the form starts
        /// blank.
        /// </summary>
        public ManualCaptureWindow(Guid patientID) {
            InitializeComponent();

            buttonClose.Click += this.ButtonClose_Click;
            btnPrevious.Click += this.btnPrevious_Click;
            btnNext.Click += this.btnNext_Click;
            btnSubmitManualCapture.Click += this.BtnSubmitManualCapture_Click;

            // Init writes to text boxes and a date picker, so it has to run after
            // InitializeComponent has created them.
            Init(patientID);

            this.Loaded += this.ManualCaptureWindow_Loaded;
            cbLocation.SelectionChanged += CbLocation_SelectionChanged;
            cbMedicalFund.SelectionChanged += CbMedicalFund_SelectionChanged;
        }

        #endregion

        #region Events
        /// <summary>
        /// Produces a name shaped as
        /// 000000N&lt;stamp&gt;_Manual_Ass&lt;territory&gt;_&lt;user&gt;_&lt;SURNAME&gt;, with no
        /// separator between "Ass" and the territory code.
        /// </summary>
        private void BtnSubmitManualCapture_Click(object sender, RoutedEventArgs e) {
            // The stamp depends on the current culture. Dashes, dots, colons, spaces and slashes are
            // removed, so the file name holds no separators.
            currentDate = DateTime.Now.ToString().Replace("-", "").Replace(".", "").Replace(":", "").Replace(" ", "").Replace("/", "");
            string user = Properties.Settings.Default.Username;
            fileVersion = "Manual";
            AssPrgFile = "Ass";

            // fileTerritory and patientLastName are only set by SavePage1, which runs when the
            // first tab is left through Next. string.Format writes a null argument as an empty
            // string.
            string fileName = string.Format("{0}{1}{2}_{3}_{4}{5}_{6}_{7}", "000000", "N", currentDate, fileVersion, AssPrgFile, fileTerritory, user, patientLastName);
            // If the import fails, the window stays open with the collected rows, so the user can
            // submit again.
            if (!Routines.ImportManualFile(manualFileList, fileName)) {
                MessageBox.Show("File Process Failed.", "Manual Capture", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // A true DialogResult tells the code that opened the window with ShowDialog that the
            // import succeeded.
            this.DialogResult = true;
            this.Close();
        }
        /// <summary>
        /// Choosing the fund whose id equals the fixed value shows the free-text fund box and
        /// relabels the number field as an ID number. Hidden keeps the hidden controls' layout
        /// space, while the location handler below uses Collapsed, which removes it.
        /// </summary>
        private void CbMedicalFund_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (cbMedicalFund.SelectedValue.ToString() == "50d4ef6f-db4c-4e59-8d86-b70d5752c63e") {
                lblOtherMedicalFund.Visibility = Visibility.Visible;
                txtOtherMedicalFund.Visibility = Visibility.Visible;
                lblMedicalFundNumber.Content = "ID Number";
            }
            else {
                lblOtherMedicalFund.Visibility = Visibility.Hidden;
                txtOtherMedicalFund.Visibility = Visibility.Hidden;
                lblMedicalFundNumber.Content = "Medical Fund No.";
            }
        }

        private void CbLocation_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // SelectedValue is the PatientLocationID of the chosen item, compared as text with
            // "3", which reveals the free-text location box.
            if (cbLocation.SelectedValue.ToString() == "3") {
                lblOtherLocation.Visibility = Visibility.Visible;
                txtOtherLocation.Visibility = Visibility.Visible;
            }
            else {
                lblOtherLocation.Visibility = Visibility.Collapsed;
                txtOtherLocation.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The wizard opens with only Next showing. Previous and Submit appear as the user moves
        /// through the tabs.
        /// </summary>
        private void ManualCaptureWindow_Loaded(object sender, RoutedEventArgs e) {
            btnPrevious.Visibility = Visibility.Collapsed;
            btnNext.Visibility = Visibility.Visible;
            btnSubmitManualCapture.Visibility = Visibility.Collapsed;

            #region Drop Down Lists
            // SelectedValuePath is set on each list, but the save methods read SelectedItem and
            // cast it to the result type instead of using the id.
            List<PNPResult> pnp = Routines.GetPNP();
            cbPNP.ItemsSource = null;
            cbPNP.ItemsSource = pnp;
            cbPNP.DisplayMemberPath = "Name";
            cbPNP.SelectedValuePath = "PNPID";

            List<SalutationResult> title = Routines.GetSalutation();
            cbTitle.ItemsSource = null;
            cbTitle.ItemsSource = title;
            cbTitle.DisplayMemberPath = "Name";
            cbTitle.SelectedValuePath = "SalutationID";

            // Both country lists are bound to this one list instance, so they offer the same
            // items.
            List<CountryResult> streetCountry = Routines.GetCountry();
            cbStreetCountry.ItemsSource = null;
            cbPostalCountry.ItemsSource = null;
            cbStreetCountry.ItemsSource = streetCountry;
            cbStreetCountry.DisplayMemberPath = "Name";
            cbStreetCountry.SelectedValuePath = "CountryID";

            cbPostalCountry.ItemsSource = streetCountry;
            cbPostalCountry.DisplayMemberPath = "Name";
            cbPostalCountry.SelectedValuePath = "CountryID";

            List<PatientLocationResult> patLocation = Routines.GetPatientLocations();
            cbLocation.ItemsSource = null;
            cbLocation.ItemsSource = patLocation;
            cbLocation.DisplayMemberPath = "Name";
            cbLocation.SelectedValuePath = "PatientLocationID";

            List<HospitalResult> hospital = Routines.GetHospital();
            cbHospital.ItemsSource = null;
            cbHospital.ItemsSource = hospital;
            cbHospital.DisplayMemberPath = "Name";
            cbHospital.SelectedValuePath = "HospitalID";

            List<MedicalFundResult> medicalFund = Routines.GetMedicalFunds();
            cbMedicalFund.ItemsSource = null;
            cbMedicalFund.ItemsSource = medicalFund;
            cbMedicalFund.DisplayMemberPath = "MedicalAccountName";
            cbMedicalFund.SelectedValuePath = "MedicalFundID";

            List<CaseFileRegionResult> territory = Routines.GetFenbedexTerritory();
            cbFenbedexTerritory.ItemsSource = null;
            cbFenbedexTerritory.ItemsSource = territory;
            cbFenbedexTerritory.DisplayMemberPath = "Name";
            cbFenbedexTerritory.SelectedValuePath = "CaseFileRegionID";

            // The row list is created here, so it exists before the first Next click saves into
            // it.
            manualFileList = new List<ManualFile>();
            #endregion
        }
        
        /// <summary>
        /// A worked example with six tabs (indexes 0 to 5): Next on tab 4 equals count - 2, so Next
        /// is hidden and Submit is shown. The wizard then enters tab 5, and case 5 stores the
        /// fields of tab 4.
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e) {
            int index = tcWizzard.SelectedIndex;
            int tmpIndex = index + 1;
            int count = tcWizzard.Items.Count;

            // Any selected tab gives an index of at least 0, so leaving a tab always offers
            // Previous on the tab being entered.
            if (index > -1)
                btnPrevious.Visibility = Visibility.Visible;

            if (index == count - 2) {
                btnNext.Visibility = Visibility.Collapsed;
                btnSubmitManualCapture.Visibility = Visibility.Visible;
            }

            (tcWizzard.Items[tmpIndex] as TabItem).Visibility = Visibility.Visible;

            // The tab being left is hidden just before the selection moves, so its header does not
            // stay visible beside the tab being entered.
            foreach (TabItem tb in tcWizzard.Items) {
                if (tb.IsSelected) {
                    tb.Visibility = Visibility.Hidden;
                }
            }

            if (tmpIndex >= tcWizzard.Items.Count)
                tmpIndex = 0;

            tcWizzard.SelectedIndex = tmpIndex;

            // tmpIndex is the tab being entered, so case n stores the fields of tab n - 1. For
            // example, leaving the Patient tab (0) for index 1 runs SavePage1. Going back and then
            // Next again stores that tab once more. A missing selection or date goes back to the
            // tab that lacks it.
            try {
                // Other exception types are not caught here and propagate. Rows added before the
                // failing line stay in the list, and saving the page again overwrites them because
                // the row ids repeat.
                SaveData(tmpIndex, manualFileList);
            }
            catch (Exception ex) when (ex is NullReferenceException || ex is InvalidOperationException) {
                MessageBox.Show("Please choose a value in every list and the required dates.", "Manual Capture", MessageBoxButton.OK, MessageBoxImage.Warning);
                btnPrevious_Click(sender, e);
            }
        }
        
        /// <summary>
        /// Going back stores nothing. The tab being left is saved only when it is left again
        /// through Next.
        /// </summary>
        private void btnPrevious_Click(object sender, RoutedEventArgs e) {
            int index = tcWizzard.SelectedIndex;
            int count = tcWizzard.Items.Count;
            int tmpIndex = index - 1;

            // A target index below 1 means the first tab is being entered, and there is nothing
            // before it to return to.
            if (tmpIndex < 1)
                btnPrevious.Visibility = Visibility.Collapsed;

            // Next is shown again because the wizard is no longer on its last tab.
            btnNext.Visibility = Visibility.Visible;

            (tcWizzard.Items[tmpIndex] as TabItem).Visibility = Visibility.Visible;

            foreach (TabItem tb in tcWizzard.Items) {
                if (tb.IsSelected) {
                    tb.Visibility = Visibility.Hidden;
                }
            }

            if (tmpIndex < 0)
                tmpIndex = count - 1;

            tcWizzard.SelectedIndex = tmpIndex;
        }
        private void ButtonClose_Click(object sender, RoutedEventArgs e) => this.Close();
        #endregion

        #region Methods
        /// <summary>
        /// Fills the patient details of the given patient. If the patient id is empty, nothing is loaded.
        /// </summary>
        /// <param name="patientID">Patient id</param>
        public void Init(Guid patientID) {
            // Only first name, surname and date of birth are copied. Every other field is left for
            // the user to fill in.
            if (patientID != Guid.Empty) {
                PatientResult p = Routines.GetPatient(patientID);
                txtFirstName.Text = p.FirstName;
                txtSurname.Text = p.LastName;
                dpPatientDOB.SelectedDate = p.DateOfBirth;
            }
            else
                manualFileList = null;
        }

        /// <summary>
        /// The try/catch blocks here and in the SavePage methods rethrow unchanged. Any failure,
        /// such as a missing selection, reaches the Next click handler, which reports it.
        /// </summary>
        private void SaveData(int indexPage, List<ManualFile> manualFileList) {
            // A page index outside 1 to 5, such as 0, matches no case and stores nothing.
            try {
                switch (indexPage) {
                    case 1:
                        SavePage1(manualFileList);
                        break;
                    case 2:
                        SavePage2(manualFileList);
                        break;
                    case 3:
                        SavePage3(manualFileList);
                        break;
                    case 4:
                        SavePage4(manualFileList);
                        break;
                    case 5:
                        SavePage5(manualFileList);
                        break;
                }
            }
            catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Reads every drop-down through SelectedItem casts and three dates through
        /// SelectedDate.Value. A missing choice or date throws partway through, after earlier rows
        /// have already been added. Row ids 1–18 and 207–216 go to the Header sheet, and 100 goes
        /// to Personal.
        /// </summary>
        private void SavePage1(List<ManualFile> manualFileList) {
            try {
                // Read first, so a missing territory throws before any row is added.
                fileTerritory = ((CaseFileRegionResult)cbFenbedexTerritory.SelectedItem).Code;
                patientLastName = txtSurname.Text.Trim().ToUpper();

                //Patient Details
                AddToManualFile(manualFileList, 1, "Header", "Assessment", "PNP", ((PNPResult)cbPNP.SelectedItem).MobileNo);
                AddToManualFile(manualFileList, 2, "Header", "Assessment", "PatientTitle", ((SalutationResult)cbTitle.SelectedItem).Name);
                // With first name "A" and an empty middle name, this gives "A" + " " + "", and
                // Trim turns that into "A". With both names filled, it gives "A B", which
                // AddToManualFile upper-cases.
                AddToManualFile(manualFileList, 3, "Header", "Assessment", "PatientName", (txtFirstName.Text.Trim() + " " + txtMiddleName.Text.Trim()).Trim().Replace("  ", " "));
                AddToManualFile(manualFileList, 4, "Header", "Assessment", "PatientSurname", txtSurname.Text.Trim());
                AddToManualFile(manualFileList, 5, "Header", "Assessment", "PatientPhone", txtPatientPhone.Text.Trim());
                // ToShortDateString follows the current culture, so the stored date text depends
                // on the machine's settings.
                AddToManualFile(manualFileList, 6, "Header", "Assessment", "PatientDateOfBirth", dpPatientDOB.SelectedDate.Value.ToShortDateString());
                AddToManualFile(manualFileList, 7, "Header", "Assessment", "PatientMedFund", ((MedicalFundResult)cbMedicalFund.SelectedItem).MedicalAccountName);
                AddToManualFile(manualFileList, 8, "Header", "Assessment", "PatientMedFundNum", txtMedicalFundNumber.Text.Trim());
                AddToManualFile(manualFileList, 9, "Header", "Assessment", "MedAidOther", txtOtherMedicalFund.Text.Trim());
                AddToManualFile(manualFileList, 10, "Header", "Assessment", "Location", ((PatientLocationResult)cbLocation.SelectedItem).Name);
                AddToManualFile(manualFileList, 11, "Header", "Assessment", "OtherLocation", txtOtherLocation.Text.Trim());
                AddToManualFile(manualFileList, 12, "Header", "Assessment", "HospitalName", ((HospitalResult)cbHospital.SelectedItem).Name);
                AddToManualFile(manualFileList, 13, "Header", "Assessment", "HospitalWard", txtWard.Text.Trim());
                AddToManualFile(manualFileList, 14, "Header", "Assessment", "DischargeDate", dpDischargeDate.SelectedDate.Value.ToShortDateString());
                AddToManualFile(manualFileList, 15, "Header", "Assessment", "Territory", ((CaseFileRegionResult)cbFenbedexTerritory.SelectedItem).Name);
                AddToManualFile(manualFileList, 16, "Header", "Assessment", "ReferringDr", txtRefferingDoc.Text.Trim());
                AddToManualFile(manualFileList, 17, "Header", "Assessment", "PracticeNumber", txtPracticeNumber.Text.Trim());
                AddToManualFile(manualFileList, 18, "Header", "Assessment", "AssessmentDate", dpAssessmentDate.SelectedDate.Value.ToShortDateString());

                AddToManualFile(manualFileList, 207, "Header", "Assessment", "HomeAddress1", txtAdd1.Text.Trim());
                AddToManualFile(manualFileList, 208, "Header", "Assessment", "HomeAddress2", txtAdd2.Text.Trim());
                AddToManualFile(manualFileList, 209, "Header", "Assessment", "HomeAddress3", txtAdd3.Text.Trim());
                AddToManualFile(manualFileList, 210, "Header", "Assessment", "HomeAddress4", txtAdd4.Text.Trim() + ", " + ((CountryResult)cbStreetCountry.SelectedItem).Name);
                AddToManualFile(manualFileList, 211, "Header", "Assessment", "StreetCode", txtStreetCode.Text.Trim());

                AddToManualFile(manualFileList, 212, "Header", "Assessment", "PostalAddress1", txtPAdd1.Text.Trim());
                AddToManualFile(manualFileList, 213, "Header", "Assessment", "PostalAddress2", txtPAdd2.Text.Trim());
                AddToManualFile(manualFileList, 214, "Header", "Assessment", "PostalAddress3", txtPAdd3.Text.Trim());
                AddToManualFile(manualFileList, 215, "Header", "Assessment", "PostalAddress4", txtPAdd4.Text.Trim() + ", " + ((CountryResult)cbPostalCountry.SelectedItem).Name);
                AddToManualFile(manualFileList, 216, "Header", "Assessment", "PostalCode", txtPostalCode.Text.Trim());

                AddToManualFile(manualFileList, 100, "Personal", "Assessment", "DocPhone", txtTreatingDrContact.Text.Trim());
            }
            catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Reads text boxes only, so this page cannot fail on a missing selection.
        /// </summary>
        private void SavePage2(List<ManualFile> manualFileList) {
            try {
                AddToManualFile(manualFileList, 93, "Personal", "Assessment", "NextOfKin", txtNextOfKinName.Text.Trim());
                AddToManualFile(manualFileList, 94, "Personal", "Assessment", "NextOfKinPhone", txtNextOfKinPhoneNumber.Text.Trim());
                AddToManualFile(manualFileList, 95, "Personal", "Assessment", "NextOfKinRelation", txtNextOfKinRelationship.Text.Trim());
                // The parts are joined without a final Trim. An empty middle name leaves a double
                // space, as in "A  B". When all three parts are empty the result is only spaces,
                // which AddToManualFile stores as "Null".
                AddToManualFile(manualFileList, 96, "Personal", "Assessment", "MainMemberName", txtMainMemberFirstName.Text.Trim() + " " + txtMainMemberMiddleName.Text.Trim() + " " + txtMainMemberSurname.Text.Trim());
                AddToManualFile(manualFileList, 97, "Personal", "Assessment", "MainMemberID", txtMainMemberIDNumber.Text.Trim());
            }
            catch (Exception) {
                throw;
            }
        }

        private void SavePage3(List<ManualFile> manualFileList) {
            try {
                AddToManualFile(manualFileList, 82, "Footer", "Assessment", "MedicalHistory", txtMedicalHistory.Text.Trim());
                AddToManualFile(manualFileList, 83, "Footer", "Assessment", "ConventionalTreatment", txtConventionalTreatmentUsed.Text.Trim());
                // IsChecked is a nullable bool. ToString gives "True" or "False", which are
                // upper-cased, while an unset value gives an empty string, which is stored as
                // "Null".
                AddToManualFile(manualFileList, 84, "Footer", "Assessment", "InvestigateGlucose", cbxDiabetic.IsChecked.ToString());
                AddToManualFile(manualFileList, 85, "Footer", "Assessment", "InvestigateMCS", cbxMCS.IsChecked.ToString());
                AddToManualFile(manualFileList, 86, "Footer", "Assessment", "AssessTreatmentPlan", txtTreatmentPlan.Text.Trim());
                AddToManualFile(manualFileList, 92, "Footer", "Assessment", "CurrMeds", txtCurrentMedication.Text.Trim());
            }
            catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Row ids 129–132 go to the Plan sheet. Labels are stored as written, spaces included;
        /// only values are upper-cased.
        /// </summary>
        private void SavePage4(List<ManualFile> manualFileList) {
            try {
                AddToManualFile(manualFileList, 129, "Plan", "Assessment", "Expedite granulation", cbxExpediteGranulation.IsChecked.ToString());
                AddToManualFile(manualFileList, 130, "Plan", "Assessment", "Reduce wound size and severity", cbxReduceWoundSizeAndSeverity.IsChecked.ToString());
                AddToManualFile(manualFileList, 131, "Plan", "Assessment", "Temporary abdominal closure", cbxTemporaryAbdominalClosure.IsChecked.ToString());
                AddToManualFile(manualFileList, 132, "Plan", "Assessment", "Instillation therapy", cbxInstillationTherapy.IsChecked.ToString());
            }
            catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Row ids 133–139 go to the Goals sheet. Row ids 140–142 and 87–90 go to the Footer sheet.
        /// </summary>
        private void SavePage5(List<ManualFile> manualFileList) {
            try {
                AddToManualFile(manualFileList, 133, "Goals", "Assessment", "Reduction of Wound size", cbxReductionOfWoundSize.IsChecked.ToString());
                AddToManualFile(manualFileList, 134, "Goals", "Assessment", "Reduction of oedema", cbxReductionOfOedema.IsChecked.ToString());
                AddToManualFile(manualFileList, 135, "Goals", "Assessment", "Formation of Granulation tissue", cbxFormationOfGranulationTissue.IsChecked.ToString());
                AddToManualFile(manualFileList, 136, "Goals", "Assessment", "Improve Perfusion", cbxImprovePerfusion.IsChecked.ToString());
                AddToManualFile(manualFileList, 137, "Goals", "Assessment", "Decrease bacterial load", cbxDecreaseBacterialLoad.IsChecked.ToString());
                AddToManualFile(manualFileList, 138, "Goals", "Assessment", "Wound bed prep for skin graft/flap", cbxWoundBedPrepSkinGraft.IsChecked.ToString());
                AddToManualFile(manualFileList, 139, "Goals", "Assessment", "Skin graft fixation", cbxSkinGraftFixation.IsChecked.ToString());

                AddToManualFile(manualFileList, 140, "Footer", "Assessment", "VacUlta", cbxIntentUseVacUlta.IsChecked.ToString());
                AddToManualFile(manualFileList, 141, "Footer", "Assessment", "PatientImplemented", cbxPatientImplemented.IsChecked.ToString());
                // The implemented date is optional, so it is checked for null instead of throwing.
                // The literal "Null" is not blank, so AddToManualFile upper-cases it to "NULL",
                // unlike empty fields, which are stored as "Null".
                AddToManualFile(manualFileList, 142, "Footer", "Assessment", "ImplementedDate", dpImplementedDate.SelectedDate != null ? dpImplementedDate.SelectedDate.Value.ToShortDateString() : "Null");
                AddToManualFile(manualFileList, 90, "Footer", "Assessment", "SolutionVacUlta", txtSolutionPrescribedVacUlta.Text.Trim());
                AddToManualFile(manualFileList, 87, "Footer", "Assessment", "PrimaryDiagnosis", txtPrimaryDiagnosis.Text.Trim());
                AddToManualFile(manualFileList, 88, "Footer", "Assessment", "SecondaryDiagnosis", txtSecondaryDiagnosis.Text.Trim());
                AddToManualFile(manualFileList, 89, "Footer", "Assessment", "ICD10Codes", txtICD10Codes.Text.Trim());
            }
            catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Inserts a row or updates an existing one, keyed by rowID. Blank, empty or
        /// whitespace-only values become the literal "Null", and all others are upper-cased with
        /// the current culture. manualFileList must not be null, because Enumerable.Any throws
        /// ArgumentNullException on a null source.
        /// </summary>
        public void AddToManualFile(List<ManualFile> manualFileList, int rowID, string sheetName, string dataGroup, string label, string value) {
            try {
                if (string.IsNullOrEmpty(value) || string.IsNullOrWhiteSpace(value))
                    value = "Null";
                else
                    value = value.ToUpper();

                bool exists = manualFileList.Any(o => o.RowID == rowID);

                // For an existing row only Value changes. Its sheet name, data group and label
                // stay as they were when the row was first added, even if a later call passes
                // different ones for the same id.
                if (exists)
                    manualFileList.FirstOrDefault(o => o.RowID == rowID).Value = value;
                else
                    manualFileList.Add(new ManualFile {
                        RowID = rowID,
                        SheetName = sheetName,
                        DataGroup = dataGroup,
                        Label = label,
                        Value = value
                    });
            }
            catch (Exception) {
                throw;
            }
        }
        #endregion
    }
}
