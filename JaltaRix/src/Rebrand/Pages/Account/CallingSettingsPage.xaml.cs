/*
 * Shows a user's recorded phone and video calling settings, subscription summary and
 * calling-minute balance, and sends switch changes to the server. The data methods fetch account
 * info into the view model and refresh the shared UserData and CallingData.
 * ProcessViewModelData_Async turns that data into display strings and flags, and
 * SetOrUpdatePage_UI then binds the two switches and picks which tier section to show. A switch
 * change goes through its Toggled handler, which checks calling terms acceptance and, for phone
 * calls, phone verification before calling the server. Phone reverts and failed video updates set
 * the switch with its handler detached, so setting it back starts no new request.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Managers.Communication;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Pages.Account.Calling;
using JaltaRix.Rebrand.Pages.Communication.Calling.CallingSetup;
using JaltaRix.Rebrand.Pages.IntroPopups;
using JaltaRix.Rebrand.ViewModels.Features.Account.Calling;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Toggles;
using JaltaRix.Resx;
using JaltaRix.Services.Api;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.Models;
using ALRITRA.Core.Models.Subscription;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Account
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class CallingSettingsPage : BaseSubPage<CallingSettingsPageViewModel>
    {
        // API / Manager instances
        private readonly MyAccountApiService _myAccountApiService;
        private readonly TokenApiService _tokenApiService;
        private readonly TermsOfServiceApiService _termsOfServiceApiService;
        private readonly CallingApiService _callingApiService;
        private readonly CallingDataManager _callingDataManager;
        /// <summary>
        /// Reads and refreshes the shared UserData phone and subscription info that the data
        /// methods depend on.
        /// </summary>
        private readonly UserDataManager _userDataManager;

        // Variables
        private bool _fromCalling;

        // Constructors
        public CallingSettingsPage() : base(usePageState: true)
        {
            // Init API
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
            _tokenApiService = Startup.ServiceProvider.GetService<TokenApiService>();
            _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();
            _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();

            // Init Data Manager 
            _callingDataManager = Startup.ServiceProvider.GetService<CallingDataManager>();
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();

            // InitializeComponent creates NavHeader and PageFooter, so it has to run before
            // AttachNavigation is given them.
            InitializeComponent();
            AttachNavigation(NavHeader, PageFooter);

            InitPage();
        }

        /// <summary>
        /// fromCalling is kept in _fromCalling, and the update methods use it to choose between the
        /// Calling and Settings families of tracking events.
        /// </summary>
        public CallingSettingsPage(bool fromCalling) : base(usePageState: true)
        {
            // Variables
            _fromCalling = fromCalling;

            // Init API
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
            _tokenApiService = Startup.ServiceProvider.GetService<TokenApiService>();
            _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();
            _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();

            // Init Data Manager 
            _callingDataManager = Startup.ServiceProvider.GetService<CallingDataManager>();
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();

            InitializeComponent();
            AttachNavigation(NavHeader, PageFooter);

            InitPage();
        }

        /// <summary>
        /// Restores the UI from saved page state first, then starts the data load.
        /// </summary>
        protected override void InitPage()
        {
            UpdatePageUIFromState();
            GetDataFromAPI();
        }

        /// <summary>
        /// Each call makes a new, empty view model, so values from any earlier model are not
        /// carried over.
        /// </summary>
        protected override void InitViewModel()
        {
            ViewModel = new CallingSettingsPageViewModel();
        }

        /// <summary>
        /// Expects UserData.ActiveSubscription to be set. Tier 1 gives "Standard Plan", tier 2
        /// gives "Premium Plan", and any other tier, 0 included, gives "Unknown Plan". A cancelled
        /// tier 2 becomes "Premium Plan (Canceled)".
        /// </summary>
        public string GetSubscriptionType()
        {
            var currentSubscriptionType = string.Empty;

            switch ((int)UserData.ActiveSubscription.Tier)
            {
                case 1:
                    {
                        currentSubscriptionType = "Standard Plan";
                        break;
                    }
                case 2:
                    {
                        currentSubscriptionType = "Premium Plan";
                        break;
                    }
                default:
                    {
                        currentSubscriptionType = "Unknown Plan";
                        break;
                    }
            }

            if (UserData.ActiveSubscription.Canceled)
            {
                currentSubscriptionType = $"{currentSubscriptionType} (Canceled)";
            }

            return currentSubscriptionType;
        }

        /// <summary>
        /// Cancellation is checked before trial, so a cancelled trial shows "Subscription End
        /// Date". All three labels use ExpiresDate in the current culture's short date pattern,
        /// which under en-US gives something like 3/7/2025.
        /// </summary>
        public string GetSubscriptionDetails()
        {
            var subscriptionDetails = string.Empty;

            if (UserData.ActiveSubscription.Canceled)
            {
                subscriptionDetails = "Subscription End Date: " + UserData.ActiveSubscription.ExpiresDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            }
            else
            {
                subscriptionDetails = UserData.ActiveSubscription.Trial
                    ? "Trial End Date: " + UserData.ActiveSubscription.ExpiresDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern)
                    : "Next Billing Date: " + UserData.ActiveSubscription.ExpiresDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            }

            return subscriptionDetails;
        }

        /// <summary>
        /// True only when the subscription is an iOS one and it also has a billing issue. Any other
        /// subscription type gives false, whatever its billing state.
        /// </summary>
        public bool GetAppleDoubleError()
        {
            return UserData.ActiveSubscription.Type == SubscriptionTypes.Ios && UserData.ActiveSubscription.HasBillingIssue;
        }

        // Data method
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            // Runs the four fetches one after another. The account fetch fills
            // ViewModel.AccountInfo, and the phone info is reloaded from the server.
            try
            {
                bool fetchedAccountInfo = await GetAccountInfo_Async();

                // Clearing phone info object so it forces an update from the server
                UserData.PhoneInfo = null;
                bool fetchedNumberInfo = await _userDataManager.UserPhoneInfoEmptyCheck();

                // Subscription Info
                bool fetchedUserSubscription = await _userDataManager.GetUserSubscriptionInfo();

                // Fetch balance
                await _callingDataManager.GetCallingBalanceAsync();

                // Only the account, phone and subscription results count. For example, if account
                // and phone succeed and subscription fails, this returns false, and the balance
                // fetch never affects the result.
                return fetchedAccountInfo && fetchedNumberInfo && fetchedUserSubscription;
            }
            catch (Exception e)
            {
                // Any exception thrown along the way is reported in the background, and the load
                // counts as failed.
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Makes the same calls in the same order as GetViewModelDataFromApi_Async, so an update
        /// refetches everything, phone info included.
        /// </summary>
        public override async Task<bool> UpdateViewModelDataFromApi_Async()
        {
            try
            {
                bool fetchedAccountInfo = await GetAccountInfo_Async();

                // Clearing phone info object so it forces an update from the server
                UserData.PhoneInfo = null;
                bool fetchedNumberInfo = await _userDataManager.UserPhoneInfoEmptyCheck();

                // Subscription Info
                bool fetchedUserSubscription = await _userDataManager.GetUserSubscriptionInfo();

                // Fetch balance
                await _callingDataManager.GetCallingBalanceAsync();

                return fetchedAccountInfo && fetchedNumberInfo && fetchedUserSubscription;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                // A reset is a full fetch through GetViewModelDataFromApi_Async. That method
                // catches its own exceptions, so this catch only sees errors thrown outside it.
                var result = await GetViewModelDataFromApi_Async();
                return result;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }


        /// <summary>
        /// Runs synchronously and returns a completed task. It reads ViewModel.AccountInfo,
        /// UserData.PhoneInfo and UserData.ActiveSubscription directly. If one of them is null, the
        /// exception is reported, and the fields assigned before that point keep their new values.
        /// </summary>
        public override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            try
            {
                ViewModel.FullName = $"{ViewModel.AccountInfo.FirstName} {ViewModel.AccountInfo.LastName}";
                // An empty or null number shows "Not set."; otherwise the helper formats it as a
                // friendly North American number.
                ViewModel.PhoneNumber = !string.IsNullOrEmpty(UserData.PhoneInfo.UserMobilePhone)
                    ? PhoneNumberHelper.FormatNorthAmericanNumberToFriendly(UserData.PhoneInfo.UserMobilePhone)
                    : "Not set.";
                // These flags are nullable on the data objects, and a missing value counts as off.
                ViewModel.PhoneNumberVerified = UserData.PhoneInfo.IsUserMobilePhoneVerified ?? false;
                ViewModel.PhoneCallingEnabled = UserData.PhoneInfo.AllowCallsFromMatchedUser ?? false;
                ViewModel.VideoCallingEnabled = UserData.AllowsVideoCalls ?? false;
                ViewModel.SubscriptionType = GetSubscriptionType();
                ViewModel.SubscriptionDetails = GetSubscriptionDetails();
                // The minutes section is shown only for tier 2 and above, which matches the
                // Premium Plan mapping in GetSubscriptionType.
                ViewModel.ShowCallingMinutes = UserData.ActiveSubscription.Tier >= 2;
                // A balance of 30 gives "30 minutes". SetOrUpdatePage_UI compares this exact text
                // with "0 minutes", so the two formats have to stay in step.
                ViewModel.CallingMinutes = $"{CallingData.Balance} minutes";
                ViewModel.ShowDoubleAppleBillingError = GetAppleDoubleError();

                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return Task.CompletedTask;
            }
        }

        public async Task<bool> GetAccountInfo_Async()
        {
            try
            {
                var result = await _myAccountApiService.GetAccountInfoAsync();
                // Value is stored whether or not the call succeeded, and only Success decides the
                // return value.
                ViewModel.AccountInfo = result.Value;
                return result.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Back button handler. It is async void, so the catch here is the only place its
        /// exceptions are seen.
        /// </summary>
        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            try
            {
                await PopPageAsync();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async Task OpenVerificationPageAsync(bool enableMfa = false)
        {
            try
            {
                // Phone info is refreshed before the verify page opens. OnPhoneVerifyComplete is
                // passed to that page as its completion callback.
                await _userDataManager.GetUserPhoneInfo();
                await PushPageAsync(new CallingSetupVerifyPhoneNumber(OnPhoneVerifyComplete));
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// The callback may run off the UI thread, so the control changes are queued on the main
        /// thread.
        /// </summary>
        private void OnPhoneVerifyComplete(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The phone Toggled handler is still attached at this point. Switching on
                    // therefore runs TogglePhoneCallingSwitch, which checks terms and verification
                    // and then updates the server.
                    SwitchAllowPhone.IsToggled = true;
                    PhoneCallsWarningFrame.IsVisible = false;
                });
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            try
            {
                // Detaching first means the values pushed by the new bindings are not taken as
                // user toggles, so loading the page sends no server requests.
                DetachSwitchListeners();

                // Data bind
                SwitchAllowPhone.SetBinding(ToggleSwitch.IsToggledProperty, new Binding("PhoneCallingEnabled", BindingMode.Default, source: ViewModel));

                // Data bind
                SwitchAllowVideo.SetBinding(ToggleSwitch.IsToggledProperty, new Binding("VideoCallingEnabled", BindingMode.Default, source: ViewModel));

                // Premium users
                PremiumUser.IsVisible = ViewModel.ShowCallingMinutes;
                // Premium users see their balance here. The tier-below-2 block that follows
                // handles the standard and former-premium sections.
                PremiumMinutesBalanceLabel.Text = ViewModel.CallingMinutes;

                // Standard users
                if (UserData.ActiveSubscription.Tier < 2)
                {
                    // Standard-tier users get the standard description texts for both switches.
                    CallingDescriptionLabel.Text = AppResources.CallingSetupStepOnePhoneToggleStandardDescriptionText;
                    VideoCallingDescriptionLabel.Text = AppResources.CallingSetupStepOneVideoToggleStandardDescriptionText;

                    // "0 minutes" or an empty string counts as no minutes and shows the
                    // StandardUser section. Any other value, such as "12 minutes", shows
                    // FormerPremiumUser with that balance.
                    bool hasMinutes = !string.IsNullOrEmpty(ViewModel.CallingMinutes) && ViewModel.CallingMinutes != "0 minutes";

                    StandardUser.IsVisible = !hasMinutes;
                    FormerPremiumUser.IsVisible = hasMinutes;
                    MinutesBalanceLabel.Text = hasMinutes ? ViewModel.CallingMinutes : "";
                }

                // The handlers are reattached only after all bindings and labels are set.
                AttachSwitchListeners();
            }

            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void RefreshView_Refreshing(object sender, EventArgs e)
        {
            // Pull-to-refresh reloads the page data through the base class's reset path.
            ResetViewModelData();
        }

        /// <summary>
        /// Removing a handler that is not subscribed does nothing in C#. Because SetOrUpdatePage_UI
        /// always detaches before attaching, repeated UI updates never stack duplicate handlers.
        /// </summary>
        private void AttachSwitchListeners()
        {
            SwitchAllowPhone.Toggled += SwitchAllowPhone_ToggledAsync;
            SwitchAllowVideo.Toggled += SwitchAllowVideo_ToggledAsync;
        }

        private void DetachSwitchListeners()
        {
            SwitchAllowPhone.Toggled -= SwitchAllowPhone_ToggledAsync;
            SwitchAllowVideo.Toggled -= SwitchAllowVideo_ToggledAsync;
        }

        /// <summary>
        /// Sets the phone switch on while its handler stays attached, so the full toggle flow runs:
        /// terms check, verification check and server update.
        /// </summary>
        public void ToggleRecordedCallingSwitchExternal()
        {
            try
            {
                SwitchAllowPhone.IsToggled = true;
            }

            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Sets the video switch on with its handler attached, so it runs the terms check and
        /// UpdateAllowVideoCalls.
        /// </summary>
        public void ToggleRecordedVideoCallingSwitchExternal()
        {
            try
            {
                SwitchAllowVideo.IsToggled = true;
            }

            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// With initialSetup true, only the switch is set, with its handler detached for that
        /// moment. With false, a user change is processed. Turning on needs accepted terms and a
        /// verified phone before the server is updated. Turning off updates the server only when
        /// the phone is verified, and otherwise leaves the switch off with no request.
        /// </summary>
        private async Task TogglePhoneCallingSwitch(bool initialSetup, bool value)
        {
            try
            {
                if (initialSetup)
                {
                    SwitchAllowPhone.Toggled -= SwitchAllowPhone_ToggledAsync;
                    SwitchAllowPhone.IsToggled = value;
                    SwitchAllowPhone.Toggled += SwitchAllowPhone_ToggledAsync;
                }
                else
                {
                    // Comparing with true makes a null verification state count as not verified.
                    bool isUserMobilePhoneVerified = UserData.PhoneInfo.IsUserMobilePhoneVerified == true;

                    if (value)
                    {
                        bool hasAccepted = await FetchHasUserAcceptedLatestCallingTOS();

                        if (!hasAccepted)
                        {
                            // Show the TOS Page
                            await PushPageAsync(new CallingConsentPage(this, false));

                            // revert switch
                            await TogglePhoneCallingSwitch(true, false);
                            return;
                        }

                        if (isUserMobilePhoneVerified)
                        {
                            // Update possibility to receive calls.
                            await UpdateAllowCallsFromOtherUserAsync(true);
                        }
                        else
                        {
                            // Revert control.
                            await TogglePhoneCallingSwitch(true, false);

                            // Verify popup confirmation.
                            bool verifyPhone = await DisplayAlert(
                                "Phone number not verified",
                                "Placing and receiving recorded calls requires a verified phone number. Verify a phone number now?",
                                "Verify",
                                "Cancel");
                            if (verifyPhone)
                            {
                                // On Verify the verification page opens, and its completion
                                // callback later switches the phone setting on.
                                await OpenVerificationPageAsync(true);
                            }
                            else
                            {
                                // On Cancel the phone warning frame is shown next to the switch
                                // that was put back.
                                PhoneCallsWarningFrame.IsVisible = true;
                            }
                        }
                    }
                    else
                    {
                        if (isUserMobilePhoneVerified)
                        {
                            // Update the possibility to receive calls.
                            await UpdateAllowCallsFromOtherUserAsync(false);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// A failed response returns false, and so does any exception. Otherwise the server's
        /// accepted flag for the mobile calling terms is returned.
        /// </summary>
        public async Task<bool> FetchHasUserAcceptedLatestCallingTOS()
        {
            try
            {
                var response = await _termsOfServiceApiService.HasAcceptedLatestTosTypeAsync(ALRITRA.Core.Models.TermsOfService.TermsOfServiceType.MobileAppCalling);

                if (!response.Success)
                    return response.Success;

                return response.Value.Value;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// On failure the switch is set back to the previous value and a warning is shown. The
        /// video handler is detached while it is set, so the revert makes no further server call.
        /// </summary>
        private async Task UpdateAllowVideoCalls(bool value)
        {
            var request = new ALRITRA.Core.DTOs.VideoCalling.Requests.SetAllowsVideoCallsRequest()
            {
                AllowsVideoCalls = value
            };

            var response = await _callingApiService.SetAllowsVideoCallsAsync(request);

            if (response.Success)
            {
                // UserData changes only after the server confirms, so the cached state matches the
                // server.
                UserData.AllowsVideoCalls = value;

                if (value == true)
                {
                    //Show Toast
                    await ToastBar.ShowAsync("Success! Recorded video calls are enabled.");
                }

                // This method has no try block of its own. Exceptions from the request, the toast
                // or tracking go up to SwitchAllowVideo_ToggledAsync's catch.
                if (_fromCalling)
                {
                    if (value == true)
                    {
                        _eventTrackingService.TrackCallingVideoCallingEnabled();
                    }
                    else
                    {
                        _eventTrackingService.TrackCallingVideoCallingDisabled();
                    }
                }
                else
                {
                    if (value == true)
                    {
                        _eventTrackingService.TrackSettingsVideoCallingEnabled();
                    }
                    else
                    {
                        _eventTrackingService.TrackSettingsVideoCallingDisabled();
                    }
                }
                
            }
            else
            {
                VideoCallsWarningFrame.IsVisible = true;
                SwitchAllowVideo.Toggled -= SwitchAllowVideo_ToggledAsync;
                SwitchAllowVideo.IsToggled = !value;
                SwitchAllowVideo.Toggled += SwitchAllowVideo_ToggledAsync;
            }

            return;
        }

        /// <summary>
        /// On success the cached AllowCallsFromMatchedUser is updated and tracking is recorded. A
        /// toast appears only when calls are enabled. Exceptions are reported and not rethrown.
        /// </summary>
        public async Task UpdateAllowCallsFromOtherUserAsync(bool allowCalls)
        {
            try
            {
                var response = await _myAccountApiService.UpdateAllowCallsFromOtherUserAsync(allowCalls);

                if(response.Success)
                {
                    UserData.PhoneInfo.AllowCallsFromMatchedUser = allowCalls;

                    if (allowCalls)
                    {
                        //Show Toast
                        await ToastBar.ShowAsync("Success! Recorded phone calls are enabled.");
                    }

                    // Like the video path, _fromCalling chooses between Calling and Settings
                    // events, each with its own enabled and disabled variant.
                    if (_fromCalling == true)
                    {
                        if (allowCalls == true)
                        {
                            _eventTrackingService.TrackCallingPhoneCallingEnabled();
                        }
                        else
                        {
                            _eventTrackingService.TrackCallingPhoneCallingDisabled();
                        }
                    }
                    else
                    {
                        if (allowCalls == true)
                        {
                            _eventTrackingService.TrackSettingsPhoneCallingEnabled();
                        }
                        else
                        {
                            _eventTrackingService.TrackSettingsPhoneCallingDisabled();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        // Loading views
        protected override void SetLoadingState()
        {
            // In each state method at most one of Loading, Error, Disconnected and Feature is
            // visible. The loading state shows only LoadingView.
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;

            FeatureView.IsVisible = false;
        }

        protected override void SetLoadedState()
        {
            // The loaded state shows only the feature content.
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;

            FeatureView.IsVisible = true;
        }

        // Overrides when there is a completly blank state for page()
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
            // The disconnected state shows only DisconnectedView.
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;

            FeatureView.IsVisible = false;
        }

        // Events

        private async void SwitchAllowPhone_ToggledAsync(object sender, ToggledEventArgs e)
        {
            // Toggled handlers are async void, so their exceptions are caught and reported here
            // rather than left to escape.
            try
            {
                // The false argument marks this as a user change rather than a silent reset.
                await TogglePhoneCallingSwitch(false, e.Value);
            }

            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void SwitchAllowVideo_ToggledAsync(object sender, ToggledEventArgs e)
        {
            try
            {
                // Only enabling needs accepted terms. Disabling goes straight to the server
                // update.
                if(e.Value == true)
                {
                    var hasAccepted = await FetchHasUserAcceptedLatestCallingTOS();

                    if (!hasAccepted)
                    {
                        // The switch is set back off before the consent page opens, and the
                        // consent page gets true to mark the request as for video.
                        SwitchAllowVideo.IsToggled = false;

                        // Show the TOS Page for video calls
                        await PushPageAsync(new CallingConsentPage(this, true));
                        return;
                    }
                }

                // This runs for disabling, or for enabling once terms are accepted. A failed
                // update reverts the switch inside UpdateAllowVideoCalls.
                await UpdateAllowVideoCalls(e.Value);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void VideoCallInfoIcon_SVGIconClickedEvent(object sender, EventArgs e)
        {
        }

        private void PhoneCallInfoIcon_SVGIconClickedEvent(object sender, EventArgs e)
        {
        }

        private void btnEnableRecordedCalling_Clicked(object sender, EventArgs e)
        {
        }

        private async void AddMinutesCTA_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Push Purchase Minutes page.
                await PushPageAsync(new PurchaseMinutesPage());
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }
        private async void NavHeader_InfoIconEvent(object sender, EventArgs e)
        {
            try
            {
                // The header info icon opens the calling information popup.
                await ShowPopupPageAsync(new CallingInfoPopup());
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }
    }
}
