/*
 * Shows the last step of calling setup and lets the user move on from it. When the page is built,
 * SetupPageState sets the upgrade banner from the subscription tier, a co-parent reminder panel
 * from the CallingSetupManager permission flags, and success text from the chosen options. The
 * upgrade button opens PurchaseSubscriptionPage once subscription data has loaded and a user ID is
 * present. The reminder button sends a request that mirrors the chosen options. The continue
 * button marks setup complete, shows a toast and pushes CallingPage.
 */
using Acr.UserDialogs;
using System;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Managers;
using JaltaRix.Managers.Communication;
using JaltaRix.Pages.Subscription;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs.Calling.Requests;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Calling.CallingSetup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetupThirdStepPage : BaseContentPage
    {
        /// <summary>
        /// Supplies the co-parent's phone and video permission flags and sends reminders. It is set
        /// once, in the constructor.
        /// </summary>
        private CallingSetupManager SetupManager { get; set; }
        /// <summary>
        /// Holds the options picked in earlier steps. They drive the success text, the reminder
        /// request and the continue toast.
        /// </summary>
        private CompleteCallingSetupRequest ChosenOptions { get; set; }
        private readonly UserDataManager _userDataManager;

        public SetupThirdStepPage(CallingSetupManager csm, CompleteCallingSetupRequest request) : base(true)
        {
            // Resolved from the service provider, and only the upgrade handler uses it.
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();

            InitializeComponent();

            SetupManager = csm;
            ChosenOptions = request;

            // Must run after both properties are assigned, because SetupPageState reads
            // SetupManager and ChosenOptions right away.
            SetupPageState();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on each appearance, so a tier of 2 or more after returning from the purchase
            // page hides the banner. This path can only hide the banner, never show it.
            var result = UserData.ActiveSubscription;

            if (result == null)
            {
                return;
            }

            if (result.Tier >= 2)
            {
                UpgradeView.IsVisible = false;
            }
        }

        private void SetupPageState()
        {
            if (UserData.ActiveSubscription != null)
            {
                // Tier 1 shows the banner and tier 2 or higher hides it. With no subscription, the
                // XAML default stays in place.
                UpgradeView.IsVisible = UserData.ActiveSubscription.Tier < 2;
            }

            // The combined case is tested first so its message wins. For example, phone disallowed
            // and video allowed falls to the phone-only message.
            if ((!SetupManager.CoparentAllowsPhoneCalls) && (!SetupManager.CoparentAllowsVideoCalls))
            {
                ReminderView.IsVisible = true;
                ReminderText.Text = "Your co-parent will also need to have recorded calls enabled in their Account Settings.";
            }

            else if (!SetupManager.CoparentAllowsPhoneCalls)
            {
                ReminderView.IsVisible = true;
                ReminderText.Text = "Your co-parent will also need to have recorded phone calls enabled in their Account Settings.";
            }

            else if (!SetupManager.CoparentAllowsVideoCalls)
            {
                ReminderView.IsVisible = true;
                ReminderText.Text = "Your co-parent will also need to have recorded video calls enabled in their Account Settings.";
            }

            else
            {
                ReminderView.IsVisible = false;
            }

            // Picks the text from the two chosen flags. For example, phone true and video false
            // gives the phone-only message.
            if (ChosenOptions.EnablePhoneCalling)
            {
                if (ChosenOptions.EnableVideoCalling)
                {
                    SuccessReminderText.Text = "Success! Recorded phone and video calls are enabled.";
                }

                else
                {
                    SuccessReminderText.Text = "Success! Recorded phone calls are enabled.";
                }
            }

            else
            {
                if (ChosenOptions.EnableVideoCalling)
                {
                    SuccessReminderText.Text = "Success! Recorded video calls are enabled.";
                }

                else
                {
                    SuccessReminderText.Text = "Success! Recorded phone and video calls are enabled.";
                }
            }
        }

        private async void UpgradeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Tracking runs before the load check, so the tap is counted even when navigation
                // does not happen.
                _eventTrackingService.TrackCallingCtaUpgrade();

                var subscriptionIsLoaded = await _userDataManager.UserSubscriptionEmptyCheck(true);

                // A false result means subscription data could not be confirmed, so an alert is
                // shown and the page stays put.
                if (!subscriptionIsLoaded)
                {
                    ShowGenericErrorAlert();
                    return;
                }

                // A zero UserID is treated as no signed-in user. After the alert, the app exits
                // through the navigation service.
                if (AppSettings.UserID == 0)
                {
                    ShowGenericErrorAlert();

                    await _mainNavigationService.ExitApplicationAsync(false, false);
                    return;
                }

                await PushNavigationPage(new PurchaseSubscriptionPage(UserData.UserSubscriptionInfo, true), false);
            }
            catch (Exception ex)
            {
                // As an async void handler, any exception is caught here and passed to
                // RaygunHelper, with no alert shown.
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ReminderButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Mirrors the chosen options, so the reminder asks only for the call types the
                // user enabled.
                var request = new SendCoparentReminderRequest
                {
                    RequestPhoneCalling = ChosenOptions.EnablePhoneCalling,
                    RequestVideoCalling = ChosenOptions.EnableVideoCalling
                };

                // Disabled before the await so repeated taps can't send twice. It is re-enabled
                // only on failure; on success it stays disabled and its text changes.
                ReminderButton.SetIsEnabled(false);

                if (!await SetupManager.SendCoparentReminder(request))
                {
                    // UI changes are posted to the main thread because the code after the await
                    // may not be running there.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ReminderButton.SetIsEnabled(true);
                        ShowGenericErrorAlert();
                    });
                    return;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    ReminderButton.Text = "Reminder sent";
                    UserDialogs.Instance.Alert("A reminder has been sent to your co-parent.", "Reminder sent!");
                });
            }
            catch (Exception ex)
            {
                // Reports the error, then re-enables the button so the user can retry.
                RaygunHelper.SendInBackground(ex);

                Device.BeginInvokeOnMainThread(() =>
                {
                    ReminderButton.SetIsEnabled(true);
                    ShowGenericErrorAlert();
                });
            }
        }
        private async void ContinueButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Set first, so setup counts as complete even if the toast or navigation later
                // throws.
                CallingData.HasCompleteCallingSetup = true;

                // Stays empty when neither option is enabled, since no branch below assigns it.
                var successMessage = "";

                if (ChosenOptions.EnablePhoneCalling)
                {
                    if (ChosenOptions.EnableVideoCalling)
                    {
                        successMessage = "Success! Phone & Video Calling enabled.";
                    }

                    else
                    {
                        if (!ChosenOptions.EnableVideoCalling)
                        {
                            successMessage = "Success! Phone Calling enabled.";
                        }
                    }
                }

                else
                {
                    if (ChosenOptions.EnableVideoCalling)
                    {
                        successMessage = "Success! Video Calling enabled.";
                    }
                }

                var toastConfig =
                    new ToastConfig(successMessage)
                    {
                        Position = ToastPosition.Bottom,
                        Duration = TimeSpan.FromSeconds(5),
                        BackgroundColor = Color.FromHex("#d1ede3"),
                        MessageTextColor = Color.FromHex("#1e1e1e"),
                        Icon = "check_circle_black.png.png"
                    };

                // The toast is posted without waiting. Navigation is then awaited on the main
                // thread, so a push failure reaches the catch block.
                Device.BeginInvokeOnMainThread(() => UserDialogs.Instance.Toast(toastConfig));
                await Device.InvokeOnMainThreadAsync(async () => await PushNavigationPage(new CallingPage(), true));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
