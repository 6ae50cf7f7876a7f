/*
 * Three recurrence enums: frequency, weekday (Sunday = 0 to Saturday = 6, the order of
 * System.DayOfWeek) and end condition.
 */
namespace JaltaRix.Rebrand.Xaml.Components
{
    public enum RRuleFrequency
    {
        Daily,
        Weekly,
        EveryOtherWeek,
        Monthly,
        Disabled,
    }

    public enum RRuleWeekdays
    {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
    }

    public enum RRuleUntilType
    {
        Never,
        OnDate,
        /// <summary>
        /// Indefinitely takes the value of Never (both 0), so the two cannot be told apart at run
        /// time.
        /// </summary>
        Indefinitely = Never,
    }
}
