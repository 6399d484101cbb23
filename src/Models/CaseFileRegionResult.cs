/*
 * Data object for one case-file region as read from JSON through Newtonsoft.Json attributes. It
 * holds the region's identity, status, ordering and territory, plus several staff roles. Each
 * staff role comes as a numeric user ID paired with a separate string for that user.
 */
using System;

namespace DraneLia.Models
{
    public class CaseFileRegionResult
    {
        /// <summary>
        /// Every JsonProperty key here matches its property name, so renaming a property in C#
        /// leaves the JSON key unchanged, while changing the attribute string changes which key
        /// binds.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("CaseFileRegionID")]
        public Int32 CaseFileRegionID { get; set; }

        [Newtonsoft.Json.JsonProperty("SubscriberID")]
        public Int32 SubscriberID { get; set; }

        [Newtonsoft.Json.JsonProperty("CaseFileRegionStatusID")]
        public Int32 CaseFileRegionStatusID { get; set; }

        [Newtonsoft.Json.JsonProperty("Code")]
        public String Code { get; set; }

        [Newtonsoft.Json.JsonProperty("Seq")]
        public Int32 Seq { get; set; }

        [Newtonsoft.Json.JsonProperty("Name")]
        public String Name { get; set; }

        [Newtonsoft.Json.JsonProperty("TerritoryCode")]
        public String TerritoryCode { get; set; }

        /// <summary>
        /// The ID and the string after it are independent fields. Nothing here derives one from the
        /// other, so both must be filled by the source. An Int32 whose key is absent stays 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("SalesRepUserID")]
        public Int32 SalesRepUserID { get; set; }

        [Newtonsoft.Json.JsonProperty("SalesRepUser")]
        public String SalesRepUser { get; set; }

        [Newtonsoft.Json.JsonProperty("SalesManagerUserID")]
        public Int32 SalesManagerUserID { get; set; }
        [Newtonsoft.Json.JsonProperty("SalesManagerUser")]
        public String SalesManagerUser { get; set; }

        [Newtonsoft.Json.JsonProperty("ISCTerritoryAdminUserID")]
        public Int32 ISCTerritoryAdminUserID { get; set; }
        [Newtonsoft.Json.JsonProperty("ISCTerritoryAdminUser")]
        public String ISCTerritoryAdminUser { get; set; }

        [Newtonsoft.Json.JsonProperty("ISCTeamLeaderUserID")]
        public Int32 ISCTeamLeaderUserID { get; set; }
        [Newtonsoft.Json.JsonProperty("ISCTeamLeaderUser")]
        public String ISCTeamLeaderUser { get; set; }



        [Newtonsoft.Json.JsonProperty("IsActive")]
        public Boolean IsActive { get; set; }
    }
}
