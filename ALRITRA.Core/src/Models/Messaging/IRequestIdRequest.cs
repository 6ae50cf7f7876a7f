namespace ALRITRA.Core.Models.Messaging
{
    /// <summary>
    /// A create request that carries the caller's RequestId, so a repeated send can be recognised.
    /// </summary>
    public interface IRequestIdRequest
    {
        string RequestId { get; set; }
    }
}
