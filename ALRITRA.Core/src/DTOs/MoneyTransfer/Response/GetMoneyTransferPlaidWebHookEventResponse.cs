/*
 * Holds one received webhook event as raw type, code, environment and JSON body with a processing
 * status; CreatedWhen defaults to UtcNow when an instance is constructed.
 */
using System;
using ALRITRA.Core.Models.MoneyTransfer;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class GetMoneyTransferPlaidWebHookEventResponse {
		public int Id { get; set; }		
		public string Type { get; set; }
		public string Code { get; set; }
		public string Environment { get; set; }
		public string JsonBody { get; set; }
		public MoneyTransferWebHookEventStatus Status { get; set; }
		public DateTimeOffset? LastUpdatedWhen { get; set; }
		public DateTimeOffset CreatedWhen { get; set; } = DateTimeOffset.UtcNow;
	}
}
