/*
 * Records one incoming webhook by its type, code, environment, origin and raw JSON body. Its
 * processing status starts at NotProcessed and its creation time at UTC now.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ALRITRA.Core.Models.MoneyTransfer
{
    public class MoneyTransferPlaidWebHookEvent
    {
        public const string TableName = "TPMoneyTransferPlaidWebHookEvent";

        public int Id { get; set; }
        [Required] public string Type { get; set; }
        [Required] public string Code { get; set; }
        [Required] public string Environment { get; set; }
        [Required] public string Origin { get; set; }
        [Required] public string JsonBody { get; set; }
        [Required] public MoneyTransferWebHookEventStatus Status { get; set; } = MoneyTransferWebHookEventStatus.NotProcessed;
        [Required] public DateTimeOffset CreatedWhen { get; set; } = DateTimeOffset.UtcNow;
        /// <summary>
        /// Stays null until a value is assigned.
        /// </summary>
        public DateTimeOffset? LastUpdatedWhen { get; set; }
    }
}
