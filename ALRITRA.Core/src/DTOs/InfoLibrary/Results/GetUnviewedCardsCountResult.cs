/*
 * Specializes ApiRequestResult for an int count, with GetUnviewedCardsCountError as error.
 */
namespace ALRITRA.Core.DTOs.InfoLibrary.Results
{
    public class GetUnviewedCardsCountResult : ApiRequestResult<int, GetUnviewedCardsCountError>
    {
    }
}
