/*
 * Shows the account's name, email and mobile number with its verification state, and lets the user
 * switch biometric sign-in and SMS multi-factor authentication on or off. The constructor resolves
 * services and builds the XAML, then InitPage starts a load that fetches the account, phone,
 * subscription and calling data. ProcessViewModelData_Async maps that data into the view model,
 * and SetOrUpdatePage_UI copies the view model into the controls. Switch handlers call the
 * biometric service or the MFA endpoints, write flags and tokens into the shared AppSettings and
 * UserData stores, and often reload the page through UpdateViewModel. Handlers are unhooked while
 * code sets a switch, so only user taps reach them.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Rebrand.Pages.Account.GeneralInfo;
using JaltaRix.Rebrand.Pages.Navigation;
using JaltaRix.Rebrand.ViewModels.Features.Account.GeneralInfo;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.UserAccount.Requests;
using ALRITRA.Core.DTOs.UserAccount.Results;
using ALRITRA.Core.Models.UserAccount;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALRITRA.Core.Helpers;
using JaltaRix.Managers.Communication;
using JaltaRix.Services.Api;
using JaltaRix.Managers;
using JaltaRix.Biometrics;
using JaltaRix.Data;
using Plugin.Fingerprint.Abstractions;
using static JaltaRix.Biometrics.BiometricService;

namespace JaltaRix.Rebrand.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralInfoPage : BaseSubPage<GeneralInfoPageViewModel>
    {
        private readonly MyAccountApiService _myAccountApiService;
        private readonly TokenApiService _tokenApiService;
        private readonly TermsOfServiceApiService _termsOfServiceApiService;
        private readonly CallingApiService _callingApiService;
        private readonly CallingDataManager _callingDataManager;
        private readonly UserDataManager _userDataManager;
        private readonly IBiometricService _biometricService;

        /// <summary>
        /// Services are resolved before InitializeComponent, and InitPage runs last.
        /// AttachNavigation and InitPage both use controls created by InitializeComponent, so they
        /// must come after it.
        /// </summary>
        public GeneralInfoPage() : base(usePageState: true)
        {
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
            _tokenApiService = Startup.ServiceProvider.GetService<TokenApiService>();
            _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();
            _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();
            _callingDataManager = Startup.ServiceProvider.GetService<CallingDataManager>();
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
            _biometricService = Startup.ServiceProvider.GetService<IBiometricService>();

            InitializeComponent();

            AttachNavigation(PageHeader, PageFooter);

            InitPage();
        }

        #region PAGE AND VIEWMODEL SETUP METHODS

        /// <summary>
        /// Applies the current page state to the UI before the API load starts. GetDataFromAPI is
        /// called without await, so the constructor and UpdateViewModel return before any data
        /// arrives.
        /// </summary>
        protected override void InitPage()
        {
            UpdatePageUIFromState();

            GetDataFromAPI();
        }

        protected override void InitViewModel()
        {
            ViewModel = new GeneralInfoPageViewModel();
        }

        /// <summary>
        /// Runs four fetches in sequence: account info, phone info, subscription, then calling
        /// balance. Returns true only when the first three report success; the calling balance
        /// result is awaited but does not affect the return value. Any exception is reported to
        /// Raygun and turns into false.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                bool fetchedAccountInfo = await GetAccountInfo_Async();

                // Phone info is cleared before the check, so no value from an earlier load is left
                // in it when UserPhoneInfoEmptyCheck runs.
                UserData.PhoneInfo = null;
                bool fetchedNumberInfo = await _userDataManager.UserPhoneInfoEmptyCheck();

                bool fetchedUserSubscription = await _userDataManager.GetUserSubscriptionInfo();

                await _callingDataManager.GetCallingBalanceAsync();

                return fetchedAccountInfo
                    && fetchedNumberInfo
                    && fetchedUserSubscription;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Makes exactly the same calls in the same order as GetViewModelDataFromApi_Async, so an
        /// update and a first load fetch the same data.
        /// </summary>
        public override async Task<bool> UpdateViewModelDataFromApi_Async()
        {
            try
            {
                bool fetchedAccountInfo = await GetAccountInfo_Async();

                UserData.PhoneInfo = null;
                bool fetchedNumberInfo = await _userDataManager.UserPhoneInfoEmptyCheck();

                bool fetchedUserSubscription = await _userDataManager.GetUserSubscriptionInfo();

                await _callingDataManager.GetCallingBalanceAsync();

                return fetchedAccountInfo
                    && fetchedNumberInfo
                    && fetchedUserSubscription;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// A reset is handled as a full first load.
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
        /// Derives the display fields from AccountInfo and UserData.PhoneInfo. For example,
        /// FirstName "Ana" and LastName "Diaz" give FullName "Ana Diaz". If any step throws, the
        /// exception is reported and the fields assigned before the failure keep their new values.
        /// </summary>
        public override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            try
            {
                ViewModel.FullName = $"{ViewModel.AccountInfo.FirstName} {ViewModel.AccountInfo.LastName}";
                // The helper only runs on a non-empty number; a null or empty number becomes
                // string.Empty. That empty value later makes the phone row show its "No mobile
                // phone number provided" text.
                ViewModel.PhoneNumber = !string.IsNullOrEmpty(UserData.PhoneInfo.UserMobilePhone) ? PhoneNumberHelper.FormatNorthAmericanNumberToFriendly(UserData.PhoneInfo.UserMobilePhone) : string.Empty;
                // An unknown (null) verification flag is treated as unverified.
                ViewModel.PhoneNumberVerified = UserData.PhoneInfo.IsUserMobilePhoneVerified.HasValue ? UserData.PhoneInfo.IsUserMobilePhoneVerified.Value : false;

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
        /// Pushes the view model into the controls. The MFA listener is detached first and
        /// reattached last, so setting MFASwitch from data does not run MfaSwitchToggled_Async and
        /// send an enable or disable request. The -= then += pair also keeps one subscription when
        /// this method runs repeatedly.
        /// </summary>
        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            try
            {
                DetachSwitchListeners();

                NameLabel.ItemDescription = ViewModel.FullName;
                EmailLabel.ItemDescription = ViewModel.EmailAddress;
                PhoneNumberLabel.ItemDescription = ViewModel.PhoneNumber;
                // The phone row update is queued to the main thread, so it runs after the
                // assignments above. It can replace the description set on the previous line.
                UpdatePhoneNumberVerifiedLabel(ViewModel.PhoneNumberVerified, ViewModel.PhoneNumber);

                SetBiometricLabel();
                SetBiometricToggle();

                MFASwitch.SwitchIsToggled = ViewModel.MfaEnabled;

                AttachSwitchListeners();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// A pull-to-refresh takes the base reset path instead of calling InitPage.
        /// </summary>
        private void RefreshView_Refreshing(object sender, EventArgs e)
        {
            ResetViewModelData();
        }

        #endregion

        #region API CALLS

        /// <summary>
        /// Stores result.Value in the view model whatever the outcome, and reports success through
        /// the return value only.
        /// </summary>
        public async Task<bool> GetAccountInfo_Async()
        {
            try
            {
                var result = await _myAccountApiService.GetAccountInfoAsync();
                ViewModel.AccountInfo = result.Value;
                return result.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        #endregion

        #region TOGGLE BUTTONS

        #region BIOMETRIC TOGGLE

        /// <summary>
        /// Picks the biometric row's title from the device's biometric type. With no biometrics the
        /// row is disabled and explains why, and the method returns early. Fingerprint gives "Touch
        /// ID" and Face gives "Face ID". Any other type keeps the title set in XAML.
        /// </summary>
        private void SetBiometricLabel()
        {
            IBiometricService biometricService = Startup.ServiceProvider.GetService<IBiometricService>();

            AuthenticationType authenticationType = biometricService.GetBiometricType();

            if (authenticationType == AuthenticationType.None)
            {
                BiometricSwitch.ItemTitle = "Sign in with biometrics";
                BiometricSwitch.ItemDescription = "Your device does not support biometrics";
                BiometricSwitch.IsEnabled = false;
                return;
            }
            if (authenticationType == AuthenticationType.Fingerprint)
            {
                BiometricSwitch.ItemTitle = "Sign in with Touch ID";
            }

            if (authenticationType == AuthenticationType.Face)
            {
                BiometricSwitch.ItemTitle = "Sign in with Face ID";
            }
        }

        /// <summary>
        /// The switch shows on only when biometrics are enabled in settings and the service reports
        /// the same user ID; every other case shows off. Each branch unhooks the handler around the
        /// assignment, so this display update never starts enrolment.
        /// </summary>
        private void SetBiometricToggle()
        {
            if (AppSettings.BiometricsEnabled)
            {
                if (_biometricService.IsBiometricUserIDSame())
                {
                    BiometricSwitch.SwitchToggledEvent -= BiometricSwitchToggled_Async;
                    BiometricSwitch.SwitchIsToggled = true;
                    BiometricSwitch.SwitchToggledEvent += BiometricSwitchToggled_Async;
                }
                else
                {
                    BiometricSwitch.SwitchToggledEvent -= BiometricSwitchToggled_Async;
                    BiometricSwitch.SwitchIsToggled = false;
                    BiometricSwitch.SwitchToggledEvent += BiometricSwitchToggled_Async;
                }
            }
            else
            {
                BiometricSwitch.SwitchToggledEvent -= BiometricSwitchToggled_Async;
                BiometricSwitch.SwitchIsToggled = false;
                BiometricSwitch.SwitchToggledEvent += BiometricSwitchToggled_Async;
            }
        }

        /// <summary>
        /// Forwards a user tap as a non-initial change with the new switch value.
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

        /// <summary>
        /// With initialSetup the value is applied silently. Turning the switch on runs the
        /// enrolment flow, then reads AppSettings.BiometricsEnabled to choose the final position.
        /// If the flow did not enable biometrics, the switch goes back to off and a disable event
        /// is tracked. Turning it off clears the setting directly.
        /// </summary>
        private async Task ToggleBiometricSwitch(bool initialSetup, bool value)
        {
            try
            {
                if (initialSetup)
                {
                    BiometricSwitch.SwitchToggledEvent -= BiometricSwitchToggled_Async;
                    BiometricSwitch.SwitchIsToggled = value;
                    BiometricSwitch.SwitchToggledEvent += BiometricSwitchToggled_Async;
                    return;
                }

                // The final position comes from the settings flag after enrolment, not from the
                // tapped value.
                if (value)
                {
                    await _biometricService.InitiateBiometricsProcessAsync(AppSettings.UserID, BiometricSender.AccountSettings);

                    if (AppSettings.BiometricsEnabled)
                    {
                        BiometricSwitch.SwitchToggledEvent -= BiometricSwitchToggled_Async;
                        BiometricSwitch.SwitchIsToggled = true;

                        _eventTrackingService.TrackSettingsBiometricsEnabled();

                        BiometricSwitch.SwitchToggledEvent += BiometricSwitchToggled_Async;
                    }
                    else
                    {
                        BiometricSwitch.SwitchToggledEvent -= BiometricSwitchToggled_Async;
                        BiometricSwitch.SwitchIsToggled = false;
                        _eventTrackingService.TrackSettingsBiometricsDisabled();
                        BiometricSwitch.SwitchToggledEvent += BiometricSwitchToggled_Async;
                    }
                }
                else
                {
                    BiometricSwitch.SwitchToggledEvent -= BiometricSwitchToggled_Async;
                    BiometricSwitch.SwitchIsToggled = value;
                    BiometricSwitch.SwitchToggledEvent += BiometricSwitchToggled_Async;
                    AppSettings.BiometricsEnabled = false;
                    _eventTrackingService.TrackSettingsBiometricsDisabled();
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        #endregion

        #region MFA TOGGLE

        /// <summary>
        /// Forwards a user tap as a non-initial change with the new switch value.
        /// </summary>
        private async void MfaSwitchToggled_Async(object sender, ToggledEventArgs e)
        {
            try
            {
                await ToggleMFASwitch(false, e.Value);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Enabling with a verified phone sends a code to that number straight away. With an
        /// unverified phone the user goes to EnableMFAPage, which receives this page. Disabling
        /// calls the API and, on success, clears the stored MFA state and saves any new tokens it
        /// returns.
        /// </summary>
        private async Task ToggleMFASwitch(bool initialSetup, bool value)
        {
            try
            {
                if (initialSetup)
                {
                    MFASwitch.SwitchToggledEvent -= MfaSwitchToggled_Async;
                    MFASwitch.SwitchIsToggled = value;
                    MFASwitch.SwitchToggledEvent += MfaSwitchToggled_Async;
                    return;
                }

                if (value)
                {
                    if (ViewModel.PhoneNumberVerified)
                    {
                        await SendMFACodeAsync(UserData.PhoneInfo.UserMobilePhone, false);
                    }
                    else
                    {
                        await PushPageAsync(new EnableMFAPage(this), false);
                    }
                }
                else
                {
                    var req = new DisableMfaSmsRequest();
                    // Tells the server whether biometrics are on. The biometric token is replaced
                    // below only when biometrics are enabled.
                    req.UseBiometrics = AppSettings.BiometricsEnabled;
                    var result = await _myAccountApiService.DisableMfaSmsAsync(req);
                    // On failure nothing is stored; an error is shown and the page reloads, which
                    // puts the MFA switch back to the server's state.
                    if (result.Success)
                    {
                        AppSettings.MfaCookie = string.Empty; // clear out the value of the mfa cookie
                        UserData.MfaEnabled = false; //update user so that OTP is not required during the login process

                        // Only non-empty tokens replace the stored ones, so an empty field keeps
                        // the current token.
                        if (!string.IsNullOrEmpty(result.NewToken))
                        {
                            AppSettings.AuthToken = result.NewToken;
                        }

                        if (!string.IsNullOrEmpty(result.NewRefreshToken.Token))
                        {
                            AppSettings.RefreshToken = result.NewRefreshToken.Token;
                        }

                        if (AppSettings.BiometricsEnabled && !string.IsNullOrEmpty(result.NewBiometricToken.Token))
                        {
                            AppSettings.BiometricToken = result.NewBiometricToken.Token;
                        }

                        await ToastBar.ShowAsync("Success! Multi-factor authentication disabled.");
                    }
                    else
                    {
                        ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists");
                        UpdateViewModel();
                    }
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Only the MFA switch is managed here; the biometric handler is hooked and unhooked inside
        /// its own methods.
        /// </summary>
        private void AttachSwitchListeners()
        {
            MFASwitch.SwitchToggledEvent += MfaSwitchToggled_Async;
        }

        private void DetachSwitchListeners()
        {
            MFASwitch.SwitchToggledEvent -= MfaSwitchToggled_Async;
        }

        /// <summary>
        /// Asks the server to send an SMS code to phoneNumber. On success it shows VerifyCodePopup,
        /// and the result is handled when the popup disappears. On failure it shows a message
        /// chosen by error code, then reloads the page so the switch shows the server's state
        /// again.
        /// </summary>
        private async Task SendMFACodeAsync(string phoneNumber, bool newNumber = false)
        {
            try
            {
                var req = new EnableMfaSmsRequest()
                {
                    PhoneNumber = phoneNumber
                };

                EnableMfaSmsResult apiResult = await _myAccountApiService.EnableMfaSmsAsync(req);

                if (apiResult.Success)
                {
                    var verifyCodePopup = new VerifyCodePopup(req.PhoneNumber, this);
                    // Subscribing before the popup is shown means closing it always reaches
                    // MfaPopup_Disappearing, which reads CodeIsValid.
                    verifyCodePopup.Disappearing += MfaPopup_Disappearing;

                    await ShowPopupPageAsync(verifyCodePopup);
                }
                else
                {
                    // Error and SmsSenderIsNull show the same generic message. Any other code
                    // shows nothing, but the page still reloads.
                    switch (apiResult.ErrorCode)
                    {
                        case EnableMfaSmsError.Error:
                            ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists");
                            break;
                        case EnableMfaSmsError.SmsSenderIsNull:
                            ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists");
                            break;
                        case EnableMfaSmsError.TooManyAttempts:
                            ShowErrorAlert("Too many attempts.", "Try again later or contact support for further assistance.");
                            break;
                        default:
                            break;
                    }

                    UpdateViewModel();
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// The sender is expected to be the VerifyCodePopup subscribed in SendMFACodeAsync. A null
        /// cast throws, and the exception is caught and reported.
        /// </summary>
        private void MfaPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                var page = sender as VerifyCodePopup;

                UpdateView(page.CodeIsValid);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Always reloads the page so the MFA switch reflects the server. The success toast appears
        /// only when codeIsValid is true.
        /// </summary>
        public async void UpdateView(bool codeIsValid)
        {
            try
            {
                UpdateViewModel();

                if (codeIsValid)
                {
                    await ToastBar.ShowAsync("Success! Multi-factor authentication enabled.");
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Sets the phone row for three cases. Verified shows a checkmark and the edit action.
        /// Unverified or unknown with a number shows "Unverified" and a Verify button. No number
        /// shows a placeholder with the edit action. The null branch matches the false branch.
        /// </summary>
        private void UpdatePhoneNumberVerifiedLabel(bool? verified, string phoneNumber)
        {
            // Runs on the main thread, so UI properties are set there even when a background
            // continuation calls this.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (verified != null)
                    {
                        if (verified.Value)
                        {
                            PhoneNumberLabel.IconIsVisible = true;
                            PhoneNumberLabel.IconResourceId = "bc-icons-checkmark-circle.svg";
                            PhoneNumberLabel.ErrorLabelIsVisible = false;
                            PhoneNumberLabel.EditCTAStateIsVisible = true;
                            PhoneNumberLabel.ErrorCTAStateIsVisible = false;
                        }
                        else
                        {
                            PhoneNumberLabel.IconIsVisible = false;
                            if (!string.IsNullOrEmpty(phoneNumber))
                            {
                                PhoneNumberLabel.EditCTAStateIsVisible = false;
                                PhoneNumberLabel.ErrorCTAStateIsVisible = true;
                                PhoneNumberLabel.ErrorLabelIsVisible = true;
                                PhoneNumberLabel.ErrorLabelDescription = "Unverified";
                                PhoneNumberLabel.CTAButtonText = "Verify";
                            }
                            else
                            {
                                // Overrides the empty description set from ViewModel.PhoneNumber.
                                PhoneNumberLabel.ItemDescription = "No mobile phone number provided";
                                PhoneNumberLabel.ErrorLabelIsVisible = false;
                                PhoneNumberLabel.EditCTAStateIsVisible = true;
                                PhoneNumberLabel.ErrorCTAStateIsVisible = false;
                            }
                        }
                    }
                    else
                    {
                        PhoneNumberLabel.IconIsVisible = false;
                        if (!string.IsNullOrEmpty(phoneNumber))
                        {
                            PhoneNumberLabel.EditCTAStateIsVisible = false;
                            PhoneNumberLabel.ErrorCTAStateIsVisible = true;
                            PhoneNumberLabel.ErrorLabelIsVisible = true;
                            PhoneNumberLabel.ErrorLabelDescription = "Unverified";
                            PhoneNumberLabel.CTAButtonText = "Verify";
                        }
                        else
                        {
                            PhoneNumberLabel.ItemDescription = "No mobile phone number provided";
                            PhoneNumberLabel.ErrorLabelIsVisible = false;
                            PhoneNumberLabel.EditCTAStateIsVisible = true;
                            PhoneNumberLabel.ErrorCTAStateIsVisible = false;
                        }
                    }
                }
                catch (Exception e)
                {
                    RaygunHelper.SendInBackground(e);
                }
            });
        }

        #region SHOW/HIDE ELEMENTS METHODS

        /// <summary>
        /// Each state method makes at most one of the four views visible. Only loading, loaded and
        /// disconnected show a view; the welcome state hides all four.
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
            FeatureView.IsVisible = false;
        }

        protected override void SetDisconnectedState()
        {
            LoadingView.IsVisible = false;

            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            FeatureView.IsVisible = false;
        }

        /// <summary>
        /// Performs a full reload through InitPage: state UI, then a fresh API load. The MFA switch
        /// is reset this way after a failure or a code check.
        /// </summary>
        public void UpdateViewModel()
        {
            InitPage();
        }
        #endregion

        #region CLICK HANDLERS

        // Tapping Name details item switches to Name edit page.

        private async void NameLabel_ItemTappedEventAsync(object sender, EventArgs e)
        {
            // Passes the current names and this page to the edit page.
            await PushPageAsync(new EditNamePage(ViewModel.AccountInfo.FirstName, ViewModel.AccountInfo.LastName, this), false);
        }

        // Tapping Phone Number details item switches to Edit Phone Number page.

        private async void PhoneNumberLabel_ItemTappedEventAsync(object sender, EventArgs e)
        {
            // Passes this page to the edit page.
            await PushPageAsync(new EditPhoneNumber(this), false);
        }

        // Tapping Email Address details item switches to Edit Email Address page.

        private async void EmailLabel_ItemTappedEventAsync(object sender, EventArgs e)
        {
            // Passes only the current email; this page is not given to the edit page.
            await PushPageAsync(new EditEmailPage(ViewModel.EmailAddress), false);
        }

        #endregion

        /// <summary>
        /// Leaves the page; an exception from the pop is reported and not thrown.
        /// </summary>
        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            try
            {
                await PopPageAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
