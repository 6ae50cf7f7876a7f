// Stand-in for Plugin.Badge (the number on the app icon). No registry here serves it. The number is kept in memory.
using System;

namespace Plugin.Badge
{
    public interface IBadge
    {
        void SetBadge(int badgeNumber, string title = null);

        void ClearBadge();
    }

    public static class CrossBadge
    {
        static readonly Lazy<IBadge> current = new Lazy<IBadge>(() => new BadgeImplementation());

        public static IBadge Current => current.Value;

        sealed class BadgeImplementation : IBadge
        {
            int number;

            public void SetBadge(int badgeNumber, string title = null) => number = Math.Max(0, badgeNumber);

            public void ClearBadge() => number = 0;
        }
    }
}
