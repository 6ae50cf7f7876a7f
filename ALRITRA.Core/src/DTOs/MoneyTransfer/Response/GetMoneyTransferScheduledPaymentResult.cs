/*
 * Declares the scheduled-payment list result and its payload, which sums amount and fee and works
 * out whether an enabled payment falls due within the next two days, including monthly repeats
 * clamped to short months.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ALRITRA.Core.Extensions;
using ALRITRA.Core.Models.MoneyTransfer;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class GetMoneyTransferScheduledPaymentsResult : ApiRequestResult<List<GetMoneyTransferScheduledPaymentResponse>, GetScheduledPaymentsError> {
	}

	public class GetMoneyTransferScheduledPaymentResponse {
		public int Id { get; set; }
		public decimal Amount { get; set; }
		public decimal Fee { get; set; }
		public MoneyTransferFeeType FeeType { get; set; }
		public int SourceCustomerId { get; set; }
		public int SourceFundingSourceId { get; set; }
		public int DestinationCustomerId { get; set; }
		public int? MoneyTransferRequestId { get; set; }
		/// <summary>
		/// Left out of Newtonsoft JSON serialization and deserialization.
		/// </summary>
		[JsonIgnore] public int CaseID { get; set; }
		public string Description { get; set; }
		public MoneyTransferScheduledPaymentStatus Status { get; set; }
		public bool Repeat { get; set; }
		public DateTimeOffset ScheduledWhen { get; set; }
		public DateTimeOffset? LastProcessedWhen { get; set; }
		public DateTimeOffset? LastUpdatedWhen { get; set; }
		public DateTimeOffset CreatedWhen { get; set; }
		public MoneyTransferClearingType ClearingType { get; set; }

		public decimal TotalAmount => this.Amount + this.Fee;

		/// <summary>
		/// Returns a date only if it lies strictly after today and no later than two days ahead,
		/// compared as UTC calendar dates; a disabled payment or anything outside that window gives
		/// null.
		/// </summary>
		public DateTimeOffset? UpComingScheduledWhen {
			get {
				if (this.Status != MoneyTransferScheduledPaymentStatus.Enabled) return null;

				var now = DateTimeOffset.UtcNow;

				if (this.ScheduledWhen.Date > now.Date && this.ScheduledWhen.Date <= now.AddDays(2).Date) return this.ScheduledWhen;

				if (this.Repeat) {
					// A repeat already processed today yields null.
					if (this.LastProcessedWhen.HasValue == false || this.LastProcessedWhen.Value.Date != now.Date) {
						var daysInMonth = DateTime.DaysInMonth(now.Year, now.Month);
						// Clamps the day to the month's length: with ScheduledWhen on the 31st and
						// now 27 February in a 28-day year, the candidate is 28 February at
						// midnight with zero offset, inside the window, and is returned.
						var day = this.ScheduledWhen.Day > daysInMonth ? daysInMonth : this.ScheduledWhen.Day;
						var scheduledWhen = new DateTimeOffset(now.Year, now.Month, day, 0, 0, 0, new TimeSpan());

						// The candidate must also not fall before the original ScheduledWhen date.
						if (scheduledWhen.Date >= this.ScheduledWhen.Date && scheduledWhen.Date > now.Date && scheduledWhen.Date <= now.AddDays(2).Date) return scheduledWhen;

						// Near the month's end the next run may fall early in the following month.
						var nextMonth = now.AddMonths(1);
						var nextDaysInMonth = DateTime.DaysInMonth(nextMonth.Year, nextMonth.Month);
						var nextDay = this.ScheduledWhen.Day > nextDaysInMonth ? nextDaysInMonth : this.ScheduledWhen.Day;
						// Example: day 1 and now 30 January: 1 January has passed, so 1 February
						// is tried and, being two days ahead, is returned.
						var nextScheduledWhen = new DateTimeOffset(nextMonth.Year, nextMonth.Month, nextDay, 0, 0, 0, new TimeSpan());
						if (nextScheduledWhen.Date >= this.ScheduledWhen.Date && nextScheduledWhen.Date > now.Date && nextScheduledWhen.Date <= now.AddDays(2).Date) return nextScheduledWhen;
					}
				}

				return null;
			}
		}

		public bool HasUpComingPayment => this.UpComingScheduledWhen.HasValue;
	}
}
