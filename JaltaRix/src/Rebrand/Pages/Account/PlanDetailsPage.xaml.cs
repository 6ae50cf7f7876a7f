/*
 * Shows the user's active subscription on an account sub-page: a plan label (tier plus a canceled
 * mark), an expiry or trial end date, and where the plan was bought. The constructor resolves
 * three services and wires up the XAML, and then the base page's loading starts. The overrides
 * fetch subscription info, `ProcessViewModelData_Async` turns `UserData.ActiveSubscription` into
 * view-model strings, and `SetOrUpdatePage_UI` copies those strings into the labels. Duplicate
 * subscriptions are detected in two ways: from the active subscription's own type on iOS, and from
 * the subscription API's `DuplicateSubscriptionError`. Tapping the plan label opens a popup, the
 * website or the compare-plans page, depending on subscription type and platform.
 */
using System;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Rebrand.Pages.Account.PlanDetails;
using JaltaRix.Rebrand.Pages.Navigation;
using JaltaRix.Rebrand.ViewModels.Features.Account;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Resx;
using JaltaRix.Services.Api;
using ALRITRA.Core.Models.Subscription;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanDetailsPage : BaseSubPage<PlanDetailsPageViewModel>
    {
        #region properties, objects

        /// <summary>
        /// Services come from `Startup.ServiceProvider` in the constructor. `_userDataManager`
        /// supplies subscription info for the load hooks, `_tokenApiService` supplies a temporary
        /// web token for the website link, and `_subscriptionApiService` reports
        /// duplicate-subscription errors.
        /// </summary>
        private readonly UserDataManager _userDataManager;
        private readonly TokenApiService _tokenApiService;
        private readonly SubscriptionApiService _subscriptionApiService;
        /// <summary>
        /// Holds the last duplicate-subscription error read by `GetSubscriptionInfo`, which passes
        /// it to the double-billing popup.
        /// </summary>
        private DuplicateSubscriptionError DuplicateSubscriptionError { get; set; }
        #endregion
        #region constructor

        public PlanDetailsPage() : base(false, false)
        {
            // Services are resolved before `GetDataFromAPI` starts loading, so the load hooks can
            // use them. Any failure is reported and swallowed, which leaves the page only partly
            // set up.
            try
            {
                _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
                _tokenApiService = Startup.ServiceProvider.GetService<TokenApiService>();
                _subscriptionApiService = Startup.ServiceProvider.GetService<SubscriptionApiService>();
                InitializeComponent();
                AttachNavigation(PageHeader, PageFooter);
                GetDataFromAPI();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion
        #region methods
        #region load viewmodel

        protected override void InitViewModel()
        {
            // A fresh, empty view model; the process step fills it later.
            ViewModel = new PlanDetailsPageViewModel();
        }

        /// <summary>
        /// Passes on the success flag from `GetUserSubscriptionInfo`. An exception is reported and
        /// counts as failure (`false`).
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                var result = await _userDataManager.GetUserSubscriptionInfo();

                return result;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Does the same fetch as the initial load, so a refresh and a first load read the same
        /// data.
        /// </summary>
        public override async Task<bool> UpdateViewModelDataFromApi_Async()
        {
            try
            {
                return await _userDataManager.GetUserSubscriptionInfo();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// A reset is a full reload through `GetViewModelDataFromApi_Async`, which already catches
        /// its own exceptions.
        /// </summary>
        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                return await GetViewModelDataFromApi_Async();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Type must be set before the comparison below. `PerformingUpgrade` is true only for the
        /// exact string "Standard", which means tier 1 and not canceled. Tier 1 canceled gives
        /// "Standard (Canceled)", so `PerformingUpgrade` is false. Even on error the method returns
        /// a completed task.
        /// </summary>
        public override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            try
            {
                ViewModel.SubscriptionType = GetSubscriptionType();
                ViewModel.SubscriptionDetails = GetSubscriptionDetails();

                if (ViewModel.SubscriptionType == "Standard")
                    ViewModel.PerformingUpgrade = true;
                else
                    ViewModel.PerformingUpgrade = false;

                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return Task.CompletedTask;
            }
        }

        #endregion
        #region setup and update page
        #region events
        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            // The back button just leaves this sub-page.
            await PopPageAsync();
        }
        /// <summary>
        /// Gets a temporary web token, URL-encodes it and appends it as the `z` query parameter of
        /// the account settings URL, then opens that URL in the browser. A failed token request and
        /// a browser that fails to open both show the same "Manage Subscription" alert.
        /// </summary>
        private async Task GoToWebsite()
        {
            var result = await _tokenApiService.GetTempWebTokenAsync();
            if (result.Success)
            {
                var encodedToken = WebUtility.UrlEncode(result.AuthToken);
                var launchUrl = AppSettings.WebsiteAccountSettingsUrl + "?z=" + encodedToken;
                var browserOptions = new BrowserLaunchOptions();
                var success = await Browser.OpenAsync(new Uri(launchUrl), browserOptions);

                if (!success)
                {
                    AlertConfig alertConfig = new AlertConfig()
                    {
                        Title = "Manage Subscription",
                        Message = "Your current subscription cannot be managed on this App. Please use the DraneVel website."
                    };
                    Acr.UserDialogs.UserDialogs.Instance.Alert(alertConfig);
                }
            }
            else
            {
                AlertConfig alertConfig = new AlertConfig()
                {
                    Title = "Manage Subscription",
                    Message = "Your current subscription cannot be managed on this App. Please use the DraneVel website."
                };
                Acr.UserDialogs.UserDialogs.Instance.Alert(alertConfig);
            }
        }

        #endregion
        #region setting up page and ui

        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            try
            {
                // Reads strings already prepared by `ProcessViewModelData_Async`.
                PlanTypeLabel.ItemDescription = ViewModel.SubscriptionType;
                BillingDateLabel.ItemDescription = ViewModel.SubscriptionDetails;
                // On iOS, an Apple duplicate subscription with a billing issue shows the error
                // state and returns early. That skips both the API check and the purchase-source
                // text.
                if(Device.RuntimePlatform == "iOS")
                {
                    bool doubleBilling = GetAppleDoubleError();

                    if (doubleBilling)
                    {
                        SetSubscriptionErrorState();
                        return;
                    }
                }
                
                // `CheckForSubscriptionIssue` is async void and is not awaited, so
                // `SetPlanTypeSource` runs right away. The error state may be applied later, once
                // the API call returns.
                CheckForSubscriptionIssue();
                SetPlanTypeSource();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        private void SetSubscriptionErrorState()
        {
            // Swaps the purchase-source text and edit icon for a visible error message.
            try
            {
                PlanTypeLabel.SupplementalDescriptionIsVisible = false;
                PlanTypeLabel.EditIconIsVisible = false;
                PlanTypeLabel.SupplementalErrorIsVisible = true;
                PlanTypeLabel.SupplementalErrorDescription = "You have multiple active subscriptions.";
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        private void SetPlanTypeSource()
        {
            try
            {
                // Maps where the plan was bought to display text; school and web subscriptions
                // share the same website label. Any other type, including
                // `AppleDuplicateSubscription`, hides the supplemental description.
                switch (UserData.ActiveSubscription.Type)
                {
                    case SubscriptionTypes.AppleSubscription:
                        PlanTypeLabel.SupplementalDescription = "Apple Subscription";
                        break;
                    case SubscriptionTypes.GooglePlaySubscription:
                        PlanTypeLabel.SupplementalDescription = "Google Play Store Subscription";
                        break;
                    case SubscriptionTypes.SchoolSubscription:
                        PlanTypeLabel.SupplementalDescription = "DraneVel.com Subscription";
                        break;
                    case SubscriptionTypes.WebSubscription:
                        PlanTypeLabel.SupplementalDescription = "DraneVel.com Subscription";
                        break;
                    case SubscriptionTypes.ComplimentarySubscription:
                        PlanTypeLabel.SupplementalDescription = "Complimentary Subscription";
                        break;
                    default:
                        PlanTypeLabel.SupplementalDescriptionIsVisible = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        private void RefreshView_Refreshing(object sender, EventArgs e)
        {
            // Pull-to-refresh runs the base page's reset path, which here refetches everything.
            ResetViewModelData();
        }

        #region setup UI for different screen states
        protected override void SetLoadingState()
        {
            // The loading, loaded and disconnected states each show exactly one of the four views.
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetLoadedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = true;
        }

        protected override void SetWelcomeState()
        {
            // The welcome state hides all four views.
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetDisconnectedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            FeatureView.IsVisible = false;
        }
        #endregion
        #region page calculations

        public string GetSubscriptionType()
        {
            // Starts empty, so an exception before the switch returns an empty string.
            var subscriptionType = string.Empty;

            try
            {
                // Tier 1 gives "Standard", tier 2 "Premium" and any other tier "Unknown". Canceled
                // adds a suffix: tier 2 canceled gives "Premium (Canceled)".
                switch (UserData.ActiveSubscription.Tier)
                {
                    case 1: 
                        subscriptionType = "Standard"; 
                        break;
                    case 2: 
                        subscriptionType = "Premium"; 
                        break;
                    default: 
                        subscriptionType = "Unknown"; 
                        break;
                }

                if (UserData.ActiveSubscription.Canceled)
                {
                    subscriptionType = subscriptionType + " (Canceled)";
                }

                return subscriptionType;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return subscriptionType;
            }
        }
        public string GetSubscriptionDetails()
        {
            // Canceled is checked first, so a canceled trial reads "Subscription End Date" and not
            // "Trial End Date". An active non-trial plan shows the bare date. Dates use the
            // current culture's short date pattern.
            try
            {
                if (UserData.ActiveSubscription.Canceled)
                    return "Subscription End Date: " + UserData.ActiveSubscription.ExpiresDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);

                var expireDate = UserData.ActiveSubscription.Trial 
                                 ? "Trial End Date: " + UserData.ActiveSubscription.ExpiresDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)
                                 : UserData.ActiveSubscription.ExpiresDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern) ?? "";

                return expireDate;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                // Any failure leaves the billing label empty.
                return string.Empty;
            }
        }

        /// <summary>
        /// True only when the active subscription is an Apple duplicate and it also has a billing
        /// issue; any other type, or an exception, gives `false`.
        /// </summary>
        public bool GetAppleDoubleError()
        {
            try
            {
                if (UserData.ActiveSubscription.Type == SubscriptionTypes.AppleDuplicateSubscription)
                {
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
        #endregion
        #endregion
        #region events

        private async void PlanTypeLabel_ItemTappedEvent(object sender, EventArgs e)
        {
            // The checks run in this order, and the first match wins. Complimentary opens its
            // popup on any platform. A Google Play plan on iOS, or an Apple plan on Android, gets
            // an explanatory popup. Web and school plans go to the website. Everything else,
            // including Google Play on Android and Apple on iOS, opens the compare-plans page with
            // `PerformingUpgrade`.
            try
            {
                if (UserData.ActiveSubscription.Type == SubscriptionTypes.ComplimentarySubscription)
                {
                    var popup = new ComplimentaryPlanPopup(GetSubscriptionType());
                    // The `Disappearing` handler decides whether to go to Contact Us after the
                    // popup closes.
                    popup.Disappearing += ContactSupportPopup_Disappearing;
                    await ShowPopupPageAsync(popup);
                    return;
                }

                if (UserData.ActiveSubscription.Type == SubscriptionTypes.GooglePlaySubscription 
                    && Device.RuntimePlatform == "iOS")
                {
                    var popup = new GooglePlaySubscriptionPopup();
                    await ShowPopupPageAsync(popup);
                    return;
                }

                if (UserData.ActiveSubscription.Type == SubscriptionTypes.AppleSubscription 
                    && Device.RuntimePlatform == "Android")
                {
                    var popup = new AppleSubscriptionPopup();
                    await ShowPopupPageAsync(popup);
                    return;
                }

                if (UserData.ActiveSubscription.Type == SubscriptionTypes.WebSubscription)
                {
                    await GoToWebsite();
                    return;
                }

                if (UserData.ActiveSubscription.Type == SubscriptionTypes.SchoolSubscription)
                {
                    await GoToWebsite();
                    return;
                }
                else
                {
                    // `UserData.UserSubscriptionInfo` and the upgrade flag are handed over, so the
                    // compare-plans page knows whether this is an upgrade.
                    await PushPageAsync(new ComparePlansPage(
                        UserData.UserSubscriptionInfo, ViewModel.PerformingUpgrade, 
                        false, false, false), false);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ContactSupportPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                // Opens Contact Us only if the user pressed the popup's contact-support button.
                if ((sender as ComplimentaryPlanPopup).ContactSupportClicked)
                {
                    await PushPageAsync(new ContactUsPage(), false);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void PlanTypeLabel_SupplementalButtonClickedEvent(object sender, EventArgs e)
        {

            try
            {
                
                // `GetSubscriptionInfo` is async void, so this try only catches exceptions thrown
                // before its first await; it catches later ones itself.
                GetSubscriptionInfo();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void CheckForSubscriptionIssue()
        {
            try
            {
                // A failed API result leaves the UI as it is. Any error other than `None` switches
                // the plan label to the error state.
                var result = await _subscriptionApiService.GetUserSubscriptionAsync();

                if (!result.Success)
                    return;

                if (result.Value.DuplicateSubscriptionError != DuplicateSubscriptionError.None)
                    SetSubscriptionErrorState();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void GetSubscriptionInfo()
        {
            try
            {
                // On success the error is stored in the property and the double-billing popup is
                // shown with it, even when the value is `None`. A failed result shows nothing.
                var result = await _subscriptionApiService.GetUserSubscriptionAsync();

                if (!result.Success)
                    return;

                DuplicateSubscriptionError = result.Value.DuplicateSubscriptionError;

                var popup = new DoubleBillingErrorPopup(DuplicateSubscriptionError);
                await ShowPopupPageAsync(popup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion
        #endregion
    }
}
