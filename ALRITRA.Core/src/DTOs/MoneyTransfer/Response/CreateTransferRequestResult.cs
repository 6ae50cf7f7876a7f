/*
 * Result type for creating a transfer request, with an int payload and CreateTransferRequestError.
 */
using ALRITRA.Core.Models.MoneyTransfer;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class CreateTransferRequestResult : ApiRequestResult<int, CreateTransferRequestError> {
	}
}
