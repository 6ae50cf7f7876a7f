/*
 * Handles the account-setting controls on the match page: the biometric and MFA switches, the
 * password-change link, subscription restore and the subscription-tier check. Whenever the code
 * sets a switch itself, it first detaches that switch's Toggled handler and then reattaches it, so
 * the change does not re-enter the handler. Restoring a subscription is a chain of callbacks:
 * DoRestoreSubscription shows a spinner and logs in through the RevenueCat service,
 * DoRestoreSubscriptionLoginComplete asks for a restore, and OnRestore clears the spinner and
 * reports the outcome. Exceptions are sent to Raygun rather than rethrown.
 */
using Acr.UserDialogs;
using AutoMapper;
using System;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Biometrics;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Interfaces;
using JaltaRix.Managers;
using JaltaRix.Pages.Account;
using JaltaRix.Pages.Signup.CreateAccount;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.UserAccount.Requests;
using ALRITRA.Core.DTOs.UserAccount.Results;
using JaltaRix.Services;
using JaltaRix.TPControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Signup.Matching
{
    public partial class MatchPage : BaseContentPage, IMatchInterruptPage
    {
        /// <summary>
        /// With initialSetup true, the method only puts value on the switch, with no other effect.
        /// With false, it acts on a change the user made: turning on runs the biometric process,
        /// and turning off clears the setting.
        /// </summary>
        private async Task ToggleBiometricSwitch(bool initialSetup, bool value)
        {
            IBiometricService biometricService = Startup.ServiceProvider.GetService<IBiometricService>();

            try
            {
                if (initialSetup)
                {
                    BiometricSwitch.Toggled -= BiometricSwitch_ToggledAsync;
                    BiometricSwitch.IsToggled = value;
                    BiometricSwitch.Toggled += BiometricSwitch_ToggledAsync;
                }
                else
                {
                    if (value)
                    {
                        await biometricService.InitiateBiometricsProcessAsync(AppSettings.UserID, BiometricService.BiometricSender.AccountSettings);

                        // The setting is read after the biometric process has finished, so the
                        // switch shows the real outcome rather than the value the user asked for.
                        // If enrolment is cancelled or fails, the switch goes back to off.
                        if (AppSettings.BiometricsEnabled)
                        {
                            BiometricSwitch.Toggled -= BiometricSwitch_ToggledAsync;
                            BiometricSwitch.IsToggled = true;
                            _eventTrackingService.TrackSettingsBiometricsEnabled();
                            BiometricSwitch.Toggled += BiometricSwitch_ToggledAsync;
                        }
                        else
                        {
                            BiometricSwitch.Toggled -= BiometricSwitch_ToggledAsync;
                            BiometricSwitch.IsToggled = false;
                            _eventTrackingService.TrackSettingsBiometricsDisabled();
                            BiometricSwitch.Toggled += BiometricSwitch_ToggledAsync;
                        }
                    }
                    else
                    {
                        BiometricSwitch.Toggled -= BiometricSwitch_ToggledAsync;
                        BiometricSwitch.IsToggled = value;
                        BiometricSwitch.Toggled += BiometricSwitch_ToggledAsync;
                        // Turning off only clears the stored flag and records the event; the
                        // biometric service is not called.
                        AppSettings.BiometricsEnabled = false;
                        _eventTrackingService.TrackSettingsBiometricsDisabled();
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }   
        }

        /// <summary>
        /// Uses the same initialSetup rule as ToggleBiometricSwitch. Turning on only opens
        /// AddMFAPage. Turning off calls the API, and on success clears the MFA state and keeps
        /// each returned token that is non-empty.
        /// </summary>
        private async Task ToggleMFASwitch(bool initialSetup, bool value)
        {
            try
            {
                if (initialSetup)
                {
                    MFASwitch.Toggled -= MFASwitch_ToggledAsync;
                    MFASwitch.IsToggled = value;
                    MFASwitch.Toggled += MFASwitch_ToggledAsync;
                }
                else
                {
                    if (value)
                    {
                        await PushNavigationPage(new AddMFAPage(AddMfaFromPageType.MatchPage, ""), false, false);
                    }
                    else
                    {
                        var request = new DisableMfaSmsRequest
                        {
                            UseBiometrics = AppSettings.BiometricsEnabled
                        };
                        var result = await _myAccountApiService.DisableMfaSmsAsync(request);
                        if (result.Success)
                        {
                            // Clearing the cookie together with the flag means no stale MFA cookie
                            // stays in settings once MFA is disabled.
                            AppSettings.MfaCookie = string.Empty;
                            UserData.MfaEnabled = false;

                            if (!string.IsNullOrEmpty(result.NewToken))
                            {
                                AppSettings.AuthToken = result.NewToken;
                            }
                            if (!string.IsNullOrEmpty(result.NewRefreshToken.Token))
                            {
                                AppSettings.RefreshToken = result.NewRefreshToken.Token;
                            }
                            // The biometric token is replaced only on a device where biometrics
                            // are enabled, matching the UseBiometrics value sent in the request.
                            if (AppSettings.BiometricsEnabled)
                            {
                                if (!string.IsNullOrEmpty(result.NewBiometricToken.Token))
                                {
                                    AppSettings.BiometricToken = result.NewBiometricToken.Token;
                                }
                            }
                        }
                        else
                        {
                            ShowErrorAlert("An error has occurred", "Please try again or contact support if the issue persists");
                            // After a failed disable, the switch is set back to on through the
                            // initialSetup path, so MFASwitch_ToggledAsync does not fire again and
                            // the API is not called a second time.
                            await ToggleMFASwitch(true, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ChangePasswordButton_Clicked(object sender, EventArgs e)
        {
            await PushNavigationPage(new JaltaRix.Pages.Account.ChangePasswordPage(true), false, false);
        }

        /// <summary>
        /// When confirmed is false, nothing happens. The catch only covers exceptions thrown before
        /// Login returns; later failures are handled in the callbacks.
        /// </summary>
        private void DoRestoreSubscription(bool confirmed)
        {
            try
            {
                if (confirmed)
                {
                    ShowPopupLoadingSpinner("");
                    DependencyService.Get<IRevenueCatService>().Login(DoRestoreSubscriptionLoginComplete);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
                ShowGenericErrorAlert();
            }
        }

        /// <summary>
        /// A failed login ends the chain here, so the spinner must be cleared in this method.
        /// </summary>
        private void DoRestoreSubscriptionLoginComplete(bool success, string purchaserId)
        {
            if (success)
            {
                DependencyService.Get<IRevenueCatService>().RestorePurchases(OnRestore);
            }
            else
            {
                ClearPopupLoadingSpinner();
                ShowGenericErrorAlert();
            }
        }

        /// <summary>
        /// The spinner is cleared first so that it goes away on every path, including the catch.
        /// Any non-null error is reported whatever the success flag is.
        /// </summary>
        private async void OnRestore(bool success, bool hasActiveSubscriptions, Exception error)
        {
            try
            {
                ClearPopupLoadingSpinner();
                if (success)
                {
                    if (hasActiveSubscriptions)
                    {
                        ShowErrorAlert("Subscription Found!", "Your subscription has been restored. Please log back in to your account.");
                        // A restored subscription ends the session by exiting the application,
                        // passing true, so the user logs in again.
                        await _mainNavigationService.ExitApplicationAsync(true);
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
                if (error != null)
                {
                    RaygunHelper.SendInBackground(error);
                }
            }
            catch (Exception)
            {
                ClearPopupLoadingSpinner();
                ShowErrorAlert("Subscription Not Found", "Could not restore a subscription.");
            }
        }

        /// <summary>
        /// Returns false if the subscription fetch fails. Otherwise it returns true only when an
        /// active subscription exists with Tier above 0; for example, Tier 0 gives false and Tier 1
        /// gives true.
        /// </summary>
        private async Task<bool> IsUserUpgraded()
        {
            bool success = await _userDataManager.GetUserSubscriptionInfo();
            if (!success)
            {
                return false;
            }
            if ((object)UserData.ActiveSubscription != null && UserData.ActiveSubscription.Tier > 0)
            {
                return true;
            }
            return false;
        }

        private async void DisplaySubscriptionFound()
        {
            // Tier 2 is shown as Premium, and any other tier, including 1, as Standard.
            // ActiveSubscription is read without a null check, so this relies on a prior check
            // such as IsUserUpgraded returning true.
            string tierName = UserData.ActiveSubscription.Tier == 2 ? "Premium" : "Standard";
            AlertConfig alertConfig = new AlertConfig()
            {
                Title = "Active account found",
                Message = string.Concat("We have found the active ", tierName, " account associated with ", AppSettings.Username, "."),
                OkText = "Continue",
                OnAction = () => { _mainNavigationService.EnterApplication(); }
            };
            await App.AlertAsync(alertConfig);
        }
    }
}
