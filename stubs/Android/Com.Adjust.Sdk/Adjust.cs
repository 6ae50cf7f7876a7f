// Stand-in for the Adjust attribution SDK binding for Android (Com.Adjust.Sdk). No registry here serves it, and it
// reports to an outside service: this plain stand-in keeps what it is told (its configuration, whether the app is
// in the foreground, the events tracked) and sends nothing.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;

namespace Com.Adjust.Sdk
{
    [Register("com/adjust/sdk/AdjustConfig", DoNotGenerateAcw = true)]
    public class AdjustConfig : Java.Lang.Object
    {
        public AdjustConfig(Context context, string appToken, string environment)
        {
            AppToken = appToken;
            Environment = environment;
        }

        public string AppToken { get; }
        public string Environment { get; }
    }

    [Register("com/adjust/sdk/AdjustEvent", DoNotGenerateAcw = true)]
    public class AdjustEvent : Java.Lang.Object
    {
        public AdjustEvent(string eventToken) { EventToken = eventToken; }

        public string EventToken { get; }
    }

    [Register("com/adjust/sdk/Adjust", DoNotGenerateAcw = true)]
    public class Adjust : Java.Lang.Object
    {
        static readonly List<AdjustEvent> tracked = new List<AdjustEvent>();

        public static AdjustConfig Config { get; private set; }

        public static bool IsResumed { get; private set; }

        /// <summary>The events tracked so far (none is sent anywhere).</summary>
        public static IReadOnlyList<AdjustEvent> TrackedEvents
        {
            get { lock (tracked) return tracked.ToArray(); }
        }

        public static void OnCreate(AdjustConfig adjustConfig) { Config = adjustConfig ?? throw new ArgumentNullException(nameof(adjustConfig)); }

        public static void OnResume() { IsResumed = true; }

        public static void OnPause() { IsResumed = false; }

        public static void TrackEvent(AdjustEvent adjustEvent)
        {
            if (adjustEvent == null) throw new ArgumentNullException(nameof(adjustEvent));
            lock (tracked) tracked.Add(adjustEvent);
        }
    }
}
