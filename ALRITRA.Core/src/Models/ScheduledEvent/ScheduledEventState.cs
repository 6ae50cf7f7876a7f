/*
 * Integer states of a scheduled event: Pending 0, Running 1, Complete 2.
 */
namespace ALRITRA.Core.Models.ScheduledEvent
{
    public static class ScheduledEventState
    {
        public const int Pending  = 0;
        public const int Running  = 1;
        public const int Complete = 2;
    }
}
