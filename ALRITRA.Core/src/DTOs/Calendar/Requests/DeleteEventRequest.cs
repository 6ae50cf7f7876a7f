/*
 * Names one event to delete by ItemId.
 */
namespace ALRITRA.Core.DTOs.Calendar.Requests
{
    using global::System.ComponentModel.DataAnnotations;

    public class DeleteEventRequest
    {
        public DeleteEventRequest()
        {
        }

        public DeleteEventRequest(int ItemID)
        {
            this.ItemId = ItemID;
        }

        /// <summary>
        /// Required never fails on a non-nullable int; an omitted ItemId binds as 0 and passes.
        /// </summary>
        [Required]
        public int ItemId { get; set; }
    }
}
