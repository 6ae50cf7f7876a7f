/*
 * Static wrappers around the Acr.UserDialogs singleton that show the app's stock messages. One is
 * a modal alert built from a title and a message, and the server-connection error alert reuses it.
 * Three short toasts report that a calendar event was created, edited or deleted. No state is kept
 * between calls; each method builds a fresh config and hands it to UserDialogs.Instance.
 */
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace JaltaRix
{
    public class AlertHelper
    {
        public static async Task DisplayAlertAsync(Page page, string title, string message, string cancel="OK")
        {
            var config = new AlertConfig
            {
                Message = message,
                Title = title,
            };

            // The returned task completes only when the user dismisses the alert, so awaiting
            // callers pause until then.
            await UserDialogs.Instance.AlertAsync(config);
        }

        public static async Task DisplayConnectionErrorAlert(Page page)
        {
            string title = "Server Error";
            string message = "There was a problem connecting to the server.";
            await DisplayAlertAsync(page, title, message, "OK");
        }

        /// <summary>
        /// Toast returns at once without waiting for the toast to show or close. Callers cannot
        /// tell when it is gone; it stays at the bottom for three seconds.
        /// </summary>
        public static void NewCalendarEventToast()
        {
            var config = new ToastConfig("A new calendar event has been created.");
            config.Position = ToastPosition.Bottom;
            config.Duration = TimeSpan.FromSeconds(3);
            config.Icon = "calendar.png";
            // System.Drawing is not imported here, and the file's bare Color would be the
            // Xamarin.Forms type, so this is written fully qualified.
            config.MessageTextColor = System.Drawing.Color.Black;
            config.BackgroundColor = System.Drawing.Color.LightGreen;
            UserDialogs.Instance.Toast(config);
        }


        public static void EditedCalendarEventToast()
        {
            var config = new ToastConfig("A calendar event has been edited.");
            config.Position = ToastPosition.Bottom;
            config.Duration = TimeSpan.FromSeconds(3);
            config.Icon = "calendar.png";
            config.MessageTextColor = System.Drawing.Color.Black;
            config.BackgroundColor = System.Drawing.Color.LightGreen;
            UserDialogs.Instance.Toast(config);
        }

        public static void DeletedCalendarEventToast()
        {
            var config = new ToastConfig("A calendar event has been deleted.");
            config.Position = ToastPosition.Bottom;
            config.Duration = TimeSpan.FromSeconds(3);
            config.Icon = "calendar.png";
            config.MessageTextColor = System.Drawing.Color.Black;
            // Only this toast uses a reddish background; the create and edit toasts use
            // LightGreen.
            config.BackgroundColor = System.Drawing.Color.PaleVioletRed;
            UserDialogs.Instance.Toast(config);
        }
    }
}
