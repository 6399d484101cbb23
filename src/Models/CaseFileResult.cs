/*
 * Summary row for one case file as read from JSON. It gives Guid keys for the case file and its
 * patient, and shows the region and status both as IDs and as display strings.
 */
using System;

namespace DraneLia.Models
{
    public class CaseFileResult
    {
        [Newtonsoft.Json.JsonProperty("CaseFileID")]
        public Guid CaseFileID { get; set; }

        [Newtonsoft.Json.JsonProperty("PatientID")]
        public Guid PatientID { get; set; }

        [Newtonsoft.Json.JsonProperty("CaseFileNumber")]
        public String CaseFileNumber { get; set; }

        /// <summary>
        /// PNPID and PNP form an ID/text pair. CaseFileRegion below carries only text, with no
        /// region ID on this class.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("PNPID")]
        public Int32 PNPID { get; set; }

        [Newtonsoft.Json.JsonProperty("PNP")]
        public String PNP { get; set; }

        [Newtonsoft.Json.JsonProperty("SubscriberID")]
        public Int32 SubscriberID { get; set; }

        [Newtonsoft.Json.JsonProperty("CaseFileRegion")]
        public String CaseFileRegion { get; set; }

        [Newtonsoft.Json.JsonProperty("CaseFileStatusID")]
        public Int32 CaseFileStatusID { get; set; }

        [Newtonsoft.Json.JsonProperty("CaseFileStatusName")]
        public String CaseFileStatusName { get; set; }

        [Newtonsoft.Json.JsonProperty("IsActive")]
        public Boolean IsActive { get; set; }
    }
}
