namespace ALRITRA.Core.DTOs
{
    /// <summary>
    /// A result carrying a typed error code and an optional message.
    /// </summary>
    public interface IErrorResult<TErrorCode>
        where TErrorCode : struct
    {
        TErrorCode ErrorCode { get; set; }

        string ErrorMessage { get; set; }
    }
}
