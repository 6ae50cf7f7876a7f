/*
 * Holds the document ID and access code used to view a PDF record.
 */
using System.ComponentModel.DataAnnotations;
using ALRITRA.Core.DTOs;

namespace ALRITRA.Core.DTOs.Records.Requests
{
    public class ViewPdfRecordRequest
    {
        /// <summary>
        /// Neither field has a validation attribute, so null values pass model validation.
        /// </summary>
        public string DocumentID { get; set; }
        public string AccessCode { get; set; }
    }
}
