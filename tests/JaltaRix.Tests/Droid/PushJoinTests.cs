/*
 * Covers two push paths of the Android head. One registers with the notification hub from
 * settings, then unregisters through the push service. The other feeds a built Firebase message to
 * the messaging service, so that a MessagingCenter subscriber receives the calendar item ID. Both
 * tests change shared AppSettings values, and xUnit never runs tests in the same collection in
 * parallel.
 */
using System.Threading.Tasks;
using ALRITRA.Core.Models.Push;
using Android.App;
using Android.Content;
using Firebase.Messaging;
using JaltaRix.Data;
using JaltaRix.Droid;
using JaltaRix.Droid.Services;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using Xunit;

namespace JaltaRix.Tests.Droid
{
    /// <summary>The head's push registration at sign-out, and calendar pushes reaching the pages' subscriptions.</summary>
    [Collection("Settings")]
    public class PushJoinTests
    {
        [Fact]
        public async Task SignOutsUnregister_ClearsTheHubRegistration()
        {
            AppSettings.NotificationHubName = "hub";
            AppSettings.NotificationHubConnectionString = "Endpoint=sb://hub.test/";
            AppSettings.PushToken = "fcm-token";
            await new AzureHubRegister().RegisterAsync("user-7");
            // The check after RegisterAsync makes the final assert prove that UnregisterAsync
            // removed a registration, not that none was ever made.
            Assert.True(PushNotificationHelper.RegistrationExists());

            // MainNavigationService.ClearLoggedInUserAppSettingsAsync -> PushNotificationHelper.Unregister_Async -> this.
            await new PushNotificationService().UnregisterAsync();

            Assert.False(PushNotificationHelper.RegistrationExists());
        }

        [Fact]
        public void ACalendarDeletePush_ReachesASubscriberOfTheCalendarPagesSignature()
        {
            // The test puts an Application and a MainActivity in place and marks the user logged
            // in before the push; it saves the previous activity to restore afterwards.
            Application.Current ??= new Application();
            var activity = MainActivity.CurrentInstance;
            MainActivity.CurrentInstance = new MainActivity();
            AppSettings.LoggedIn = true;
            int? deleted = null;
            var page = new object();
            // As CalendarPage, CalendarDayPage and NewCalendarEntryPage subscribe.
            MessagingCenter.Subscribe<Application, int>(page, "NewCalendarEntryDelete", (sender, itemId) => deleted = itemId);

            // The itemid value "7" is a string in the push data but must reach the subscriber as
            // the int 7.
            var push = new RemoteMessage.Builder("fcm").AddData("push-type", PushMessageType.Calendar).AddData("itemid", "7")
                .AddData("cal-badge", "1").AddData("message", "Dentist").AddData("event-type", "Delete").Build();
            var service = new FirebaseNotificationService();
            service.OnMessageReceived(push);
            ((NotificationManager)service.GetSystemService(Context.NotificationService)).Cancel(1);
            // Cleanup runs before the assert, so a failed assertion does not leave the
            // subscription, login flag or activity changed for later tests.
            MessagingCenter.Unsubscribe<Application, int>(page, "NewCalendarEntryDelete");
            AppSettings.LoggedIn = false;
            MainActivity.CurrentInstance = activity;

            Assert.Equal(7, deleted);
        }
    }
}
