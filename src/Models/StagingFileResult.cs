/*
 * Staged file entry read from JSON: an ID, when it was created, sender details, file name and
 * type, and processing status as text.
 */
using System;

namespace DraneLia.Models
{
    public class StagingFileResult
    {
        [Newtonsoft.Json.JsonProperty("StagingFileID")]
        public Int32 StagingFileID { get; set; }

        [Newtonsoft.Json.JsonProperty("DateCreated")]
        public DateTime DateCreated { get; set; }

        [Newtonsoft.Json.JsonProperty("SenderAddress")]
        public String SenderAddress { get; set; }

        [Newtonsoft.Json.JsonProperty("SenderAddressName")]
        public String SenderAddressName { get; set; }

        [Newtonsoft.Json.JsonProperty("FileName")]
        public String FileName { get; set; }

        [Newtonsoft.Json.JsonProperty("FileType")]
        public String FileType { get; set; }

        /// <summary>
        /// Status is free text here, so compare it as a string.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ProcessStatus")]
        public String ProcessStatus { get; set; }
    }
}
