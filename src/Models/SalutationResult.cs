/*
 * Salutation lookup entry read from JSON: an ID, a sort position and a display name.
 */
using System;

namespace DraneLia.Models
{
    public class SalutationResult
    {
        [Newtonsoft.Json.JsonProperty("SalutationID")]
        public Int32 SalutationID { get; set; }

        /// <summary>
        /// Use this for display ordering, independent of SalutationID.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("OrderSequence")]
        public Int32 OrderSequence { get; set; }

        [Newtonsoft.Json.JsonProperty("Name")]
        public String Name { get; set; }
    }
}
