/*
 * Shared UI helpers that map stored color names to Xamarin.Forms colors, check text against a
 * minimum length, and sign the user out. Both sign-out paths post their work to the main thread
 * and return at once, so callers cannot await the exit. SignOutPrompt waits for its alert to be
 * dismissed before it chains into SignOut.
 */
using System;
using Acr.UserDialogs;
using ALRITRA.Core.Extensions;
using ALRITRA.Core.Helpers;
using Xamarin.Forms;

namespace JaltaRix
{
    public class AppCommonHelper
    {
        /// <summary>
        /// Names are matched after lowercasing, so "Honey" gives #FFB42F. A null or empty name
        /// gives slategray. An unknown name such as "teal" gives #4BACD6, or #78939F when
        /// changeDefault is true.
        /// </summary>
        public static Color ColorFromString(string color, bool changeDefault = false)
        {
            if (string.IsNullOrEmpty(color))
                return Color.FromHex("#78939F"); // slategray

            color = color.ToLower();
            switch(color)
            {
                case "slategray": return Color.FromHex("#78939F");
                case "cerulean": return Color.FromHex("#4BACD6");
                case "violet": return Color.FromHex("#8E15AE");
                case "indiagreen": return Color.FromHex("#378322");
                // Two names map to the same hex, so both render identically.
                case "grassgreen": return Color.FromHex("#378322");
                case "oceanblue": return Color.FromHex("#1520A2");
                case "tangerine": return Color.FromHex("#DF5600");
                case "honey": return Color.FromHex("#FFB42F");
                case "rose": return Color.FromHex("#CE126D");
                default: return changeDefault ? Color.FromHex("#78939F") : Color.FromHex("#4BACD6");
            }
        }

        public static bool ValidateString(string str, int minLength)
        {
            // Whitespace-only input fails here before the length check runs.
            return !string.IsNullOrEmpty(str)
                    && !string.IsNullOrWhiteSpace(str)
                    && str.IsMinimumLength(minLength);
        }

        /// <summary>
        /// Signs the user out the way the API's 403 answer does: session cleared, login page shown.
        /// </summary>
        public static void SignOut()
        {
            // Navigation touches the UI, so it is queued on the main thread. This method returns
            // before the exit has happened.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await App.MainNavigationService.ExitApplicationAsync(true, false);
            });
        }

        /// <summary>
        /// Tells the user the session is no longer valid, then signs out.
        /// </summary>
        public static void SignOutPrompt()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await App.AlertAsync(new AlertConfig
                {
                    Title = "Signed Out",
                    Message = "Your session is no longer valid. Please sign in again."
                });
                // Runs only after the alert task completes, so the sign-out follows the user's
                // dismissal. It queues a second main-thread dispatch.
                SignOut();
            });
        }
    }
}
