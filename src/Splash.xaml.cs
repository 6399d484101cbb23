/*
 * Shows a splash window whose progress bar a BackgroundWorker drives, then opens the main window
 * set up as a login screen. The constructor wires the worker events before RunWorkerAsync starts
 * it.
 */
using System.ComponentModel;
using System.Threading;
using System.Windows;

namespace DraneLia
{
    public partial class Splash : Window
    {
        public Splash()
        {
            InitializeComponent();

            BackgroundWorker bgw = new BackgroundWorker();
            bgw.RunWorkerCompleted += Bgw_RunWorkerCompleted;
            bgw.WorkerReportsProgress = true;
            bgw.DoWork += Bgw_DoWork;
            bgw.ProgressChanged += Bgw_ProgressChanged;
            bgw.RunWorkerAsync();
        }

        private void Bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The handler runs on the UI thread that started the worker, so the bar can be set
            // directly; the status text is not read.
            progBarSplash.Value = e.ProgressPercentage;
        }

        private void Bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            // One second idle, then 100 steps of 50 ms, about six seconds in all. The loop reports
            // 0 to 99 and the final call reaches 100.
            Thread.Sleep(1000);

            BackgroundWorker bgw = sender as BackgroundWorker;
            bgw.ReportProgress(0, "Processing Iteration 1.");
            for (int i = 0; i < 100; i++)
            {
                Thread.Sleep(50);
                bgw.ReportProgress(i, string.Format("Processing Iteration {0}.", i));
            }
            bgw.ReportProgress(100, "Done Processing.");
        }

        private void Bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progBarSplash.Value = 0;

            // MainWindow is created before the splash closes, then sized 550 by 450, centred, and
            // has its ISC, Invoice and Finance grids collapsed.
            MainWindow main = new MainWindow();
            this.Close();

            main.Title = "Login to DraneLia";
            main.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            this.ResizeMode = ResizeMode.NoResize;
            main.Height = 450;
            main.Width = 550;

            main.ISC_Grid.Visibility = Visibility.Collapsed;
            main.Invoice_Grid.Visibility = Visibility.Collapsed;
            main.Finance_Grid.Visibility = Visibility.Collapsed;
            main.Show();
        }
    }
}
