using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace DraneLia.Controls
{
    /// <summary>
    /// Shows the signed-in user in the title of the main window.
    /// </summary>
    public partial class UserProfileControl : UserControl
    {
        public UserProfileControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces what an earlier call showed. With no user nothing is shown. The picture is
        /// downloaded to StuffFolder, where UserProfileWindow also looks for it.
        /// </summary>
        public void Init()
        {
            this.imageProfile.Source = null;
            this.textBlockUserDisplayName.Text = "";
            this.textBlockSubscriberName.Text = "";

            if (Globals.Session.HasUser)
            {
                this.textBlockUserDisplayName.Text = Globals.Session.UsernameDisplayName;
                this.textBlockSubscriberName.Text = Globals.Session.SubscriberName;

                if (Globals.Session.HasProfilePicture && Routines.DownloadProfilePicture(Properties.Settings.Default.ProfilePictureFileStoreID, Globals.Session.UserProfileFileName))
                {
                    // Loaded at once and past the image cache, so the file is not held open and
                    // the next download can replace it.
                    var picture = new BitmapImage();
                    picture.BeginInit();
                    picture.CacheOption = BitmapCacheOption.OnLoad;
                    picture.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
                    picture.UriSource = new Uri(Globals.StuffFolder + "\\" + Globals.Session.UserProfileFileName, UriKind.Absolute);
                    picture.EndInit();
                    this.imageProfile.Source = picture;
                }
            }
        }
    }
}
