/*
 * Searches patients either by medical fund number alone or by name and date of birth within the
 * session's subscriber, and fills the results grid with what Routines returns. A double-clicked
 * result opens ManualCaptureWindow as a modal dialog for that patient, and the New button opens
 * the same dialog with Guid.Empty. The fund combo is filled once at construction, and its
 * selection handler shows the other-fund label and box only while index 0 is selected.
 */
using DraneLia.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DraneLia.Controls
{
    /// <summary>
    /// The patient search in front of ManualCaptureWindow.
    /// </summary>
    public partial class PatientLookup : UserControl
    {
        public PatientLookup()
        {
            InitializeComponent();

            this.btnPatientSearch.Click += BtnPatientSearch_Click;
            this.btnNewPatient.Click += BtnNewPatient_Click;
            this.dgPatientResults.MouseDoubleClick += DgPatientResults_MouseDoubleClick;

            // The "Other" fund comes first, which is the index cbSearchMedicalFund_SelectionChanged checks.
            this.cbSearchMedicalFund.ItemsSource = Routines.GetMedicalFundOther();
            // The combo shows each fund's MedicalAccountName, while SelectedValue gives that
            // fund's MedicalFundID.
            this.cbSearchMedicalFund.DisplayMemberPath = "MedicalAccountName";
            this.cbSearchMedicalFund.SelectedValuePath = "MedicalFundID";
        }

        /// <summary>
        /// A medical fund number is searched on its own. Without one, the patients of the user's
        /// subscriber are searched by name and date of birth.
        /// </summary>
        private void BtnPatientSearch_Click(object sender, RoutedEventArgs e)
        {
            // A fund number of only whitespace counts as absent, so the search falls through to
            // name and date. A non-blank number ignores the name and date fields entirely.
            if (string.IsNullOrWhiteSpace(this.txtSearchMedicalFundNumber.Text) == false)
            {
                this.dgPatientResults.ItemsSource = Routines.SearchPatient(this.txtSearchMedicalFundNumber.Text.Trim());
            }
            else
            {
                // The outer Trim drops the joining space when one part is blank: "Maria" with a
                // blank surname gives "Maria", and both blank give "" rather than " ".
                string patientName = (this.txtSearchFirstName.Text.Trim() + " " + this.txtSearchSurname.Text.Trim()).Trim();
                this.dgPatientResults.ItemsSource = Routines.PatientLookup(patientName, this.dpDateOfBirth.SelectedDate, Globals.Session.SubscriberID);
            }
        }

        private void DgPatientResults_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The pattern test skips the double-click when nothing is selected or the row is not a
            // PatientResult. ShowDialog blocks until the window, owned by the one hosting this
            // control, closes.
            if (this.dgPatientResults.SelectedItem is PatientResult patient)
            {
                new ManualCaptureWindow(patient.PatientID) { Owner = Window.GetWindow(this) }.ShowDialog();
            }
        }

        private void BtnNewPatient_Click(object sender, RoutedEventArgs e)
        {
            // Opens the same dialog as a double-click, but with Guid.Empty in place of a selected
            // patient's ID.
            new ManualCaptureWindow(Guid.Empty) { Owner = Window.GetWindow(this) }.ShowDialog();
        }

        private void cbSearchMedicalFund_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 is the Other fund in the list loaded by the constructor. With no selection
            // SelectedIndex is -1, so the other-fund fields stay collapsed.
            if (cbSearchMedicalFund.SelectedIndex == 0)
            {
                lblSearchMedicalFundOther.Visibility = Visibility.Visible;
                txtSearchOtherMedicalFund.Visibility = Visibility.Visible;
            }
            else
            {
                lblSearchMedicalFundOther.Visibility = Visibility.Collapsed;
                txtSearchOtherMedicalFund.Visibility = Visibility.Collapsed;
            }

        }
    }
}
