/*
 * Contact and placement details for one PNP entry read from JSON, keyed by PNPID with a linked
 * UserID.
 */
using System;

namespace DraneLia.Models
{
    public class PNPResult
    {
        [Newtonsoft.Json.JsonProperty("PNPID")]
        public Int32 PNPID { get; set; }

        [Newtonsoft.Json.JsonProperty("UserID")]
        public Int32 UserID { get; set; }

        /// <summary>
        /// Name is a separate JSON field. It is not built here from FirstName and LastName, so it
        /// may differ from them.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("FirstName")]
        public string FirstName { get; set; }

        [Newtonsoft.Json.JsonProperty("LastName")]
        public string LastName { get; set; }

        [Newtonsoft.Json.JsonProperty("MobileNo")]
        public string MobileNo { get; set; }

        [Newtonsoft.Json.JsonProperty("CompanyName")]
        public string CompanyName { get; set; }

        /// <summary>
        /// Territory and Region come as display text only, with no IDs.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Territory")]
        public string Territory { get; set; }

        [Newtonsoft.Json.JsonProperty("Region")]
        public string Region { get; set; }
    }
}
