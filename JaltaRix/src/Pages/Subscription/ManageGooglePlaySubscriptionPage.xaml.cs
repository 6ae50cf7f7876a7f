/*
 * Displays the user's current Google Play subscription and lets them upgrade, open the store's
 * subscription settings, or close the page. The constructor stores the subscription and calls
 * SetupPage. SetupPage chooses the standard or premium layout by tier, fills in the plan name and
 * price, and shows either a trial end date or a next billing date taken from ExpiresDate. The
 * upgrade path runs a subscription check before pushing the purchase page. Every handler reports
 * exceptions instead of letting them escape.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.TPControls;
using ALRITRA.Core.Models.Subscription;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Subscription
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageGooglePlaySubscriptionPage : BaseContentPage
    {
        /// <summary>
        /// Set once in the constructor; all display logic reads tier, trial, cancel flag and
        /// product id from it.
        /// </summary>
        private ALRITRA.Core.Models.Subscription.Subscription _subscription;

        private readonly UserDataManager _userDataManager;

        public ManageGooglePlaySubscriptionPage(ALRITRA.Core.Models.Subscription.Subscription subscription) : base(true, false)
        {
            // Failures are reported rather than rethrown, so the page is still constructed even if
            // resolving the manager or inflating the XAML throws.
            try
            {
                _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
                InitializeComponent();
                _subscription = subscription;
                SetupPage();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SetupPage()
        {
            // Label and layout changes are queued onto the main thread, where Xamarin.Forms views
            // must be updated.
            Device.BeginInvokeOnMainThread(() =>
            {
                SetupTierLayout();
                // Only tiers 1 and 2 fill in plan details; tier 0, for example, still gets the
                // standard layout from SetupTierLayout but keeps the label text defined in XAML.
                if (_subscription.Tier == 1)
                {
                    // Standard Plan
                    SetStandardSubscriptionDetails();
                }
                else if (_subscription.Tier == 2)
                {
                    // Premium Plan
                    SetPremiumSubscriptionDetails();
                }

                if (_subscription.Trial)
                {
                    BraintreeFreeTrialLayout.IsVisible = true;
                    // Uses the device culture's short date pattern, so the same ExpiresDate can
                    // render day-first or month-first depending on locale.
                    BraintreeTrialEndDateLabel.Text =
                        _subscription.ExpiresDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat
                            .ShortDatePattern);
                }
                else
                {
                    BraintreeNextBillingDateLayout.IsVisible = true;
                    BraintreeNextBillingDateLabel.Text =
                        _subscription.ExpiresDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat
                            .ShortDatePattern);
                }
            });
        }

        private void SetupTierLayout()
        {
            // Every tier maps to one of two states: tier 2 and above shows premium without the
            // upgrade offer, while tier 1 and below shows standard plus the upgrade layout.
            if (_subscription.Tier >= 2)
            {
                StandardSubscriptionLayout.IsVisible = false;
                PremiumSubscriptionLayout.IsVisible = true;
                PremiumUpgradeLayout.IsVisible = false;
            }
            else if (_subscription.Tier <= 1)
            {
                StandardSubscriptionLayout.IsVisible = true;
                PremiumSubscriptionLayout.IsVisible = false;
                PremiumUpgradeLayout.IsVisible = true;
            }
        }

        private void SetStandardSubscriptionDetails()
        {
            if (!_subscription.Canceled)
            {
                StandardSubscriptionLabel.Text = "Standard Plan";
            }
            else
            {
                StandardSubscriptionLabel.Text = "Standard Plan (Canceled)";
            }
            
            // The price is set only for this exact product id; any other id leaves the price label
            // as defined in XAML.
            if (_subscription.ProductId == "com.dranevel.subscription.tier1")
            {
                StandardSubscriptionPriceLabel.Text = "$9.99/mo";
            }
        }

        private void SetPremiumSubscriptionDetails()
        {
            if (!_subscription.Canceled)
            {
                PremiumSubscriptionLabel.Text = "Premium Plan";
            }
            else
            {
                PremiumSubscriptionLabel.Text = "Premium Plan (Canceled)";
            }
            
            if (_subscription.ProductId == "com.dranevel.subscription.tier2")
            {
                PremiumSubscriptionPriceLabel.Text = "$24.99/mo";
            }
        }

        /// <summary>
        /// Async void handlers must catch their own exceptions; PurchasePremium already catches its
        /// own, so this catch mainly covers the tracking call.
        /// </summary>
        private async void SelectPremiumButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                _eventTrackingService.TrackSettingsCtaUpgrade();
                await PurchasePremium();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task PurchasePremium()
        {
            try
            {
                // Awaited first so UserData.UserSubscriptionInfo is read only after the check has
                // completed.
                await _userDataManager.UserSubscriptionEmptyCheck(false);

                var newPage = new PurchaseSubscriptionPage(UserData.UserSubscriptionInfo, true, false, false);

                await PushNavigationPage(newPage, false, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                // Clears a loading spinner that may still be showing when the check or navigation
                // fails.
                ClearPopupLoadingSpinner();
            }
        }

        private async void CancelItem_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopModalAsync(true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ManageSubscriptionButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // TryOpenAsync returns false instead of throwing when nothing can open the link,
                // so the catch handles only other failures.
                await Launcher.TryOpenAsync("https://play.google.com/store/account/subscriptions");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
