/*
 * Drives an account settings screen for a user whose account may or may not yet be matched,
 * switching what it shows on a flag fixed at construction. Each OnAppearing pass runs the same
 * steps in order. It loads user, account and subscription data, plus unmatched-account details
 * when not matched, then fills labels and toggles visibility on the main thread. It then shows any
 * pending toast or invite popup and finally resets the phone entry, MFA and biometric controls.
 * Child edit pages call OnAppearing again when they report a change, so the whole load-and-render
 * pass reruns.
 */
using Acr.UserDialogs;
using Plugin.Fingerprint.Abstractions;
using PhoneNumbers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JaltaRix.Biometrics;
using JaltaRix.Data;
using JaltaRix.Interfaces;
using JaltaRix.Managers;
using JaltaRix.Models.Calling;
using JaltaRix.Pages.Signup.Matching;
using JaltaRix.Rebrand.Pages.Account.GeneralInfo;
using JaltaRix.Rebrand.Pages.Account.PlanDetails;
using JaltaRix.Rebrand.Pages.Communication.Calling.CallingSetup;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Xaml;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Signup.Results;
using ALRITRA.Core.Models.UserAccount;

namespace JaltaRix.Rebrand.Pages.Login.Matching
{
    public partial class MatchAccountPage : BasePage, IMatchInterruptPage
    {
        /// <summary>
        /// Holds the unmatched-account details, set only when the fetch succeeds. It stays null
        /// when matched or when the fetch fails, and the copy button, the coparent and child edit
        /// pages and SetMatchedStatusAsync all read it.
        /// </summary>
        private GetUnmatchedAccountInfoResult _unmatchedInfo;
        private bool _showInvitePrompt;
        private bool _showMatchSuccess;
        /// <summary>
        /// Fixed at construction and never changed here. It selects between the unmatched layout
        /// (match ID, coparent, child, delete) and the matched layout (plan info).
        /// </summary>
        private bool _matched;
        /// <summary>
        /// Taken from the unmatched result before its success is checked. It is null when that
        /// result has no value.
        /// </summary>
        private string _inviteCode;
        private IAdjustService _adjustService;

        private readonly SignUpApiService _signUpApiService;
        private readonly MyAccountApiService _myAccountApiService;
        private readonly UserDataManager _userDataManager;
        private readonly IBiometricService _biometricService;

        #region Data Driven Entry Controller

        private PhoneNumberUtil _phoneNumberUtil;
        private AsYouTypeFormatter _phoneNumberFormatter;
        private CountryCode _selectedCountryCode { get; set; }
        /// <summary>
        /// The first entry is the default selection. Both SetUpPhoneEntry and SetMatchedStatusAsync
        /// reset to index 0, so the list must never be empty.
        /// </summary>
        private List<CountryCode> _countryCodes = new List<CountryCode>
        {
            new CountryCode { Code = "+1", CountryDisplayText = "+1 (United States)", RegionCode = "US"},
            new CountryCode { Code = "+44", CountryDisplayText = "+44 (United Kingdom)", RegionCode = "GB"},
            new CountryCode { Code = "+61", CountryDisplayText = "+61 (Australia)", RegionCode = "AU"}
        };
        #endregion
        /// <summary>
        /// Services are resolved before InitializeComponent. No handler wired in XAML can run
        /// before they are set.
        /// </summary>
        public MatchAccountPage(bool userIsMatched, bool showMatchSuccess, bool showInvitePrompt = false) : base(true, true, false, false)
        {
            _signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
            _biometricService = Startup.ServiceProvider.GetService<IBiometricService>();

            InitializeComponent();
            _phoneNumberUtil = PhoneNumberUtil.GetInstance();

            _adjustService = DependencyService.Get<IAdjustService>();

            _matched = userIsMatched;

            // For an already matched user, App.RCLogin runs once here at construction, not on each
            // appearance.
            if(_matched)
            {
                App.RCLogin();
            }

            _showMatchSuccess = showMatchSuccess;
            _showInvitePrompt = showInvitePrompt;
        }

