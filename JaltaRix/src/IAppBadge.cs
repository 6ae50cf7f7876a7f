namespace JaltaRix
{
    // Helper abstraction so that platform-specific
    // features can be implemented for different platforms
    public interface IAppBadge
    {
        /// <summary>
        /// Implemented per platform; nValue is the number shown on the app icon badge.
        /// </summary>
        void SetAppBadgeValue(int nValue);
    }
}
