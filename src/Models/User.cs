/*
 * Signed-in user details read from JSON: identity, subscriber, names, a version string,
 * profile-picture data and a two-factor flag.
 */
using System;

namespace DraneLia.Models
{
    public class User
    {
        [Newtonsoft.Json.JsonProperty("UserID")]
        public Int32 UserID { get; set; }

        [Newtonsoft.Json.JsonProperty("SubscriberID")]
        public Int32 SubscriberID { get; set; }

        [Newtonsoft.Json.JsonProperty("Username")]
        public String Username { get; set; }

        [Newtonsoft.Json.JsonProperty("FirstName")]
        public String FirstName { get; set; }

        [Newtonsoft.Json.JsonProperty("LastName")]
        public String LastName { get; set; }

        [Newtonsoft.Json.JsonProperty("SubscriberName")]
        public String SubscriberName { get; set; }

        [Newtonsoft.Json.JsonProperty("FenbedexVersion")]
        public String FenbedexVersion { get; set; }

        [Newtonsoft.Json.JsonProperty("HasProfilePicture")]
        public Boolean HasProfilePicture { get; set; }

        /// <summary>
        /// A Guid key for the stored picture. If the key is absent it stays Guid.Empty.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ProfilePictureFileStoreID")]
        public Guid ProfilePictureFileStoreID { get; set; }

        /// <summary>
        /// Session exposes a property with the same name, but it reads Properties.Settings, not
        /// this object.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("UserProfileFileName")]
        public String UserProfileFileName { get; set; }

        [Newtonsoft.Json.JsonProperty("Enable2FA")]
        public Boolean Enable2FA { get; set; }
    }
}
