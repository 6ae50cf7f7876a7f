/*
 * Result type with a bool payload and CreateIavErrorLogError as its error type.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class CreateIavErrorLogResult : ApiRequestResult<bool, CreateIavErrorLogError> {
	}
}
