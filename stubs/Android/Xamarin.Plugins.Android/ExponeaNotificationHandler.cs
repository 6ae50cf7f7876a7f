// Stand-in for the Android push handler of the Exponea SDK (Exponea.Android.ExponeaNotificationHandler). No
// registry here serves the SDK. It tells the SDK's own pushes (data "source" = "xnpe_platform") from others and, when
// asked, shows them in the notification tray with their title and message; it keeps the push token it is given.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using AndroidX.Core.App;

namespace Exponea.Android
{
    public sealed class ExponeaNotificationHandler
    {
        const string SdkSource = "xnpe_platform";
        const string ChannelId = "exponea_notification";

        static readonly Lazy<ExponeaNotificationHandler> instance = new Lazy<ExponeaNotificationHandler>(() => new ExponeaNotificationHandler());

        int nextId;

        ExponeaNotificationHandler() { }

        public static ExponeaNotificationHandler Instance => instance.Value;

        /// <summary>The push token last handed over.</summary>
        public string PushToken { get; private set; }

        public void HandleNewToken(Context context, string token)
        {
            PushToken = token;
        }

        /// <summary>True when the message is one of the SDK's pushes (and then shown when showNotification is set).</summary>
        public bool HandleRemoteMessage(Context context, IDictionary<string, string> messageData, NotificationManager manager, bool showNotification)
        {
            if (messageData == null || !messageData.TryGetValue("source", out var source) || source != SdkSource)
                return false;
            if (showNotification && manager != null)
            {
                messageData.TryGetValue("title", out var title);
                messageData.TryGetValue("message", out var message);
                var notification = new NotificationCompat.Builder(context, ChannelId)
                    .SetContentTitle(title)
                    .SetContentText(message)
                    .SetAutoCancel(true)
                    .Build();
                manager.Notify(++nextId, notification);
            }
            return true;
        }
    }
}
