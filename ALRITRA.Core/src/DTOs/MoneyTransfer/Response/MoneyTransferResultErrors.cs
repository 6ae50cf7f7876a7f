/*
 * Error codes for money-transfer operations, one enum each; all begin with ServerError at 0, and
 * most declare nothing further.
 */
namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    /// <summary>
    /// CustomerExists, value 1, is the one code beyond ServerError.
    /// </summary>
    public enum CreateAndVerifyCustomerError
    {
        ServerError,
        CustomerExists
    }

    public enum CreateFundingSourceError
    {
        ServerError
    }

    public enum NextDayACHError
    {
        ServerError
    }

    /// <summary>
    /// LastFundingSourceIsLinked is 1 and UnableToProcessRequest is 2, by declaration order.
    /// </summary>
    public enum RemoveFundigSourceError
    {
        ServerError,
        LastFundingSourceIsLinked,
        UnableToProcessRequest
    }

    public enum ResetFundingSourceLoginError
    {
        ServerError
    }

    /// <summary>
    /// CustomerNotFound takes value 1 here.
    /// </summary>
    public enum RetryCustomerError
    {
        ServerError,
        CustomerNotFound
    }

    public enum UpdateCustomerExpressPayIntroLastViewedError
    {
        ServerError
    }

    public enum UpdateCustomersVerificationStatusError
    {
        ServerError
    }

    public enum UpdateDefaultDestinationFundingSourceError
    {
        ServerError
    }

    public enum UpdateExternalCustomerEmailError
    {
        ServerError
    }

    public enum UpdateFundingSourceAfterLinkUpdateModeError
    {
        ServerError
    }

    public enum UpdateScheduledPaymentError
    {
        ServerError
    }

    public enum UpdateScheduledPaymentStatusError
    {
        ServerError
    }

    public enum UpdateTransferRequestError
    {
        ServerError
    }

    public enum UpdateTransferRequestViewedError
    {
        ServerError
    }

    /// <summary>
    /// DocumentTooLargeContentLengthTooLarge is 1, this enum's only code besides ServerError.
    /// </summary>
    public enum UploadDocumentError
    {
        ServerError,
        DocumentTooLargeContentLengthTooLarge
    }

    /// <summary>
    /// NumberOfTries is 1; as elsewhere, codes count up from ServerError.
    /// </summary>
    public enum VerifyFundingSourceMicroDepositError
    {
        ServerError,
        NumberOfTries
    }
}
