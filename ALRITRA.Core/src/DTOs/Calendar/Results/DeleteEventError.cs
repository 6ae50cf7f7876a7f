/*
 * Event deletion error codes, holding just ServerError at value 0.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    public enum DeleteEventError
    {
        ServerError
    }
}
