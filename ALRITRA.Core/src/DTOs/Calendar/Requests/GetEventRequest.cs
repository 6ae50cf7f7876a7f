/*
 * Names one event by ItemId; the parameterless constructor serves serializers that set properties
 * after construction.
 */
namespace ALRITRA.Core.DTOs.Calendar.Requests
{
    using global::System.ComponentModel.DataAnnotations;

    public class GetEventRequest
    {
        public GetEventRequest(int itemId)
        {
            ItemId = itemId;
        }

        public GetEventRequest()
        {
        }

        [Required]
        public int ItemId { get; set; }
    }
}
