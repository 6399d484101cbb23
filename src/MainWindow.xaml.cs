/*
 * Hosts the program's main window, which switches between a login view and a signed-in view whose
 * body area is replaced by a new control each time a menu item is clicked. The constructor wires
 * the menu and title-bar handlers. Init runs on Loaded and again when the login control reports a
 * granted login, and it chooses the view, the menus and the starting control from the session and
 * the saved user ID. Closing either ends the process or, when Globals.AllowClose is false, cancels
 * and hides the window. CheckUpdates compares the running file version with the latest one from
 * Routines and shows the update button when the latest is newer.
 */
using DraneLia.Controls;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace DraneLia;

/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : Window
{
    #region Constructor and Destructor

    public MainWindow()
    {
        InitializeComponent();

        // Display current executable version in the text box
        this.textBlockVersion.Text = "v" + Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyFileVersionAttribute>().Version;

        // Starts from the saved size; Init later resizes the window for the login or signed-in
        // view.
        this.Width = Properties.Settings.Default.MainWidth;
        this.Height = Properties.Settings.Default.MainHeight;

        // With this flag true, MainWindow_Closing ends the process instead of cancelling the close
        // and hiding the window.
        Globals.AllowClose = true;
        this.Closing += MainWindow_Closing;
        this.Loaded += MainWindow_Loaded;

        this.loginControl.LoggedIn += LoginControl_LoggedIn;

        //Assigning elements to events
        this.menuItemLogOut.Click += MenuItemLogOut_Click;
        this.menuItemExit.Click += MenuItemExit_Click;
        this.menuItemISCNewUpload.Click += MenuItemISCNewUpload_Click;
        this.menuItemInvoiceNewUpload.Click += MenuItemInvoiceNewUpload_Click;
        this.menuItemManualCapture.Click += MenuItemManualCapture_Click;
        this.menuItemPNPNumberLookup.Click += MenuItemPNPNumberLookup_Click;
        this.menuItemPNPNumberLookupInvoice.Click += MenuItemPNPNumberLookupInvoice_Click;
        this.menuItemUserProfile.Click += MenuItemUserProfile_Click;
        this.menuItemSupport.Click += MenuItemSupport_Click;
        this.menuItemCheckForUpdates.Click += MenuItemCheckForUpdates_Click;
        this.menuItemSwitchConnection.Click += MenuItemSwitchConnection_Click;
        this.menuItemISCProcessStatus.Click += MenuItemISCProcessStatus_Click;
        this.menuItemInvoiceProcessStatus.Click += MenuItemInvoiceProcessStatus_Click;

        this.gridTitleBar.MouseDown += GridTitleBar_MouseDown;
        this.btnHide.Click += BtnHide_Click;
    }


    #endregion Constructor and Destructor

    #region Events

    /// <summary>
    /// Both lookup items open the same PNPListControl. Each click builds a fresh control, so the
    /// previous body content and its state are dropped.
    /// </summary>
    private void MenuItemPNPNumberLookupInvoice_Click(object sender, RoutedEventArgs e)
    {
        this.bodyControl.Content = new PNPListControl();
    }
    private void MenuItemInvoiceProcessStatus_Click(object sender, RoutedEventArgs e)
    {
        // The same status control serves both menus, and the string passed selects which process
        // list it shows; the ISC status item passes CaseFile instead.
        this.bodyControl.Content = new ProcessStatusControl("Otherinvoice");
    }
    private void MenuItemInvoiceNewUpload_Click(object sender, RoutedEventArgs e)
    {
        this.bodyControl.Content = new InvoiceFileUploadControl();
    }

    private void MenuItemISCProcessStatus_Click(object sender, RoutedEventArgs e)
    {
        this.bodyControl.Content = new ProcessStatusControl("CaseFile");
    }

    private void MenuItemSwitchConnection_Click(object sender, RoutedEventArgs e)
    {
        // ShowDialog returns true only when the dialog sets DialogResult to true; closing or
        // cancelling it leaves everything unchanged.
        var dlgResult = new SwitchConnectionWindow { Owner = this }.ShowDialog();

        if (dlgResult == true)
        {
            // Stores the opposite of the current session's mode, so a session in developer mode
            // stores false.
            if (Globals.Session.DevMode)
                Properties.Settings.Default.DevMode = false;
            else
                Properties.Settings.Default.DevMode = true;


            Routines.ReloadUser(Globals.Session.UserID);

            // Load latest changes
            this.UpdateLayout();

            // Starts a second copy of the same executable and then shuts this one down, so the
            // program comes back up as a new process.
            Process.Start(Process.GetCurrentProcess().MainModule.FileName);
            Application.Current.Shutdown();
        }
    }

    private void BtnHide_Click(object sender, RoutedEventArgs e)
    {
        this.WindowState = WindowState.Minimized;
    }

    private void MenuItemSupport_Click(object sender, RoutedEventArgs e)
    {
        this.bodyControl.Content = new SupportControl();
    }

    private void MenuItemPNPNumberLookup_Click(object sender, RoutedEventArgs e)
    {
        this.bodyControl.Content = new PNPListControl();
    }

    private void MenuItemManualCapture_Click(object sender, RoutedEventArgs e)
    {
        this.bodyControl.Content = new PatientLookup();
    }

    private void MenuItemISCNewUpload_Click(object sender, RoutedEventArgs e)
    {
        this.bodyControl.Content = new FileUploadControl();
    }

    /// <summary>
    /// The window draws its own title bar, so dragging is done here. Only the left button starts
    /// DragMove, which needs that button to be pressed.
    /// </summary>
    private void GridTitleBar_MouseDown(object sender, MouseButtonEventArgs e)
    {
        if (e.ChangedButton == MouseButton.Left)
            this.DragMove();
    }

    /// <summary>
    /// Passing true twice reports either outcome in a message box, unlike the checks from Init,
    /// which stay quiet when no update exists.
    /// </summary>
    private void MenuItemCheckForUpdates_Click(object sender, RoutedEventArgs e)
    {
        this.CheckUpdates(true, true);
    }

    private void MenuItemUserProfile_Click(object sender, RoutedEventArgs e)
    {
        var dlgResult = new UserProfileWindow { Owner = this }.ShowDialog();

        // Only a true dialog result triggers the reload; a cancelled dialog leaves the current
        // session data as it is.
        if (dlgResult == true)
        {
            //get updated user profile from API
            Routines.ReloadUser(Globals.Session.UserID);

            // Load latest changes
            this.UpdateLayout();
        }
    }

    private void MenuItemExit_Click(object? sender, RoutedEventArgs e)
    {
        // The prompt defaults to No, so pressing Enter keeps the program open. Setting AllowClose
        // makes the Closing handler end the process rather than hide the window.
        if (MessageBox.Show("Are you sure?", "Confirm Exit", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
        {
            Globals.AllowClose = true;
            this.Close();
        }
    }

    private void MenuItemLogOut_Click(object sender, RoutedEventArgs e)
    {
        if (MessageBox.Show("You will have to log in again next time. Are you sure?", "Confirm Logout", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
        {
            Globals.AllowClose = true;
            // Reset returns the stored settings, including the saved size and UserID, to their
            // defaults. The Closing handler runs after this and saves the current size again if it
            // is large enough.
            Properties.Settings.Default.Reset();
            this.Close();
        }
    }

    /// <summary>
    /// Hides the window entirely instead of minimizing it as BtnHide_Click does.
    /// </summary>
    private void ButtonHide_Click(object sender, RoutedEventArgs e)
    {
        DoHide();
    }

    private void LoginControl_LoggedIn(object sender, LoginEventArgs e)
    {
        // Cancel ends the program and Granted reruns Init, so the view is chosen again from the
        // session. Any other result is handed back to the login control to display.
        if (e.LoginResult == eLoginResult.Cancel)
            Application.Current.Shutdown();
        else if (e.LoginResult == eLoginResult.Granted)
            Init();
        else
            this.loginControl.SetState(e.LoginResult);
    }

    private void MainWindow_Closing(object? sender, System.ComponentModel.CancelEventArgs? e)
    {
        // Only a size of at least 700 by 400 is saved. The 600 by 450 login view therefore never
        // overwrites the signed-in size, while 1400 by 700 would be stored.
        if (this.Width >= 700 && this.Height >= 400)
        {
            Properties.Settings.Default.MainWidth = this.Width;
            Properties.Settings.Default.MainHeight = this.Height;
            Properties.Settings.Default.Save();
        }

        if (Globals.AllowClose)
            DoClose();
        else
        {
            e.Cancel = true;
            DoHide();
        }
    }

    void DoClose()
    {
        try
        {
            // Pauses briefly before the process is killed. Exceptions from either step are
            // swallowed, so closing does not throw.
            Thread.Sleep(500);
        }
        catch
        {
        }

        // try to kill all background queries, etc
        try
        {
            // Kill ends the whole process at once rather than waiting for a normal application
            // shutdown.
            Process.GetCurrentProcess().Kill();
        }
        catch
        {
        }
    }

    void DoHide()
    {
        this.Visibility = Visibility.Hidden;
    }

    void DoShow()
    {
        // Restores Normal before showing, so a window that was minimized before being hidden comes
        // back at its normal size.
        this.WindowState = WindowState.Normal;
        this.Visibility = Visibility.Visible;
    }

    private void MainWindow_Loaded(object sender, RoutedEventArgs e)
    {
        Init();
    }

    private void Globals_Exceptioned(object sender, ExceptionEventArgs e)
    {
        // Yes keeps the program running after a second message and a five-second pause on the
        // calling thread. No kills the process at once, without the saving done in
        // MainWindow_Closing.
        if (MessageBox.Show("There was an exception. This could be due to connectivity issues, or maintenance. Do you want to try to continue?", "Exception", MessageBoxButton.YesNo, MessageBoxImage.Error) == MessageBoxResult.Yes)
        {
            MessageBox.Show("If the problem persists, close the application, try again in 5 minutes - or contact support", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
            Thread.Sleep(5000);
        }
        else
        {
            Process.GetCurrentProcess().Kill();

        }
    }

    #endregion Events

    #region Private Methods

    /// <summary>
    /// Runs on Loaded and again after a successful login. The login view has a fixed size; the
    /// signed-in view takes the size saved in settings. The handler is attached once however often
    /// this runs, and the update prompt comes from the first check alone.
    /// </summary>
    private void Init()
    {
        try
        {
            Globals.Exceptioned -= this.Globals_Exceptioned;
            Globals.Exceptioned += this.Globals_Exceptioned;
            this.userProfileControl.Init();



            // Default size for this run; both branches below replace it.
            this.Width = 1400;
            this.Height = 700;

            CheckUpdates(true, false); //true,true =  popit always, false,false for normal

            if (Globals.Session.HasUser)
            {
                Globals.Exceptioned -= this.Globals_Exceptioned;
                Globals.Exceptioned += this.Globals_Exceptioned;

                this.gridLogin.Visibility = Visibility.Hidden;
                this.gridSecured.Visibility = Visibility.Visible;
                this.userProfileControl.Init();

                // The signed-in view uses the same saved size the constructor applied.
                this.Width = Properties.Settings.Default.MainWidth;
                this.Height = Properties.Settings.Default.MainHeight;

                CheckUpdates(false, false);

                //check the user type
                if (Properties.Settings.Default.UserID == 25)
                {
                    // The starting control and the menus are chosen from the UserID saved in
                    // settings, not from the session. ID 25 starts on the invoice upload and every
                    // other ID starts on the ISC upload.
                    this.bodyControl.Content = new InvoiceFileUploadControl();
                }
                else
                {
                    this.bodyControl.Content = new FileUploadControl();
                }

                // IDs 1, 15 and 503 see both menus, 25 sees only the invoice menu, and any other
                // ID sees only the ISC menu.
                if (Properties.Settings.Default.UserID == 1)
                {
                    InvoiceMenu.Visibility = Visibility.Visible;
                    ISCMenu.Visibility = Visibility.Visible;
                }
                else if (Properties.Settings.Default.UserID == 25)
                {
                    InvoiceMenu.Visibility = Visibility.Visible;
                    ISCMenu.Visibility = Visibility.Hidden;
                }
                else if (Properties.Settings.Default.UserID == 15)
                {
                    InvoiceMenu.Visibility = Visibility.Visible;
                    ISCMenu.Visibility = Visibility.Visible;
                }
                else if (Properties.Settings.Default.UserID == 503)
                {
                    InvoiceMenu.Visibility = Visibility.Visible;
                    ISCMenu.Visibility = Visibility.Visible;
                }
                else
                {
                    ISCMenu.Visibility = Visibility.Visible;
                    InvoiceMenu.Visibility = Visibility.Hidden;
                }


                if (Properties.Settings.Default.UserID == 1)
                {
                    // Manual capture is enabled only for ID 1; every other user sees it disabled
                    // under a different header.
                    this.menuItemManualCapture.IsEnabled = true;

                    this.menuItemManualCapture.Header = "Manual Capture";
                }
                else
                {
                    this.menuItemManualCapture.IsEnabled = false;

                    this.menuItemManualCapture.Header = "Manual Capture (Coming Soon)";
                }
            }
            else
            {
                this.gridLogin.Visibility = Visibility.Visible;
                this.gridSecured.Visibility = Visibility.Hidden;

                // The login view gets a fixed size, which is too small to be saved by
                // MainWindow_Closing.
                this.Width = 600;
                this.Height = 450;
            }

            // Reloads the session user after the view is set up, in both the login and the
            // signed-in case.
            Routines.ReloadUser(Globals.Session.UserID);
            // Load latest changes
            this.UpdateLayout();
        }
        catch (Exception ex)
        {
            // Any failure during setup is passed to Globals.RaiseException instead of escaping the
            // Loaded or LoggedIn handler.
            Globals.RaiseException(this, ex);
        }

    }

    /// <summary>
    /// The results are the update button's visibility and optional message boxes. popupOnTrue
    /// offers the downloads page when a newer version exists, and popupOnFalse confirms when none
    /// does.
    /// </summary>
    private void CheckUpdates(bool popupOnTrue, bool popupOnFalse)
    {
        var latestVersion = Routines.GetLatestVersion();

        string[] latestVersionArr = latestVersion.Split(".".ToCharArray());
        string[] currentVersionArr = Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyFileVersionAttribute>().Version.Split(".".ToCharArray());

        int lMajor = int.Parse(latestVersionArr[0]);
        int lMinor = int.Parse(latestVersionArr[1]);
        int cMajor = int.Parse(currentVersionArr[0]);
        int cMinor = int.Parse(currentVersionArr[1]);

        // A higher major wins regardless of minor, e.g. latest 3.0 against current 2.9 counts as
        // newer.
        if ((lMajor > cMajor) || (lMajor == cMajor && lMinor > cMinor))
        {
            if (popupOnTrue == true)
            {
                // Get confirmation from user to download latest version
                if (MessageBox.Show("There is a new version available. Do you want to go to the downloads page?", "Update Available", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    // The downloads page address follows the session's developer mode.
                    if (Globals.Session.DevMode)
                    {
                        Routines.OpenUrl("https://cds-dev.example//Downloads/Contents?downloadable=DraneLia");
                    }
                    else
                    {
                        Routines.OpenUrl("https://cds.example/Downloads/Contents?downloadable=DraneLia");
                    }
                }
            }
            // The button appears whenever a newer version exists, whether or not the prompt was
            // shown or accepted.
            this.buttonUpdate.Visibility = Visibility.Visible;
        }
        else
        {
            if (popupOnFalse == true)
            {
                MessageBox.Show("You are on the latest version.", "Up to Date", MessageBoxButton.OK, MessageBoxImage.Information);
            }

            this.buttonUpdate.Visibility = Visibility.Hidden;
        }
    }
    #endregion Private Methods
}
