namespace ALRITRA.Core.DTOs.MoneyTransfer.Response
{
    /// <summary>
    /// Default names the same value as ServerError (0), the code an unset or thrown result carries.
    /// </summary>
    public enum CreateTransferRequestError
    {
        ServerError,
        Default = ServerError,
        BadRequest,
        InvalidInput,
        TransferRequestsNotAllowed,
        FeatureNotEnabled,
        TransferFailed,
        ValidationOrUnknownError,
        ThrewException
    }
}
