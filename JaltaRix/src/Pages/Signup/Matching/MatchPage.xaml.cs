/*
 * Account and match-status screen for a sign-up flow: it loads the user's details from one of two
 * sources and shows either a pending-match layout or a matched layout. The constructors fix the
 * starting state. OnAppearing then branches on _matched: unmatched accounts are fetched through
 * SignUpApiService, while matched accounts are loaded by UserDataManager into the shared
 * Data.UserData. The results are written to labels on the main thread. Button and gesture handlers
 * open edit pages, invitation popups, subscription purchase and restore flows, account deletion,
 * and the MFA and biometric toggles. Closing the invitation-code popup reruns OnAppearing, so the
 * screen reloads in place.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Pages.Account;
using JaltaRix.Pages.Subscription;
using JaltaRix.Pages.Signup.Matching;
using Plugin.Fingerprint.Abstractions;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Models.UserAccount;
using JaltaRix.Pages.Signup.GuidedMatching;

using JaltaRix.Managers;
using JaltaRix.Biometrics;
using JaltaRix.Interfaces;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using ALRITRA.Core.DTOs.Signup.Results;


namespace JaltaRix.Pages.Signup.Matching {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MatchPage : BaseContentPage, IMatchInterruptPage {
        /// <summary>
        /// Set only when an unmatched-account fetch succeeds; the three Edit handlers read it, so
        /// they depend on that load having completed.
        /// </summary>
        private GetUnmatchedAccountInfoResult _unmatchedInfo;
        /// <summary>
        /// One-shot flag: OnAppearing clears it before showing the invite popup, so reappearing
        /// does not prompt again.
        /// </summary>
        private bool _showInvitePrompt;
        /// <summary>
        /// When set, OnAppearing replaces the header with a success message and hides the account
        /// status body after loading.
        /// </summary>
        private bool _showMatchSuccess;
        /// <summary>
        /// Chooses which loading branch OnAppearing takes; SetMatched can change it between
        /// appearances.
        /// </summary>
        private bool _matched;
        /// <summary>
        /// Copied from the unmatched result's MatchCode in OnAppearing and passed to both invite
        /// popups.
        /// </summary>
        private string _inviteCode;


        private IAdjustService _adjustService;

        private readonly SignUpApiService _signUpApiService;
        private readonly MyAccountApiService _myAccountApiService;
        private readonly UserDataManager _userDataManager;
        private readonly IBiometricService _biometricService;


        public MatchPage(bool userIsMatched, bool showMatchSuccess) : base(true) {
            // Services are resolved from the app's service provider before InitializeComponent;
            // the controls must exist before the visibility and biometric setup below.
            _signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
            _biometricService = Startup.ServiceProvider.GetService<IBiometricService>();

            InitializeComponent();

            _adjustService = DependencyService.Get<IAdjustService>();
            _matched = userIsMatched;
            // App.RCLogin runs here only for matched users, whereas the parameterless-style
            // constructor below calls it unconditionally.
            if (_matched) {
                App.RCLogin();
            }
            _showMatchSuccess = showMatchSuccess;

            if (Device.RuntimePlatform == Device.iOS) {
                On<iOS>().SetUseSafeArea(true);
            }

            // Matched users cannot delete the account from this page and are offered subscription
            // restore instead.
            if (userIsMatched) {
                DeleteAccountButton.IsVisible = false;
                DeleteAccountButton.IsEnabled = false;
                RestoreSubscriptionLayout.IsVisible = true;
            }

            SetBiometricLabel();
            SetBiometricToggle();
        }

        /// <summary>
        /// This overload leaves _matched false, so OnAppearing always loads unmatched-account info;
        /// showInvitePrompt makes the first appearance open the invite popup.
        /// </summary>
        public MatchPage(bool showInvitePrompt = false) : base(true) {
            _signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
            _biometricService = Startup.ServiceProvider.GetService<IBiometricService>();

            InitializeComponent();

            _adjustService = DependencyService.Get<IAdjustService>();
            App.RCLogin();
            _showInvitePrompt = showInvitePrompt;

            if (Device.RuntimePlatform == Device.iOS) {
                On<iOS>().SetUseSafeArea(true);
            }

            SetBiometricLabel();
            SetBiometricToggle();
        }

        /// <summary>
        /// An async void override, so the whole body is wrapped in try/catch and any failure is
        /// reported to Raygun rather than escaping to the UI thread.
        /// </summary>
        protected override async void OnAppearing() {
            base.OnAppearing();
            try {
                // Clears the navigation stack first so this page becomes the root before any edit
                // or update page is pushed on top of it.
                ClearNavigationStack();

                if (!_matched) {
                    var result = await GetUnmatchedAccountInfo();
                    _inviteCode = result.Value.MatchCode;
                    await HandleUnmatchedAccountInfoResults(result);
                } else {
                    await HandleMatchedAccountInfoResults();
                }


                if (_showMatchSuccess) {
                    HeaderLabel.Text = "You've been matched!";
                    AccountStatusBody.IsVisible = false;
                }

                if (_showInvitePrompt) {
                    _showInvitePrompt = false;
                    // promptUser: true marks this automatic prompt; the tapped "send invitation"
                    // gesture passes false.
                    await ShowPopupPageAsync(new SendMatchInvitePopup(_inviteCode, promptUser: true));
                }

                if (Device.RuntimePlatform == Device.iOS &&
                    _adjustService.GetAppTrackingAuthorizationStatus() == 0 /* not determined */) {
                    _adjustService.RequestTrackingAuthorization();
                }
            }catch(Exception e) {
                RaygunHelper.SendInBackground(e);
            }
        }

         /// <summary>
         /// Marshals to the main thread because the load handlers call it after awaits.
         /// </summary>
         private void ShowLoadingIndicator(bool value) {
            Device.BeginInvokeOnMainThread(() => {
                LoadingIndicator.IsVisible = value;
                LoadingIndicator.IsRunning = value;
            });
        }

        /// <summary>
        /// Resolves IBiometricService again instead of using the field. With no biometric hardware
        /// the switch is disabled and greyed. Fingerprint and Face get platform wording, and any
        /// other type keeps the XAML default text.
        /// </summary>
        private void SetBiometricLabel() {
            var type = Startup.ServiceProvider.GetService<IBiometricService>().GetBiometricType();
            if(type == AuthenticationType.None) {
                BiometricTypeLabel.Text = "Sign in with biometrics";
                BMUnsupportedLabel.Text = "Your device does not support biometrics";
                BiometricTypeLabel.TextColor = Color.FromHex("#6f6f6f");
                BiometricSwitch.IsEnabled = false;
            } else {
                if(type == AuthenticationType.Fingerprint) {
                BiometricTypeLabel.Text = "Sign in with Touch ID";
                }

                if(type == AuthenticationType.Face) {
                BiometricTypeLabel.Text = "Sign in with Face ID";
                }
            }
            
        }

        /// <summary>
        /// Each branch detaches BiometricSwitch_ToggledAsync before setting IsToggled and
        /// reattaches it afterwards, so setting the initial state does not run
        /// ToggleBiometricSwitch as if the user had flipped the switch. The switch is on only when
        /// biometrics are enabled and the stored biometric user ID matches the current user.
        /// </summary>
        private void SetBiometricToggle() {
            if (Data.AppSettings.BiometricsEnabled) {
                if (_biometricService.IsBiometricUserIDSame()) {
                    BiometricSwitch.Toggled -= BiometricSwitch_ToggledAsync;
                    BiometricSwitch.IsToggled = true;
                    BiometricSwitch.Toggled += BiometricSwitch_ToggledAsync;
                }
                else {
                    BiometricSwitch.Toggled -= BiometricSwitch_ToggledAsync;
                    BiometricSwitch.IsToggled = false;
                    BiometricSwitch.Toggled += BiometricSwitch_ToggledAsync;
                }
            }
            else {
                BiometricSwitch.Toggled -= BiometricSwitch_ToggledAsync;
                BiometricSwitch.IsToggled = false;
                BiometricSwitch.Toggled += BiometricSwitch_ToggledAsync;
            }
        }

        /// <summary>
        /// Visibility here is the complement of ShowMatchedState: invite code, match info and
        /// copy/send controls are shown, coparent and upgrade controls hidden, and status is marked
        /// pending in red.
        /// </summary>
        private void ShowUnmatchedState() {
            Device.BeginInvokeOnMainThread(()=>{
                MatchPageBody.IsVisible = true;
                InviteCodeBody.IsVisible = true;
                MatchInformationBody.IsVisible = true;
                CopyInviteCodeButton.IsVisible = true;
                SendInvitationLabel.IsVisible = true;
                MatchedCoparentInfoBody.IsVisible = false;
                UpgradeInfoLabel.IsVisible = false;
                UpgradeButton.IsVisible = false;
                AccountMatchStatusLabel.Text = "Pending Match";
                AccountMatchStatusLabel.TextColor = Color.FromHex("#D63927");
            });
        }

        /// <summary>
        /// Besides swapping sections, this also hides personal-info editing and the delete button,
        /// and restyles the SignOut button.
        /// </summary>
        private void ShowMatchedState() {
            Device.BeginInvokeOnMainThread(() => {
                MatchPageBody.IsVisible = true;
                InviteCodeBody.IsVisible = false;
                MatchInformationBody.IsVisible = false;
                CopyInviteCodeButton.IsVisible = false;
                SendInvitationLabel.IsVisible = false;
                MatchedCoparentInfoBody.IsVisible = true;
                UpgradeInfoLabel.IsVisible = true;
                UpgradeButton.IsVisible = true;
                EditPersonalInfoButton.IsVisible = false;

                AccountMatchStatusLabel.Text = "Matched";
                SignOut.BackgroundColor = Color.Transparent;
                SignOut.TextColor = Color.Black;
                DeleteAccountButton.IsVisible = false;
                DeleteAccountButton.IsEnabled = false;
            });
        }

        /// <summary>
        /// The display name combines first and last name with a space, and the email comes from the
        /// stored username rather than the result.
        /// </summary>
        private void SetUnmatchedUserInformation(GetUnmatchedAccountInfoResult result) {
            Device.BeginInvokeOnMainThread(()=>{
                FullNameLabel.Text = result.FirstName + " " + result.LastName;
                EmailAddressLabel.Text = Data.AppSettings.Username;
                // Formats the match code as two groups of three; for example, "482913" displays as
                // "482-913". Substring(3, 3) needs at least six characters, and anything beyond
                // the sixth is not shown.
                if (!string.IsNullOrEmpty(result.MatchCode)) {
                    var first3 = result.MatchCode.Substring(0, 3);
                    var last3 = result.MatchCode.Substring(3, 3);

                    MatchCodeLabel.Text = first3 + "-" + last3;
                }
            });
        }

        private void SetCoparentInformation(GetUnmatchedAccountInfoResult result) {
            Device.BeginInvokeOnMainThread(()=>{
                CoparentFullNameLabel.Text = result.CoparentFirstName + " " + result.CoparentLastName;
                // A null coparent email or child first name is shown as empty text rather than
                // null.
                CoparentEmailAddressLabel.Text = result.CoparentEmail ?? "";
            });
        }

        private void SetChildInformation(GetUnmatchedAccountInfoResult result) {
            Device.BeginInvokeOnMainThread(()=>{
                ChildNameLabel.Text = result.ChildFirstName ?? "";
                // ChildBirthdate is reduced to its date and formatted with the current culture's
                // short date pattern.
                ChildBirthdateLabel.Text = result.ChildBirthdate.Date.ToShortDateString();
            });
        }

        /// <summary>
        /// Reads Data.UserData, so it is only meaningful after UserDataManager.GetCoparentNameInfo
        /// has succeeded.
        /// </summary>
        private void SetMatchedCoparentInformation() {
            Device.BeginInvokeOnMainThread(() => {
                MatchedCoparentNameLabel.Text = Data.UserData.CoparentName;
            });
        }

        /// <summary>
        /// Reads from Data.UserData, which HandleMatchedAccountInfoResults fills through
        /// UserDataManager before calling this.
        /// </summary>
        private void SetMatchedUserInformation() {
            Device.BeginInvokeOnMainThread(() => {
                FullNameLabel.Text = Data.UserData.FirstName + " " + Data.UserData.LastName;           
                EmailAddressLabel.Text = Data.AppSettings.Username;
            });
        }
        private void SetPhoneNumberInformation() {
            Device.BeginInvokeOnMainThread(() => {
                MfaNumberLabel.Text = Data.UserData.PhoneInfo.UserMobilePhone;
            });
        }
        private async void SignOut_Clicked(object sender, EventArgs e) {
            await _mainNavigationService.ExitApplicationAsync();
        }

        private async void EditPersonalInfoButton_Clicked(object sender, EventArgs e) {
            await PushNavigationPage(new ChangeNamePage(_unmatchedInfo.FirstName, _unmatchedInfo.LastName));
        }
        private async void EditCoparentInfoButton_Clicked(object sender, EventArgs e) {
            await PushNavigationPage(new UpdateCoparentInfoPage(_unmatchedInfo));
        }

        private async void EditChildInfoButton_Clicked(object sender, EventArgs e) {
            await PushNavigationPage(new UpdateChildInfoPage(_unmatchedInfo));
        }

        private async void SendInvitationGesture_Tapped(object sender, EventArgs e) {
            await ShowPopupPageAsync(new SendMatchInvitePopup(_inviteCode, promptUser: false));
        }

        /// <summary>
        /// Already-upgraded users see the "subscription found" notice instead of the purchase flow.
        /// </summary>
        private async void UpgradeButton_Clicked(object sender, EventArgs e) {
            if (await IsUserUpgraded()) {
                DisplaySubscriptionFound();
            }
            else {
                await ShowSubscriptionInfoModal();
            }
        }

        /// <summary>
        /// The popup receives this page so it can act on it, and Popup_Disappearing reloads the
        /// page when the popup closes.
        /// </summary>
        private async void UseInviteGesture_Tapped(object sender, EventArgs e) {
            var popup = new InvitationCodePopup(false, this);
            popup.Disappearing += Popup_Disappearing;
            await ShowPopupPageAsync(popup);
        }

        /// <summary>
        /// The restore itself runs in DoRestoreSubscription, which the confirm dialog invokes with
        /// the user's choice. Only iOS and Android get a dialog; on other platforms the button does
        /// nothing once the upgrade check fails.
        /// </summary>
        private async void RestoreSubscription_OnClicked(object sender, EventArgs e) {
            try {
                if (await IsUserUpgraded()) {
                    DisplaySubscriptionFound();
                    return;
                }

                if (Device.RuntimePlatform == Device.iOS) {
                    string appleMessage =
                        "\nIf you already have an Apple subscription to DraneVel for this account, we can attempt to restore your subscription on this device.\n\n Do you want to try to restore now?";
                    ConfirmConfig config = new ConfirmConfig {
                        Message = appleMessage,
                        OkText = "Restore",
                        OnAction = DoRestoreSubscription,
                        CancelText = "Cancel"
                    };
                    // Confirm is not awaited; the dialog reports back only through OnAction.
                    UserDialogs.Instance.Confirm(config);
                }
                else if (Device.RuntimePlatform == Device.Android) {
                    string androidMessage =
                        "\nIf you already have a Google Play subscription to DraneVel for this account, we can attempt to restore your subscription on this device.\n\nDo you want to try to restore now?";
                    ConfirmConfig config = new ConfirmConfig {
                        Message = androidMessage,
                        OkText = "Restore",
                        OnAction = DoRestoreSubscription,
                        CancelText = "Cancel"
                    };
                    UserDialogs.Instance.Confirm(config);
                }
            }
            catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The three fetch wrappers turn any exception into a failed result (Success false) after
        /// reporting it, so callers only need to check Success.
        /// </summary>
        private async Task<ApiRequestResult<GetUnmatchedAccountInfoResult, GetUnmatchedAccountInfoError>>
            GetUnmatchedAccountInfo() {
            try {
                return await _signUpApiService.GetUnmatchedAccountInfoAsync();
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
                return new ApiRequestResult<GetUnmatchedAccountInfoResult, GetUnmatchedAccountInfoError>(false);
            }
        }

        private async Task<ApiRequestResult<string>> GetCoparentName() {
            try {
                return await _myAccountApiService.GetCoparentNameAsync();
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
                return new ApiRequestResult<string>(false);
            }
        }

        private async Task<ApiRequestResult<AccountInfo>> GetAccountInfo() {
            try {
                return await _myAccountApiService.GetAccountInfoAsync();
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
                return new ApiRequestResult<AccountInfo>(false);
            }
        }

        /// <summary>
        /// A failed result changes nothing, so the loading indicator stays visible. On success, if
        /// the coparent's first or last name or the child's first name is missing, the user is sent
        /// to UpdateMatchInfoPage to complete them and this page is not populated.
        /// </summary>
        private async Task HandleUnmatchedAccountInfoResults(
            ApiRequestResult<GetUnmatchedAccountInfoResult, GetUnmatchedAccountInfoError> result) {
            try {
                if (result.Success) {
                    _unmatchedInfo = result.Value;
                    
                    if(string.IsNullOrEmpty(_unmatchedInfo.CoparentFirstName) || string.IsNullOrEmpty(_unmatchedInfo.CoparentLastName) ||
                       string.IsNullOrEmpty(_unmatchedInfo.ChildFirstName)) {
                           await PushNavigationPage(new UpdateMatchInfoPage(_unmatchedInfo));
                       }else {
                           SetUnmatchedUserInformation(result.Value);
                           SetCoparentInformation(result.Value);
                           SetChildInformation(result.Value);
                           // The load paths call ToggleMFASwitch with true as the first argument,
                           // while the switch's Toggled handler passes false.
                           await ToggleMFASwitch(true, result.Value.MfaSmsEnabled);
                           if (result.Value.MfaSmsEnabled) {
                               // The phone number is shown only when SMS MFA is enabled for the
                               // account.
                               MfaNumberLabel.Text = result.Value.PhoneNumber;
                           }
                           ShowLoadingIndicator(false);
                           ShowUnmatchedState();
                       }
                }
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Each UserDataManager call returns whether it loaded data into Data.UserData, and only
        /// the matching labels are filled on success. The indicator is hidden and the matched
        /// layout shown even if every load fails.
        /// </summary>
        private async Task HandleMatchedAccountInfoResults() {
            try {
                if (await _userDataManager.GetAccountInfo()) {
                    SetMatchedUserInformation();
                }

                if (await _userDataManager.GetCoparentNameInfo()) {
                    SetMatchedCoparentInformation();
                }

                if (await _userDataManager.GetAccountInfo()) {
                    // MfaEnabled is nullable. When it is unknown, the MFA switch is left as is and
                    // phone info is not requested.
                    if (Data.UserData.MfaEnabled != null) {
                        await ToggleMFASwitch(true, (bool) Data.UserData.MfaEnabled);
                        if (await _userDataManager.GetUserPhoneInfo()) {
                            SetPhoneNumberInformation();
                        }
                    }
                }

                ShowLoadingIndicator(false);
                ShowMatchedState();
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Rerunning OnAppearing reloads the page and picks up any SetMatched call made while the
        /// popup was open. The prompt flag is cleared first so the invite popup does not reopen.
        /// </summary>
        private void Popup_Disappearing(object sender, EventArgs e) {
            _showInvitePrompt = false;
            OnAppearing();
        }

        private async Task ShowSubscriptionInfoModal() {
            try {
                // Forces a fresh subscription lookup. A false result shows a generic error, and a
                // true result leads to the purchase page.
                if (await _userDataManager.UserSubscriptionEmptyCheck(forceReload: true)) {
                    // A UserID of 0 at this point shows an error and exits the application instead
                    // of opening purchase.
                    if (Data.AppSettings.UserID == 0) {
                        ShowGenericErrorAlert();
                        await _mainNavigationService.ExitApplicationAsync();
                        return;
                    }

                    await PushNavigationPage(new PurchaseSubscriptionPage(Data.UserData.UserSubscriptionInfo));
                }
                else {
                    ShowGenericErrorAlert();
                }
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Sets both the matched flag and the success header flag, which take effect on the next
        /// OnAppearing run.
        /// </summary>
        public void SetMatched(bool matched) {
            _matched = matched;
            _showMatchSuccess = matched;
        }

        /// <summary>
        /// The delete attempt is tracked before the API call and the deletion only after success. A
        /// failed delete shows nothing and leaves the user on this page.
        /// </summary>
        private async void DeleteAccountButton_Clicked(object sender, EventArgs e) {
            var result = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig {
                Title = "Delete Account",
                Message = "Are you sure you want to delete your unmatched account?",
                OkText = "Yes, Delete"
            });
            if (result) {
                _eventTrackingService.TrackDeleteAccountAttempt();
                var deleteResult = await _signUpApiService.DeleteUnmatchedAccountAsync();
                if (deleteResult.Success) {                  
                    _eventTrackingService.TrackDeletedAccount();
                    await UserDialogs.Instance.AlertAsync(new AlertConfig {
                        Title = "Account Deleted",
                        Message = "Your account has been deleted.",
                        OkText = "Ok"
                    });
                    await _mainNavigationService.ExitApplicationAsync();
                }
            }
        }

        /// <summary>
        /// Exceptions are caught here because this is an async void event handler; ToggleMFASwitch
        /// receives false together with the new switch value.
        /// </summary>
        private async void MFASwitch_ToggledAsync(object sender, ToggledEventArgs e) {
            try {
                await ToggleMFASwitch(false, e.Value);
            }
            catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same pattern as the MFA handler. SetBiometricToggle unhooks this handler while setting
        /// the initial state, so only user changes reach ToggleBiometricSwitch.
        /// </summary>
        private async void BiometricSwitch_ToggledAsync(object sender, ToggledEventArgs e) {
            try {
                await ToggleBiometricSwitch(false, e.Value);
            }
        catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
