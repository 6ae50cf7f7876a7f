/*
 * Result types for money transfer operations, each binding a success value to its own error type
 * through ApiRequestResult, plus the small shapes they carry. MoneyTransferIdResponse is shared by
 * the customer, funding source and transfer creation results, so all three succeed with an
 * internal id and external id pair.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    using ALRITRA.Core.Models.MoneyTransfer;

    public class CreateAndVerifyCustomerResult : ApiRequestResult<MoneyTransferIdResponse, CreateAndVerifyCustomerError>
    {
    }

    public class CreateFundingSourceResult : ApiRequestResult<MoneyTransferIdResponse, CreateFundingSourceError>
    {
    }

    public class CreateTransferResult : ApiRequestResult<MoneyTransferIdResponse, CreateTransferError>
    {
    }

    /// <summary>
    /// Internal Id with the external system's id as a string; ExternalId starts null through
    /// default!.
    /// </summary>
    public class MoneyTransferIdResponse
    {
        public int Id { get; set; }

        public string ExternalId { get; set; } = default!;
    }

    /// <summary>
    /// Plain error shape, not an ApiRequestResult: a NextDayACHError value with a message.
    /// </summary>
    public class GetNextDayACHError
    {
        public NextDayACHError Error { get; set; }

        public string ErrorMessage { get; set; } = default!;
    }

    public class RemoveFundingSourceResult : ApiRequestResult<bool, RemoveFundigSourceError>
    {
    }

    public class ResetFundingSourceLoginResult : ApiRequestResult<ResetFundingSourceLoginResponse, ResetFundingSourceLoginError>
    {
    }

    /// <summary>
    /// Has no members, so this success value holds no data.
    /// </summary>
    public class ResetFundingSourceLoginResponse
    {
    }

    /// <summary>
    /// Succeeds with a MoneyTransferCustomerStatus value rather than an id or flag.
    /// </summary>
    public class RetryCustomerResult : ApiRequestResult<MoneyTransferCustomerStatus, RetryCustomerError>
    {
    }

    public class UpdateCustomerExpressPayIntroLastViewedResponse : ApiRequestResult<bool, UpdateCustomerExpressPayIntroLastViewedError>
    {
    }

    /// <summary>
    /// Succeeds with an int, as do the scheduled payment and transfer request updates below.
    /// </summary>
    public class UpdateCustomersVerificationStatusResult : ApiRequestResult<int, UpdateCustomersVerificationStatusError>
    {
    }

    public class UpdateDefaultDestinationFundingSourceResult : ApiRequestResult<bool, UpdateDefaultDestinationFundingSourceError>
    {
    }

    public class UpdateExternalCustomerEmailResult : ApiRequestResult<bool, UpdateExternalCustomerEmailError>
    {
    }

    public class UpdateFundingSourceAfterLinkUpdateModeResult : ApiRequestResult<bool, UpdateFundingSourceAfterLinkUpdateModeError>
    {
    }

    public class UpdateScheduledPaymentResult : ApiRequestResult<int, UpdateScheduledPaymentError>
    {
    }

    public class UpdateScheduledPaymentStatusResult : ApiRequestResult<int, UpdateScheduledPaymentStatusError>
    {
    }

    public class UpdateTransferRequestResult : ApiRequestResult<int, UpdateTransferRequestError>
    {
    }

    public class UpdateTransferRequestViewedResult : ApiRequestResult<int, UpdateTransferRequestViewedError>
    {
    }

    /// <summary>
    /// Succeeds with the document's MoneyTransferDocumentStatus.
    /// </summary>
    public class UploadDocumentResult : ApiRequestResult<MoneyTransferDocumentStatus, UploadDocumentError>
    {
    }

    /// <summary>
    /// Succeeds with a full GetMoneyTransferFundingSourceResponse.
    /// </summary>
    public class VerifyFundingSourceMicroDepositResult : ApiRequestResult<GetMoneyTransferFundingSourceResponse, VerifyFundingSourceMicroDepositError>
    {
    }
}
