namespace JaltaRix
{
    public static class IntExtensions
    {
        /// <summary>
        /// The ordinal suffix of a day of month ("st", "nd", "rd", "th"): 1, 21, 31 give "st";
        /// 2, 22 give "nd"; 3, 23 give "rd"; 11, 12, 13 and all other days give "th".
        /// </summary>
        public static string GetDaySuffix(this int day)
        {
            return Helpers.DateTimeHelpers.GetDaySuffix(day);
        }
    }
}
