using System.Windows;
using System.Windows.Controls;

namespace DraneLia.Controls
{
    /// <summary>
    /// Looks up PNPs by name, mobile number or company.
    /// </summary>
    public partial class PNPListControl : UserControl
    {
        public PNPListControl()
        {
            InitializeComponent();

            this.btnSearch.Click += BtnSearch_Click;
        }

        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            this.dgPNP.ItemsSource = Routines.LookupPNP(this.txtSearch.Text.Trim());
        }
    }
}
