namespace ALRITRA.Core.Models.Subscription
{
    /// <summary>
    /// Free is zero, so an unset level reads as Free.
    /// </summary>
    public enum SubscriptionLevels
    {
        Free,
        Standard,
        Premium,

        /// <summary>
        /// The calling setup's name for the level above Standard.
        /// </summary>
        TPSelect = Premium
    }
}
