/*
 * Declares the notification-log result and its payload, whose ExpiresWhen is derived from the
 * event type and the send and creation times.
 */
using System;
using ALRITRA.Core.Models.MoneyTransfer;
using ALRITRA.Core.Models.Notify;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class GetMoneyTransferNotificationLogResult : ApiRequestResult<GetMoneyTransferNotificationLogResponse, GetNotificationLogError> {
	}

	public class GetMoneyTransferNotificationLogResponse {
		public int Id { get; set; }
		public int IntiatedByUserId { get; set; }
		public NotifyEventType Type { get; set; }
		public DateTimeOffset CreatedWhen { get; set; }
		public DateTimeOffset? SentWhen { get; set; }

		/// <summary>
		/// Only the two scheduled-payment event types expire. An unsent entry created four or more
		/// hours ago gets null; otherwise expiry is 20 hours after SentWhen, or after CreatedWhen
		/// if unsent. Example: created 10:00, unsent, checked at 12:00, gives 06:00 the next day.
		/// </summary>
		public DateTimeOffset? ExpiresWhen {
			get {
				switch (this.Type) {
					case NotifyEventType.MoneyTransferCreateScheduledPaymentSuccess:
					case NotifyEventType.MoneyTransferCreateScheduledPaymentFailure:
						if (this.SentWhen.HasValue == false && this.CreatedWhen.AddHours(4) <= DateTimeOffset.UtcNow) return null;
						return (this.SentWhen ?? this.CreatedWhen).AddHours(20);
					default:
						return null;
				}
			}
		}
	}
}
