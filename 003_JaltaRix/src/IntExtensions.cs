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
            switch (day)
            {
                case 1:
                case 21:
                case 31:
                    return "st";
                case 2:
                case 22:
                    return "nd";
                case 3:
                case 23:
                    return "rd";
                default:
                    return "th";
            }
        }
    }
}
