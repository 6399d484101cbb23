/*
 * Hospital record read from JSON: a Guid key, a name, and an address split into free-text parts.
 */
using System;

namespace DraneLia.Models
{
    public class HospitalResult
    {
        [Newtonsoft.Json.JsonProperty("HospitalID")]
        public Guid HospitalID { get; set; }

        [Newtonsoft.Json.JsonProperty("Name")]
        public String Name { get; set; }

        /// <summary>
        /// All address parts are plain strings with no required format, and any part whose key is
        /// absent stays null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("AddressLine1")]
        public String AddressLine1 { get; set; }

        [Newtonsoft.Json.JsonProperty("AddressLine2")]
        public String AddressLine2 { get; set; }

        [Newtonsoft.Json.JsonProperty("AddressLine3")]
        public String AddressLine3 { get; set; }

        [Newtonsoft.Json.JsonProperty("AddressArea")]
        public String AddressArea { get; set; }

        [Newtonsoft.Json.JsonProperty("AddressCode")]
        public String AddressCode { get; set; }
    }
}
