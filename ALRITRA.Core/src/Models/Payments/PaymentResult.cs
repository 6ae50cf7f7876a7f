/*
 * Records one payment's outcome: a success flag, messages, identifiers and method, plus an amount
 * and creation time that are nullable and may be left unset.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ALRITRA.Core.Models.Payments
{
    public class PaymentResult
    {
        public decimal? Amount { get; set; }
        public bool Success { get; set; }
        public string Message { get; set; }
        public string DisplayMessage { get; set; }
        public string PaymentId { get; set; }
        public string ReceiptNumber { get; set; }
        public string PaymentMethod { get; set; }
        public DateTime? PaymentCreatedWhen { get; set; }
    }
}
