using System;
using System.Linq;
using ALRITRA.Core.Models.Push;
using Android.App;
using Android.Content;
using AndroidX.Core.App;
using Firebase.Messaging;
using JaltaRix.Data;
using JaltaRix.Droid.Services;
using Xunit;

namespace JaltaRix.Tests.Droid
{
    /// <summary>The head's push handling: which payloads reach the tray, on the Firebase and notification stand-ins.</summary>
    [Collection("Settings")]
    public class FirebaseNotificationServiceTests : IDisposable
    {
        /// <summary>
        /// Pushes are handled as for a signed-in user. Dispose clears the flag again, because
        /// AppSettings is shared across the Settings collection.
        /// </summary>
        public FirebaseNotificationServiceTests() => AppSettings.LoggedIn = true;

        public void Dispose() => AppSettings.LoggedIn = false;

        /// <summary>
        /// Builds a data-only message from alternating key and value arguments; an odd count would
        /// read past the end of the array.
        /// </summary>
        static RemoteMessage Push(params string[] pairs)
        {
            var builder = new RemoteMessage.Builder("fcm");
            for (int i = 0; i < pairs.Length; i += 2)
                builder.AddData(pairs[i], pairs[i + 1]);
            return builder.Build();
        }

        [Fact]
        public void Pushes_AreRoutedByType_MessageUnderItsThread_UnparsableCalendarAndOldVoipDropped()
        {
            var service = new FirebaseNotificationService();
            var tray = (NotificationManager)service.GetSystemService(Context.NotificationService);

            service.OnMessageReceived(Push("push-type", PushMessageType.NewMessage, "threadid", "42", "badge", "3", "message", "See you at 5"));
            service.OnMessageReceived(Push("push-type", PushMessageType.Calendar, "itemid", "7", "cal-badge", "x", "message", "Dentist"));
            service.OnMessageReceived(Push("voip", "1", "callid", "99", "caller", "Sam", "version", "1"));

            // Only the message's notification is present, keyed by thread 42, with the push text
            // as its body.
            Assert.Equal(new[] { 42 }, tray.ActiveNotifications.Keys);
            Assert.Equal("See you at 5", tray.ActiveNotifications[42].Extras.GetString(NotificationCompat.ExtraText));

            service.OnMessageReceived(Push("voip", "1", "callid", "99", "caller", "Sam", "version", "2"));
            Assert.Equal(new[] { 42, 1234 }, tray.ActiveNotifications.Keys.OrderBy(k => k));
        }
    }
}
