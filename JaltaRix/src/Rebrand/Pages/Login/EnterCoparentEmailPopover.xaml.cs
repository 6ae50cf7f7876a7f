/*
 * Shows a popup where the user enters a co-parent's email address, checks its format on the
 * device, and then asks the sign-up API whether it matches an account. While the user types, the
 * Next button is enabled or disabled by the format check. Pressing Next checks the address again
 * and shows an error label if needed; a valid address locks the entry and is sent, trimmed, in a
 * ValidateEmailMatchRequest. On success the popup shows the Continue button and a success label,
 * and tells the parent page about the match if one was given. On any failure the popup hides Next,
 * shows Close and closes itself; UI updates run on the main thread and exceptions are sent to
 * Raygun instead of being rethrown.
 */
using ALRITRA.Core;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Signup.Requests;
using ALRITRA.Core.DTOs.Signup.Results;
using ALRITRA.Core.Helpers;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Interfaces;
using JaltaRix.Services.Api;
using JaltaRix.ViewModels;
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using JaltaRix.Rebrand.Pages.Login.Matching;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnterCoparentEmailPopover : BaseBCPopupPage
    {
        /// <summary>
        /// When true, the email entry is not focused automatically when the popup appears.
        /// </summary>
        private bool _fromGuidedProcess;
        /// <summary>
        /// Optional page that receives SetMatched(true) after a successful match; it stays null
        /// when no parent is passed.
        /// </summary>
        private IMatchInterruptPage _parent;

        private readonly SignUpApiService _signUpApiService;

        public EnterCoparentEmailPopover(bool fromGuidedProcess = false, IMatchInterruptPage parent = null)
        {
            // Taken from the application's service provider in the constructor, so every handler
            // below can use it.
            _signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
            InitializeComponent();

            _fromGuidedProcess = fromGuidedProcess;

            if (parent != null)
            {
                _parent = parent;
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                if (!_fromGuidedProcess)
                {
                    FocusEmailAddressEntry();
                }
                base.OnAppearing();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void FocusEmailAddressEntry()
        {
            try
            {
                // Focus is queued to the main thread, and the IsFocused check stops Focus being
                // called again when the entry already has it.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!EntryCoparentEmail.IsFocused)
                        EntryCoparentEmail.Focus();
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void SetErrorState(bool value, string message = "")
        {
            // Updates the label text and the entry state together; because message defaults to "",
            // SetErrorState(false) both hides the label and clears its text.
            Device.BeginInvokeOnMainThread(() =>
            {
                LabelError.IsVisible   = value;
                LabelError.Text      = message;

                if (value)
                {
                    EntryCoparentEmail.SetInvalidState();
                }
                else
                {
                    EntryCoparentEmail.SetValidState();
                }
            });
        }

        private void DisableEmailAddressEntry()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                EntryCoparentEmail.IsEnabled = false;
            });
        }

        private void SetVerifyEmailButtonDisabled()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                NextButton.IsEnabled = false;
            });
        }

        private void SetVerifyEmailButtonEnabled()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                NextButton.IsEnabled = true;
            });
        }

        /// <summary>
        /// Used after a failed match: Next is replaced by Close, so the user cannot send another
        /// address from this popup.
        /// </summary>
        private void SetLockFailState()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                NextButton.IsVisible   = false;
                CloseButton.IsVisible = true;
            });
        }

        /// <summary>
        /// Hides both Next and Close, which leaves Continue as the only button.
        /// </summary>
        private void SetMatchedSuccessState()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                NextButton.IsVisible            = false;
                CloseButton.IsVisible           = false;
                ContinueButton.IsVisible        = true;
                LabelMatchSuccessful.IsVisible  = true;
            });
        }

        private async Task<ApiRequestResult<ValidateEmailMatchResult, ValidateEmailMatchError>> ValidateEmailMatch(ValidateEmailMatchRequest request)
        {
            try
            {
                return await _signUpApiService.ValidateEmailMatchAsync(request);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                // An exception becomes an unsuccessful result, so HandleValidateEmailMatchResult
                // takes its failure path and the async void caller does not throw.
                return new ApiRequestResult<ValidateEmailMatchResult, ValidateEmailMatchError>(false);
            }
        }

        private async void CancelButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                _eventTrackingService.TrackSignupSkipEmail();
                await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void NextButton_Clicked(object sender, EventArgs e)
        {
            // The check runs on the untrimmed text, which makes whitespace-only input fail; only
            // the trimmed address is sent.
            if (PerformEmailValidation(EntryCoparentEmail.Text))
            {
                PerformVerification(EntryCoparentEmail.Text.Trim());
            }
        }

        private void EntryCoparentEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empty text leaves the button as it was; any other text enables Next only when the
            // format check passes.
            if (string.IsNullOrEmpty(e.NewTextValue) == false)
            {
                if (CommonHelper.IsValidAppEmailFormat(e.NewTextValue))
                {
                    SetVerifyEmailButtonEnabled();
                }
                else
                {
                    SetVerifyEmailButtonDisabled();
                }
            }
        }

        private async void CloseAsync()
        {
            await ClosePopup();
        }

        private async void ContinueButton_Clicked(object sender, EventArgs e)
        {
            // Pushes the match page onto this page's Navigation stack, not onto PopupNavigation.
            await Navigation.PushAsync(new MatchAccountPage(false, false, false));
        }

        private void EntryCoparentEmail_Focused(object sender, FocusEventArgs e)
        {
            // Clears any error display when the user returns to the entry.
            EntryCoparentEmail.SetValidState();
            LabelError.IsVisible = false;
        }

        private async void PerformVerification(string matchEmail)
        {
            // The entry is locked before the request, so the address cannot change while it is
            // being checked; no path in this popup enables it again.
            DisableEmailAddressEntry();

            var request = new ValidateEmailMatchRequest()
            {
                MatchEmail = matchEmail
            };
            
            var result = await ValidateEmailMatch(request);
            HandleValidateEmailMatchResult(result);
        }

        private bool PerformEmailValidation(string email)
        {
            try
            {
                // Null, empty or whitespace-only input such as "   " gets the "enter an email"
                // message, not the format message.
                if (string.IsNullOrEmpty(email) || string.IsNullOrWhiteSpace(email))
                {
                    SetErrorState(true, "Please enter an email address.");
                    return false;
                }
                else
                {
                    if (CommonHelper.IsValidAppEmailFormat(email))
                    {
                        SetErrorState(false);
                        return true;
                    }
                    else
                    {
                        SetErrorState(true, "Please enter a valid email address.");
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        private async void HandleValidateEmailMatchResult(ApiRequestResult<ValidateEmailMatchResult, ValidateEmailMatchError> result)
        {
            try
            {
                // Tracks the match and shows the success state; when a parent page was given, it
                // is told the match succeeded.
                if (result.Success)
                {
                    _eventTrackingService.TrackSignupQuickmatchEmail();
                    SetErrorState(false);
                    DisableEmailAddressEntry();
                    SetMatchedSuccessState();
                    if (_parent != null)
                        _parent.SetMatched(true);
                }
                else
                {
                    // Each of the three named error codes locks the entry, but every failure ends
                    // the same way: Next hidden, Close shown, popup closed.
                    ClearPopupLoadingSpinner();

                    if (result.ErrorCode == ValidateEmailMatchError.NotMatched)
                    {
                        DisableEmailAddressEntry();
                    }
                    if (result.ErrorCode == ValidateEmailMatchError.MatchedPreexistingAccount)
                    {
                        DisableEmailAddressEntry();
                    }

                    if (result.ErrorCode == ValidateEmailMatchError.RateLimited)
                    {
                        DisableEmailAddressEntry();
                    }

                    SetLockFailState();
                    await ClosePopup();
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }
    }
}
