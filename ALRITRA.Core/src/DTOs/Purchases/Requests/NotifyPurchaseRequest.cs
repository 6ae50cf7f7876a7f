/*
 * Purchase notification request whose transaction id and user id are both marked Required.
 */
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.DTOs.Purchases.Requests
{
    public class NotifyPurchaseRequest
    {
        [Required] public string TransactionId { get; set; }
        [Required] public int UserId { get; set; }
    }
}
