/*
 * Handles the account-settings part of the match-account page: it shows the unmatched coparent and
 * child details, turns biometric login and SMS multi-factor authentication on or off, formats and
 * checks the phone number used for MFA, and restores a store subscription. The switches are
 * updated in code with their Toggled handlers detached, so programmatic changes do not invoke
 * those handlers. MFA is enabled in steps: the switch opens a phone entry layout,
 * ButtonSendMfaCode_Clicked validates the number, SendVerificationCodeAsync requests a code and
 * shows VerifyCodePopup, and MfaPopup_Disappearing turns the switch on once the code is valid.
 * Subscription restore first checks the current tier, then asks the user to confirm and runs a
 * chain of IRevenueCatService callbacks that ends in RestoreSubscriptionComplete.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Data;
using JaltaRix.Interfaces;
using JaltaRix.ViewModels.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Pages.Account;
using JaltaRix.Rebrand.Pages.Navigation;
using JaltaRix.Models.Calling;
using PhoneNumbers;
using JaltaRix.Services;
using JaltaRix.Biometrics;
using ALRITRA.Core.DTOs.UserAccount.Requests;
using ALRITRA.Core.DTOs.UserAccount.Results;
using JaltaRix.Managers;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.Signup.Results;

namespace JaltaRix.Rebrand.Pages.Login.Matching
{
    public partial class MatchAccountPage : BasePage, IMatchInterruptPage
    {
        /// <summary>
        /// Joins the first and last names with one space; under C# string concatenation a null part
        /// becomes empty text, so a missing name leaves only a leading or trailing space.
        /// </summary>
        private void SetCoparentInformation(GetUnmatchedAccountInfoResult result)
        {
            // Label writes are queued on the main thread, so this can be called from any thread,
            // but the text changes after the method has returned.
            Device.BeginInvokeOnMainThread(() =>
            {
                LabelCoparentName.Text = result.CoparentFirstName + " " + result.CoparentLastName;
            });
        }

        private void SetChildInformation(GetUnmatchedAccountInfoResult result)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // A null child first name shows as empty text rather than failing.
                LabelChildName.Text = result.ChildFirstName ?? "";
                // Date drops the time of day, and ToShortDateString formats with the current
                // culture, for example 3/7/2015 under en-US.
                LabelChildBirthdate.Text = result.ChildBirthdate.Date.ToShortDateString();
            });
        }

        /// <summary>
        /// With initialSetup true the switch only reflects a known value, with no side effects;
        /// with false, value is the state the user asked for and the matching enable or disable
        /// work runs.
        /// </summary>
        private async Task ToggleBiometricSwitch(bool initialSetup, bool value)
        {
            var biometricService = Startup.ServiceProvider.GetService<IBiometricService>();
            try
            {
                if (initialSetup)
                {
                    // Detaching before setting IsToggled keeps this change from invoking
                    // BiometricSwitch_ToggledAsync; reattaching afterwards restores handling of
                    // user taps.
                    SwitchBiometric.Toggled -= BiometricSwitch_ToggledAsync;
                    SwitchBiometric.IsToggled = value;
                    SwitchBiometric.Toggled += BiometricSwitch_ToggledAsync;
                }
                else
                {
                    if (value)
                    {
                        // Enrolment reports no result directly; its outcome is read afterwards
                        // from AppSettings.BiometricsEnabled.
                        await biometricService.InitiateBiometricsProcessAsync(AppSettings.UserID, BiometricService.BiometricSender.AccountSettings);

                        // The switch follows the stored setting, so an enrolment that leaves
                        // biometrics disabled moves the switch back off and is tracked as
                        // disabled.
                        if (AppSettings.BiometricsEnabled)
                        {
                            SwitchBiometric.Toggled -= BiometricSwitch_ToggledAsync;
                            SwitchBiometric.IsToggled = true;
                            _eventTrackingService.TrackSettingsBiometricsEnabled();
                            SwitchBiometric.Toggled += BiometricSwitch_ToggledAsync;
                        }
                        else
                        {
                            SwitchBiometric.Toggled -= BiometricSwitch_ToggledAsync;
                            SwitchBiometric.IsToggled = false;
                            _eventTrackingService.TrackSettingsBiometricsDisabled();
                            SwitchBiometric.Toggled += BiometricSwitch_ToggledAsync;
                        }
                    }
                    else
                    {
                        // Turning biometrics off makes no service call; only the local flag is
                        // cleared and the event tracked.
                        SwitchBiometric.Toggled -= BiometricSwitch_ToggledAsync;
                        SwitchBiometric.IsToggled = value;
                        SwitchBiometric.Toggled += BiometricSwitch_ToggledAsync;
                        AppSettings.BiometricsEnabled = false;
                        _eventTrackingService.TrackSettingsBiometricsDisabled();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported and not rethrown, so the switch keeps whatever state it
                // had reached.
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Takes initialSetup with the same meaning as ToggleBiometricSwitch. Turning MFA on does
        /// not enable it here; only disabling calls the API.
        /// </summary>
        private async Task ToggleMFASwitch(bool initialSetup, bool value)
        {
            try
            {
                // The phone label follows the requested value first; if disabling then fails, the
                // call at the end sets it back for true.
                SetMfaPhoneNumberLabel(value);
                if (initialSetup)
                {
                    SwitchMfa.Toggled -= MFASwitch_ToggledAsync;
                    SwitchMfa.IsToggled = value;
                    SwitchMfa.Toggled += MFASwitch_ToggledAsync;
                }
                else
                {
                    if (value)
                    {
                        // Enabling goes through phone entry and code verification, so the switch
                        // is put back off and turns on only after MfaPopup_Disappearing sees a
                        // valid code.
                        SetMfaSetupVisibility(true);
                        SwitchMfa.Toggled -= MFASwitch_ToggledAsync;
                        SwitchMfa.IsToggled = false;
                        SwitchMfa.Toggled += MFASwitch_ToggledAsync;
                        return;
                    }

                    // UseBiometrics sends the current biometric setting; a new biometric token is
                    // stored below only under that same setting.
                    var request = new DisableMfaSmsRequest
                    {
                        UseBiometrics = AppSettings.BiometricsEnabled
                    };

                    var result = await _myAccountApiService.DisableMfaSmsAsync(request);
                    if (result.Success)
                    {
                        // Clearing the stored MFA cookie and the UserData flag keeps local state
                        // in line with the disabled server setting.
                        AppSettings.MfaCookie = string.Empty;
                        UserData.MfaEnabled = false;

                        // Tokens returned by the server replace the stored ones; empty values
                        // leave the current tokens in place.
                        if (!string.IsNullOrEmpty(result.NewToken))
                            AppSettings.AuthToken = result.NewToken;

                        if (!string.IsNullOrEmpty(result.NewRefreshToken.Token))
                            AppSettings.RefreshToken = result.NewRefreshToken.Token;

                        if (AppSettings.BiometricsEnabled && !string.IsNullOrEmpty(result.NewBiometricToken.Token))
                            AppSettings.BiometricToken = result.NewBiometricToken.Token;
                    }
                    else
                    {
                        ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists");
                        // On failure the switch is set back on silently through the initial-setup
                        // path, which also restores the phone label.
                        await ToggleMFASwitch(true, true);
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Closing the popup turns off the invite prompt and reruns OnAppearing to refresh the
        /// page.
        /// </summary>
        private void Popup_Disappearing(object sender, EventArgs e)
        {
            _showInvitePrompt = false;
            OnAppearing();
        }

        /// <summary>
        /// A successful match also flags the success message; passing false clears both flags.
        /// </summary>
        public void SetMatched(bool matched)
        {
            _matched = matched;
            _showMatchSuccess = matched;
        }
        /// <summary>
        /// Without a request, the user's stored mobile number is used. On success the verify popup
        /// is shown and the flow continues in MfaPopup_Disappearing; three error codes show alerts,
        /// and any other failure shows nothing.
        /// </summary>
        private async Task SendVerificationCodeAsync(EnableMfaSmsRequest request = null)
        {
            try
            {
                request = (request != null) ? request : new EnableMfaSmsRequest() { PhoneNumber = UserData.PhoneInfo.UserMobilePhone };
                var response = await _myAccountApiService.EnableMfaSmsAsync(request);
                if (response.Success)
                {
                    var verifyCodePopup = new VerifyCodePopup(request.PhoneNumber, true);
                    // The handler is attached before the popup is shown so its closing is always
                    // seen.
                    verifyCodePopup.Disappearing += MfaPopup_Disappearing;
                    await ShowPopupPageAsync(verifyCodePopup);
                    return;
                }
                else if (response.ErrorCode == EnableMfaSmsError.MfaEnabled)
                {
                    ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists");
                }
                else if (response.ErrorCode == EnableMfaSmsError.SendCodeFailed)
                {
                    ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists");
                }
                else if (response.ErrorCode == EnableMfaSmsError.AttemptsExceeded)
                {
                    ShowErrorAlert("Too many attempts.", "Try again later or contact support for further assistance.");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ChangePasswordButton_Clicked(object sender, EventArgs e)
        {
            await PushSubPageAsync(new PasswordSettingsPage(true));
        }

        /// <summary>
        /// Subscription info is refreshed first, and a failed refresh counts as not upgraded. Any
        /// tier above 0 counts: tier 1 or 2 gives true, tier 0 gives false.
        /// </summary>
        private async Task<bool> IsUserUpgraded()
        {
            if (!await _userDataManager.GetUserSubscriptionInfo()) return false;

            if (UserData.ActiveSubscription != null && UserData.ActiveSubscription.Tier > 0)
            {
                return true;
            }

            return false;
        }

        private async void DisplaySubscriptionFound()
        {
            // Tier 2 is labelled Premium and any other tier Standard; the only caller in this file
            // runs it after IsUserUpgraded returned true, so ActiveSubscription is set.
            var level = UserData.ActiveSubscription.Tier == 2 ? "Premium" : "Standard";

            // Pressing Continue enters the app through the main navigation service.
            var alert = new AlertConfig
            {
                Title = "Active account found",
                Message = "We have found the active " + level + " account associated with " + AppSettings.Username + ".",
                OkText = "Continue",
                OnAction = () => { _mainNavigationService.EnterApplication(); }
            };

            await App.AlertAsync(alert);
        }

        /// <summary>
        /// Each change rebuilds the text from digits alone: the formatter is cleared, every digit
        /// is fed in order, and the last string it returns is kept, so typing "(555) 12" feeds 5,
        /// 5, 5, 1, 2.
        /// </summary>
        private void EntryPhoneNumber_TextChangedEvent(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Writing EntryPhoneNumber.Text below raises this event again; this check ends
                // that second pass once the formatted text is unchanged.
                if (string.Equals(e.OldTextValue, e.NewTextValue))
                {
                    return;
                }

                var validPhoneNumber = string.Empty;

                if (_phoneNumberFormatter != null)
                {
                    _phoneNumberFormatter.Clear();
                }

                var enteredText = e.NewTextValue;
                // Spaces, dashes, parentheses and other non-digits are skipped, leaving the layout
                // to the formatter.
                foreach (var toInput in enteredText)
                {
                    if (char.IsDigit(toInput))
                    {
                        validPhoneNumber = _phoneNumberFormatter.InputDigit(toInput);
                    }
                }

                // With no digits, validPhoneNumber stays empty and the entry is cleared, so no
                // validation runs.
                EntryPhoneNumber.Text = validPhoneNumber;

                if (!string.IsNullOrEmpty(EntryPhoneNumber.Text))
                {
                    PerformPhoneNumberValidation();
                }
            }
            catch (NumberParseException)
            {
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The message defaults to empty, so hiding the error also clears its text.
        /// </summary>
        private void SetPhoneNumberErrorState(bool isError, string message = "")
        {
            InvalidNumberLabel.IsVisible = isError;
            InvalidNumberLabel.Text = message;
        }

        private async void ButtonSendMfaCode_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The entered text is first parsed with the selected country's code put in front
                // of it; if that number is not valid, the fallback below parses it against the
                // selected region.
                var phoneNumber = EntryPhoneNumber.Text.Trim();

                var phoneNumberObject = _phoneNumberUtil.Parse(_selectedCountryCode.Code + phoneNumber, null);
                if (!_phoneNumberUtil.IsValidNumber(phoneNumberObject))
                {
                    //check w/ no country code w/ selected terr in case they pasted a full #
                    phoneNumberObject = _phoneNumberUtil.Parse(phoneNumber, _selectedCountryCode.RegionCode);
                    if (!_phoneNumberUtil.IsValidNumber(phoneNumberObject))
                    {
                        SetPhoneNumberErrorState(true, "Please enter a valid phone number.");
                        return;
                    }
                }

                // Builds a plus sign, the country code and the national number, for example
                // country code 44 and national number 2071234567 give "+442071234567".
                var request = new EnableMfaSmsRequest()
                {
                    PhoneNumber = $"+{phoneNumberObject.CountryCode}{phoneNumberObject.NationalNumber}"
                };

                await SendVerificationCodeAsync(request);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The setup layout and the toggle row are exclusive: showing one hides the other.
        /// </summary>
        private void SetMfaSetupVisibility(bool isVisible)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                LayoutMfa.IsVisible = isVisible;
                LayoutMfaToggle.IsVisible = !isVisible;
            });
        }

        private async void MfaPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                // When the code is not valid nothing changes, so the setup layout stays visible
                // and the switch stays off.
                var codeValidated = (sender as VerifyCodePopup).CodeIsValid;
                if (codeValidated)
                {
                    SetMfaSetupVisibility(false);

                    // The initial-setup path turns the switch on without invoking its handler and
                    // updates the phone label; no enable or disable request is made here.
                    await ToggleMFASwitch(true, true);

                    await ToastBar.ShowAsync("Multi-Factor Authentication Enabled.");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void EntryPhoneNumber_Focused(object sender, FocusEventArgs e)
        {
            // Focusing the entry hides any earlier invalid-number message.
            SetPhoneNumberErrorState(false);
        }

        private async void RestoreSubscription_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // An already active subscription is announced and the store restore skipped;
                // otherwise a confirmation appears on iOS or Android, and on other platforms
                // nothing happens.
                var subscribed = await IsUserUpgraded();
                if (subscribed)
                {
                    DisplaySubscriptionFound();
                    return;
                }

                if (Device.RuntimePlatform == "iOS")
                {
                    var msg = "\nIf you already have an Apple subscription to DraneVel for this account, we can" +
                                  " attempt to restore your subscription on this device.\n\n" +
                                  " Do you want to try to restore now?";
                    var confirmationConfig = new ConfirmConfig
                    {
                        Message = msg,
                        OkText = "Restore",
                        OnAction = AttemptRestoreSubscription,
                        CancelText = "Cancel"
                    };
                    UserDialogs.Instance.Confirm(confirmationConfig);
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    var msg = "\nIf you already have a Google Play subscription to DraneVel for this account, we can" +
                                  " attempt to restore your subscription on this device.\n\nDo you want to try to restore now?";
                    var confirmationConfig = new ConfirmConfig
                    {
                        Message = msg,
                        OkText = "Restore",
                        OnAction = AttemptRestoreSubscription,
                        CancelText = "Cancel"
                    };
                    UserDialogs.Instance.Confirm(confirmationConfig);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Declining does nothing. On confirmation the spinner is shown, and the callback chain
        /// through RestoreSubscription and RestoreSubscriptionComplete clears it on each of its
        /// paths.
        /// </summary>
        private void AttemptRestoreSubscription(bool confirmed)
        {
            try
            {
                if (!confirmed) return;
                ShowPopupLoadingSpinner("");
                // Login is callback based, so this method returns before login completes, and
                // exceptions raised inside the callbacks are not caught here.
                DependencyService.Get<IRevenueCatService>().Login(RestoreSubscription);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
                ShowGenericErrorAlert();
            }
        }

        private void RestoreSubscription(bool success, string purchaserId)
        {
            if (success)
            {
                // After login succeeds, purchases are restored and the result handled in
                // RestoreSubscriptionComplete.
                DependencyService.Get<IRevenueCatService>().RestorePurchases(RestoreSubscriptionComplete);
            }
            else
            {
                ClearPopupLoadingSpinner();
                ShowGenericErrorAlert();
            }
        }

        private async void RestoreSubscriptionComplete(bool success, bool hasActiveSubscriptions, Exception error)
        {
            try
            {
                // The spinner is cleared first so it is gone whatever the outcome.
                ClearPopupLoadingSpinner();

                if (success)
                {
                    if (hasActiveSubscriptions)
                    {
                        ShowErrorAlert("Subscription Found!", "Your subscription has been restored. Please log back in to your account.");
                        // Only a successful restore with active subscriptions exits the app so the
                        // user logs in again; ShowErrorAlert is called without await, so the exit
                        // starts right after the alert is shown.
                        await _mainNavigationService.ExitApplicationAsync();

                    }
                    else
                    {
                        ShowErrorAlert("Subscription Not Found", "Could not restore a subscription.");
                    }
                }
                else
                {
                    ShowErrorAlert("Subscription Not Found", "Could not restore a subscription.");
                }

                // The error is reported even when success was true.
                if (error != null)
                {
                    RaygunHelper.SendInBackground(error);
                }
            }
            catch (Exception)
            {
                // Any exception falls back to the same not-found alert without being reported.
                ClearPopupLoadingSpinner();
                ShowErrorAlert("Subscription Not Found", "Could not restore a subscription.");
            }
        }
    }
}
