using System;
using System.Windows.Controls;

namespace DraneLia.Controls
{
    /// <summary>
    /// Lists the files of one type (CaseFile or Otherinvoice) that were sent on the chosen day.
    /// </summary>
    public partial class ProcessStatusControl : UserControl
    {
        private string fileType;

        public ProcessStatusControl(string fileType)
        {
            InitializeComponent();

            this.fileType = fileType;
            this.dpDate.SelectedDate = DateTime.Today;
            this.dpDate.SelectedDateChanged += DpDate_SelectedDateChanged;

            this.LoadProcessStatus();
        }

        private void DpDate_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            this.LoadProcessStatus();
        }

        private void LoadProcessStatus()
        {
            // Clearing the date leaves the last list in place.
            if (this.dpDate.SelectedDate.HasValue)
            {
                this.dgProcessStatus.ItemsSource = Routines.GetProcessStatus(this.dpDate.SelectedDate.Value, this.fileType);
            }
        }
    }
}
