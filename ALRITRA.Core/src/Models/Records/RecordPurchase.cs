/*
 * Defines two data shapes for record purchases. RecordPurchase has creation and expiry times,
 * printed and unlimited flags, a transaction, a state code and a purchase type code.
 * RecordPurchaseDetail is a fuller order view with shipping address, amount, report type,
 * transcript and signing options, and who generated and sent it. Neither class has behavior.
 */
using System;
using ALRITRA.Core.Models.Logging;

namespace ALRITRA.Core.Models.Records
{
    public class RecordPurchase
    {
        /// <summary>
        /// ID is a long, unlike the int IDs used for items and users in these models.
        /// </summary>
        public long ID { get; set; }
        public DateTime CreatedWhen { get; set; }
        public DateTime ExpiredWhen { get; set; }
        public bool IsPrinted { get; set; }
        public bool IsUnlimited { get; set; }
        public string TransactionID { get; set; }
        public int UserID { get; set; }
        public string StateCode { get; set; }
        public int RecordPurchaseType { get; set; }
    }

    public class RecordPurchaseDetail
    {
        public int ItemID { get; set; }
        public int UserID { get; set; }
        public int CaseID { get; set; }
        public DateTime PurchaseDate { get; set; }
        public string ReceiptBlobName { get; set; }
        public string ReportBlobName { get; set; }
        public string TrackingNumber { get; set; }
        /// <summary>
        /// SentDate, SentByUserID and GeneratedByUserID are nullable, so a detail row can exist
        /// before shipping or generation is recorded.
        /// </summary>
        public DateTime? SentDate { get; set; }
        public int? SentByUserID { get; set; }
        public string CardHolderName { get; set; }
        public string ShippingName { get; set; }
        public string ShippingAddress { get; set; }
        public string ShippingAddressLineTwo { get; set; }
        public string ShippingCity { get; set; }
        public string ShippingState { get; set; }
        public string ShippingZip { get; set; }
        public string TransactionID { get; set; }
        /// <summary>
        /// PurchaseAmount is decimal, so money values avoid binary floating-point rounding.
        /// </summary>
        public decimal PurchaseAmount { get; set; }
        public int? GeneratedByUserID { get; set; }
        public string GeneratedByName { get; set; }
        public int ReportType { get; set; }
        public bool IncludeCallTranscripts { get; set; }
        public bool IsSignedOption { get; set; }
    }
}
