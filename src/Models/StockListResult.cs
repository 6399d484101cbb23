/*
 * Stock item read from JSON. It carries a Guid key, a sort position, several product codes,
 * descriptive text, size and packing, quantity with unit, and an active flag.
 */
using System;

namespace DraneLia.Models
{
    public class StockListResult
    {
        [Newtonsoft.Json.JsonProperty("StockListID")]
        public Guid StockListID { get; set; }

        [Newtonsoft.Json.JsonProperty("OrderSequence")]
        public Int32 OrderSequence { get; set; }

        [Newtonsoft.Json.JsonProperty("ProductCode")]
        public String ProductCode { get; set; }

        /// <summary>
        /// Each code field is an independent string, and any of them may be null when its key is
        /// absent.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("NAPPICode")]
        public String NAPPICode { get; set; }

        [Newtonsoft.Json.JsonProperty("SalesCode")]
        public String SalesCode { get; set; }

        [Newtonsoft.Json.JsonProperty("SWMCode")]
        public String SWMCode { get; set; }

        [Newtonsoft.Json.JsonProperty("StockType")]
        public String StockType { get; set; }

        [Newtonsoft.Json.JsonProperty("Description")]
        public String Description { get; set; }

        [Newtonsoft.Json.JsonProperty("DisplayName")]
        public String DisplayName { get; set; }

        [Newtonsoft.Json.JsonProperty("Size")]
        public String Size { get; set; }

        [Newtonsoft.Json.JsonProperty("PackSize")]
        public String PackSize { get; set; }

        /// <summary>
        /// Quantity is a string, as are Size and PackSize. Parse it before any arithmetic or
        /// numeric sorting.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Quantity")]
        public String Quantity { get; set; }

        [Newtonsoft.Json.JsonProperty("UOM")]
        public String UOM { get; set; }

        /// <summary>
        /// If the key is absent this stays false, so the item reads as inactive.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("IsActive")]
        public Boolean IsActive { get; set; }
    }
}
