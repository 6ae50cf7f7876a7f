/*
 * Shows an incoming video-call notification whose custom layout carries the caller's name and
 * accept and decline buttons. Each button reopens MainActivity with the call id in an extra,
 * "AcceptCallID" or "DeclineCallID". The notification is ongoing, high priority and insistent, and
 * it times out after a minute. Any exception while building or posting it is reported through
 * RaygunHelper and not rethrown.
 */
using System;
using Android.Widget;
using AndroidX.Core.App;
using JaltaRix.Interfaces.VideoCalling;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.VideoCalling.AndroidVideoCallingDebugService))]
namespace JaltaRix.Droid.VideoCalling
{
    public class AndroidVideoCallingDebugService : IVideoCallingDebugService
    {
        public void SendVoipNotification(string callid, string caller)
        {
            try
            {
                var remoteViews = new RemoteViews(AppInfo.PackageName, Resource.Layout.card_view_videocall_received);
                remoteViews.SetTextViewText(Resource.Id.contactNameTextView, caller);

                var acceptIntent = new Android.Content.Intent(Platform.CurrentActivity, typeof(MainActivity));
                acceptIntent.SetFlags(Android.Content.ActivityFlags.ClearTask | Android.Content.ActivityFlags.ClearTop | Android.Content.ActivityFlags.NewTask);
                acceptIntent.PutExtra("AcceptCallID", callid);
                // Request codes 1 and 2 keep the accept and decline PendingIntents distinct,
                // because Android treats intents that differ only in extras as the same
                // PendingIntent.
                var piA = Android.App.PendingIntent.GetActivity(Android.App.Application.Context, 1, acceptIntent, Android.App.PendingIntentFlags.UpdateCurrent);
                remoteViews.SetOnClickPendingIntent(Resource.Id.acceptCallLayout, piA);

                var declineIntent = new Android.Content.Intent(Platform.CurrentActivity, typeof(MainActivity));
                declineIntent.SetFlags(Android.Content.ActivityFlags.ClearTask | Android.Content.ActivityFlags.ClearTop | Android.Content.ActivityFlags.NewTask);
                declineIntent.PutExtra("DeclineCallID", callid);
                // CancelCurrent drops any earlier decline PendingIntent and creates a new one,
                // while the accept intent above uses UpdateCurrent and only replaces the extras.
                var piD = Android.App.PendingIntent.GetActivity(Android.App.Application.Context, 2, declineIntent, Android.App.PendingIntentFlags.CancelCurrent);
                remoteViews.SetOnClickPendingIntent(Resource.Id.declineCallLayout, piD);

                NotificationCompat.Builder notif = new NotificationCompat.Builder(Android.App.Application.Context, PushNotificationService.VideoCallChannel);
                notif.SetContent(remoteViews);
                notif.SetChannelId(PushNotificationService.VideoCallChannel);

                notif.SetOngoing(true);
                notif.SetPriority((int)Android.App.NotificationPriority.High);
                notif.SetCategory("call");
                notif.SetSmallIcon(Resource.Drawable.app_notification_icon);
                // After 60000 ms (one minute), Android removes the notification.
                notif.SetTimeoutAfter(60000);
                var notification = notif.Build();

                // Insistent makes the alert sound repeat until the notification is opened or
                // cancelled.
                notification.Flags = notification.Flags | Android.App.NotificationFlags.OngoingEvent | Android.App.NotificationFlags.Insistent;

                var notificationManager = (Android.App.NotificationManager)Platform.CurrentActivity.GetSystemService(Android.Content.Context.NotificationService);
                // The fixed id 1234 means a new call notification replaces any earlier one that is
                // still showing.
                notificationManager.Notify(1234, notification);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }
    }
}
