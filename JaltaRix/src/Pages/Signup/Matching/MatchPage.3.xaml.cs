/*
 * Fills a page with a parent account's match status, invite code, personal and child details, and
 * subscription and login-security controls, and routes the user onward from it. Load is the entry
 * point: it fetches the account, sets labels, and sets the visibility of the upgrade button and
 * restore layout through several overlapping checks, some in
 * CheckNumOfCaseUsersToDetermineEligibilityParent. Later writes to those two visibility flags
 * override earlier ones. Load may then replace the root with the main tabs. The MFA and biometric
 * switch handlers build requests for ChangeLoginEnabled, which calls the sign-on service and, on
 * failure, reverts the switch with its handlers detached.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using NativeMedia;
using JaltaRix.Interfaces;
using JaltaRix.Pages.MainPage;
using JaltaRix.Pages.MainPage.Settings;
using JaltaRix.Pages.Signup.NewCase;
using JaltaRix.Pages.Signup.PhoneVerification;
using JaltaRix.Pages.SubscriptionPages;
using JaltaRix.Services;
using JaltaRix.TPControls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Signup.Matching
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MatchPage : BaseContentPage, IMatchInterruptPage
    {
        public MatchPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Nothing is loaded here; the page content is filled only when Load is called.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Returning false leaves the hardware back button to its default handling instead of
        /// consuming it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        private void CopyInviteCodeButton_Clicked(object? sender, EventArgs e)
        {
            // The clipboard task is not awaited, so the toast is queued straight away rather than
            // after the copy finishes.
            Clipboard.SetTextAsync(MatchCodeLabel.Text);
            Device.InvokeOnMainThreadAsync(() => { UserDialogs.Instance.Toast("Copied!"); });
        }

        private async void UseInviteGesture_Tapped(object? sender, EventArgs e)
        {
            // The body is hidden and the indicator shown before the root swap; neither is restored
            // here because this page is replaced.
            MatchPageBody.IsVisible = false;
            LoadingIndicator.IsVisible = true;
            
            var matchWithInvitePage = new MatchWithInvitePage();
            // SetRoot swaps the navigation root for a new NavigationPage around the invite page,
            // so this page is not kept beneath it as it would be with a push.
            await PipeExtensions.SetRoot<NavigationPage>(new NavigationPage(matchWithInvitePage) { BarBackgroundColor = Color.WhiteSmoke, BarTextColor = Color.Black });
        }

        private async void UpgradeButton_Clicked(object sender, EventArgs e)
        {
            var selectPlanPage = new SelectPlan();
            // Pushed onto the current stack, so going back returns to this page.
            await Navigation.PushAsync(selectPlanPage);
        }

        /// <summary>
        /// Fills and configures the page from a freshly fetched parent account; isNewCase selects
        /// the new-case visibility rules and whether a successful state leads straight to the main
        /// tabs.
        /// </summary>
        public async Task Load(bool isNewCase)
        {
            base.OnAppearing();
            // Records this page's route name on the shell.
            AppShell.AppShellCurrent.Route = "MatchPage";

            LoadingIndicator.IsVisible = false;
            UpgradeInfoLabel.Text = App.IsBypassPurchase 
                ? App.BypassText 
                : "DraneVel is a free service via our website. Sign up for one of our subscription plans to use the DraneVel app. New users may be eligible for a free trial.";

            // The account is fetched again inside CheckNumOfCaseUsersToDetermineEligibilityParent,
            // so each Load makes two fetches.
            var parentAccount = await MainNavigationManager.ForceGetUpdatedParentAccount();
            // Exact string comparison: any status other than "Matched", including null, takes the
            // not-matched branch.
            if (parentAccount.MatchStatus == "Matched")
            {
                AccountMatchStatusLabel.Text = "Account Matched";
                AccountMatchStatusLabel.TextColor = Color.RoyalBlue;
                RestoreSubscriptionLayout.IsVisible = false;
            }
            else
            {
                AccountMatchStatusLabel.Text = "Not Matched";

                InviteCodeBody.IsVisible = true;

                // Only for an existing case whose account was invited by the active account; the
                // coparent labels are filled from this same account's name and email.
                if (!isNewCase && parentAccount.InvitedByParentAccountId == App.ActiveParentAccountId)
                {
                    RestoreSubscriptionLayout.IsVisible = false;
                    MatchInformationBody.IsVisible = true;
                    CoparentFullNameLabel.Text = parentAccount.FullName;
                    CoparentEmailAddressLabel.Text = parentAccount.EmailAddress;
                }

                if (isNewCase)
                {
                    // Coming from the side menu hides both purchase controls regardless of
                    // subscription state.
                    if (MainNavigationManager.CaseMatchPageFromSideMenu)
                    {
                        UpgradeButton.IsVisible = false;
                        RestoreSubscriptionLayout.IsVisible = false;
                    }
                    else if (!App.HasMatchCompletedFirstCase)
                    {
                        // All three must hold: the platform is "Amazon", the location is
                        // supported, and there is no primary subscription level; on "Google", or
                        // with any level set, the button is hidden.
                        UpgradeButton.IsVisible =
                            App.PlatformName == "Amazon" && App.IsNotSupportedLocation == false && PipeExtensions.IsStringNullOrEmpty(App.PrimaryParentSubscriptionLevel);
                        
                        if (!App.IsBypassPurchase)
                        {
                            // Shown only when the level is exactly "None" and BypassText is empty;
                            // a null or empty level hides the layout.
                            RestoreSubscriptionLayout.IsVisible = App.PrimaryParentSubscriptionLevel == "None" && string.IsNullOrEmpty(App.BypassText);
                        }
                    }
                    else
                    {
                        RestoreSubscriptionLayout.IsVisible = false;
                    }
                }
            }

            MatchCodeLabel.Text = parentAccount.Matchcode;
            FullNameLabel.Text = parentAccount.FullName;
            EmailAddressLabel.Text = parentAccount.EmailAddress;
            // The account must carry at least one child entry, since index 0 is read directly.
            ChildNameLabel.Text = parentAccount.ChildrenParentAccounts[0].FullName;
            ChildBirthdateLabel.Text = parentAccount.ChildrenParentAccounts[0].FormattedBirthDate;

            // May set both controls visible again after the checks above, so its result overrides
            // the new-case choices.
            await CheckNumOfCaseUsersToDetermineEligibilityParent();

            // Runs after the eligibility check so that, on "Google" with a store, both controls
            // end hidden whatever was set before.
            if (App.PlatformName == "Google" && MainNavigationManager.StoreType != "None")
            {
                UpgradeButton.IsVisible = false;
                RestoreSubscriptionLayout.IsVisible = false;
            }

            MFALayout.IsVisible = App.PlatformName == "Google" && MainNavigationManager.StoreType != "None"
                ? false
                : parentAccount.EmailAddress.Contains("@test.com") == false;

            MfaNumberLabel.Text =
                $"Require entering a code sent to: {App.ToolbarModel.PhoneNumberText.FormatPhoneNumber()} on all future logins";
            // Sets the switch from the stored app setting that ChangeLoginEnabled updates on
            // success.
            MFASwitch.IsToggled = App.IsSmsLoginEnabled;

            // The body is shown only after every label and visibility flag has been set.
            MatchPageBody.IsVisible = true;

            // && binds tighter than ||, so the last test is (isNewCase && bypass) || matched: a
            // matched account goes to the main tabs even when isNewCase is false. Each branch
            // hides both controls first.
            if (isNewCase && App.PlatformName == "Google" && MainNavigationManager.StoreType != "None")
            {
                UpgradeButton.IsVisible = false;
                RestoreSubscriptionLayout.IsVisible = false;
                await MatchWithUpgrade();
            }
            else if (isNewCase && App.PlatformName == "Amazon")
            {
                UpgradeButton.IsVisible = false;
                RestoreSubscriptionLayout.IsVisible = false;
                await MatchWithUpgrade();
            }
            else if (isNewCase && App.IsBypassPurchase || parentAccount.MatchStatus == "Matched")
            {
                UpgradeButton.IsVisible = false;
                RestoreSubscriptionLayout.IsVisible = false;
                await MatchWithUpgrade();
            }
        }

        private void EditPersonalInfoButton_Clicked(object sender, EventArgs e)
        {
            // Clears any earlier entry for this page type before the pipe runs the nav-layout
            // setup and then pushes a fresh page.
            PipeExtensions.RemoveStack<EditPersonalInfoPage>();
            PipeExtensions.Pipe()
                .Do(() => MainNavigationManager.SetEditParentProfileNavLayout())
                .AddStack(() => Navigation.PushAsync(new EditPersonalInfoPage()));
        }

        private void EditCoparentInfoButton_Clicked(object sender, EventArgs e)
        {
            PipeExtensions.RemoveStack<EditCoparentPage>();
            PipeExtensions.Pipe()
                .Do(() => MainNavigationManager.SetEditParentProfileNavLayout())
                .AddStack(() => Navigation.PushAsync(new EditCoparentPage()));
        }

        private void EditChildInfoButton_Clicked(object sender, EventArgs e)
        {
            PipeExtensions.RemoveStack<EditChildPage>();
            PipeExtensions.Pipe()
                .Do(() => MainNavigationManager.SetEditParentProfileNavLayout())
                .AddStack(() => Navigation.PushAsync(new EditChildPage()));
        }

        /// <summary>
        /// Replaces the navigation root with a new main tabs page and hides the restore layout
        /// first; errors from the swap are logged and not rethrown.
        /// </summary>
        private async Task MatchWithUpgrade()
        {
            RestoreSubscriptionLayout.IsVisible = false;

            try
            {
                // The assignment inside the constructor call stores the new instance in
                // MainTabs.MainTabsCurrent before it is wrapped.
                await PipeExtensions.SetRoot<NavigationPage>(new NavigationPage(MainTabs.MainTabsCurrent = new MainTabs()) 
                {BarTextColor = Color.WhiteSmoke, BarBackgroundColor = Color.Black });
            }
            catch (Exception ex)
            {
                await Services.Logger.Error(ex, false);
            }
        }

        private async void MFASwitch_ToggledAsync(object sender, ToggledEventArgs e)
        {
            try
            {
                // Captures the stored setting before the request so it can be restored if the
                // credentials check fails.
                var loginEnabled = App.IsSmsLoginEnabled;
                // Only turning MFA off while it is stored as on needs valid local credentials;
                // turning it on, or toggling while already off, sends the request directly.
                if (MFASwitch.IsToggled == false && loginEnabled == true)
                {
                    if (await Navigation.IsLocalCredsValid())
                    {
                        // Both phone numbers are the current number and the code is empty, since
                        // only the flag changes.
                        var request = new PhoneLoginEnabledRequest()
                        {
                            IsSmsLoginEnabled = MFASwitch.IsToggled,
                            NewPhoneNumber = App.ToolbarModel.PhoneNumberText,
                            OldPhoneNumber = App.ToolbarModel.PhoneNumberText,
                            VerificationCode = ""
                        };

                        await ChangeLoginEnabled(request);
                    }
                    else
                    {
                        // Puts the switch back to the stored value before sending the user to log
                        // in.
                        MFASwitch.IsToggled = loginEnabled;
                        await MainNavigationManager.ShowLoginPage();
                        await Device.InvokeOnMainThreadAsync(() => UserDialogs.Instance.Toast("Please login and try again"));
                    }
                }
                else
                {
                    var request = new PhoneLoginEnabledRequest()
                    {
                        IsSmsLoginEnabled = MFASwitch.IsToggled,
                        NewPhoneNumber = App.ToolbarModel.PhoneNumberText,
                        OldPhoneNumber = App.ToolbarModel.PhoneNumberText,
                        VerificationCode = ""
                    };

                    await ChangeLoginEnabled(request);
                }
            }
            catch (Exception ex)
            {
                // An async void handler has no caller to observe its exceptions, so they are
                // logged here instead of escaping.
                Services.Logger.Error(ex, false);
            }
        }

        private async void BiometricSwitch_ToggledAsync(object sender, ToggledEventArgs e)
        {
            await PipeExtensions.CreateLog("MatchPage.BiometricSwitch_ToggledAsync.HasStarted");

            // On "Google" with a store, the toggle is undone and no request is sent.
            if (App.PlatformName == "Google" && MainNavigationManager.StoreType != "None")
            {
                await PipeExtensions.CreateLog("MatchPage.BiometricSwitch_ToggledAsync.WhenUserDevice.IsInvalidPath");

                // The handler is detached while the switch is flipped back, so the reverting
                // change does not run this handler again.
                BiometricSwitch.Toggled -= BiometricSwitch_ToggledAsync;
                BiometricSwitch.IsToggled = !BiometricSwitch.IsToggled;
                BiometricSwitch.Toggled += BiometricSwitch_ToggledAsync;

                return;
            }
            
            await PipeExtensions.CreateLog("MatchPage.BiometricSwitch_ToggledAsync.HaveValidationExpressions");

            // A request is sent only with valid local credentials; otherwise the toggle is undone
            // and the login page shown.
            if (await Navigation.IsLocalCredsValid())
            {
                await PipeExtensions.CreateLog("MatchPage.BiometricSwitch_ToggledAsync.BiometricLoginEnabledRequest.HasStarted");

                var request = new BiometricLoginEnabledRequest()
                {
                    IsBiometricEnabled = BiometricSwitch.IsToggled,
                    NewPhoneNumber = App.ToolbarModel.PhoneNumberText,
                    OldPhoneNumber = App.ToolbarModel.PhoneNumberText,
                    VerificationCode = ""
                };

                await PipeExtensions.CreateLog("MatchPage.BiometricSwitch_ToggledAsync.BiometricLoginEnabledRequest.HasAssigned");

                await ChangeLoginEnabled(request);

                await PipeExtensions.CreateLog("MatchPage.BiometricSwitch_ToggledAsync.IsValidPath.HasEnded");
            }
            else
            {
                await PipeExtensions.CreateLog("MatchPage.BiometricSwitch_ToggledAsync.IsInvalidPath");

                BiometricSwitch.Toggled -= BiometricSwitch_ToggledAsync;
                BiometricSwitch.IsToggled = !BiometricSwitch.IsToggled;
                BiometricSwitch.Toggled += BiometricSwitch_ToggledAsync;

                await MainNavigationManager.ShowLoginPage();
                await Device.InvokeOnMainThreadAsync(() => UserDialogs.Instance.Toast("Please login and try again"));
            }

            await PipeExtensions.CreateLog("MatchPage.BiometricSwitch_ToggledAsync.HasEnded");
        }

        /// <summary>
        /// Accepts either request type as object and uses pattern matching to decide which switch
        /// to revert or which stored setting to update; a null request returns before any loading
        /// view or network call.
        /// </summary>
        private async Task ChangeLoginEnabled(object request)
        {
            await PipeExtensions.CreateLog("MatchPage.ChangeLoginEnabled.HasStarted");

            if (request == null)
            {
                await PipeExtensions.CreateLog("MatchPage.ChangeLoginEnabled.WhenRequest.IsNull.HasEnded");

                return;
            }

            await PipeExtensions.CreateLog("MatchPage.ChangeLoginEnabled.LoadingView.HasShown");

            // The loading view covers only the service call and is hidden right after it.
            await MainNavigationManager.ShowLoadingView();

            var apiUrl = EnvironmentContext.SingleSignOnAPIUrl + "/api/v1/sso/tp/change-phone-login-enabled";

            await PipeExtensions.CreateLog($"MatchPage.ChangeLoginEnabled.ServiceIsCalled.{apiUrl}.HasCalled");

            // The result deconstructs into the parsed body, the raw HTTP response, an error and a
            // message string; the message drives the branches below.
            var (obj, response, error, message) = await SsoService.Update<PhoneLoginChangeApiResponse>(apiUrl, request, "Change Login Setting", true, 60000);

            await MainNavigationManager.HideLoadingView();

            await PipeExtensions.CreateLog($"MatchPage.ChangeLoginEnabled.ServiceIsCalled.{message}");

            // A lifted comparison: response?.IsSuccessStatusCode == false is true only when a
            // response exists and reports failure, and obj?.Success == false only when a body
            // exists with Success false.
            if (response?.IsSuccessStatusCode == false || obj?.Success == false)
            {
                // Reset toggle switch
                MFASwitch.Toggled -= MFASwitch_ToggledAsync;
                // Both handlers are detached so the programmatic reset below does not fire another
                // request.
                BiometricSwitch.Toggled -= BiometricSwitch_ToggledAsync;

                if (request is PhoneLoginEnabledRequest phoneLoginEnabled)
                {
                    // The switch is set to the opposite of the requested value, i.e. back to where
                    // it was before the user toggled it.
                    MFASwitch.IsToggled = !phoneLoginEnabled.IsSmsLoginEnabled;
                }
                else if (request is BiometricLoginEnabledRequest biometricLoginEnabled)
                {
                    BiometricSwitch.IsToggled = !biometricLoginEnabled.IsBiometricEnabled;
                }

                // Handlers are reattached after the reset so later user toggles are handled again.
                MFASwitch.Toggled += MFASwitch_ToggledAsync;
                BiometricSwitch.Toggled += BiometricSwitch_ToggledAsync;

                // Exact message matches; any other failure message only reverts the switch.
                if (message == "Phone Number not found")
                {
                    await PipeExtensions.CreateLog("MatchPage.ChangeLoginEnabled.IsNavigatedToPhoneVerificationPage");

                    await Device.InvokeOnMainThreadAsync(() =>
                        UserDialogs.Instance.ErrorToast("You must verify your current phone number to do this"));

                    // The user is sent to verify the current number before the setting can change.
                    await Navigation.PushAsync(new VerificationPage(true, App.ToolbarModel.PhoneNumberText));
                }
                else if (message == "Token is expired")
                {
                    await PipeExtensions.CreateLog("MatchPage.ChangeLoginEnabled.PhoneNumberIsNotFound");

                    await MainNavigationManager.ShowLoginPage();
                }
            }
            else
            {
                await PipeExtensions.CreateLog("MatchPage.ChangeLoginEnabled.IsSuccess");

                if (request is PhoneLoginEnabledRequest phoneLoginEnabled)
                {
                    await PipeExtensions.CreateLog("MatchPage.ChangeLoginEnabled.WhenRequest.IsPhoneLoginEnabledRequest.HasStarted");

                    // The stored flag changes only on success, so the next Load reflects the
                    // confirmed setting.
                    App.IsSmsLoginEnabled = phoneLoginEnabled.IsSmsLoginEnabled;
                    await Device.InvokeOnMainThreadAsync(() =>
                        UserDialogs.Instance.SuccessToast($"Multi-factor authentication setting changed"));

                    await PipeExtensions.CreateLog("MatchPage.ChangeLoginEnabled.WhenRequest.IsPhoneLoginEnabledRequest.HasEnded");
                }
                else if (request is BiometricLoginEnabledRequest biometricLoginEnabled)
                {
                    await PipeExtensions.CreateLog("MatchPage.ChangeLoginEnabled.WhenRequest.IsBiometricLoginEnabledRequest.HasStarted");

                    // Same as above for biometrics: the stored flag changes only after the service
                    // reports success.
                    App.IsBiometricEnabled = biometricLoginEnabled.IsBiometricEnabled;
                    await Device.InvokeOnMainThreadAsync(() =>
                        UserDialogs.Instance.SuccessToast($"Biometric setting changed"));

                    await PipeExtensions.CreateLog("MatchPage.ChangeLoginEnabled.WhenRequest.IsBiometricLoginEnabledRequest.HasEnded");
                }
            }

            await PipeExtensions.CreateLog("MatchPage.ChangeLoginEnabled.HasEnded");
        }

        private async void ChangePasswordButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ChangePasswordPage());
        }

        private async void SignOut_Clicked(object sender, EventArgs e)
        {
            await PipeExtensions.SignOutNewAccount();
        }

        private async void DeleteAccountButton_Clicked(object sender, EventArgs e)
        {
            // The loading indicator is shown and hidden at once, and no deletion request is made;
            // the user only sees the alert.
            UserDialogs.Instance.ShowLoading();

            UserDialogs.Instance.HideLoading();

            UserDialogs.Instance.Alert("Sorry, deletion of accounts that are participants in matched or active cases is not currently supported. We hope to support this functionality soon.", "Unable to Delete Account", "OK");
        }

        private async void SendInvitationGesture_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new EnterCoparentEmailPage(true));
        }

        private async void RestoreSubscription_OnClicked(Object sender, EventArgs e)
        {
            // If store initialisation reports false, the handler returns before changing the
            // button text.
            if (await PipeExtensions.InitReStoreStore(MainNavigationManager.CurrentStoreContext as IInAppPurchaseHelper) == false)
                return;

            this.RestoreSubscriptionButton.Text = "Restoring...";

            if (MainNavigationManager.StoreType == "Amazon")
            {
                // On "Amazon", a false result returns before the text is reset, so the button
                // keeps showing "Restoring...".
                if (await PipeExtensions.RestoreSubscriptionAsync(Navigation, e as EventArgs) == false)
                    return;
            }
            else if (MainNavigationManager.StoreType == "Google")
            {
                // The result of the "Google" restore is not checked; the text is reset either way.
                await PipeExtensions.RestoreSubscriptionAsync();
            }

            this.RestoreSubscriptionButton.Text = "Restore";
        }

        /// <summary>
        /// Re-fetches the account and treats the case as eligible for upgrade when it has three or
        /// more users or the active account owns it, then adjusts the two controls by platform,
        /// location and bypass settings. Example: two users and not the owner leave both controls
        /// as they were.
        /// </summary>
        private async Task CheckNumOfCaseUsersToDetermineEligibilityParent()
        {
            var settingsModel = await MainNavigationManager.ForceGetUpdatedParentAccount();

            var currentCase = settingsModel.ParentAccountCaseInformation;

            // On "Amazon", an eligible case shows both the upgrade button and the restore layout.
            if (App.PlatformName == "Amazon")
            {
                if (currentCase.NumberOfCaseUsers >= 3 || currentCase.OwnerParentAccountId == App.ActiveParentAccountId)
                {
                    UpgradeButton.IsVisible = true;
                    RestoreSubscriptionLayout.IsVisible = true;
                }
            }
            else
            {
                // In an unsupported location the restore layout is always hidden for eligible
                // cases, and the upgrade button is shown only when neither bypass flag nor bypass
                // text is set.
                if (App.IsNotSupportedLocation)
                {
                    if (currentCase.NumberOfCaseUsers >= 3 || currentCase.OwnerParentAccountId == App.ActiveParentAccountId)
                    {
                        if (App.IsBypassPurchase || !string.IsNullOrEmpty(App.BypassText))
                        {
                            RestoreSubscriptionLayout.IsVisible = false;
                        }
                        else
                        {

                            UpgradeButton.IsVisible = true;
                            RestoreSubscriptionLayout.IsVisible = false;
                        }

                    }
                }
                else if (!App.IsBypassPurchase && string.IsNullOrEmpty(App.BypassText))
                {
                    // Depends on the state Load left: only when the restore layout is hidden does
                    // an eligible case show the upgrade button.
                    if (!RestoreSubscriptionLayout.IsVisible)
                    {
                        if (currentCase.NumberOfCaseUsers >= 3 ||
                            currentCase.OwnerParentAccountId == App.ActiveParentAccountId)
                        {
                            UpgradeButton.IsVisible = true;
                            RestoreSubscriptionLayout.IsVisible = false;
                        }
                    }

                    // With no store the restore layout ends hidden, even if it was shown before
                    // this call.
                    var hasStore = MainNavigationManager.StoreType != "None";

                    if (!hasStore)
                    {
                        RestoreSubscriptionLayout.IsVisible = false;
                    }
                }
            }
        }
    }
}
