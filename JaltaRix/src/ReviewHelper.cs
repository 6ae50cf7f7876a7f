/*
 * Prompts for an app review when one of three triggers is met: 30 app opens, 7 days since first
 * launch, or 35 messages sent. Each trigger has its own AppSettings flag, which is set before
 * prompting, so a trigger fires at most once through this code. The checks are independent, so one
 * call can show several prompts in a row. ShowAlert asks first on Android only; elsewhere the
 * platform review popup is shown directly.
 */
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using JaltaRix.Data;
using Xamarin.Forms;

namespace JaltaRix
{
    public class ReviewHelper
    {
        // Moved to AppShell.xaml.cs after auth to access backend, accessing backend can't occur anywhere that may trigger review dialog before authenication on app startup
        public static async Task AskForReview()
        {
            try
            {
                // Triggers dialog for 30 timesOpened
                if (AppSettings.TimesOpened >= 30 && !AppSettings.TimesOpenedReviewRequested)
                {
                    // The flag is saved before the prompt, so a declined or interrupted prompt is
                    // not asked again for this trigger.
                    AppSettings.TimesOpenedReviewRequested = true;
                    if (await ShowAlert())
                    {
                        DependencyService.Get<IReviewRequestor>().ShowReviewPopup();
                    }
                }

                // Triggers dialog once, 7 days after FirstLaunch
                if (AppSettings.HasFirstLaunchDate)
                {
                    // Example: a first launch 8 days ago gives 8 ≥ 7 and prompts once. This is
                    // skipped when no first-launch date is stored.
                    if ((DateTime.UtcNow - AppSettings.FirstLaunch).TotalDays >= 7 && !AppSettings.FirstLaunchReviewRequested)
                    {
                        AppSettings.FirstLaunchReviewRequested = true;
                        if (await ShowAlert())
                        {
                            DependencyService.Get<IReviewRequestor>().ShowReviewPopup();
                        }
                    }
                }

                // Triggers dialog 35 messageSent
                if (AppSettings.MessagesSent >= 35 && !AppSettings.MessagesSentReviewRequested)
                {
                    AppSettings.MessagesSentReviewRequested = true;
                    if (await ShowAlert())
                    {
                        DependencyService.Get<IReviewRequestor>().ShowReviewPopup();
                    }
                }
            }
            catch (Exception ex)
            {
                // Flags already set stay set after an exception, so a failed prompt is not
                // retried.
                RaygunHelper.SendInBackground(ex);
            }
        }

        public static async Task<bool> ShowAlert()
        {
            // Android gets the app's own confirm dialog, and declining skips the platform popup.
            if(Device.RuntimePlatform == Device.Android)
                return await UserDialogs.Instance.ConfirmAsync(message: "Please give us a review!", title: "Enjoying DraneVel?", okText: "Rate Now",  cancelText: "No Thanks");

            // Other platforms return true without asking, so the platform popup appears directly.
            return true;
        }
    }
}
