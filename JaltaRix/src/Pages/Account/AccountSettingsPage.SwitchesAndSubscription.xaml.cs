/*
 * Settings toggles and subscription management for the account settings page: biometrics, SMS MFA,
 * recorded and video calling, email and toast notifications, and the platform-specific
 * subscription screens. Each switch has a ToggleX method that takes an initialSetup flag. When the
 * flag is true, the method sets the switch with its Toggled handler detached, so no server call or
 * tracking fires. When it is false, the user's change goes to the API service, AppSettings or
 * UserData. The same silent path is used to roll a switch back when a precondition or request
 * fails. Every handler catches exceptions and reports them in the background instead of
 * rethrowing.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Polly;
using Rg.Plugins.Popup.Extensions;
using JaltaRix.Biometrics;
using JaltaRix.Classes.Navigation;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Pages.Account;
using JaltaRix.Pages.Communication;
using JaltaRix.Pages.Signup.CreateAccount;
using JaltaRix.Pages.Subscription;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Account;
using ALRITRA.Core;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.UserAccount;
using ALRITRA.Core.DTOs.UserAccount.Requests;
using ALRITRA.Core.DTOs.UserAccount.Results;
using ALRITRA.Core.DTOs.VideoCalling.Requests;
using ALRITRA.Core.DTOs.VideoCalling.Results;
using ALRITRA.Core.Models;
using ALRITRA.Core.Models.Subscription;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace JaltaRix.Pages.Account
{
    public partial class AccountSettingsPage : ViewModelContentPage<AccountSettingsViewModel>
    {
        /// <summary>
        /// Handles both the silent initial setup and a user change of the biometrics switch.
        /// Enabling runs the biometric setup flow and then reads the outcome back from
        /// AppSettings.BiometricsEnabled. Disabling only clears the local flag.
        /// </summary>
        private async Task ToggleBiometricSwitch(bool initialSetup, bool value)
        {
            try
            {
                // Detaching BiometricSwitchToggled_Async before assigning IsToggled matters
                // because the assignment raises Toggled. Without it, setting up the page would
                // re-enter this method with initialSetup false and start the biometric flow.
                if (initialSetup)
                {
                    // unhooking the events before setting the value
                    BiometricSwitch.Toggled -= BiometricSwitchToggled_Async;

                    BiometricSwitch.IsToggled = value;

                    // Adding the events back.
                    BiometricSwitch.Toggled += BiometricSwitchToggled_Async;

                    return;
                }

                if (value)
                {
                    // The flow reports its result only through AppSettings.BiometricsEnabled, so
                    // that flag, not the requested value, decides the switch's final state and
                    // which tracking event is sent.
                    await _biometricService.InitiateBiometricsProcessAsync(AppSettings.UserID, BiometricService.BiometricSender.AccountSettings);

                    // For example, if the user cancels or the flow fails and leaves the flag
                    // false, the switch snaps back to off and a "disabled" event is tracked, even
                    // though the user tried to enable it.
                    if (AppSettings.BiometricsEnabled)
                    {
                        BiometricSwitch.Toggled -= BiometricSwitchToggled_Async;
                        BiometricSwitch.IsToggled = true;
                        _eventTrackingService.TrackSettingsBiometricsEnabled();
                        BiometricSwitch.Toggled += BiometricSwitchToggled_Async;
                    }
                    else
                    {
                        BiometricSwitch.Toggled -= BiometricSwitchToggled_Async;
                        BiometricSwitch.IsToggled = false;
                        _eventTrackingService.TrackSettingsBiometricsDisabled();
                        BiometricSwitch.Toggled += BiometricSwitchToggled_Async;
                    }

                    return;
                }

                // The switch is already off from the user's tap. It is reassigned silently here
                // before the local flag is cleared and a "disabled" event is tracked.
                BiometricSwitch.Toggled -= BiometricSwitchToggled_Async;
                BiometricSwitch.IsToggled = value;
                BiometricSwitch.Toggled += BiometricSwitchToggled_Async;

                //remove biometrics
                AppSettings.BiometricsEnabled = false;

                _eventTrackingService.TrackSettingsBiometricsDisabled();
            }
            catch (Exception e)
            {
                // The exception is swallowed, so the switch keeps whatever state it reached before
                // the failure.
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Turning the switch on hands off to the MFA setup page. Turning it off calls the API, and
        /// on success it drops the stored MFA cookie and replaces whichever tokens the response
        /// supplies. On failure it silently puts the switch back to on.
        /// </summary>
        private async Task ToggleMFASwitch(bool initialSetup, bool value)
        {
            try
            {
                if (initialSetup)
                {
                    // unhooking the events before setting the value
                    MFASwitch.Toggled -= MfaSwitchToggled_Async;

                    MFASwitch.IsToggled = value;

                    // Adding the events back.
                    MFASwitch.Toggled += MfaSwitchToggled_Async;

                    return;
                }

                if (value)
                {
                    // No server change happens here. The switch stays on while the setup page is
                    // pushed, with the user's current mobile phone passed along.
                    await PushNavigationPage(new AddMFAPage (AddMfaFromPageType.AccountSettings, UserData.PhoneInfo.UserMobilePhone));

                    return;
                }
                else
                {
                    // UseBiometrics mirrors the current local biometric setting. The response's
                    // biometric token is stored only when that same setting is on.
                    var request = new DisableMfaSmsRequest
                    {
                        UseBiometrics = AppSettings.BiometricsEnabled,
                    };

                    // turning mfa off
                    var result = await _myAccountApiService.DisableMfaSmsAsync(request);
                    if (result.Success)
                    {
                        // Clearing the cookie and the MfaEnabled flag keeps local state in line
                        // with the server once MFA is off.
                        AppSettings.MfaCookie = string.Empty;

                        UserData.MfaEnabled = false;
                        // Each token is overwritten only when the response carries a non-empty
                        // value; otherwise the previously stored token is kept.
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
                    }
                    else
                    {
                        ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists");
                        // The initialSetup path restores the switch to on without raising Toggled,
                        // so no second disable request is sent.
                        await ToggleMFASwitch(true, true);
                    }
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// ManageSubscription is async void, so this catch only sees exceptions thrown before its
        /// first await. The platform methods it awaits catch their own exceptions.
        /// </summary>
        private void SubscriptionManageLayout_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                ManageSubscription();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Dispatches on the runtime platform. On any platform other than Android and iOS, nothing
        /// happens.
        /// </summary>
        private async void ManageSubscription()
        {
            switch (Device.RuntimePlatform)
            {
                case "Android":
                    await ManageAndroidSubscriptions();
                    break;

                case "iOS":
                    await ManageiOSSubscriptions();
                    break;
            }
        }

        /// <summary>
        /// Chooses the Android action from the active subscription's type. Types not listed in the
        /// switch do nothing.
        /// </summary>
        private async Task ManageAndroidSubscriptions()
        {
            try
            {
                if (Device.RuntimePlatform == "Android")
                {
                    // Awaited before UserData.ActiveSubscription is read below.
                    await _userDataManager.ActiveSubscriptionEmptyCheck();

                    AlertConfig alertConfig = new AlertConfig
                    {
                        Title = "Apple Subscription",
                        Message = "Your Apple subscription cannot be managed on this App."
                    };

                    // For example, a GooglePlayStoreCom subscription opens the Google Play
                    // management page. Both App Store types show the alert saying they can't be
                    // managed here, and the two remaining types open the website.
                    switch (UserData.ActiveSubscription.Type)
                    {
                        case SubscriptionTypes.VzWirelessCom:
                            await GoToWebsite();
                            break;
                        case SubscriptionTypes.DtcTpCom:
                            await GoToWebsite();
                            break;
                        case SubscriptionTypes.GooglePlayStoreCom:
                            await PushNavigationPage(new ManageGooglePlaySubscriptionPage(UserData.ActiveSubscription));
                            break;
                        case SubscriptionTypes.VzAppStoreCom:
                            UserDialogs.Instance.Alert(alertConfig);
                            break;
                        case SubscriptionTypes.iOSAppStoreCom:
                            UserDialogs.Instance.Alert(alertConfig);
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// The iOS counterpart: only the two App Store types get a management page. The other
        /// listed types show an alert pointing the user elsewhere, and unlisted types do nothing.
        /// </summary>
        private async Task ManageiOSSubscriptions()
        {
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    await _userDataManager.ActiveSubscriptionEmptyCheck();

                    AlertConfig alertConfig = new AlertConfig
                    {
                        Title = "Non-Apple Subscription",
                        Message = "In order to manage your DraneVel subscription, please log on to your account on the DraneVel website and navigate to Account Settings > Account Type."
                    };

                    // DtcTpCom and VzWirelessCom share the website-instructions alert, while
                    // Google Play gets its own message.
                    switch (UserData.ActiveSubscription.Type)
                    {
                        case SubscriptionTypes.DtcTpCom:
                            UserDialogs.Instance.Alert(alertConfig);
                            break;

                        case SubscriptionTypes.GooglePlayStoreCom:
                            AlertConfig googlePlayAlertConfig = new AlertConfig
                            {
                                Title = "Non-Apple Subscription",
                                Message = "Your Google Play Store subscription cannot be managed on this device."
                            };
                            UserDialogs.Instance.Alert(googlePlayAlertConfig);
                            break;

                        case SubscriptionTypes.VzAppStoreCom:
                            await PushNavigationPage(new ManageAppleSubscriptionPage(UserData.ActiveSubscription));
                            break;

                        case SubscriptionTypes.VzWirelessCom:
                            UserDialogs.Instance.Alert(alertConfig);
                            break;

                        case SubscriptionTypes.iOSAppStoreCom:
                            await PushNavigationPage(new ManageAppleSubscriptionPage(UserData.ActiveSubscription));
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// The user path for the recorded calling switch; initialSetup is false, so the change is
        /// applied.
        /// </summary>
        private async void RecordedCallingSwitch_ToggledAsync(object sender, ToggledEventArgs e)
        {
            try
            {
                await ToggleRecordedCallingSwitch(false, e.Value);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Enabling recorded calling requires, in order, acceptance of the latest calling terms and
        /// a verified mobile phone. If either is missing, the switch is silently reset to off and
        /// the user is sent to the popover or the verification prompt. Only when both hold is the
        /// server updated.
        /// </summary>
        private async Task ToggleRecordedCallingSwitch(bool initialSetup, bool value)
        {
            try
            {
                if (initialSetup)
                {
                    // unhooking the events before setting the value
                    RecordedCallingSwitch.Toggled -= RecordedCallingSwitch_ToggledAsync;

                    RecordedCallingSwitch.IsToggled = value;

                    // Adding the events back.
                    RecordedCallingSwitch.Toggled += RecordedCallingSwitch_ToggledAsync;

                    return;
                }

                // A null verification state counts as unverified. For example,
                // IsUserMobilePhoneVerified null gives false, and so does false.
                var userMobilePhoneVerified = (UserData.PhoneInfo.IsUserMobilePhoneVerified.HasValue && UserData.PhoneInfo.IsUserMobilePhoneVerified.Value) ? true : false;

                if (value)
                {
                    var hasAcceptedLatestTos = await FetchHasUserAcceptedLatestCallingTOS();

                    if (!hasAcceptedLatestTos)
                    {
                        // The popover is awaited first. The switch is then forced off without an
                        // event, so accepting the terms there does not by itself leave the switch
                        // on.
                        await ShowPopupPageAsync(new CallingAgreementPopover(this, false));
                        await ToggleRecordedCallingSwitch(true, false);
                    }
                    else
                    {
                        if (userMobilePhoneVerified)
                        {
                            await UpdateAllowCallsFromOtherUserAsync(true);
                        }
                        else
                        {
                            // The switch is reset before asking, so it stays off whether the user
                            // confirms or declines verification.
                            await ToggleRecordedCallingSwitch(true, false);

                            var confirmConfig = new ConfirmConfig
                            {
                                Title = "Phone Number Not Verified",
                                Message = "Placing and receiving recorded calls requires a verified phone number. Verify phone number now?",
                                OkText = "Verify"
                            };
                            if (await UserDialogs.Instance.ConfirmAsync(confirmConfig))
                            {
                                await OpenVerificationPageAsync(true);
                            }
                        }
                    }
                }
                else
                {
                    // Turning calls off only reaches the server when the phone is verified.
                    // Otherwise the switch just shows off locally.
                    if (userMobilePhoneVerified)
                    {
                        await UpdateAllowCallsFromOtherUserAsync(false);
                    }
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Only enabling is gated by the calling terms check. Disabling goes straight to the server
        /// update.
        /// </summary>
        private async void VideoCallingSwitchToggled_Async(object sender, ToggledEventArgs e)
        {
            try
            {
                if (e.Value)
                {
                    var hasAcceptedLatestTos = await FetchHasUserAcceptedLatestCallingTOS();
                    if (!hasAcceptedLatestTos)
                    {
                        // The switch is set back to off before the terms popover is shown, and the
                        // method returns without sending any update.
                        AllowVideoCallsSwitch.IsToggled = false;
                        await ShowPopupPageAsync(new CallingAgreementPopover(this, true));
                        return;
                    }
                }
                await UpdateAllowVideoCalls(e.Value);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Opens the minutes purchase screen as a modal, passing true to
        /// NavigationHelper.PushModalAsync.
        /// </summary>
        private async void AddMinutesButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                await NavigationHelper.PushModalAsync(Navigation, new PurchaseMinutesModal(), true);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// The user path for the email notifications switch; initialSetup is false, so the change
        /// is applied.
        /// </summary>
        private async void EmailNotificationsSwitch_ToggledAsync(object sender, ToggledEventArgs e)
        {
            try
            {
                await ToggleEmailNotificationsSwitch(false, e.Value);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Same silent-setup pattern as the other switches. A user change is sent to the server
        /// through UpdateSendNewMessageEmailsAsync.
        /// </summary>
        private async Task ToggleEmailNotificationsSwitch(bool initialSetup, bool value)
        {
            try
            {
                if (initialSetup)
                {
                    // unhooking the events before setting the value
                    EmailNotificationsSwitch.Toggled -= EmailNotificationsSwitch_ToggledAsync;

                    EmailNotificationsSwitch.IsToggled = value;

                    // Adding the events back.
                    EmailNotificationsSwitch.Toggled += EmailNotificationsSwitch_ToggledAsync;

                    return;
                }

                // The request result is not checked, so the switch keeps the user's value whether
                // or not the update succeeds.
                await UpdateSendNewMessageEmailsAsync(value);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// The user path for the toast notifications switch; it runs synchronously because the
        /// setting is local.
        /// </summary>
        private void ToastNotificationsSwitch_ToggledAsync(object sender, ToggledEventArgs e)
        {
            try
            {
                ToggleToastNotificationsSwitch(false, e.Value);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// The only switch here whose setting lives purely in AppSettings, with no API call, so it
        /// needs no await.
        /// </summary>
        private void ToggleToastNotificationsSwitch(bool initialSetup, bool value)
        {
            try
            {
                if (initialSetup)
                {
                    // unhooking the events before setting the value
                    ToastNotificationsSwitch.Toggled -= ToastNotificationsSwitch_ToggledAsync;

                    ToastNotificationsSwitch.IsToggled = value;

                    // Adding the events back.
                    ToastNotificationsSwitch.Toggled += ToastNotificationsSwitch_ToggledAsync;
                }
                else
                {
                    AppSettings.ToastNotificationsEnabled = value;
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Unlike the ToggleX methods, this leaves the Toggled handler attached. If the switch was
        /// off, the change raises Toggled and runs the full enable flow, including the terms and
        /// phone checks.
        /// </summary>
        public void ToggleRecordedCallingSwitchExternal()
        {
            try
            {
                RecordedCallingSwitch.IsToggled = true;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Setting IsToggled with the handler still attached raises Toggled when the value changes,
        /// so the switch's normal enable handling runs.
        /// </summary>
        public void ToggleRecordedVideoCallingSwitchExternal()
        {
            try
            {
                AllowVideoCallsSwitch.IsToggled = true;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// On iOS, an account with more than one App Store subscription gets a dedicated page.
        /// Every other case falls back to the regular management flow.
        /// </summary>
        private async void OpenDoubleAppleSubscriptionPageAsync(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == "iOS" && UserData.UserSubscriptionInfo.DuplicateSubscriptionError == DuplicateSubscriptionError.MoreThanOneSubscriptionFromAppStore)
                {
                    await PushNavigationPage(new DoubleAppleSubscriptionPage());
                }
                else
                {
                    ManageSubscription();
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Returns the API call's Success flag. An exception returns false after it is reported.
        /// </summary>
        public async Task<bool> GetAccountInfo_Async()
        {
            try
            {
                var baseResult = await _myAccountApiService.GetAccountInfoAsync();

                // The value is assigned to the view model before Success is checked.
                ViewModel.AccountInfo = baseResult.Value;

                return baseResult.Success;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                return false;
            }
        }

        /// <summary>
        /// Returns true only when the call succeeds and reports acceptance. Both a failed call and
        /// an exception give false.
        /// </summary>
        public async Task<bool> FetchHasUserAcceptedLatestCallingTOS()
        {
            try
            {
                var baseRequestResult = await _termsOfServiceApiService.HasAcceptedLatestTosTypeAsync(ALRITRA.Core.Models.TermsOfService.TermsOfServiceType.MobileAppCalling);

                // On success the nullable value is unwrapped with .Value. On failure, Success
                // itself (false) is returned; for example, Success false gives false.
                return baseRequestResult.Success ? baseRequestResult.Value.Value : baseRequestResult.Success;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                return false;
            }
        }

        /// <summary>
        /// No try/catch here, so exceptions propagate to the calling toggle method, which catches
        /// and reports them.
        /// </summary>
        public async Task UpdateAllowCallsFromOtherUserAsync(bool allowCalls)
        {
            await _myAccountApiService.UpdateAllowCallsFromOtherUserAsync(allowCalls);
        }

        /// <summary>
        /// Sends the new video-calling setting to the calling API; the result assigned below is not
        /// read afterwards.
        /// </summary>
        private async Task UpdateAllowVideoCalls(bool value)
        {
            // Remaining minutes and transcription length are not part of this request;
            // only the video setting changes.
            SetAllowsVideoCallsRequest allowsVideoCallsRequest = new SetAllowsVideoCallsRequest
            {
                AllowsVideoCalls = value
            };

            SetAllowsVideoCallsResult result = await _callingApiService.SetAllowsVideoCallsAsync(allowsVideoCallsRequest);
        }

        /// <summary>
        /// A thin wrapper with no try/catch, so failures propagate to
        /// ToggleEmailNotificationsSwitch.
        /// </summary>
        public async Task UpdateSendNewMessageEmailsAsync(bool sendEmails)
        {
            await _myAccountApiService.UpdateSendNewMessageEmailsAsync(sendEmails);
        }
    }
}
