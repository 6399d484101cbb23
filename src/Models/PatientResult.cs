/*
 * Patient search row read from JSON. It joins patient identity with case-file and medical-fund
 * details that are flattened into strings.
 */
using System;

namespace DraneLia.Models
{
    public class PatientResult
    {
        [Newtonsoft.Json.JsonProperty("PatientID")]
        public Guid PatientID { get; set; }

        [Newtonsoft.Json.JsonProperty("CaseFileID")]
        public Guid CaseFileID { get; set; }

        [Newtonsoft.Json.JsonProperty("FirstName")]
        public string FirstName { get; set; }

        [Newtonsoft.Json.JsonProperty("LastName")]
        public string LastName { get; set; }

        [Newtonsoft.Json.JsonProperty("IDNumber")]
        public string IDNumber { get; set; }

        /// <summary>
        /// Not nullable: if the key is absent, the value stays DateTime.MinValue rather than null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("DateOfBirth")]
        public DateTime DateOfBirth { get; set; }

        /// <summary>
        /// Case file status and medical fund arrive as display strings, not IDs. Match on
        /// CaseFileID above, not on these strings.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("CaseFileNumber")]
        public String CaseFileNumber { get; set; }

        [Newtonsoft.Json.JsonProperty("CaseFileStatus")]
        public String CaseFileStatus { get; set; }

        [Newtonsoft.Json.JsonProperty("MedicalFund")]
        public String MedicalFund { get; set; }

        [Newtonsoft.Json.JsonProperty("MedicalFundNo")]
        public String MedicalFundNo { get; set; }
    }
}
