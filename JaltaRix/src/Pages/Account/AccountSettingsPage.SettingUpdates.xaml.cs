/*
 * Applies account-setting changes on a settings page: it shows the phone-number verification state
 * in a label and sends three call and notification toggles to API services. Each toggle method
 * awaits its service call before acting. The cached UserData copy changes only after the server
 * reports success, and only for the phone-call and video-call settings. The email and phone-call
 * methods catch exceptions and report them in the background, while the video-call method lets
 * exceptions reach its caller and reverts its switch when the request fails.
 */
using AutoMapper;
using Microsoft.Extensions.Caching.Memory;
using System;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Services;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Account;
using Xamarin.Forms;

namespace JaltaRix.Pages.Account
{
    public partial class AccountSettingsPage : ViewModelContentPage<AccountSettingsViewModel>
    {
        #region Initialization

        internal void LoadPhoneNumberVerifiedLabel(bool? verified)
        {
            try
            {
                // A null value means the verification state is unknown. A true value gives green
                // "Verified" and false gives red "Unverified", and the label is made visible in
                // both of those cases.
                if (verified != null)
                {
                    PhoneNumberVerifiedLabel.IsVisible = true;
                    PhoneNumberVerifiedLabel.Text = verified.Value ? "Verified" : "Unverified";
                    PhoneNumberVerifiedLabel.TextColor = Color.FromHex(verified.Value ? "#389575" : "#d63927");
                }
                else
                {
                    // Text and color match the false case, but IsVisible is not touched, so the
                    // label shows "Unverified" only if it was already visible.
                    PhoneNumberVerifiedLabel.Text = "Unverified";
                    PhoneNumberVerifiedLabel.TextColor = Color.FromHex("#d63927");
                }
            }
            catch (Exception ex)
            {
                // Exceptions from setting the label are reported rather than rethrown, so page
                // loading carries on.
                ex.SendInBackground();
            }
        }

        #endregion

        #region Button Methods

        internal async Task UpdateSendNewMessageEmails(bool sendEmails)
        {
            try
            {
                var sendEmailResponse = await _myAccountApiService.UpdateSendNewMessageEmailsAsync(sendEmails);
                // When the response is not a success, nothing happens: no toast, no message and no
                // local state change.
                if (sendEmailResponse.Success)
                {
                    if (sendEmails)
                    {
                        Acr.UserDialogs.UserDialogs.Instance.Toast(new Acr.UserDialogs.ToastConfig("Email Notifications enabled.")
                        {
                            Position = Acr.UserDialogs.ToastPosition.Top,
                            Duration = TimeSpan.FromSeconds(3),
                            BackgroundColor = (System.Drawing.Color)Color.FromHex("#d1ede3"),
                            MessageTextColor = (System.Drawing.Color)Color.FromHex("#1e1e1e"),
                            Icon = "check.png"
                        });
                    }
                    else
                    {
                        // Unlike the two call settings, turning email off also gets a confirmation
                        // toast.
                        Acr.UserDialogs.UserDialogs.Instance.Toast(new Acr.UserDialogs.ToastConfig("Email Notifications disabled.")
                        {
                            Position = Acr.UserDialogs.ToastPosition.Top,
                            Duration = TimeSpan.FromSeconds(3),
                            BackgroundColor = (System.Drawing.Color)Color.FromHex("#d1ede3"),
                            MessageTextColor = (System.Drawing.Color)Color.FromHex("#1e1e1e"),
                            Icon = "check.png"
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        internal async Task UpdateMatchedUserAllowsCall(bool allowCalls)
        {
            try
            {
                var allowCallsResult = await _myAccountApiService.UpdateAllowCallsFromOtherUserAsync(allowCalls);
                if (allowCallsResult.Success)
                {
                    // The local copy changes only after the server accepts the value, so a failed
                    // request leaves UserData matching the server.
                    UserData.PhoneInfo.AllowCallsFromMatchedUser = allowCalls;

                    // Turning calls off shows no toast.
                    if (allowCalls)
                    {
                        Acr.UserDialogs.UserDialogs.Instance.Toast(new Acr.UserDialogs.ToastConfig("Phone calls enabled.")
                        {
                            Position = Acr.UserDialogs.ToastPosition.Top,
                            Duration = TimeSpan.FromSeconds(3),
                            BackgroundColor = (System.Drawing.Color)Color.FromHex("#d1ede3"),
                            MessageTextColor = (System.Drawing.Color)Color.FromHex("#1e1e1e"),
                            Icon = "check.png"
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        internal async Task SetAllowsVideoCalls(bool value)
        {
            // This method has no try/catch, so a thrown exception from the service reaches the
            // caller and UserData stays unchanged.
            var result = await _callingApiService.SetAllowsVideoCallsAsync(new ALRITRA.Core.DTOs.VideoCalling.Requests.SetAllowsVideoCallsRequest
            {
                AllowsVideoCalls = value
            });

            if (result.Success)
            {
                UserData.AllowsVideoCalls = value;

                if (value)
                {
                    Acr.UserDialogs.UserDialogs.Instance.Toast(new Acr.UserDialogs.ToastConfig("Video calls enabled.")
                    {
                        Position = Acr.UserDialogs.ToastPosition.Top,
                        Duration = TimeSpan.FromSeconds(3),
                        BackgroundColor = (System.Drawing.Color)Color.FromHex("#d1ede3"),
                        MessageTextColor = (System.Drawing.Color)Color.FromHex("#1e1e1e"),
                        Icon = "check.png"
                    });
                }
            }
            else
            {
                // On failure, the switch is flipped back to the opposite of the requested value so
                // it matches the unchanged setting. For example, requesting true leaves IsToggled
                // false, and UserData is not modified.
                AllowVideoCallsSwitch.IsToggled = !value;
            }
        }

        #endregion
    }
}
