// Stand-in for Plugin.CurrentActivity (the Android activity on top). No registry here serves it. The activity is
// what the app last set.
using System;
using System.Threading;
using Android.App;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
    }

    public static class CrossCurrentActivity
    {
        static readonly Lazy<ICurrentActivity> current = new Lazy<ICurrentActivity>(() => new CurrentActivityImplementation(), LazyThreadSafetyMode.PublicationOnly);

        public static ICurrentActivity Current => current.Value;

        sealed class CurrentActivityImplementation : ICurrentActivity
        {
            WeakReference<Activity> activity = new WeakReference<Activity>(null);

            public Activity Activity
            {
                get => activity.TryGetTarget(out var a) ? a : null;
                set => activity.SetTarget(value);
            }
        }
    }
}
