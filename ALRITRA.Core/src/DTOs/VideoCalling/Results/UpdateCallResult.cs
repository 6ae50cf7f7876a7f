/*
 * Plain success and UpdateCallError outcome with no payload of its own.
 */
namespace ALRITRA.Core.DTOs.VideoCalling.Results
{
    public class UpdateCallResult : BaseApiRequestResult<UpdateCallError>
    {

    }
}
