/*
 * Read-only view of the signed-in user's state. Each property reads Properties.Settings.Default on
 * every access without caching, so anything that writes those settings is reflected on the next
 * read.
 */
using System;

namespace DraneLia.Models
{
    public class Session
    {
        /// <summary>
        /// Treats a stored UserID of 0 as "nobody signed in". For example, the default 0 gives
        /// false and 42 gives true.
        /// </summary>
        public Boolean HasUser
        {
            get
            {
                return (Properties.Settings.Default.UserID != 0);
            }
        }
        public Int32 UserID
        {
            get
            {
                return Properties.Settings.Default.UserID;
            }
        }
        public String Username
        {
            get
            {
                return Properties.Settings.Default.Username;
            }
        }
        /// <summary>
        /// Reads the DisplayName setting; the property name differs from the setting name.
        /// </summary>
        public String UsernameDisplayName
        {
            get
            {
                return Properties.Settings.Default.DisplayName;
            }
        }

        public Int32 SubscriberID
        {
            get
            {
                return Properties.Settings.Default.SubscriberID;
            }
        }

        public string SubscriberName
        {
            get
            {
                return Properties.Settings.Default.SubscriberName;
            }
        }

        public string UserProfileFileName
        {
            get
            {
                return Properties.Settings.Default.UserProfileFileName;
            }
        }

        public Boolean HasProfilePicture
        {
            get
            {
                return Properties.Settings.Default.HasProfilePicture;
            }
        }

        /// <summary>
        /// SwitchConnectionWindow reads this flag to choose which grid to show.
        /// </summary>
        public Boolean DevMode
        {
            get
            {
                return Properties.Settings.Default.DevMode;
            }
        }

    }
}
