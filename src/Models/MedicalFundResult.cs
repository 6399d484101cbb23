/*
 * Medical fund record read from JSON. It holds administrator details, account details, various
 * codes, a number length and flags. Booleans whose keys are absent stay false.
 */
using System;

namespace DraneLia.Models
{
    public class MedicalFundResult
    {
        [Newtonsoft.Json.JsonProperty("MedicalFundID")]
        public Guid MedicalFundID { get; set; }

        [Newtonsoft.Json.JsonProperty("MedicalFundAdministratorID")]
        public Int32 MedicalFundAdministratorID { get; set; }

        [Newtonsoft.Json.JsonProperty("MedicalFundAdministratorName")]
        public String MedicalFundAdministratorName { get; set; }

        [Newtonsoft.Json.JsonProperty("MedicalAccountName")]
        public String MedicalAccountName { get; set; }

        [Newtonsoft.Json.JsonProperty("MedicalAccountNumber")]
        public String MedicalAccountNumber { get; set; }

        /// <summary>
        /// The attribute strings must match the incoming keys letter for letter, spelling included,
        /// or the value is not bound.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("DefaultDependancyCode")]
        public String DefaultDependancyCode { get; set; }

        [Newtonsoft.Json.JsonProperty("TarrifCode")]
        public String TarrifCode { get; set; }

        [Newtonsoft.Json.JsonProperty("QEDICode")]
        public String QEDICode { get; set; }

        [Newtonsoft.Json.JsonProperty("MediSwitchDestinationCode")]
        public String MediSwitchDestinationCode { get; set; }

        /// <summary>
        /// This is the only nullable number on the class, so "no length given" (null) stays
        /// distinct from a length of 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("MedicalFundNumberLength")]
        public Int32? MedicalFundNumberLength { get; set; }

        [Newtonsoft.Json.JsonProperty("RemoveNAPPICode")]
        public Boolean RemoveNAPPICode { get; set; }

        [Newtonsoft.Json.JsonProperty("IsPublicFunder")]
        public Boolean IsPublicFunder { get; set; }

        [Newtonsoft.Json.JsonProperty("IsPreAuthorised")]
        public Boolean IsPreAuthorised { get; set; }

        [Newtonsoft.Json.JsonProperty("PriceList")]
        public String PriceList { get; set; }
    }
}
