// Stand-in for Mono.Android's notification types in Android.App (the device's notification tray). No registry here
// serves Mono.Android. The tray keeps the channels, groups and shown notifications in memory.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    [Flags]
    public enum NotificationDefaults
    {
        All = -1,
    }

    [Flags]
    public enum NotificationFlags
    {
        OngoingEvent = 2,
        Insistent = 4,
        AutoCancel = 16,
    }

    public enum NotificationImportance
    {
        Default = 3,
        Max = 5,
    }

    public enum NotificationPriority
    {
        High = 1,
    }

    public enum NotificationVisibility
    {
        Private = 0,
        Public = 1,
    }

    [Flags]
    public enum PendingIntentFlags
    {
        CancelCurrent = 0x10000000,
        Immutable = 0x4000000,
        UpdateCurrent = 0x8000000,
    }

    [Register("android/app/Notification", DoNotGenerateAcw = true)]
    public class Notification : Java.Lang.Object
    {
        public Notification() { }

        public NotificationFlags Flags { get; set; }

        /// <summary>What the notification shows (title, text, ...), keyed as Android keys them ("android.title").</summary>
        public Bundle Extras { get; } = new Bundle();

        public string ChannelId { get; set; }
    }

    [Register("android/app/NotificationChannel", DoNotGenerateAcw = true)]
    public sealed class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
        public string Group { get; set; }
        public int LightColor { get; set; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        public bool ShowBadge { get; private set; }
        public bool LightsEnabled { get; private set; }
        public bool VibrationEnabled { get; private set; }
        public Android.Net.Uri Sound { get; private set; }

        public void EnableLights(bool lights) { LightsEnabled = lights; }
        public void EnableVibration(bool vibration) { VibrationEnabled = vibration; }
        public void SetShowBadge(bool showBadge) { ShowBadge = showBadge; }
        public void SetSound(Android.Net.Uri sound, AudioAttributes audioAttributes) { Sound = sound; }
    }

    [Register("android/app/NotificationChannelGroup", DoNotGenerateAcw = true)]
    public sealed class NotificationChannelGroup : Java.Lang.Object
    {
        public NotificationChannelGroup(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }
        public string Name { get; }
    }

    [Register("android/app/NotificationManager", DoNotGenerateAcw = true)]
    public class NotificationManager : Java.Lang.Object
    {
        readonly Dictionary<int, Notification> active = new Dictionary<int, Notification>();
        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();
        readonly Dictionary<string, NotificationChannelGroup> groups = new Dictionary<string, NotificationChannelGroup>();

        public NotificationManager() { }
        protected NotificationManager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            // A channel under an id already held is replaced whole here; Android keeps the
            // existing channel and only updates such fields as its name and description, and its
            // importance only if that is lowered.
            lock (channels) channels[channel.Id] = channel;
        }

        public void CreateNotificationChannelGroup(NotificationChannelGroup group)
        {
            lock (groups) groups[group.Id] = group;
        }

        /// <summary>Shows the notification under the id, replacing one already shown under it.</summary>
        public void Notify(int id, Notification notification)
        {
            if (notification == null) throw new ArgumentNullException(nameof(notification));
            // The channel id is not checked here; Android does not show a notification whose
            // channel was never created.
            lock (active) active[id] = notification;
        }

        public void Cancel(int id)
        {
            lock (active) active.Remove(id);
        }

        /// <summary>The notifications now shown in the tray.</summary>
        public IReadOnlyDictionary<int, Notification> ActiveNotifications
        {
            get { lock (active) return new Dictionary<int, Notification>(active); }
        }
    }

    [Register("android/app/PendingIntent", DoNotGenerateAcw = true)]
    public sealed class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Intent intent, int requestCode, PendingIntentFlags flags)
        {
            Intent = intent;
            RequestCode = requestCode;
            Flags = flags;
        }

        public Intent Intent { get; }
        public int RequestCode { get; }
        public PendingIntentFlags Flags { get; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            if (intent == null) throw new ArgumentNullException(nameof(intent));
            // Each call makes a new object and the flags are only stored; Android gives back the
            // existing PendingIntent for an equal intent and request code, which UpdateCurrent and
            // CancelCurrent then update or replace.
            return new PendingIntent(intent, requestCode, flags);
        }
    }
}
