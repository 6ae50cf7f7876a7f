// Stand-in for Mono.Android's Android.App.Activity, Application and ActivityManager (screens and the app process on
// the device). No registry here serves Mono.Android. The lifecycle methods are called by whoever hosts the activity;
// the process counts as in the foreground while an activity is resumed.
using System;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    public enum Importance
    {
        Foreground = 100,
        Background = 400,
    }

    [Register("android/app/Activity", DoNotGenerateAcw = true)]
    public class Activity : Context
    {
        static int resumed;
        bool isResumed;
        Window window;

        public Activity() { }
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal static bool AnyResumed => Volatile.Read(ref resumed) > 0;

        public Intent Intent { get; set; }

        public Window Window => window ??= new Window();

        public bool IsFinishing { get; private set; }

        public int ThemeResId { get; private set; }

        public virtual void SetTheme(int resid) { ThemeResId = resid; }

        /// <summary>The device grants the app what it asks for (no user here to refuse).</summary>
        public virtual Permission CheckSelfPermission(string permission)
        {
            if (permission == null) throw new ArgumentNullException(nameof(permission));
            return Permission.Granted;
        }

        /// <summary>Nobody is here to answer a permission prompt; the request is dropped.</summary>
        public void RequestPermissions(string[] permissions, int requestCode) { }

        /// <summary>No other screen can run on this machine, so no result ever comes back.</summary>
        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            if (intent == null) throw new ArgumentNullException(nameof(intent));
        }

        public virtual void Finish() { IsFinishing = true; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }

        protected virtual void OnResume()
        {
            if (!isResumed) { isResumed = true; Interlocked.Increment(ref resumed); }
        }

        protected virtual void OnPause()
        {
            if (isResumed) { isResumed = false; Interlocked.Decrement(ref resumed); }
        }

        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnBackPressed() { Finish(); }
    }

    [Register("android/app/Application", DoNotGenerateAcw = true)]
    public class Application : global::Android.Content.Context
    {
        static global::Android.Content.Context context;

        public Application() { }

        /// <summary>The app's context for the whole process.</summary>
        public static global::Android.Content.Context Context => LazyInitializer.EnsureInitialized(ref context, () => new Application());

        public override global::Android.Content.Context ApplicationContext => Context;
    }

    [Register("android/app/ActivityManager", DoNotGenerateAcw = true)]
    public class ActivityManager : Java.Lang.Object
    {
        /// <summary>Foreground while one of the app's activities is resumed, background otherwise.</summary>
        public static void GetMyMemoryState(RunningAppProcessInfo outState)
        {
            if (outState == null) throw new ArgumentNullException(nameof(outState));
            outState.Importance = Activity.AnyResumed ? Importance.Foreground : Importance.Background;
        }

        [Register("android/app/ActivityManager$RunningAppProcessInfo", DoNotGenerateAcw = true)]
        public class RunningAppProcessInfo : Java.Lang.Object
        {
            public RunningAppProcessInfo() { }

            public Importance Importance { get; set; }
        }
    }
}
