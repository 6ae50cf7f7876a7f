/*
 * Request to log a receipt restore; user id, user agent, store type, log time, customer info JSON
 * and restore type are marked Required by data annotations, while Successful is nullable and
 * optional.
 */
using System;
using System.ComponentModel.DataAnnotations;
using ALRITRA.Core.Models.Logging;
using ALRITRA.Core.Models.Purchases;

namespace ALRITRA.Core.DTOs.Purchases.Requests
{
    public class LogReceiptRestoreRequest
    {
        [Required] public string UserId { get; set; }
        [Required] public string UserAgent { get; set; }
        [Required] public StoreType StoreType { get; set; }
        [Required] public DateTimeOffset LoggedWhen { get; set; }
        [Required] public string CustomerInfoJson { get; set; }
        public bool? Successful { get; set; }
        [Required] public ReceiptRestoreType RestoreType { get; set; }
    }
}
