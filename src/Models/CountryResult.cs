/*
 * Country lookup entry read from JSON: a numeric ID, a code and a display name.
 */
using System;

namespace DraneLia.Models
{
    public class CountryResult
    {
        [Newtonsoft.Json.JsonProperty("CountryID")]
        public Int32 CountryID { get; set; }

        [Newtonsoft.Json.JsonProperty("Code")]
        public String Code { get; set; }

        [Newtonsoft.Json.JsonProperty("Name")]
        public String Name { get; set; }
    }
}
