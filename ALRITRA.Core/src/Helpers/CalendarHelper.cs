using System;
using System.Collections.Generic;
using System.Linq;

namespace ALRITRA.Core.Helpers
{
    /// <summary>
    /// Calendar text shared by the app's event pages.
    /// </summary>
    public static class CalendarHelper
    {
        private static readonly Dictionary<string, string> DayNames = new Dictionary<string, string>
        {
            { "SU", "Sunday" }, { "MO", "Monday" }, { "TU", "Tuesday" }, { "WE", "Wednesday" },
            { "TH", "Thursday" }, { "FR", "Friday" }, { "SA", "Saturday" }
        };

        private static readonly Dictionary<string, string> FrequencyUnits = new Dictionary<string, string>
        {
            { "DAILY", "day" }, { "WEEKLY", "week" }, { "MONTHLY", "month" }, { "YEARLY", "year" }
        };

        /// <summary>
        /// An iCalendar rule as the pages build it ("FREQ=WEEKLY;INTERVAL=2;BYDAY=MO,WE;UNTIL=...;")
        /// in words: "Repeats every 2 weeks on Monday and Wednesday until 12/31/2026". untilDate is the
        /// text shown for the end and is only used when the rule has an UNTIL; COUNT gives
        /// "for 5 times". A monthly rule with BYSETPOS names the position ("on the second Monday");
        /// all seven days with BYSETPOS=-1 is "on the last day". An empty rule gives "".
        /// </summary>
        public static string EnglishFromRRule(string rRule, string untilDate)
        {
            if (string.IsNullOrWhiteSpace(rRule))
                return string.Empty;

            var parts = rRule.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(new[] { '=' }, 2))
                .Where(p => p.Length == 2)
                .GroupBy(p => p[0].Trim().ToUpperInvariant())
                .ToDictionary(g => g.Key, g => g.Last()[1].Trim());

            parts.TryGetValue("FREQ", out var frequency);
            if (frequency == null || !FrequencyUnits.TryGetValue(frequency.ToUpperInvariant(), out var unit))
                return string.Empty;

            var interval = 1;
            if (parts.TryGetValue("INTERVAL", out var intervalText) && int.TryParse(intervalText, out var parsedInterval) && parsedInterval > 1)
                interval = parsedInterval;

            var text = interval == 1 ? $"Repeats every {unit}" : $"Repeats every {interval} {unit}s";

            var days = new List<string>();
            if (parts.TryGetValue("BYDAY", out var byDay))
            {
                days = byDay.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(d => d.Trim().ToUpperInvariant())
                    .Where(d => DayNames.ContainsKey(d))
                    .Select(d => DayNames[d])
                    .ToList();
            }

            if (parts.TryGetValue("BYSETPOS", out var setPosText) && int.TryParse(setPosText, out var setPos))
            {
                var position = PositionName(setPos);
                if (days.Count == 7)
                    text += $" on the {position} day";
                else if (days.Count > 0)
                    text += $" on the {position} {JoinNames(days)}";
            }
            else if (days.Count > 0)
            {
                text += $" on {JoinNames(days)}";
            }

            if (parts.ContainsKey("UNTIL") && !string.IsNullOrEmpty(untilDate))
                text += $" until {untilDate}";
            else if (parts.TryGetValue("COUNT", out var countText) && int.TryParse(countText, out var count))
                text += count == 1 ? " for 1 time" : $" for {count} times";

            return text;
        }

        private static string PositionName(int setPos)
        {
            switch (setPos)
            {
                case 1: return "first";
                case 2: return "second";
                case 3: return "third";
                case 4: return "fourth";
                case -1: return "last";
                default: return setPos.ToString();
            }
        }

        private static string JoinNames(List<string> names)
        {
            if (names.Count == 1)
                return names[0];

            return string.Join(", ", names.Take(names.Count - 1)) + " and " + names.Last();
        }
    }
}
