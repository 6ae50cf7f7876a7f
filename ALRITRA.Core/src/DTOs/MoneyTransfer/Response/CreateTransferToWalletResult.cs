/*
 * Result type for a transfer to a wallet, carrying a Money payload and
 * CreateTransferToWalletError.
 */
using ALRITRA.Core.Models.MoneyTransfer;
using ALRITRA.Core.ThirdParty.Dwolla;

namespace ALRITRA.Core.DTOs.MoneyTransfer.Response {
	public class CreateTransferToWalletResult : ApiRequestResult<Money, CreateTransferToWalletError> {
	}
}
