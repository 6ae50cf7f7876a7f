namespace ALRITRA.Core.DTOs
{
    /// <summary>
    /// Any result that tells whether the call succeeded; settable so a client can fill it when the
    /// response body is missing.
    /// </summary>
    public interface ISuccessResult
    {
        bool Success { get; set; }
    }
}
