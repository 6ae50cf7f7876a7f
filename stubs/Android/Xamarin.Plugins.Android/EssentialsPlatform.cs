// Stand-in for the Android part of Xamarin.Essentials (Platform: the activity the library works with). No registry
// here serves an Android build of Xamarin.Essentials. The activity is the one Init was last given.
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        static WeakReference<Activity> current = new WeakReference<Activity>(null);

        public static Activity CurrentActivity => current.TryGetTarget(out var activity) ? activity : null;

        public static void Init(Activity activity, Bundle bundle)
        {
            current.SetTarget(activity ?? throw new ArgumentNullException(nameof(activity)));
        }

        /// <summary>Answers of the system's permission prompt. No request waits for one here; nothing to do.</summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
