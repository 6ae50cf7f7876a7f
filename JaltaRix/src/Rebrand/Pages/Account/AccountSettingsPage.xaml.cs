/*
 * Account settings screen that links to sub-pages and flags duplicate billing. The constructor
 * resolves the subscription API service, builds the XAML, then sets the double-billing frame's
 * visibility. On iOS the first value comes from cached UserData, and on every platform an API
 * lookup that is not awaited may show the frame later. The DuplicateSubscriptionError field
 * carries the API's error value to the popup. Tap handlers push sub-pages or open legal documents,
 * and each reports its exceptions in the background instead of letting them escape an async void
 * method.
 */
using System;
using JaltaRix.Data;
using JaltaRix.Pages;
using JaltaRix.Pages.Templates;
using JaltaRix.Rebrand.Pages.Account;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Resx;
using JaltaRix.Services.Api;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALRITRA.Core.DTOs.Subscription.Results;
using ALRITRA.Core.Models.Subscription;

namespace JaltaRix.Rebrand.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountSettingsPage : BasePage
    {
        private readonly SubscriptionApiService _subscriptionApiService;
        /// <summary>
        /// Shares its name with its type, so the expression DuplicateSubscriptionError.None still
        /// resolves to the type's static member. Until a successful API lookup sets this field, it
        /// keeps its default value.
        /// </summary>
        private DuplicateSubscriptionError DuplicateSubscriptionError;

        public AccountSettingsPage() : base(true, true, true, false)
        {
            _subscriptionApiService = Startup.ServiceProvider.GetService<SubscriptionApiService>();
            // Must run before the try block, because DoubleBillingErrorFrame only exists once the
            // XAML is built.
            InitializeComponent();

            try
            {
                // On iOS the frame starts from the cached subscription state; other platforms keep
                // the XAML default until the API lookup below answers.
                if (Device.RuntimePlatform == "iOS")
                {
                    if (GetAppleDoubleError())
                    {
                        DoubleBillingErrorFrame.IsVisible = true;
                    }
                    else
                    {
                        DoubleBillingErrorFrame.IsVisible = false;
                    }
                }

                // This call is not awaited, so the constructor returns before the lookup finishes.
                // The lookup can only make the frame visible, never hide it.
                CheckForSubscriptionIssue();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void PlanDetails_ItemTappedEventAsync(object sender, EventArgs e)
        {
            try
            {
                await PushSubPageAsync(new PlanDetailsPage());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void NotificationSettings_ItemTappedEventAsync(object sender, EventArgs e)
        {
            try
            {
                await PushSubPageAsync(new NotificationSettingsPage());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void PasswordSettings_ItemTappedEventAsync(object sender, EventArgs e)
        {
            try
            {
                await PushSubPageAsync(new PasswordSettingsPage(false));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void CallingSettings_ItemTappedEventAsync(object sender, EventArgs e)
        {
            try
            {
                await PushSubPageAsync(new CallingSettingsPage());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void GeneralInfo_ItemTappedEventAsync(object sender, EventArgs e)
        {
            try
            {
                await PushSubPageAsync(new GeneralInfoPage());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void DoubleBillingErrorFrame_OnTapped()
        {
            try
            {
                // The popup gets whatever error value is cached when the user taps; if no lookup
                // has succeeded yet, that is the field's default.
                DoubleBillingErrorPopup doubleBillingPopup = new DoubleBillingErrorPopup(DuplicateSubscriptionError);
                await ShowPopupPageAsync(doubleBillingPopup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Only refreshes the cached error value and leaves the frame alone. It is called without
        /// being awaited, so the field may be filled in after the caller has returned.
        /// </summary>
        private async void SetSubscriptionInfo()
        {
            try
            {
                var subscriptionResult = await _subscriptionApiService.GetUserSubscriptionAsync();

                // A failed result leaves the previously cached error value in place.
                if (!subscriptionResult.Success)
                {
                    return;
                }

                DuplicateSubscriptionError = subscriptionResult.Value.DuplicateSubscriptionError;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Fetches the subscription and shows the frame when the reported error differs from None,
        /// caching that value for the popup. A failed fetch or a None result changes nothing, so a
        /// frame already shown on iOS stays visible.
        /// </summary>
        private async void CheckForSubscriptionIssue()
        {
            try
            {
                var subscriptionResult = await _subscriptionApiService.GetUserSubscriptionAsync();

                if (!subscriptionResult.Success)
                {
                    return;
                }
                else
                {
                    if (subscriptionResult.Value.DuplicateSubscriptionError != DuplicateSubscriptionError.None)
                    {
                        DuplicateSubscriptionError = subscriptionResult.Value.DuplicateSubscriptionError;
                        DoubleBillingErrorFrame.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Returns true only when there is an active subscription, its type is IOS and
        /// HasBillingIssue is set. Any exception is reported and becomes false, which hides the
        /// frame in the constructor.
        /// </summary>
        public bool GetAppleDoubleError()
        {
            try
            {
                if (UserData.ActiveSubscription == null)
                {
                    return false;
                }

                if (UserData.ActiveSubscription.Type == SubscriptionTypes.IOS)
                {
                    SetSubscriptionInfo();

                    // Read from cached UserData right away, without waiting for the lookup started
                    // above.
                    return UserData.ActiveSubscription.HasBillingIssue;
                }

                return false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        private async void PrivacyPolicy_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // iOS hands the link to the platform's IAttachmentDownloader service; other
                    // platforms push an in-app web view with a fixed title.
                    if (Device.RuntimePlatform == "iOS")
                    {
                        await DependencyService.Get<IAttachmentDownloader>().OpenUrl(AppSettings.PrivacyPolicyLinkApp);
                    }
                    else
                    {
                        await Navigation.PushAsync(new JaltaRix.Pages.Templates.WebViewPage(AppSettings.PrivacyPolicyLinkApp, "Privacy Policy"));
                    }
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void TermsOfService_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // Same platform split as the privacy policy handler, using the
                    // terms-of-service link and title.
                    if (Device.RuntimePlatform == "iOS")
                    {
                        await DependencyService.Get<IAttachmentDownloader>().OpenUrl(AppSettings.TermsOfServiceLinkApp);
                    }
                    else
                    {
                        await Navigation.PushAsync(new JaltaRix.Pages.Templates.WebViewPage(AppSettings.TermsOfServiceLinkApp, "Terms of Service"));
                    }
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
