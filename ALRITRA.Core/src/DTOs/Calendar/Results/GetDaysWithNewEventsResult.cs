/*
 * Carries a list of days as DateTime values.
 */
namespace ALRITRA.Core.DTOs.Calendar.Results
{
    using global::System;
    using global::System.Collections.Generic;

    public class GetDaysWithNewEventsResult
    {
        public List<DateTime> Days { get; set; }
    }
}
