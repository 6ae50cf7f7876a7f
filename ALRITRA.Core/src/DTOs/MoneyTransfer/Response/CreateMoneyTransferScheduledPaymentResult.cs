/*
 * Result type for creating a scheduled payment, carrying an int payload and
 * CreateScheduledPaymentError.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class CreateMoneyTransferScheduledPaymentResult : ApiRequestResult<int, CreateScheduledPaymentError> {
	}
}