        protected override async void OnAppearing()
        {
            try
            {
                // Clearing the navigation stack and the iOS tracking request happen only on the
                // first appearance. Later reruns triggered by edit pages skip them.
                if (!FirstOnAppearingComplete)
                {
                    ClearNavigationStack();

                    // The authorization request is made only when the status call returns 0.
                    if (Device.RuntimePlatform == Device.iOS && _adjustService.GetAppTrackingAuthorizationStatus() == 0)
                    {
                        _adjustService.RequestTrackingAuthorization();
                    }
                }

                // Must finish before SetMatchedStatusAsync, which reads _unmatchedInfo and the
                // UserData values this call fills.
                await LoadPageData();

                await SetMatchedStatusAsync(_matched);

                // Unlike the invite flag, this flag stays set, so the toast repeats on every pass,
                // including reruns started by the edit pages.
                if (_showMatchSuccess)
                {
                    await ToastBar.ShowAsync("Match successful");
                }

                if (_showInvitePrompt)
                {
                    // Cleared before the popup is awaited so the invite popup appears only once,
                    // even if OnAppearing reruns while it is open.
                    _showInvitePrompt = false;
                    await ShowPopupPageAsync(new SendMatchInvitePopup(_inviteCode, true));
                }

                // Runs after SetMatchedStatusAsync. SetUpPhoneEntry therefore sets the country
                // selection back to the first entry on every completed pass.
                SetupPageUI();
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            // Called after the try block, so the base behaviour runs even when loading or
            // rendering threw.
            base.OnAppearing();
        }

        private void SetupMfaLayouts()
        {
            try
            {
                Device.BeginInvokeOnMainThread(new Action(() =>
                {
                    // The setup section is shown when MFA is unknown (null) or off. The switch
                    // shows off in the null case too.
                    SetMfaSetupVisibility(!UserData.MfaEnabled.HasValue || !UserData.MfaEnabled.Value);

                    SwitchMfa.IsToggled = UserData.MfaEnabled.HasValue ? UserData.MfaEnabled.Value : false;

                    // The phone label is only touched when MFA state is known. Otherwise it keeps
                    // whatever text it already had.
                    if (UserData.MfaEnabled.HasValue)
                    {
                        SetMfaPhoneNumberLabel(UserData.MfaEnabled.Value);
                    }
                }));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SetMfaPhoneNumberLabel(bool showNumber)
        {
            Device.BeginInvokeOnMainThread(new Action(() =>
            {
                // Shows the stored mobile number only when showNumber is true and phone info
                // exists. Every other combination falls back to the description resource.
                LabelMfaPhoneNumber.Text = showNumber ? UserData.PhoneInfo != null ? UserData.PhoneInfo.UserMobilePhone : AppResources.MatchAccountPageMfaDescription :
                                                            AppResources.MatchAccountPageMfaDescription;
            }));
        }

        private void SetupPageUI()
        {
            SetUpPhoneEntry();
            SetupMfaLayouts();
            SetBiometricLabel();
            SetBiometricToggle();
        }

        private async Task LoadPageData()
        {
            try
            {
                // The spinner is cleared at the end of the try block. The three user-data loads
                // run one after another in this order.
                ShowPopupLoadingSpinner("");

                await _userDataManager.GetUserPhoneInfo();

                await _userDataManager.GetAccountInfo();
                await _userDataManager.GetUserSubscriptionInfo();

                if (!_matched)
                {
                    var unmatchedInfo = await GetUnmatchedAccountInfo();

                    // Read through a null-conditional before HandleUnmatchedAccountInfoResults
                    // checks success, so a result with no value leaves the invite code null.
                    _inviteCode = unmatchedInfo.Value?.MatchCode;

                    await HandleUnmatchedAccountInfoResults(unmatchedInfo);
                }
                ClearPopupLoadingSpinner();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task HandleUnmatchedAccountInfoResults(ApiRequestResult<GetUnmatchedAccountInfoResult, GetUnmatchedAccountInfoError> result)
        {
            try
            {
                if (result.Success)
                {
                    _unmatchedInfo = result.Value;

                    // If any of coparent first name, coparent last name or child first name is
                    // missing, the user is sent to CreateAccountPageStepThree to finish entering
                    // them.
                    if (string.IsNullOrEmpty(_unmatchedInfo.CoparentFirstName) || string.IsNullOrEmpty(_unmatchedInfo.CoparentLastName) || string.IsNullOrEmpty(_unmatchedInfo.ChildFirstName))
                    {
                        await PushPageAsync(new CreateAccountPageStepThree(), true);
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void EntryPhoneNumber_PrefixTapped()
        {
            try
            {
                // A new popup is built on each tap, seeded with the current selection. Its
                // Disappearing event delivers the choice back.
                var countryCodePopup = new CountryCodeSelectorPopup(_countryCodes);
                countryCodePopup.SelectedCountryCode = _selectedCountryCode;
                countryCodePopup.Disappearing += CountryCodePopup_Disappearing;
                await ShowPopupPageAsync(countryCodePopup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void CountryCodePopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                var popup = sender as CountryCodeSelectorPopup;
                // A cancelled popup leaves the current country selection, prefix and formatter
                // unchanged.
                if (popup.IsCancelled)
                {
                    return;
                }

                SetSelectedCountryCode(popup.SelectedCountryCode);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SetSelectedCountryCode(CountryCode selectedCountryCode)
        {
            try
            {
                // Keeps prefix and formatter in step with the selection. For example, choosing the
                // +44 entry shows "+44" in the entry and builds a formatter for region "GB".
                _selectedCountryCode = selectedCountryCode;

                EntryPhoneNumber.AssignPrefix(_selectedCountryCode.Code);
                _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(_selectedCountryCode.RegionCode);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private bool PerformPhoneNumberValidation()
        {
            bool validity = true;
            string phoneNumberText = EntryPhoneNumber.Text.Trim();
            // First treats the text as a national number behind the selected prefix, parsed with
            // no default region. If that is not a valid number, it parses the text alone against
            // the selected region. This also covers text typed with its own country code or in
            // national format.
            var testPhoneNumber = _phoneNumberUtil.Parse(_selectedCountryCode.Code + phoneNumberText, null);
            if (!_phoneNumberUtil.IsValidNumber(testPhoneNumber))
            {
                testPhoneNumber = _phoneNumberUtil.Parse(phoneNumberText, _selectedCountryCode.RegionCode);
                if (!_phoneNumberUtil.IsValidNumber(testPhoneNumber))
                {
                    validity = false;
                }
            }
            // The validation result also enables or disables the send-code button, so calling this
            // updates the UI as well as returning.
            ButtonSendMfaCode.IsEnabled = validity;
            return validity;
        }

        #region Event Handlers

        private async void CopyInviteCodeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Nothing is copied when the unmatched info is missing or has no match code.
                if (_unmatchedInfo is not null && !String.IsNullOrEmpty(_unmatchedInfo.MatchCode))
                {
                    await Clipboard.SetTextAsync(_unmatchedInfo.MatchCode);
                    // The confirmation toast appears only on virtual devices or iOS.
                    if (DeviceInfo.DeviceType == DeviceType.Virtual || DeviceInfo.Platform == DevicePlatform.iOS)
                    {
                        await ToastBar.ShowAsync("Copied to clipboard");
                    }
                }

                // The tracking event is recorded whether or not a code was copied.
                _eventTrackingService.TrackMatchingCopyMatchID();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void UseInviteGesture_Tapped(object sender, EventArgs e)
        {
            // Passes this page so EnterMatchIdPage can reach it through IMatchInterruptPage.
            var enterMatchIdPage = new EnterMatchIdPage(false, this);

            await PushPageAsync(enterMatchIdPage);
        }

        private async void SignOut_Clicked(object sender, EventArgs e)
        {
            // Passes true to ExitApplicationAsync, while SignOut_Tapped passes false.
            await _mainNavigationService.ExitApplicationAsync(true);
        }

        private async void EditPersonalInfoButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var editNamePage = new EditNamePage(UserData.FirstName, UserData.LastName);
                // Subscribing to Disappearing lets this page rerun its load when the name edit
                // reports a change.
                editNamePage.Disappearing += EditNamePage_Disappearing;
                await PushSubPageAsync(editNamePage);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void EditNamePage_Disappearing(object sender, EventArgs e)
        {
            var page = sender as EditNamePage;

            if (page.NameUpdated)
            {
                // Reruns the full load-and-render pass so the new name appears in LabelFullName.
                OnAppearing();
            }
        }

        private async void EditCoparentInfoButton_Clicked(object sender, EventArgs e)
        {
            // Hands over the current unmatched details, which are null when the fetch failed.
            var coparentInfoPage = new CoparentInfoPage(_unmatchedInfo, false);
            coparentInfoPage.Disappearing += CoparentInfoPage_Disappearing;
            await PushPageAsync(coparentInfoPage);
        }

        private async void CoparentInfoPage_Disappearing(object sender, EventArgs e)
        {
            var page = sender as CoparentInfoPage;

            if(page.InfoUpdated)
            {
                // Reruns the whole appearance pass, refetching unmatched info so the edited
                // coparent details are shown.
                OnAppearing();
            }
        }

        private async void EditChildInfoButton_Clicked(object sender, EventArgs e)
        {
            // Works like the coparent edit: the page gets _unmatchedInfo and triggers a full
            // reload only when its InfoUpdated flag is set.
            var childInfoPage = new ChildInfoPage(_unmatchedInfo, false);
            childInfoPage.Disappearing += ChildInfoPage_Disappearing;
            await PushPageAsync(childInfoPage);
        }

        private async void ChildInfoPage_Disappearing(object sender, EventArgs e)
        {
            var page = sender as ChildInfoPage;

            if(page.InfoUpdated)
            {
                OnAppearing();
            }
        }

        private async void SendInvitationGesture_Tapped(object sender, EventArgs e)
        {
            await PushPageAsync(new InviteCoparentPage(_inviteCode, false));
        }

        private async void DeleteAccountButton_Clicked(object sender, EventArgs e)
        {
            var deleteConfigResult = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig()
                {
                    Title = "Delete Account",
                    Message = "Are you sure you want to delete your unmatched account?",
                    OkText = "Yes, Delete",
                });

            // Only a confirmed dialog proceeds. The attempt is tracked before the API call, and
            // the deletion only after a successful result.
            if (deleteConfigResult)
            {
                _eventTrackingService.TrackDeleteAccountAttempt();
                var deleteAccountResult = await _signUpApiService.DeleteUnmatchedAccountAsync();

                if (deleteAccountResult.Success)
                {
                    _eventTrackingService.TrackDeletedAccount();
                    var deleteSuccessConfig = new AlertConfig()
                    {
                        Title = "Account Deleted",
                        Message = "Your account has been deleted.",
                        OkText = "Ok",
                    };

                    await UserDialogs.Instance.AlertAsync(deleteSuccessConfig);

                    // After the user dismisses the success alert, the app exits with true, the
                    // same argument as SignOut_Clicked.
                    await _mainNavigationService.ExitApplicationAsync(true);
                }
            }
        }

        private async void MFASwitch_ToggledAsync(object sender, ToggledEventArgs e)
        {
            try
            {
                // User toggles pass false as the first argument, while SetMatchedStatusAsync
                // passes true when it syncs the switch from stored state.
                await ToggleMFASwitch(false, e.Value);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void BiometricSwitch_ToggledAsync(object sender, ToggledEventArgs e)
        {
            try
            {
                // Passes false as the first argument, like the MFA handler. SetBiometricToggle
                // detaches this handler before changing the switch so its own updates don't reach
                // here.
                await ToggleBiometricSwitch(false, e.Value);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void SignOut_Tapped(object sender, EventArgs e)
        {
            await _mainNavigationService.ExitApplicationAsync(false);
        }

        private async void PrivacyPolicy_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Browser.OpenAsync(new Uri(AppSettings.PrivacyPolicyLinkApp));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void TermsOfService_Tapped(object sender, EventArgs e)
        {
            try
            {
                await Browser.OpenAsync(new Uri(AppSettings.TermsOfServiceLinkApp));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        #region Helper Methods
        private async void ButtonUpgrade_Clicked(object sender, EventArgs e)
        {
            try
            {
                // An already upgraded user sees the subscription-found message and is not taken to
                // plan comparison.
                if (await IsUserUpgraded())
                {
                    DisplaySubscriptionFound();
                    return;
                }

                // Opens plan comparison with the subscription info loaded earlier by LoadPageData.
                await PushSubPageAsync(new ComparePlansPage(UserData.UserSubscriptionInfo, false, false, false, true));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        private async Task<ApiRequestResult<GetUnmatchedAccountInfoResult, GetUnmatchedAccountInfoError>> GetUnmatchedAccountInfo()
        {
            try
            {
                // Any exception becomes a result built with false instead of escaping, so
                // LoadPageData keeps going and HandleUnmatchedAccountInfoResults skips the
                // stored-info branch.
                return await _signUpApiService.GetUnmatchedAccountInfoAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return new ApiRequestResult<GetUnmatchedAccountInfoResult, GetUnmatchedAccountInfoError>(false);
            }
        }

        private async Task<ApiRequestResult<string>> GetCoparentName()
        {
            try
            {
                return await _myAccountApiService.GetCoparentNameAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                // Uses the same exception-to-result wrapping as GetUnmatchedAccountInfo, for the
                // coparent name call.
                return new ApiRequestResult<string>(false);
            }
        }

        private async Task<ApiRequestResult<AccountInfo>> GetAccountInfo()
        {
            try
            {
                return await _myAccountApiService.GetAccountInfoAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                // Uses the same wrapping for the account info call: a result constructed with
                // false is returned when the request throws.
                return new ApiRequestResult<AccountInfo>(false);
            }
        }

        private async Task SetMatchedStatusAsync(bool isMatched)
        {
            // Everything runs inside one main-thread invocation, because it sets control
            // properties directly and awaits ToggleMFASwitch.
            await Device.InvokeOnMainThreadAsync(new Func<Task>(async () =>
            {
                // A null MFA setting is treated as off when syncing the switch.
                bool mfaEnabled = UserData.MfaEnabled.HasValue ? UserData.MfaEnabled.Value : false;

                await ToggleMFASwitch(true, mfaEnabled);

                LabelFullName.Text = UserData.FirstName + " " + UserData.LastName;
                LabelEmailAddress.Text = AppSettings.Username;

                if (!isMatched)
                {
                    // When the unmatched fetch failed, _unmatchedInfo is null. The match ID,
                    // coparent and child sections then keep their previous contents but remain
                    // visible.
                    if (_unmatchedInfo != null)
                    {
                        SetUnmatchedUserInformation(_unmatchedInfo);
                        SetCoparentInformation(_unmatchedInfo);
                        SetChildInformation(_unmatchedInfo);
                    }
                }
                else
                {
                    bool noSubscriptionFound = !UserData.UserSubscriptionInfo.HasSubscription;
                    FrameUpgradePlan.IsVisible = noSubscriptionFound;
                    // The plan label derives from the subscription. No subscription gives "Free"
                    // and also shows the upgrade frame. Tier 1 gives "Standard" (below 2), and
                    // tier 2 or higher gives "Premium".
                    LabelPlanType.Text = noSubscriptionFound ? "Free" : UserData.ActiveSubscription.Tier < 2 ? "Standard" : "Premium";
                }

                // Resets the phone prefix to the first country on each pass, discarding any
                // earlier popup choice.
                SetSelectedCountryCode(_countryCodes[0]);

                // Visibility is the exact inverse between the two states. Unmatched shows match
                // ID, coparent, child and delete; matched shows only plan info.
                LabelAccountStatus.Text = isMatched ? "Matched" : "Pending Match";
                MatchIdLayout.IsVisible = !isMatched;
                LayoutCoparentInfo.IsVisible = !isMatched;
                LayoutChildInfo.IsVisible = !isMatched;
                ButtonDelete.IsVisible = !isMatched;
                LayoutPlanInfo.IsVisible = isMatched;
            }));
        }

        private void SetBiometricLabel()
        {
            // Resolves the biometric service from the provider again here rather than reading the
            // injected field.
            AuthenticationType biometricType = Startup.ServiceProvider.GetService<IBiometricService>().GetBiometricType();

            // With no biometric support, the prefix label carries the explanation and the switch
            // is disabled. The method returns before any type label is set.
            if(biometricType == AuthenticationType.None)
            {
                LabelBiometricTypePrefix.Text = "Your device does not support biometrics";
                SwitchBiometric.IsEnabled = false;
                return;
            }

            // Other non-None types match neither branch and leave LabelBiometricType unchanged.
            if(biometricType == AuthenticationType.Fingerprint)
            {
                LabelBiometricType.Text = "Touch ID";
            }

            if(biometricType == AuthenticationType.Face)
            {
                LabelBiometricType.Text = "Face ID";
            }
        }

        private void SetUpPhoneEntry()
        {
            // Sets the selection and formatter but not the entry prefix, which
            // SetSelectedCountryCode assigns.
            _selectedCountryCode = _countryCodes[0];
            _phoneNumberFormatter = _phoneNumberUtil.GetAsYouTypeFormatter(_selectedCountryCode.RegionCode);
        }

        private void SetBiometricToggle()
        {
            if(AppSettings.BiometricsEnabled)
            {
                // The switch shows on only when biometrics are enabled in settings and the stored
                // biometric user matches the current one. All other cases show it off.
                if(_biometricService.IsBiometricUserIDSame())
                {
                    // The handler is detached around each programmatic change to IsToggled.
                    // Setting it otherwise raises Toggled and would run ToggleBiometricSwitch as
                    // if the user had flipped it.
                    SwitchBiometric.Toggled -= BiometricSwitch_ToggledAsync;
                    SwitchBiometric.IsToggled = true;
                    SwitchBiometric.Toggled += BiometricSwitch_ToggledAsync;
                }
                else
                {
                    SwitchBiometric.Toggled -= BiometricSwitch_ToggledAsync;
                    SwitchBiometric.IsToggled = false;
                    SwitchBiometric.Toggled += BiometricSwitch_ToggledAsync;
                }
            }
            else
            {
                SwitchBiometric.Toggled -= BiometricSwitch_ToggledAsync;
                SwitchBiometric.IsToggled = false;
                SwitchBiometric.Toggled += BiometricSwitch_ToggledAsync;
            }
        }
        #endregion

        private void SetUnmatchedUserInformation(GetUnmatchedAccountInfoResult result)
        {
            Device.BeginInvokeOnMainThread(new Action(() =>
            {
                // An empty or null match code leaves LabelMatchId untouched.
                if (!String.IsNullOrEmpty(result.MatchCode))
                {
                    // Shows the first six characters as two groups of three. For example, "ABC123"
                    // becomes "ABC-123", and any characters after the sixth are not shown.
                    var codePartOne = result.MatchCode.Substring(0, 3);
                    var codePartTwo = result.MatchCode.Substring(3, 3);

                    LabelMatchId.Text = codePartOne + "-" + codePartTwo;
                }
            }));
        }
    }
}
