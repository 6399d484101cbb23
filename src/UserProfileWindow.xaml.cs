/*
 * Modal dialog showing the signed-in user's profile from Globals.Session. When a picture is set
 * and its file exists in Globals.StuffFolder, the picture is shown too. Save sets DialogResult
 * true; Cancel and Close just close.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace DraneLia
{
    public partial class UserProfileWindow : Window
    {
        public UserProfileWindow()
        {
            InitializeComponent();
            this.buttonClose.Click += ButtonClose_Click;
            this.Loaded += UserProfileWindow_Loaded;
            this.buttonSave.Click += ButtonSave_Click;
            this.buttonCancel.Click += ButtonCancel_Click;
        }
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
        /// <summary>
        /// All loading happens inside one try block, so an exception while loading the image skips
        /// the three text fields below. The error is then passed to Globals.RaiseException with
        /// this window as the source.
        /// </summary>
        private void UserProfileWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Globals.Session.HasProfilePicture)
                {
                    // Both checks must pass for an image to load. A flag with no file on disk
                    // leaves the default image and raises no error.
                    if (File.Exists(Globals.StuffFolder + "\\" + Globals.Session.UserProfileFileName))
                    {
                        // The path is joined with a literal backslash, so StuffFolder should not
                        // end in one.
                        Uri fileUri = new Uri(Globals.StuffFolder + "\\" + Globals.Session.UserProfileFileName, UriKind.Absolute);
                        this.imageProfile.Source = new BitmapImage(fileUri);
                    }
                }
                // These fields are filled even when there is no picture.
                this.textBlockSubscriberName.Text = Globals.Session.SubscriberName;
                this.textBlockUserDisplayName.Text = Globals.Session.UsernameDisplayName;
                this.textBlockUsername.Text = Globals.Session.Username;
            }
            catch (Exception ex)
            {
                Globals.RaiseException(this, ex);
            }
        }
        /// <summary>
        /// Close without setting DialogResult, so ShowDialog returns false, the same as Cancel.
        /// </summary>
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
