// Stand-in for the AndroidX Core binding (Xamarin.AndroidX.Core): NotificationCompat and ContextCompat. No registry
// here serves it. The builder makes an Android.App.Notification from what was set on it, with title and text kept in
// its extras under Android's keys.
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Runtime;
using Android.Widget;

namespace AndroidX.Core.App
{
    [Register("androidx/core/app/NotificationCompat", DoNotGenerateAcw = true)]
    public class NotificationCompat : Java.Lang.Object
    {
        public const string ExtraTitle = "android.title";
        public const string ExtraText = "android.text";

        public const int PriorityHigh = 1;
        public const int VisibilityPrivate = 0;

        [Register("androidx/core/app/NotificationCompat$Style", DoNotGenerateAcw = true)]
        public abstract class Style : Java.Lang.Object
        {
        }

        [Register("androidx/core/app/NotificationCompat$DecoratedCustomViewStyle", DoNotGenerateAcw = true)]
        public class DecoratedCustomViewStyle : Style
        {
            public DecoratedCustomViewStyle() { }
        }

        [Register("androidx/core/app/NotificationCompat$Builder", DoNotGenerateAcw = true)]
        public class Builder : Java.Lang.Object
        {
            public Builder(Context context, string channelId)
            {
                Context = context;
                ChannelId = channelId;
            }

            public Context Context { get; }
            public string ChannelId { get; private set; }
            public string ContentTitle { get; private set; }
            public string ContentText { get; private set; }
            public PendingIntent ContentIntent { get; private set; }
            public bool AutoCancel { get; private set; }
            public bool Ongoing { get; private set; }
            public string Category { get; private set; }
            public int Defaults { get; private set; }
            public int Priority { get; private set; }
            public int Visibility { get; private set; }
            public int SmallIcon { get; private set; }
            public Bitmap LargeIcon { get; private set; }
            public Style NotificationStyle { get; private set; }
            public RemoteViews Content { get; private set; }
            public RemoteViews CustomContentView { get; private set; }
            public RemoteViews CustomBigContentView { get; private set; }
            public RemoteViews CustomHeadsUpContentView { get; private set; }
            public long TimeoutAfter { get; private set; }

            public Builder SetChannelId(string channelId) { ChannelId = channelId; return this; }
            public Builder SetContentTitle(string title) { ContentTitle = title; return this; }
            public Builder SetContentText(string text) { ContentText = text; return this; }
            public Builder SetContentIntent(PendingIntent intent) { ContentIntent = intent; return this; }
            public Builder SetAutoCancel(bool autoCancel) { AutoCancel = autoCancel; return this; }
            public Builder SetOngoing(bool ongoing) { Ongoing = ongoing; return this; }
            public Builder SetCategory(string category) { Category = category; return this; }
            public Builder SetDefaults(int defaults) { Defaults = defaults; return this; }
            public Builder SetPriority(int pri) { Priority = pri; return this; }
            public Builder SetVisibility(int visibility) { Visibility = visibility; return this; }
            public Builder SetSmallIcon(int icon) { SmallIcon = icon; return this; }
            public Builder SetLargeIcon(Bitmap icon) { LargeIcon = icon; return this; }
            public Builder SetStyle(Style style) { NotificationStyle = style; return this; }
            public Builder SetContent(RemoteViews views) { Content = views; return this; }
            public Builder SetCustomContentView(RemoteViews contentView) { CustomContentView = contentView; return this; }
            public Builder SetCustomBigContentView(RemoteViews contentView) { CustomBigContentView = contentView; return this; }
            public Builder SetCustomHeadsUpContentView(RemoteViews contentView) { CustomHeadsUpContentView = contentView; return this; }
            public Builder SetTimeoutAfter(long durationMs) { TimeoutAfter = durationMs; return this; }

            /// <summary>
            /// Only the channel id, the auto-cancel and ongoing flags, and the title and text
            /// extras reach the notification here. The intent, icons, priority, visibility,
            /// category, defaults, style, custom views and timeout set on the builder are dropped,
            /// while AndroidX copies them into the Notification it builds.
            /// </summary>
            public Notification Build()
            {
                var notification = new Notification { ChannelId = ChannelId };
                if (AutoCancel) notification.Flags |= NotificationFlags.AutoCancel;
                if (Ongoing) notification.Flags |= NotificationFlags.OngoingEvent;
                notification.Extras.PutString(ExtraTitle, ContentTitle);
                notification.Extras.PutString(ExtraText, ContentText);
                return notification;
            }
        }
    }
}

namespace AndroidX.Core.Content
{
    [Register("androidx/core/content/ContextCompat", DoNotGenerateAcw = true)]
    public class ContextCompat : Java.Lang.Object
    {
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            if (permission == null) throw new ArgumentNullException(nameof(permission));
            // A context that is not an Activity always counts as granted here, whereas AndroidX
            // asks the system for any context.
            return context is Activity activity ? activity.CheckSelfPermission(permission) : Permission.Granted;
        }
    }
}
