/*
 * Declares the balance result and its payload, which pairs the current Money balance with an
 * optional negative-balance record.
 */
using ALRITRA.Core.Models.MoneyTransfer;
using ALRITRA.Core.ThirdParty.Dwolla;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class GetBalanceResult : ApiRequestResult<GetBalanceResponse, GetBalanceResultError> {
	}

	public class GetBalanceResponse {
		public Money CurrentBalance { get; set; }
		public GetMoneyTransferNegativeBalanceResponse NegativeBalance { get; set; }
	}

	/// <summary>
	/// Negative-balance record: AmountNegative is always present, while AmountPaid, Type,
	/// CausedByTransferId and ClawbackSuccessful are nullable; the two lock flags and Closed are
	/// plain booleans.
	/// </summary>
	public class GetMoneyTransferNegativeBalanceResponse {
		public int Id { get; set; }
		public int MoneyTransferCustomerId { get; set; }
		public decimal AmountNegative { get; set; }
		public decimal? AmountPaid { get; set; }
		public MoneyTransferNegativeBalanceType? Type { get; set; }
		public int? CausedByTransferId { get; set; }
		public bool? ClawbackSuccessful { get; set; }
		public bool LockCustomer { get; set; }
		public bool LockCoParentCustomer { get; set; }
		public bool Closed { get; set; }
		public System.DateTimeOffset CreatedWhen { get; set; }
	}
}
