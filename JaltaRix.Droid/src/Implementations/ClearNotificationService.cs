/*
 * Gets the NotificationManager from the current activity and cancels the notification with the
 * given id, swallowing any failure so the caller never sees an exception.
 */
using System;
using Android.App;
using Android.Content;
using JaltaRix.Interfaces;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(JaltaRix.Droid.Implementations.ClearNotificationService))]
namespace JaltaRix.Droid.Implementations
{
    /// <summary>
    /// Cancels a posted notification by id.
    /// </summary>
    public class ClearNotificationService : IClearNotificationService
    {
        public void ClearNotificationByID(int notificationID)
        {
            try
            {
                // With no current activity this throws, and the catch below absorbs it.
                NotificationManager manager = (NotificationManager)Xamarin.Essentials.Platform.CurrentActivity.GetSystemService(Context.NotificationService);
                manager.Cancel(notificationID);
            }
            catch (Exception ex)
            {
                // Should clear silently
            }
        }
    }
}
