/*
 * Paged request for deleted events, with both values settable by constructor or by property.
 */
namespace ALRITRA.Core.DTOs.Calendar.Requests
{
    using global::System.ComponentModel.DataAnnotations;

    public class GetDeletedEventsRequest
    {
        /// <summary>
        /// Required cannot fail on a plain int, so an omitted value binds as 0.
        /// </summary>
        [Required]
        public int PageNumber { get; set; }

        [Required]
        public int PageSize { get; set; }

        public GetDeletedEventsRequest(int pageNumber, int pageSize)
        {
            PageNumber = pageNumber;
            PageSize = pageSize;
        }

        public GetDeletedEventsRequest()
        {
        }
    }
}
