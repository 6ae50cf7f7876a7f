/*
 * Holds one brochure log entry with its recipient, creation time, optional send time and sender, a
 * holder-sent flag, and a quantity kept as text. The send fields are nullable, so an entry can
 * exist with them left empty.
 */
using System;
using System.Dynamic;
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.Records
{
    public class BrochureLog
    {
        public int ItemID { get; set; }
        public string Recipient { get; set; }
        public DateTime CreatedWhen { get; set; }
        public DateTime? SentWhen { get; set; }
        public int? SenderUserID { get; set; }
        public string SenderName { get; set; }
        public bool? HolderSent { get; set; }
        public string Quantity { get; set; }
    }
}
