// Stand-in for the ShortcutBadger Android binding (ME.Leolin.Shortcutbadger): the count badge on the app's launcher
// icon. No registry here serves it. The device's launcher shows badges; the count is kept in memory.
using System;
using Android.Content;
using Android.Runtime;

namespace ME.Leolin.Shortcutbadger
{
    [Register("me/leolin/shortcutbadger/ShortcutBadger", DoNotGenerateAcw = true)]
    public sealed class ShortcutBadger : Java.Lang.Object
    {
        static int count;

        public static bool IsBadgeCounterSupported(Context context) => context != null;

        public static bool ApplyCount(Context context, int badgeCount)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            count = Math.Max(0, badgeCount);
            return true;
        }

        public static bool RemoveCount(Context context) => ApplyCount(context, 0);
    }
}
