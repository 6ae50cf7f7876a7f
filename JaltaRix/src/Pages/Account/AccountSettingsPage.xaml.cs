/*
 * Drives an account settings screen. Its constructors resolve services, build the XAML controls,
 * start the data load and set up the biometric row. The overrides split the load into steps:
 * fetching account, phone, subscription and calling data from the API; mapping that data and the
 * shared UserData, CallingData and AppSettings values onto AccountSettingsViewModel; and pushing
 * those values into labels and switch bindings, or showing an error view when the fetch fails.
 * Switch Toggled handlers are detached while values are written and reattached afterwards, so that
 * writing them does not run the handlers. Tap handlers open the name, email, password and phone
 * verification pages, and exceptions are reported through RaygunHelper rather than rethrown.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Plugin.Fingerprint.Abstractions;
using JaltaRix.Biometrics;
using JaltaRix.Data;
using JaltaRix.Managers.Communication;
using JaltaRix.Managers;
using JaltaRix.Services.Api;
using JaltaRix.ViewModels.Account;
using ALRITRA.Core.DTOs.Token.Results;
using ALRITRA.Core.Enums;
using ALRITRA.Core.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.TPControls;

namespace JaltaRix.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountSettingsPage : ViewModelContentPage<AccountSettingsViewModel>
    {
        /// <summary>
        /// Services and managers resolved from Startup.ServiceProvider in each constructor; being
        /// readonly, they can be assigned only there.
        /// </summary>
        private readonly MyAccountApiService _myAccountApiService;
        private readonly TokenApiService _tokenApiService;
        private readonly TermsOfServiceApiService _termsOfServiceApiService;
        private readonly CallingApiService _callingApiService;
        private readonly CallingDataManager _callingDataManager;
        private readonly UserDataManager _userDataManager;
        private readonly IBiometricService _biometricService;

        public AccountSettingsPage() : base(true, true, true)
        {
            // Any exception here is reported and swallowed, so the page can still be shown with
            // whatever parts were set up before the failure.
            try
            {
                _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
                _tokenApiService = Startup.ServiceProvider.GetService<TokenApiService>();
                _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();
                _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();
                _callingDataManager = Startup.ServiceProvider.GetService<CallingDataManager>();
                _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
                _biometricService = Startup.ServiceProvider.GetService<IBiometricService>();

                // InitializeComponent must run before SetBiometricLabel and SetBiometricToggle,
                // because both write to named controls such as BiometricSwitch that only exist
                // after the XAML is loaded.
                InitializeComponent();

                GetViewModelData();

                SetBiometricLabel();
                SetBiometricToggle();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Performs the same setup steps, in the same order, as the parameterless constructor.
        /// </summary>
        public AccountSettingsPage(bool autoScroll = false) : base(true, true, true)
        {
            try
            {
                _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
                _tokenApiService = Startup.ServiceProvider.GetService<TokenApiService>();
                _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();
                _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();
                _callingDataManager = Startup.ServiceProvider.GetService<CallingDataManager>();
                _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
                _biometricService = Startup.ServiceProvider.GetService<IBiometricService>();

                InitializeComponent();

                GetViewModelData();

                SetBiometricLabel();
                SetBiometricToggle();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #region Override Methods

        protected override void InitViewModel()
        {
            // Each call replaces the view model with a new, empty instance; the fields are filled
            // later by ProcessViewModelData_Async.
            ViewModel = new AccountSettingsViewModel();
        }

        public string GetSubscriptionType()
        {
            string receivedValue = string.Empty;
            // Maps the numeric tier to a display name. For example, a Premium tier with Canceled
            // set gives "Premium Plan (Canceled)", and any tier other than Standard or Premium
            // gives "Unknown Plan".
            switch (UserData.ActiveSubscription.Tier)
            {
                case (int)ALRITRA.Core.Models.Subscription.SubscriptionLevels.Standard:
                    receivedValue = "Standard Plan";
                    break;
                case (int)ALRITRA.Core.Models.Subscription.SubscriptionLevels.Premium:
                    receivedValue = "Premium Plan";
                    break;
                default:
                    receivedValue = "Unknown Plan";
                    break;
            }

            if(UserData.ActiveSubscription.Canceled)
            {
                receivedValue += " (Canceled)";
            }

            return receivedValue;
        }
        
        public string GetSubscriptionDetails()
        {
            string receivedValue = string.Empty;

            // Canceled is checked before Trial, so a canceled trial shows "Subscription End Date"
            // rather than "Trial End Date". All three branches format the same ExpiresDate with
            // the current culture's short date pattern; under en-US that is M/d/yyyy.
            if (UserData.ActiveSubscription.Canceled)
            {
                receivedValue = "Subscription End Date: " + UserData.ActiveSubscription.ExpiresDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                
            }
            else if (UserData.ActiveSubscription.Trial)
            {
                receivedValue = "Trial End Date: " + UserData.ActiveSubscription.ExpiresDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            }
            else
            {
                receivedValue = "Next Billing Date: " + UserData.ActiveSubscription.ExpiresDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            }

            return receivedValue;
        }

        public bool GetAppleDoubleError()
        {
            // Returns true only when the subscription was bought through iOS and HasBillingIssue
            // is true; every other combination returns false.
            if (UserData.ActiveSubscription.Type == ALRITRA.Core.Models.Subscription.SubscriptionTypes.IOS_Purchase && UserData.ActiveSubscription.HasBillingIssue == true)
            { 
                return true;
            }
            else
            { 
                return false;
            }
        }

        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                // The calls are awaited one after another with no early return, so all of them run
                // even when an earlier one returns false.
                bool isAccountInfoFetched = await GetAccountInfo_Async();

                // PhoneInfo is cleared before the phone check runs; ProcessViewModelData_Async
                // later dereferences UserData.PhoneInfo's fields directly.
                UserData.PhoneInfo = null;

                //Get Phone Number
                bool isPhoneInfoFetched = await _userDataManager.UserPhoneInfoEmptyCheck();

                bool isSubscriptionInfoFetched = await _userDataManager.GetUserSubscriptionInfo();

                // The calling balance is refreshed for the CallingMinutes text, but its outcome
                // does not count towards the returned success flag.
                await _callingDataManager.GetCallingBalanceAsync();

                // Returns true only if the account, phone and subscription fetches all report
                // success; any exception returns false.
                return isAccountInfoFetched && isPhoneInfoFetched && isSubscriptionInfoFetched;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }
        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                // A reset performs the same full fetch as the first load.
                return await GetViewModelDataFromApi_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Joins the first and last names with a single space. Nullable flags such as
        /// IsUserMobilePhoneVerified, AllowCallsFromMatchedUser and AllowsVideoCalls count as false
        /// when they have no value.
        /// </summary>
        public override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            //View Model Stuff
            ViewModel.FullName = ViewModel.AccountInfo.FirstName + " " + ViewModel.AccountInfo.LastName;
            ViewModel.EmailAddress = ViewModel.AccountInfo.Email;
            // An empty or null mobile number shows "Not set."; otherwise the number is passed to
            // the North American friendly formatter.
            ViewModel.PhoneNumber = String.IsNullOrEmpty(UserData.PhoneInfo.UserMobilePhone) ? "Not set." : PhoneNumberHelper.FormatNorthAmericanNumberToFriendly(UserData.PhoneInfo.UserMobilePhone);

            ViewModel.PhoneNumberVerified = UserData.PhoneInfo.IsUserMobilePhoneVerified.HasValue ? UserData.PhoneInfo.IsUserMobilePhoneVerified.Value : false;
            ViewModel.MfaEnabled = ViewModel.AccountInfo.MfaSmsEnabled;
            ViewModel.PhoneCallingEnabled = UserData.PhoneInfo.AllowCallsFromMatchedUser.HasValue && UserData.PhoneInfo.AllowCallsFromMatchedUser.Value;
            ViewModel.VideoCallingEnabled = UserData.AllowsVideoCalls.HasValue && UserData.AllowsVideoCalls.Value;
            ViewModel.EmailNotificationsEnabled = ViewModel.AccountInfo.SendNewMessageEmails;
            ViewModel.InAppNotificationsEnabled = AppSettings.ToastNotificationsEnabled;
            ViewModel.SubscriptionType = GetSubscriptionType();
            ViewModel.SubscriptionDetails = GetSubscriptionDetails();
            // Calling minutes are shown only for Premium or higher tiers. With a balance of 45,
            // CallingMinutes reads "Available Minutes: 45".
            ViewModel.ShowCallingMinutes = UserData.ActiveSubscription.Tier >= (int)ALRITRA.Core.Models.Subscription.SubscriptionLevels.Premium ? true : false;
            ViewModel.CallingMinutes = $"Available Minutes: {CallingData.Balance}";
            ViewModel.ShowDoubleAppleBillingError = GetAppleDoubleError();

            return Task.CompletedTask;
        }
        public override void SetOrUpdateView_UI(bool isUpdate)
        {
            // Listeners are removed before the bindings push view-model values into the switches,
            // so that those programmatic changes do not run the toggled handlers. Removing a
            // handler that is not attached has no effect, so repeated updates are harmless.
            DetachSwitchListeners();
            //Basic Stuff
            NameLabel.Text = ViewModel.FullName;
            EmailAddressLabel.Text = ViewModel.EmailAddress;
            PhoneNumberLabel.Text = ViewModel.PhoneNumber;
            
            //Verified Stuff
            UpdatePhoneNumberVerifiedLabel(ViewModel.PhoneNumberVerified);
            
            //Switch Toggles
            MFASwitch.SetBinding(Switch.IsToggledProperty, new Binding(nameof(ViewModel.MfaEnabled), mode: BindingMode.Default, source: ViewModel));
            // Each switch is bound to a view-model property with the view model as its source, so
            // later property changes can flow to the switch without the page setting IsToggled
            // itself.
            RecordedCallingSwitch.SetBinding(Switch.IsToggledProperty, new Binding(nameof(ViewModel.PhoneCallingEnabled), mode: BindingMode.Default, source: ViewModel));
            AllowVideoCallsSwitch.SetBinding(Switch.IsToggledProperty, new Binding(nameof(ViewModel.VideoCallingEnabled), mode: BindingMode.Default, source: ViewModel));
            EmailNotificationsSwitch.SetBinding(Switch.IsToggledProperty, new Binding(nameof(ViewModel.EmailNotificationsEnabled), mode: BindingMode.Default, source: ViewModel));
            ToastNotificationsSwitch.SetBinding(Switch.IsToggledProperty, new Binding(nameof(ViewModel.InAppNotificationsEnabled), mode: BindingMode.Default, source: ViewModel));

            //Subscription
            SubscriptionPlanLabel.Text = ViewModel.SubscriptionType;
            SubscriptionInfoLabel.Text = ViewModel.SubscriptionDetails;

            //Calling
            CallingMinutesLayout.IsVisible = ViewModel.ShowCallingMinutes;
            CallingMinutesLabel.Text = ViewModel.CallingMinutes;

            // For tiers below Premium the description labels get the text for recorded calls; at
            // Premium or above they keep the text they already had.
            if (UserData.ActiveSubscription.Tier < (int)ALRITRA.Core.Models.Subscription.SubscriptionLevels.Premium)
            {
                CallingDescriptionLabel.Text = "Receive recorded phone calls.";
                VideoCallingDescriptionLabel.Text = "Receive recorded video calls.";
            }

            //Alert Bar
            DoubleBillingAlertBar.SetBinding(StackLayout.IsVisibleProperty, new Binding(nameof(ViewModel.ShowDoubleAppleBillingError), mode: BindingMode.Default, source: ViewModel));

            HideLoadingIndicator();
            // Reattached last so that every user toggle after this point reaches its handler
            // exactly once.
            AttachSwitchListeners();
        }
        public override void GetViewModelDataFromApiFailed_UI()
        {
            // Hides the spinner and shows the error view; RetryButton_Clicked then starts a new
            // load through ResetViewModelData.
            HideLoadingIndicator();
            SetErrorViewIsVisible(true);
        }

        protected override void OnAppearing()
        {
            try
            {
                // Data is reloaded only on later appearances; before FirstLoadComplete is set, the
                // load started in the constructor is relied on. base.OnAppearing still runs if the
                // reload throws.
                if (FirstLoadComplete)
                {
                    ResetViewModelData();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

            base.OnAppearing();
        }

        #endregion

        #region Private Methods

        private void UpdatePhoneNumberVerifiedLabel(bool? verified)
        {
            // The label changes are queued to the main thread, so they may run after this method
            // has returned.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (verified.HasValue)
                    {
                        PhoneNumberVerifiedLabel.IsVisible = true;
                        PhoneNumberVerifiedLabel.Text = verified.Value ? "Verified" : "Unverified";
                        PhoneNumberVerifiedLabel.TextColor = Color.FromHex(verified.Value ? "#389575" : "#d63927");
                    }
                    else
                    {
                        PhoneNumberVerifiedLabel.Text = "Unverified";
                        PhoneNumberVerifiedLabel.TextColor = Color.FromHex("#d63927");
                    }
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            });
        }
        private void HideLoadingIndicator()
        {
            // Queued to the main thread like the other UI helpers, so it is safe to call from the
            // async load steps.
            Device.BeginInvokeOnMainThread(() => { LoadingIndicator.IsVisible = false; });
        }

        private void SetErrorViewIsVisible(bool isVisible)
        {
            Device.BeginInvokeOnMainThread(() => { ErrorStackLayout.IsVisible = isVisible; });
        }

        private void AttachSwitchListeners()
        {
            MFASwitch.Toggled += MfaSwitchToggled_Async;
            RecordedCallingSwitch.Toggled += RecordedCallingSwitch_ToggledAsync;
            AllowVideoCallsSwitch.Toggled += VideoCallingSwitchToggled_Async;
            EmailNotificationsSwitch.Toggled += EmailNotificationsSwitch_ToggledAsync;
            ToastNotificationsSwitch.Toggled += ToastNotificationsSwitch_ToggledAsync;
        }

        private void DetachSwitchListeners()
        {
            MFASwitch.Toggled -= MfaSwitchToggled_Async;
            RecordedCallingSwitch.Toggled -= RecordedCallingSwitch_ToggledAsync;
            AllowVideoCallsSwitch.Toggled -= VideoCallingSwitchToggled_Async;
            EmailNotificationsSwitch.Toggled -= EmailNotificationsSwitch_ToggledAsync;
            ToastNotificationsSwitch.Toggled -= ToastNotificationsSwitch_ToggledAsync;
        }

        private async Task OpenVerificationPageAsync(bool enableMfa = false)
        {
            try
            {
                // The phone info is refreshed before the verification page is pushed. The
                // enableMfa argument is not passed on to the page.
                await _userDataManager.GetUserPhoneInfo();

                await PushNavigationPage(new PhoneNumberVerifyPage(), false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        #region Event Handlers

        private void PasswordNavigationButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                App.MainNavigationService.Flyout_NavToChangePassword();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task GoToWebsite()
        {
             // Requests a temporary web token and adds it, URL-encoded, as the z query parameter,
             // so that characters such as +, / or = in the token cannot break the query string.
             GetTempWebTokenResults webTokenResult = await _tokenApiService.GetTempWebTokenAsync();
            if (webTokenResult.Success)
            {
                string encodedAuthToken = System.Net.WebUtility.UrlEncode(webTokenResult.AuthToken);
                string url = AppSettings.WebsiteAccountSettingsUrl + "?z=" + encodedAuthToken;
                BrowserLaunchOptions browserOptions = new BrowserLaunchOptions();
                bool result = await Browser.OpenAsync(new Uri(url), browserOptions);
                // The same alert is shown when the browser reports it could not open the page and
                // when the token request fails.
                if (!result)
                {
                    AlertConfig alert = new AlertConfig();
                    alert.Title = "Manage Subscription";
                    alert.Message = "Your current subscription cannot be managed on this App. Please use the DraneVel website.";
                    UserDialogs.Instance.Alert(alert);
                }
            }
            else
            {
                AlertConfig alert = new AlertConfig();
                alert.Title = "Manage Subscription";
                alert.Message = "Your current subscription cannot be managed on this App. Please use the DraneVel website.";
                UserDialogs.Instance.Alert(alert);
            }
        }

        private void RetryButton_Clicked(object sender, EventArgs e)
        {
            ResetViewModelData();
        }

        private async void ChangeNameTapped_Async(object sender, EventArgs e)
        {
            try
            {
                // The name page starts from the names held in UserData rather than from the view
                // model.
                await PushNavigationPage(new ChangeNamePage(UserData.FirstName, UserData.LastName), false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ChangeEmailAddressTapped_Async(object sender, EventArgs e)
        {
            try
            {
                // The email tap is ignored until the account info has been loaded into the view
                // model.
                if (ViewModel.AccountInfo == null)
                {
                    return;
                }

                await PushNavigationPage(new ChangeEmailPage(ViewModel.AccountInfo.Email), false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ChangePhoneNumberTapped_Async(object sender, EventArgs e)
        {
            try
            {
                await OpenVerificationPageAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// As an async void event handler, it needs its own try/catch, because an exception
        /// escaping it would not be caught by any caller.
        /// </summary>
        private async void MfaSwitchToggled_Async(object sender, ToggledEventArgs e)
        {
            try
            {
                // Passes false as the first argument and the switch's new state as the second.
                await ToggleMFASwitch(false, e.Value);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SetBiometricLabel()
        {
            // Resolves the biometric service from the provider again and sets the label and switch
            // from the device's biometric type.
            var biometricService = Startup.ServiceProvider.GetService<IBiometricService>();
            AuthenticationType authenticationType = biometricService.GetBiometricType();

            // With no biometrics, the row is greyed out, an explanation is shown and the switch is
            // disabled. Fingerprint and Face only change the label text, and any other type leaves
            // the XAML text in place.
            if (authenticationType == AuthenticationType.None)
            {
                BiometricTypeLabel.Text = "Sign in with biometrics";
                BMUnsupportedLabel.Text = "Your device does not support biometrics";
                BMUnsupportedLabel.IsVisible = true;

                BiometricTypeLabel.TextColor = Color.FromHex("#6f6f6f");

                BiometricSwitch.IsEnabled = false;
            }

            if (authenticationType == AuthenticationType.Fingerprint)
            {
                BiometricTypeLabel.Text = "Sign in with Touch ID";
            }

            if (authenticationType == AuthenticationType.Face)
            {
                BiometricTypeLabel.Text = "Sign in with Face ID";
            }
        }

        /// <summary>
        /// This should fix the issue where the toggle trigger the check user before the current user logs in
        /// after system goes back to active.
        /// </summary>
        private void SetBiometricToggle()
        {
            // The switch is on only when biometrics are enabled in settings and the stored
            // biometric user ID matches the current user; in every other case it is set to off.
            if (AppSettings.BiometricsEnabled)
            {
                //Check if userID still matches. 
                if (_biometricService.IsBiometricUserIDSame())
                {
                    //Temporarily remove the listener
                    BiometricSwitch.Toggled -= BiometricSwitchToggled_Async;
                    // The handler is removed around this assignment so that setting the state from
                    // code does not call ToggleBiometricSwitch.
                    BiometricSwitch.IsToggled = true;
                    //Reattach the listener
                    BiometricSwitch.Toggled += BiometricSwitchToggled_Async;
                }
                else
                {
                    //Temporarily remove the listener
                    BiometricSwitch.Toggled -= BiometricSwitchToggled_Async;
                    BiometricSwitch.IsToggled = false;
                    //Reattach the listener
                    BiometricSwitch.Toggled += BiometricSwitchToggled_Async;
                }
            }
            else
            {
                //Temporarily remove the listener
                BiometricSwitch.Toggled -= BiometricSwitchToggled_Async;
                BiometricSwitch.IsToggled = false;
                //Reattach the listener
                BiometricSwitch.Toggled += BiometricSwitchToggled_Async;
            }
        }

        /// <summary>
        /// Forwards the user's new switch state to ToggleBiometricSwitch and reports any exception,
        /// since this async void handler has no caller to catch it.
        /// </summary>
        private async void BiometricSwitchToggled_Async(object sender, ToggledEventArgs e)
        {
            try
            {
                await ToggleBiometricSwitch(false, e.Value);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion
    }
}
