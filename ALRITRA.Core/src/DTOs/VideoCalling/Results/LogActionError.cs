/*
 * Failure reasons for logging an action; the enum holds ServerError alone.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public enum LogActionError
    {
        ServerError
    }
}
