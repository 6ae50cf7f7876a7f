/*
 * Holds one terms of service document: its HTML text, a type code, and its creation and last
 * modification times.
 */
using System;
using SqlKata;

namespace ALRITRA.Core.Models.TermsOfService
{
    public class TermsOfService
    {
        public int ItemID { get; set; }        
        public DateTime CreatedWhen { get; set; }
        public DateTime LastModified { get; set; }
        public string TermsOfServiceHtml { get; set; }
        public int Type { get; set; }
    }
}
