/*
 * A Xamarin.Forms account page for a free user. It loads account details, phone info, subscription
 * and calling balance, then shows the name, email and phone number along with MFA and biometric
 * sign-in switches. The constructor resolves every service and then calls InitPage, which starts
 * the API load. ProcessViewModelData_Async reads ViewModel.AccountInfo and UserData.PhoneInfo, so
 * it depends on a fetch having filled them first. Whenever the code sets the biometric switch
 * itself, it detaches the toggle handler first so that the setting is not treated as a user
 * action. Four state methods choose which of the loading, error, disconnected and feature views is
 * visible.
 */
namespace JaltaRix.Rebrand.Pages.Account.GeneralInfo
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Plugin.Fingerprint.Abstractions;
    using JaltaRix.Data;
    using JaltaRix.Biometrics;
    using JaltaRix.Helpers;
    using JaltaRix.Managers;
    using JaltaRix.Managers.Communication;
    using JaltaRix.Rebrand.Enums;
    using JaltaRix.Rebrand.ViewModels.Features.Account.GeneralInfo;
    using JaltaRix.Services.Api;
    using ALRITRA.Core.DTOs;
    using ALRITRA.Core.DTOs.Signup.Results;
    using ALRITRA.Core.Enums;
    using ALRITRA.Core.Helpers;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class FreeUserGeneralView
    {
        // Private services/managers
        private readonly MyAccountApiService _myAccountApiService;
        /// <summary>
        /// Each of these readonly fields is resolved once in the constructor from
        /// Startup.ServiceProvider and is not reassigned afterwards.
        /// </summary>
        private readonly TokenApiService _tokenApiService;
        private readonly TermsOfServiceApiService _termsOfServiceApiService;
        private readonly CallingApiService _callingApiService;
        private readonly CallingDataManager _callingDataManager;
        private readonly UserDataManager _userDataManager;
        private readonly IBiometricService _biometricService;
        private readonly SignUpApiService _signUpApiService;

        public FreeUserGeneralView() : base(true, true, true)
        {
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
            _tokenApiService = Startup.ServiceProvider.GetService<TokenApiService>();
            _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();
            _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();
            _callingDataManager = Startup.ServiceProvider.GetService<CallingDataManager>();
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
            _biometricService = Startup.ServiceProvider.GetService<IBiometricService>();
            _signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
            // The services are resolved before InitializeComponent and InitPage, so they are
            // already available when InitPage starts loading from the API.
            InitializeComponent();

            // InitPage runs after InitializeComponent because it updates the page UI, which needs
            // the XAML controls to exist.
            InitPage();
        }

        protected override void InitPage()
        {
            // The UI is set from the current state first, and only then does the API fetch begin.
            UpdatePageUIFromState();
            GetDataFromAPI();
        }

        protected override void InitViewModel()
        {
            // Both the fetch methods and ProcessViewModelData_Async write into the view model
            // created here.
            ViewModel = new FreeUserGeneralPageViewModel();
        }

        /// <summary>
        /// Returns true only when the account, phone and subscription fetches all succeed. The
        /// calling balance is awaited, but its result does not count. Any exception is reported and
        /// yields false.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                var fetchedAccountInfo = await GetAccountInfo_Async();
                // The cached phone info is cleared before UserPhoneInfoEmptyCheck, so the check
                // starts from an empty value rather than whatever an earlier load left behind.
                UserData.PhoneInfo = null;
                var fetchedNumberInfo = await _userDataManager.UserPhoneInfoEmptyCheck();
                var fetchedUserSubscription = await _userDataManager.GetUserSubscriptionInfo();
                await _callingDataManager.GetCallingBalanceAsync();
                // Every fetch has already run by this point. For example, if the account fetch
                // fails while phone and subscription succeed, the result is false, but phone and
                // subscription data are still stored.
                return
                    fetchedAccountInfo &&
                    fetchedNumberInfo &&
                    fetchedUserSubscription;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Performs the same sequence as GetViewModelDataFromApi_Async: account info, a
        /// cleared-then-checked phone info, subscription, then calling balance.
        /// </summary>
        public override async Task<bool> UpdateViewModelDataFromApi_Async()
        {
            try
            {
                var fetchedAccountInfo = await GetAccountInfo_Async();
                UserData.PhoneInfo = null;
                var fetchedNumberInfo = await _userDataManager.UserPhoneInfoEmptyCheck();
                var fetchedUserSubscription = await _userDataManager.GetUserSubscriptionInfo();
                await _callingDataManager.GetCallingBalanceAsync();
                return
                    fetchedAccountInfo &&
                    fetchedNumberInfo &&
                    fetchedUserSubscription;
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
                // The inner method catches its own exceptions, so this catch only sees anything
                // that escapes it.
                return await GetViewModelDataFromApi_Async();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Derives the display fields from the fetched data and completes synchronously. If
        /// AccountInfo or PhoneInfo is null, the exception is reported and any fields not yet
        /// assigned keep their previous values.
        /// </summary>
        public override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            try
            {
                // Concatenating string, char and string gives, for example, "Ann" + ' ' + "Lee" =
                // "Ann Lee".
                ViewModel.FullName = ViewModel.AccountInfo.FirstName + ' ' + ViewModel.AccountInfo.LastName;
                // A null or empty mobile number produces the fallback text. Any other number is
                // passed to the North American friendly formatter.
                ViewModel.PhoneNumber = !string.IsNullOrEmpty(UserData.PhoneInfo.UserMobilePhone) ? ALRITRA.Core.Helpers.PhoneNumberHelper.FormatNorthAmericanNumberToFriendly(UserData.PhoneInfo.UserMobilePhone) : "No mobile phone number provided";
                // The property pattern maps a null flag to false, so only an explicit true counts
                // as verified.
                ViewModel.PhoneNumberVerified = UserData.PhoneInfo.IsUserMobilePhoneVerified is { } value && value;
                ViewModel.MfaEnabled = ViewModel.AccountInfo.MfaSmsEnabled;
                ViewModel.EmailAddress = ViewModel.AccountInfo.Email;

                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Because this is async void, the try/catch is the only thing that handles failures. The
        /// labels and switches are set first, and the unmatched-account request is awaited last.
        /// </summary>
        public override async void SetOrUpdatePage_UI(bool isUpdate)
        {
            try
            {
                NameLabel.ItemDescription = ViewModel.FullName;
                EmailLabel.ItemDescription = ViewModel.EmailAddress;
                PhoneNumberLabel.ItemDescription = ViewModel.PhoneNumber;

                // The verified flag is passed on as-is; the method it is passed to updates the
                // icon on the main thread.
                UpdatePhoneNumberVerifiedLabel(ViewModel.PhoneNumberVerified);

                SetBiometricLabel();
                SetBiometricToggle();
                MFASwitch.SwitchIsToggled = ViewModel.MfaEnabled;

                var inviteCode = await GetUnmatchedAccountInfo();
                // The match code from the unmatched-account result is stored on the view model as
                // the invite code.
                ViewModel.InviteCode = inviteCode.Value.MatchCode;

                await HandleUnmatchedAccountInfoResults(inviteCode);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// The unmatched-account result is copied into ViewModel.UnmatchedInfo only when the
        /// request succeeded. A failed result leaves the previous value in place.
        /// </summary>
        private async Task HandleUnmatchedAccountInfoResults(ApiRequestResult<GetUnmatchedAccountInfoResult, GetUnmatchedAccountInfoError> result)
        {
            try
            {
                if (result.Success)
                {
                    ViewModel.UnmatchedInfo = result.Value;

                    // The connected co-parent's MFA flag is read only when the co-parent's first
                    // name, last name and the child's first name are all non-empty.
                    if (!string.IsNullOrEmpty(ViewModel.UnmatchedInfo.CoparentFirstName)
                        && !string.IsNullOrEmpty(ViewModel.UnmatchedInfo.CoparentLastName)
                        && !string.IsNullOrEmpty(ViewModel.UnmatchedInfo.ChildFirstName)){

                        var isCoParentConnectedMfaEnabled = result.Value.MfaSmsEnabled;

                    }
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// If the request throws, a result built with false is returned, which
        /// HandleUnmatchedAccountInfoResults treats as unsuccessful.
        /// </summary>
        private async Task<ApiRequestResult<GetUnmatchedAccountInfoResult, GetUnmatchedAccountInfoError>> GetUnmatchedAccountInfo()
        {
            try
            {
                return await _signUpApiService.GetUnmatchedAccountInfoAsync();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return new ApiRequestResult<GetUnmatchedAccountInfoResult, GetUnmatchedAccountInfoError>(false);
            }
        }

        private void RefreshView_Refreshing(object sender, EventArgs e)
        {
            // Pull-to-refresh goes through the base reset path, which leads to
            // ResetViewModelDataFromApi_Async.
            ResetViewModelData();
        }

        /// <summary>
        /// The fetched Value is assigned even when Success is false, so AccountInfo is replaced on
        /// every call that does not throw. Only the Success flag is returned.
        /// </summary>
        public async Task<bool> GetAccountInfo_Async()
        {
            try
            {
                var requestResult = await _myAccountApiService.GetAccountInfoAsync();
                ViewModel.AccountInfo = requestResult.Value;
                return requestResult.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }

        }

        /// <summary>
        /// The biometric service is resolved again from the provider here instead of using the
        /// field. The three checks are independent, so any other type leaves the title unchanged.
        /// </summary>
        private void SetBiometricLabel()
        {
            // Check the biometric type to display the correct naming
            var service = Startup.ServiceProvider.GetService<IBiometricService>();
            AuthenticationType type = service.GetBiometricType();

            // Biometrics are not available on the phone
            if (type == AuthenticationType.None)
            {
                // When biometrics are unsupported, the generic title and explanation are shown and
                // the switch is disabled.
                BiometricSwitch.ItemTitle = "Sign in with biometrics";
                BiometricSwitch.ItemDescription = "Your device does not support biometrics";

                // Disable the switchmenuitem
                BiometricSwitch.IsEnabled = false;
            }

            // Check to see if they use fingerprint
            if (type == AuthenticationType.Fingerprint)
            {
                // Change the Sign in with Touch ID label
                BiometricSwitch.ItemTitle = "Sign in with Touch ID";
            }

            // Check to see if they use face id
            if (type == AuthenticationType.Face)
            {
                // Change the Sign in with Face ID label
                BiometricSwitch.ItemTitle = "Sign in with Face ID";
            }
        }

        /// <summary>
        /// The switch is shown on only when biometrics are enabled and the current user is the one
        /// who set them up. In every other case it is shown off.
        /// </summary>
        private void SetBiometricToggle()
        {

            // Check to see if biometrics are enabled
            if (AppSettings.BiometricsEnabled)
            {
                // Check to see if the user (person switching between accounts) is the same as the one that did the biometric signup
                if (_biometricService.IsBiometricUserIDSame())
                {
                    // We need to set the toggle when inititalizing the page
                    BiometricSwitch.SwitchToggledEvent -= BiometricSwitchToggled_Async;

                    BiometricSwitch.SwitchIsToggled = true;

                    BiometricSwitch.SwitchToggledEvent += BiometricSwitchToggled_Async;
                }
                else
                {
                    // We need to set the toggle when inititalizing the page.  
                    BiometricSwitch.SwitchToggledEvent -= BiometricSwitchToggled_Async;

                    BiometricSwitch.SwitchIsToggled = false;

                    BiometricSwitch.SwitchToggledEvent += BiometricSwitchToggled_Async;
                }
            }
            else
            {
                // We need to set the toggle when inititalizing the page.  
                BiometricSwitch.SwitchToggledEvent -= BiometricSwitchToggled_Async;

                // Not enabled so toggle it off
                BiometricSwitch.SwitchIsToggled = false;

                BiometricSwitch.SwitchToggledEvent += BiometricSwitchToggled_Async;
            }
        }

        /// <summary>
        /// Because this is an async void event handler, exceptions are caught here. e.Value is the
        /// switch's new state.
        /// </summary>
        private async void BiometricSwitchToggled_Async(object sender, ToggledEventArgs e)
        {
            try
            {
                // Toggle the switch and make the popup appear for the user to sign in
                await ToggleBiometricSwitch(initialSetup: false, value: e.Value);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// With initialSetup, the value is only displayed, silently. Otherwise, turning the switch
        /// on runs the biometric signup, and turning it off disables biometrics in AppSettings.
        /// </summary>
        private async Task ToggleBiometricSwitch(bool initialSetup, bool value)
        {
            try
            {
                // Initial setup only
                if (initialSetup)
                {
                    BiometricSwitch.SwitchToggledEvent -= BiometricSwitchToggled_Async;

                    // Set the switch value
                    BiometricSwitch.SwitchIsToggled = value;

                    BiometricSwitch.SwitchToggledEvent += BiometricSwitchToggled_Async;
                }
                else // Turn it on after the initial setup
                {
                    // See if user toggled it on
                    if (value)
                    {
                        // Initiate biometrics signup if not enabled
                        await _biometricService.InitiateBiometricsProcessAsync(AppSettings.UserID, BiometricService.BiometricSender.AccountSettings);

                        // Check if the biometric signup process was successful (set to true). If not we want to turn the toggle back to off.
                        if (AppSettings.BiometricsEnabled)
                        {
                            BiometricSwitch.SwitchToggledEvent -= BiometricSwitchToggled_Async;

                            BiometricSwitch.SwitchIsToggled = true;

                            // Track the settings change
                            _eventTrackingService.TrackSettingsBiometricsEnabled();

                            BiometricSwitch.SwitchToggledEvent += BiometricSwitchToggled_Async;
                        }
                        else // Turn the toggle back off
                        {
                            BiometricSwitch.SwitchToggledEvent -= BiometricSwitchToggled_Async;

                            BiometricSwitch.SwitchIsToggled = false;

                            // Track the settings change
                            _eventTrackingService.TrackSettingsBiometricsDisabled();

                            BiometricSwitch.SwitchToggledEvent += BiometricSwitchToggled_Async;
                        }
                    }
                    else // Turn it off
                    {
                        // The switch is set with the handler detached, and the setting is cleared
                        // only after the handler has been reattached.
                        BiometricSwitch.SwitchToggledEvent -= BiometricSwitchToggled_Async;

                        BiometricSwitch.SwitchIsToggled = value;

                        BiometricSwitch.SwitchToggledEvent += BiometricSwitchToggled_Async;

                        // Disable biometrics
                        AppSettings.BiometricsEnabled = false;

                        // Track the settings change
                        _eventTrackingService.TrackSettingsBiometricsDisabled();
                    }
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void UpdatePhoneNumberVerifiedLabel(bool? verified)
        {
            // The icon properties are changed on the main thread, which also lets callers off the
            // UI thread use this method.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // A null flag leaves the icon exactly as it was.
                    if (verified.HasValue)
                    {
                        if (verified.Value)
                        {
                            // Set the checkmark icon
                            PhoneNumberLabel.IconIsVisible = true;
                            PhoneNumberLabel.IconResourceId = "bc-icons-checkmark-circle.svg";
                        }
                        else
                        {
                            // Hide the icon and set the red x icon
                            PhoneNumberLabel.IconIsVisible = false;
                            PhoneNumberLabel.IconResourceId = "bc-icons-x-circle-red.svg";
                        }
                    }
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }

        /// <summary>
        /// Each state method shows at most one of the four views.
        /// </summary>
        protected override void SetLoadingState()
        {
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
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            // The welcome state hides all four views.
            FeatureView.IsVisible = false;
        }

        protected override void SetDisconnectedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            FeatureView.IsVisible = false;
        }
    }
}
