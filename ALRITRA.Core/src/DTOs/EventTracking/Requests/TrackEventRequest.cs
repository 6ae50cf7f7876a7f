/*
 * Tracking request with a Required event; SendImmediately defaults to false when omitted.
 */
namespace ALRITRA.Core.DTOs.EventTracking.Requests
{
    using System.ComponentModel.DataAnnotations;

    using ALRITRA.Core.Models.EventTracking;

    public class TrackEventRequest
    {
        [Required]
        public BaseEventDTO EventDto { get; set; }

        public bool SendImmediately { get; set; }
    }
}
