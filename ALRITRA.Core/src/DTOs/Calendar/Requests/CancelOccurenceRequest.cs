/*
 * Asks for one occurrence of an event to be cancelled, with the exception's start and end sent as
 * tick strings.
 */
namespace ALRITRA.Core.DTOs.Calendar.Requests
{
    using System;
    using System.ComponentModel.DataAnnotations;

    public class CancelOccurenceRequest
    {
        public CancelOccurenceRequest()
        {
        }

        public CancelOccurenceRequest(int ItemId, DateTime StartTime, DateTime EndTime)
        {
            // The this. prefix is needed because the parameters share the property names.
            this.ItemId = ItemId;
            // Ticks count 100-nanosecond steps from year 1 and ignore DateTime.Kind, so two times
            // one second apart give strings 10000000 apart.
            this.ExceptionStartDateTimeTicks = StartTime.Ticks.ToString();
            this.ExceptionEndDateTimeTicks = EndTime.Ticks.ToString();
        }

        [Required]
        public int ItemId { get; set; }

        [Required]
        public string ExceptionStartDateTimeTicks { get; set; }

        [Required]
        public string ExceptionEndDateTimeTicks { get; set; }
    }
}
