namespace ALRITRA.Core.DTOs
{
    /// <summary>
    /// A result with success flag, int error code and message.
    /// </summary>
    public interface IApiResult : ISuccessResult, IErrorResult<int>
    {
    }
}
