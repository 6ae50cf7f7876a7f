/*
 * Builds a document record from a GetDwollaDocumentResponse by copying its id and parsing its
 * status, type and failure strings into enums; FileName and MoneyTransferCustomerId are left for
 * the caller to set.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Request
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using ALRITRA.Core.DTO.Dwolla.Response;
    using ALRITRA.Core.Models.MoneyTransfer;

    public class CreateMoneyTransferCustomerDocumentRequest
    {
        public CreateMoneyTransferCustomerDocumentRequest(GetDwollaDocumentResponse dwollaDocument)
        {
            this.ExternalId = dwollaDocument.Id;
            // Enum.Parse ignores case but throws if the string names no member, so an unknown
            // status stops construction.
            this.Status = (MoneyTransferDocumentStatus)Enum.Parse(typeof(MoneyTransferDocumentStatus), dwollaDocument.Status, true);
            // A null or empty reason leaves FailureReason null instead of reaching the parse.
            this.FailureReason = string.IsNullOrEmpty(dwollaDocument.FailureReason) ? null : (MoneyTransferDocumentFailureStatus?)Enum.Parse(typeof(MoneyTransferDocumentFailureStatus), dwollaDocument.FailureReason, true);
            // Descriptions are joined with a bare comma, so "A" and "B" give "A,B"; a null or
            // empty list gives null.
            this.AllFailureReasons = dwollaDocument.AllFailureReasons != null && dwollaDocument.AllFailureReasons.Count > 0 ? string.Join(",", dwollaDocument.AllFailureReasons.Select(f => f.Description)) : null;
            this.Type = (MoneyTransferDocumentType)Enum.Parse(typeof(MoneyTransferDocumentType), dwollaDocument.Type, true);
        }

        public int? MoneyTransferCustomerId { get; set; }

        [Required]
        public string ExternalId { get; set; }

        [Required]
        public string FileName { get; set; }

        [Required]
        public MoneyTransferDocumentType Type { get; set; }

        [Required]
        public MoneyTransferDocumentStatus Status { get; set; }

        public MoneyTransferDocumentFailureStatus? FailureReason { get; set; }

        public string AllFailureReasons { get; set; }

        /// <summary>
        /// Get-only, so it keeps the UTC time at which this object was built.
        /// </summary>
        [Required]
        public DateTimeOffset CreatedWhen { get; } = DateTimeOffset.UtcNow;
    }
}
