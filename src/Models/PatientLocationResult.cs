/*
 * Patient location entry read from JSON: an ID, the owning subscriber ID and a name.
 */
using System;

namespace DraneLia.Models
{
    public class PatientLocationResult
    {
        [Newtonsoft.Json.JsonProperty("PatientLocationID")]
        public Int32 PatientLocationID { get; set; }

        [Newtonsoft.Json.JsonProperty("SubscriberID")]
        public Int32 SubscriberID { get; set; }

        [Newtonsoft.Json.JsonProperty("Name")]
        public string Name { get; set; }
    }
}
