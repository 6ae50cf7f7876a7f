/*
 * Receives Firebase Cloud Messaging events for the app. OnNewToken passes each new token to
 * Exponea, stores it in AppSettings and, when a user is known, queues a push re-registration.
 * OnMessageReceived lets Exponea claim its own campaign messages first and hands the rest to
 * ParseMessage. ParseMessage routes on the "voip" and "push-type" data keys to builders that post
 * a local notification and, while MainActivity.CurrentInstance is set, broadcast a MessagingCenter
 * message so open screens can respond. Each stage catches its own exceptions and reports them
 * through RaygunHelper.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using AndroidX.Core.App;
using Android.Widget;
using Firebase.Messaging;
using JaltaRix.Data;
using JaltaRix.Interfaces;
using JaltaRix.Models.Calendar;
using JaltaRix.Models.Messaging;
using JaltaRix.Services;
using ALRITRA.Core.Models.Push;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaltaRix.Droid.Services
{
    [Service(Exported = false), IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class FirebaseNotificationService : FirebaseMessagingService
    {
        // Called with the refreshed registration token in p0. Exponea always receives the token
        // first. AppSettings.PushToken is then set to p0 whenever it was empty or differs from p0.
        public override void OnNewToken(string p0)
        {
            try
            {
                Exponea.Android.ExponeaNotificationHandler.Instance.HandleNewToken(ApplicationContext, p0);
                
                // When no token is stored yet, the value is only saved and no re-registration is
                // queued, even if a user is signed in.
                if (string.IsNullOrEmpty(AppSettings.PushToken))
                {
                    AppSettings.PushToken = p0;
                }
                else
                {
                    // Both branches below run the same check. Once a token is stored, a
                    // re-registration is queued on every call, whether or not the token changed.
                    if (p0 != AppSettings.PushToken)
                    {
                        AppSettings.PushToken = p0;

                        // A user counts as known when there is an auth token with LoggedIn set, or
                        // when a LastAuthorizedUserID is stored; in both cases UserID must be
                        // non-zero. ResetAndRegister_Async is handed to
                        // BackgroundTaskHelper.TryRun rather than awaited here.
                        if (((!string.IsNullOrEmpty(AppSettings.AuthToken) && AppSettings.LoggedIn) ||
                                !string.IsNullOrEmpty(AppSettings.LastAuthorizedUserID)) && AppSettings.UserID != 0)
                        {
                            BackgroundTaskHelper.TryRun(async () =>
                            {
                                await DependencyService.Get<IPushNotificationService>().ResetAndRegister_Async();
                            });
                        }
                    }
                    else
                    {
                        if (((!string.IsNullOrEmpty(AppSettings.AuthToken) && AppSettings.LoggedIn) ||
                                !string.IsNullOrEmpty(AppSettings.LastAuthorizedUserID)) && AppSettings.UserID != 0)
                        {
                            BackgroundTaskHelper.TryRun(async () =>
                            {
                                await DependencyService.Get<IPushNotificationService>().ResetAndRegister_Async();
                            });
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            
            // The base call sits outside the try, so it runs even when the work above throws.
            base.OnNewToken(p0);
        }
        
        public override void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                // Messages are ignored unless a user is logged in or a LastAuthorizedUserID is
                // stored.
                if (AppSettings.LoggedIn || !string.IsNullOrEmpty(AppSettings.LastAuthorizedUserID))
                {
                    // First parse for Exponea (for tracked campaigns)
                    var manager = (NotificationManager)GetSystemService(NotificationService);
                    // HandleRemoteMessage returns true when Exponea recognises the data as its own
                    // and handles it. Only a false result falls through to the app's own parsing.
                    var isExponea = Exponea.Android.ExponeaNotificationHandler.Instance.HandleRemoteMessage(ApplicationContext, message.Data, manager, true);
                    if (!isExponea)
                    {
                        // Else look for the Voip or Money Transfer Push
                        ParseMessage(message);
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        
        void ParseMessage(RemoteMessage notification)
        {
            try
            {
                // TryGetValue leaves the string null when a key is missing, and the IsNullOrEmpty
                // checks below treat null as absent. A non-empty "voip" value takes precedence
                // over any push-type.
                notification.Data.TryGetValue("threadid", out string sThreadID);
                notification.Data.TryGetValue("itemid", out string sItemID);
                notification.Data.TryGetValue("push-type", out string pushType);
                notification.Data.TryGetValue("voip", out string sVoip);

                if (!string.IsNullOrEmpty(sVoip))
                {
                    // Call pushes need LoggedIn itself. This is stricter than the
                    // LastAuthorizedUserID fallback that let the message reach this point.
                    if (AppSettings.LoggedIn)
                    {
                        notification.Data.TryGetValue("callid", out string callid);
                        notification.Data.TryGetValue("caller", out string caller);
                        notification.Data.TryGetValue("version", out string pushNotifVersion);

                        // Only call pushes that have a call ID and version "2" produce a
                        // notification. The caller value is not checked.
                        if (!string.IsNullOrEmpty(callid) && !string.IsNullOrEmpty(pushNotifVersion))
                        {
                            if (pushNotifVersion == "2")
                            {
                                SendVoipNotification(callid, caller);
                            }
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(pushType))
                    {
                        notification.Data.TryGetValue("alert", out string sAlert);
                        notification.Data.TryGetValue("message", out string sMessage);
                        
                        // Each money-transfer type posts the same notification, using the
                        // "DraneVel" title and the alert text. If MainActivity.CurrentInstance is
                        // set, it also sends a MessagingCenter message with argument 0. Only the
                        // pending type uses its PushMessageType constant as the message name.
                        if (pushType.Equals(PushMessageType.MoneyTransferRequestCreated))
                        {
                            SendMoneyTransferNotification("DraneVel", sAlert);

                            if (MainActivity.CurrentInstance != null)
                            {
                                MessagingCenter.Send(Xamarin.Forms.Application.Current, "NewPaymentRequest", 0);
                            }
                        }
                        else if(pushType.Equals(PushMessageType.MoneyTransferRequestDeclined))
                        {
                            SendMoneyTransferNotification("DraneVel", sAlert);

                            if (MainActivity.CurrentInstance != null)
                            {
                                MessagingCenter.Send(Xamarin.Forms.Application.Current, "DeclinedPaymentRequest", 0);
                            }
                        }
                        else if(pushType.Equals(PushMessageType.MoneyTransferRequestCanceled))
                        {
                            SendMoneyTransferNotification("DraneVel", sAlert);

                            if (MainActivity.CurrentInstance != null)
                            {
                                MessagingCenter.Send(Xamarin.Forms.Application.Current, "CanceledPaymentRequest", 0);
                            }
                        }
                        else if(pushType.Equals(PushMessageType.MoneyTransferCompletePush))
                        {
                            SendMoneyTransferNotification("DraneVel", sAlert);

                            if (MainActivity.CurrentInstance != null)
                            {
                                MessagingCenter.Send(Xamarin.Forms.Application.Current, "TransferComplete", 0);
                            }
                        }
                        else if(pushType.Equals(PushMessageType.MoneyTransferPendingPush))
                        {
                            SendMoneyTransferNotification("DraneVel", sAlert);

                            if (MainActivity.CurrentInstance != null)
                            {
                                MessagingCenter.Send(Xamarin.Forms.Application.Current, PushMessageType.MoneyTransferPendingPush, 0);
                            }
                        }
                        else if(pushType.Equals(PushMessageType.NewMessage))
                        {
                            // New-message and calendar pushes use the "message" value as their
                            // text instead of "alert". Push types that match no branch are dropped
                            // without any notification.
                            HandleNewMessagePushType(notification, sThreadID, sMessage);
                        }
                        else if (pushType.Equals(PushMessageType.Calendar))
                        {
                            // The item ID, not the thread ID, is passed into the sThreadID
                            // parameter here.
                            HandleCalendarPushType(notification, sItemID, sMessage);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // Both threadid and badge must parse as integers; otherwise nothing is shown or sent.
        // Example: threadid "42" and badge "3" post notification ID 42 and broadcast ThreadID 42
        // with UnreadThreadsCount 3.
        private void HandleNewMessagePushType(RemoteMessage notification, string sThreadID, string sMessage)
        {
            bool parseThreadID = int.TryParse(sThreadID, out int threadID);
            notification.Data.TryGetValue("badge", out string sBadge);
            bool parseBadgeCount = int.TryParse(sBadge, out int unreadThreadsCount);

            if (parseThreadID && parseBadgeCount)
            {
                // The thread ID doubles as the notification ID, so a later push for the same
                // thread replaces the earlier notification instead of adding another.
                SendMessageNotification(threadID, "DraneVel", sMessage);

                NewThreadNotificationParam param = new NewThreadNotificationParam()
                {
                    ThreadID = threadID,
                    UnreadThreadsCount = unreadThreadsCount
                };

                if (MainActivity.CurrentInstance != null)
                {
                    // The same parameter object is sent under two message names, so separate
                    // subscribers can each react to it.
                    MessagingCenter.Send(Xamarin.Forms.Application.Current, "NewMessageReceived", param);
                    MessagingCenter.Send(Xamarin.Forms.Application.Current, "NewMessageToast", param);
                }
            }
        }
        
        // Follows the same pattern as the message handler, but keys on the item ID passed in
        // sThreadID and on the cal-badge count. Both must parse as integers, or the push is
        // dropped.
        private void HandleCalendarPushType(RemoteMessage notification, string sThreadID, string sMessage)
        {
            bool parseThreadID = int.TryParse(sThreadID, out int iItemID);
            notification.Data.TryGetValue("cal-badge", out string sBadge);
            bool parseBadgeCount = int.TryParse(sBadge, out int unseenEventsCount);

            if (parseThreadID && parseBadgeCount)
            {
                SendCalendarNotification("DraneVel", sMessage);

                NewCalendarNotificationParam param = new NewCalendarNotificationParam()
                {
                    ItemID = iItemID,
                    UnseenEventsCount = unseenEventsCount
                };

                // event-type is read only after the notification is posted. A missing or unknown
                // type still shows the notification and sends the toast message.
                notification.Data.TryGetValue("event-type", out string sEventType);

                if (MainActivity.CurrentInstance != null)
                {
                    MessagingCenter.Send(Xamarin.Forms.Application.Current, "NewCalendarToast", param);
                    
                    // New, Edit and Delete each send twice under one name: once with the parameter
                    // object and once with the bare int item ID. MessagingCenter matches
                    // subscribers by argument type, so each send reaches only subscribers
                    // expecting that type. Cancel sends only the object.
                    if (sEventType == "New")
                    {
                        MessagingCenter.Send(Xamarin.Forms.Application.Current, "NewCalendarEntry", param);
                        MessagingCenter.Send(Xamarin.Forms.Application.Current, "NewCalendarEntry", iItemID);
                    }
                    else if (sEventType == "Edit")
                    {
                        MessagingCenter.Send(Xamarin.Forms.Application.Current, "NewCalendarEntryEdit", param);
                        MessagingCenter.Send(Xamarin.Forms.Application.Current, "NewCalendarEntryEdit", iItemID);
                    }
                    else if (sEventType == "Delete")
                    {
                        MessagingCenter.Send(Xamarin.Forms.Application.Current, "NewCalendarEntryDelete", param);
                        MessagingCenter.Send(Xamarin.Forms.Application.Current, "NewCalendarEntryDelete", iItemID);
                    }
                    else if (sEventType == "Cancel")
                    {
                        MessagingCenter.Send(Xamarin.Forms.Application.Current, "NewCalendarEntryCancel", param);
                    }
                }
            }
        }

        // Builds and posts a notification that opens MainActivity when tapped. The notificationID
        // from the caller decides which earlier notification this one replaces.
        void SendMessageNotification(int notificationID, string title, string description)
        {
            try
            {
                var intent = new Intent(Android.App.Application.Context, typeof(MainActivity));
                // NewTask is needed to start an activity from this service. ClearTop with
                // SingleTop reuses an existing MainActivity instead of stacking a new one on top.
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop | ActivityFlags.SingleTop);

                const int pendingIntentId = 0;
                // The three plain notification builders all use request code 0 with an equal
                // intent, so they resolve to the same PendingIntent.
                PendingIntent pendingIntent = PendingIntent.GetActivity(Android.App.Application.Context, pendingIntentId, intent, PendingIntentFlags.Immutable);

                NotificationCompat.Builder notificationBuilder = new NotificationCompat.Builder(Android.App.Application.Context, PushNotificationService.BackgroundChannel);

                // The builder starts on the background channel and switches to the foreground
                // channel only when IsApplicationInTheBackground reports that the process is in
                // the foreground.
                if (IsApplicationInTheBackground())
                {
                    notificationBuilder.SetChannelId(PushNotificationService.BackgroundChannel);
                }
                else
                {
                    notificationBuilder.SetChannelId(PushNotificationService.ForegroundChannel);
                }

                notificationBuilder.SetContentIntent(pendingIntent);
                // NotificationDefaults.All requests the default sound, vibration and lights.
                // VisibilityPrivate hides the text on a secure lock screen, and AutoCancel
                // dismisses the notification when it is tapped.
                notificationBuilder.SetDefaults((int) NotificationDefaults.All);
                notificationBuilder.SetSmallIcon(Resource.Drawable.icon3);
                // Only message notifications set a large icon.
                notificationBuilder.SetLargeIcon(BitmapFactory.DecodeResource(Android.App.Application.Context.Resources, Resource.Drawable.icon));
                notificationBuilder.SetContentTitle(title);
                notificationBuilder.SetContentText(description);
                notificationBuilder.SetAutoCancel(true);
                notificationBuilder.SetVisibility(NotificationCompat.VisibilityPrivate);
                
                NotificationManager notificationManager = GetSystemService(Context.NotificationService) as NotificationManager;
                notificationManager.Notify(notificationID, notificationBuilder.Build());
            } catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // Builds the same notification as SendMessageNotification, except without the large icon,
        // and posts it under the fixed ID 1.
        void SendCalendarNotification(string title, string description)
        {
            try
            {
                var intent = new Intent(Android.App.Application.Context, typeof(MainActivity));
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop | ActivityFlags.SingleTop);

                const int pendingIntentId = 0;
                PendingIntent pendingIntent = PendingIntent.GetActivity(Android.App.Application.Context, pendingIntentId, intent, PendingIntentFlags.Immutable);

                NotificationCompat.Builder notificationBuilder = new NotificationCompat.Builder(Android.App.Application.Context, PushNotificationService.BackgroundChannel);

                if (IsApplicationInTheBackground())
                {
                    notificationBuilder.SetChannelId(PushNotificationService.BackgroundChannel);
                }
                else
                {
                    notificationBuilder.SetChannelId(PushNotificationService.ForegroundChannel);
                }

                notificationBuilder.SetContentIntent(pendingIntent);
                notificationBuilder.SetDefaults((int) NotificationDefaults.All);
                notificationBuilder.SetSmallIcon(Resource.Drawable.icon3);
                
                notificationBuilder.SetContentTitle(title);
                notificationBuilder.SetContentText(description);
                notificationBuilder.SetAutoCancel(true);
                notificationBuilder.SetVisibility(NotificationCompat.VisibilityPrivate);
                
                NotificationManager notificationManager = GetSystemService(Context.NotificationService) as NotificationManager;
                // ID 1 is shared with money-transfer notifications, so calendar and transfer
                // notifications replace each other and only the most recent one stays visible.
                notificationManager.Notify(1, notificationBuilder.Build());
            } catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // Builds the same notification as SendCalendarNotification and posts it under the same
        // fixed ID 1.
        void SendMoneyTransferNotification(string title, string description)
        {
            try
            {
                var intent = new Intent(Android.App.Application.Context, typeof(MainActivity));
                intent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop | ActivityFlags.SingleTop);

                const int pendingIntentId = 0;
                PendingIntent pendingIntent = PendingIntent.GetActivity(Android.App.Application.Context, pendingIntentId, intent, PendingIntentFlags.Immutable);

                NotificationCompat.Builder notificationBuilder = new NotificationCompat.Builder(Android.App.Application.Context, PushNotificationService.BackgroundChannel);

                if (IsApplicationInTheBackground())
                {
                    notificationBuilder.SetChannelId(PushNotificationService.BackgroundChannel);
                }
                else
                {
                    notificationBuilder.SetChannelId(PushNotificationService.ForegroundChannel);
                }

                notificationBuilder.SetContentIntent(pendingIntent);
                notificationBuilder.SetDefaults((int) NotificationDefaults.All);
                notificationBuilder.SetSmallIcon(Resource.Drawable.icon3);

                notificationBuilder.SetContentTitle(title);
                notificationBuilder.SetContentText(description);
                notificationBuilder.SetAutoCancel(true);
                notificationBuilder.SetVisibility(NotificationCompat.VisibilityPrivate);
                
                NotificationManager notificationManager = GetSystemService(Context.NotificationService) as NotificationManager;
                notificationManager.Notify(1, notificationBuilder.Build());
            } catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }
        
        // Posts an incoming-call notification with a custom layout. Its Accept button launches
        // MainActivity with the AcceptCallID and AcceptCallIDCaller extras; its Decline button
        // launches it with DeclineCallID.
        void SendVoipNotification(string callid, string caller)
        {
            try {
                // Because the ID is fixed, a second call push replaces the first call's
                // notification.
                const int notificationID = 1234;
                var remoteViews = new RemoteViews(AppInfo.PackageName, Resource.Layout.CustomNotificationView);
                remoteViews.SetTextViewText(Resource.Id.tvCallerName, caller);
                
                var intentAppAccept = new Intent(this, typeof(MainActivity));
                // ClearTask with NewTask clears the existing task, so MainActivity starts fresh
                // with the call extras.
                intentAppAccept.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask | ActivityFlags.ClearTop);
                intentAppAccept.PutExtra("AcceptCallID", callid);
                intentAppAccept.PutExtra("AcceptCallIDCaller", caller);
                // Accept and Decline use request codes 1 and 2 because their intents differ only
                // in extras, which Android ignores when matching PendingIntents. UpdateCurrent
                // refreshes the accept extras for a new call, and CancelCurrent replaces the
                // decline intent outright.
                PendingIntent intentAccept = PendingIntent.GetActivity(Android.App.Application.Context, 1, intentAppAccept, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);
                remoteViews.SetOnClickPendingIntent(Resource.Id.btnAccept, intentAccept);
                
                var intentAppDecline = new Intent(this, typeof(MainActivity));
                intentAppDecline.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask | ActivityFlags.ClearTop);
                intentAppDecline.PutExtra("DeclineCallID", callid);
                PendingIntent intentDecline = PendingIntent.GetActivity(Android.App.Application.Context, 2, intentAppDecline, PendingIntentFlags.CancelCurrent | PendingIntentFlags.Immutable);
                remoteViews.SetOnClickPendingIntent(Resource.Id.btnDecline, intentDecline);

                NotificationCompat.Builder notificationBuilder = new NotificationCompat.Builder(Android.App.Application.Context, PushNotificationService.VideoCallChannel);
                // The same RemoteViews is used as the collapsed, expanded and heads-up content.
                // DecoratedCustomViewStyle wraps it in the system's standard decoration.
                notificationBuilder.SetContent(remoteViews);
                notificationBuilder.SetCustomContentView(remoteViews);
                notificationBuilder.SetCustomBigContentView(remoteViews);
                notificationBuilder.SetCustomHeadsUpContentView(remoteViews);
                notificationBuilder.SetChannelId(PushNotificationService.VideoCallChannel);
                // Ongoing keeps the notification from being swiped away, and high priority with
                // the call category lets it appear heads-up. SetTimeoutAfter(60000) cancels it
                // after 60 seconds.
                notificationBuilder.SetOngoing(true);
                notificationBuilder.SetPriority(NotificationCompat.PriorityHigh);
                notificationBuilder.SetCategory("call");
                notificationBuilder.SetSmallIcon(Resource.Drawable.CalleeIncomingCallNotification);
                notificationBuilder.SetTimeoutAfter(60000);
                notificationBuilder.SetStyle(new NotificationCompat.DecoratedCustomViewStyle());
                
                var notification = notificationBuilder.Build();
                // Insistent repeats the alert sound until the notification is acted on or
                // cancelled. Both flags are added to the built notification's Flags.
                notification.Flags |= NotificationFlags.OngoingEvent | NotificationFlags.Insistent;

                NotificationManager notificationManager = GetSystemService(Context.NotificationService) as NotificationManager;
                notificationManager.Notify(notificationID, notification);
            } catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }
        
        // Returns true whenever this process's importance is anything other than Foreground.
        // GetMyMemoryState fills appProcessInfo for the current process, and isMainWindowActive
        // holds that not-foreground result.
        bool IsApplicationInTheBackground()
        {
            var isMainWindowActive = false;
            var appProcessInfo = new ActivityManager.RunningAppProcessInfo();
            ActivityManager.GetMyMemoryState(appProcessInfo);
            isMainWindowActive = (appProcessInfo.Importance != Importance.Foreground);

            return isMainWindowActive;
        }
    }
}
