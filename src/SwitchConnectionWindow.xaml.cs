/*
 * Modal dialog for switching connection. On load it shows either a dev grid or a live grid based
 * on Session.DevMode, and it reports a save through DialogResult.
 */
using System.Windows;
namespace DraneLia
{
    public partial class SwitchConnectionWindow : Window
    {
        public SwitchConnectionWindow()
        {
            InitializeComponent();
            this.buttonClose.Click += ButtonClose_Click;
            this.Loaded += SwitchConnectionWindow_Loaded;
            this.buttonSave.Click += ButtonSave_Click;
            this.buttonCancel.Click += ButtonCancel_Click;
        }
        /// <summary>
        /// When DevMode is on, the live grid is shown and the dev grid hidden; otherwise the
        /// reverse, so the grid for the mode not in use is shown. Hidden still reserves layout
        /// space, unlike Collapsed.
        /// </summary>
        private void SwitchConnectionWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (Globals.Session.DevMode)
            {
                this.gridDev.Visibility = Visibility.Hidden;
                this.gridLive.Visibility = Visibility.Visible;
            }
            else
            {
                this.gridDev.Visibility = Visibility.Visible;
                this.gridLive.Visibility = Visibility.Hidden;
            }
        }
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {
            // Only Save sets DialogResult to true, so ShowDialog returns true just in that case.
            // Setting DialogResult requires the window to have been opened with ShowDialog.
            this.DialogResult = true;
            this.Close();
        }
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
