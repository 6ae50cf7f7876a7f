/*
 * Lets the user enter or correct the coparent's first name, last name and optional email, then
 * submits them through the signup API. The parameterless constructor marks the page as part of
 * signup, which makes it show an account-created popup whenever it appears and makes Back return
 * to the navigation root. The other constructor prefills the fields from an unmatched-account
 * result, and Back then pops one page. On submit the fields are trimmed and validated, a spinner
 * is shown, the request is sent, and the result handler clears the spinner and then either updates
 * tracking identity or shows an error alert.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Pages.Signup.CreateAccount;
using JaltaRix.Services.Api;
using JaltaRix.Services.Interfaces;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Signup.Requests;
using ALRITRA.Core.DTOs.Signup.Results;
using ALRITRA.Core.Extensions;
using ALRITRA.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Signup.Matching
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateCoparentInfoPage : BaseContentPage
    {
        /// <summary>
        /// Chooses the popup and Back behaviour; it is set once by whichever constructor ran.
        /// </summary>
        private bool _fromSignupProcess;
        private readonly SignUpApiService _signupApiService;
        /// <summary>
        /// This flag and the next one make each name field send its tracking event at most once for
        /// this page instance.
        /// </summary>
        private bool _firstNameTracked;
        private bool _lastNameTracked;

        public UpdateCoparentInfoPage() : base(true, false)
        {
            _signupApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
            InitializeComponent();

            _fromSignupProcess = true;

            if (Device.RuntimePlatform == Device.iOS)
            {
                On<iOS>().SetUseSafeArea(true);
            }
        }

        public UpdateCoparentInfoPage(GetUnmatchedAccountInfoResult result) : base(true, false)
        {
            _signupApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
            InitializeComponent();

            _fromSignupProcess = false;
            // The prefill is queued to the main thread, so the entries get their text after
            // construction returns rather than immediately.
            PreloadMatchInformation(result);

            if (Device.RuntimePlatform == Device.iOS)
            {
                On<iOS>().SetUseSafeArea(true);
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // OnAppearing runs each time the page comes back into view, so in the signup flow the
            // popup can show more than once.
            if (_fromSignupProcess)
            {
                var popup = new AccountCreatedPopup();
            
                await ShowPopupPageAsync(popup);
            }
        }

        private void PreloadMatchInformation(GetUnmatchedAccountInfoResult results)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                FirstNameEntry.Text = results.CoparentFirstName;
                LastNameEntry.Text = results.CoparentLastName;
                EmailAddressEntry.Text = results.CoparentEmail;
            });
        }

        /// <summary>
        /// This method and the two below it switch one field between red error styling and its
        /// default styling. They run on the main thread. Only the focus handlers clear the error
        /// state; a later submit does not reset it.
        /// </summary>
        private void ShowFirstNameErrorState(bool value)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (value)
                {
                    FirstNameLabel.TextColor = Color.Red;
                    FirstNameFrame.BorderColor = Color.Red;
                    FirstNameFrame.BackgroundColor = Color.LightGray;
                }
                else
                {
                    FirstNameLabel.TextColor = Color.Black;
                    FirstNameFrame.BorderColor = Color.FromHex("#6f6f6f");
                    FirstNameFrame.BackgroundColor = Color.Transparent;
                }
            });
        }

        private void ShowLastNameErrorState(bool value)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (value)
                {
                    LastNameLabel.TextColor = Color.Red;
                    LastNameFrame.BorderColor = Color.Red;
                    LastNameFrame.BackgroundColor = Color.LightGray;
                }
                else
                {
                    LastNameLabel.TextColor = Color.Black;
                    LastNameFrame.BorderColor = Color.FromHex("#6f6f6f");
                    LastNameFrame.BackgroundColor = Color.Transparent;
                }
            });
        }

        private void ShowEmailAddressErrorState(bool value)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (value)
                {
                    EmailAddressLabel.TextColor = Color.Red;
                    EmailAddressEntryFrame.BorderColor = Color.Red;
                    EmailAddressEntryFrame.BackgroundColor = Color.LightGray;
                }
                else
                {
                    EmailAddressLabel.TextColor = Color.Black;
                    EmailAddressEntryFrame.BorderColor = Color.FromHex("#6f6f6f");
                    EmailAddressEntryFrame.BackgroundColor = Color.Transparent;
                }
            });
        }

        private async void UpdateMatchInfoButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var email = string.Empty;
                // Null entry text stays null here, and ValidateString rejects it.
                var firstName = FirstNameEntry.Text?.Trim();
                var lastName = LastNameEntry.Text?.Trim();

                // An email of only spaces trims to an empty string. That counts as no email: the
                // format check is skipped and an empty address is sent.
                if (!string.IsNullOrEmpty(EmailAddressEntry.Text))
                {
                    email = EmailAddressEntry.Text.Trim();
                }

                // All three checks run before returning, so every invalid field is marked at once
                // instead of only the first one.
                var errorFound = false;

                if (!ValidateString(firstName, 1))
                {
                    ShowFirstNameErrorState(true);
                    errorFound = true;
                }

                if (!ValidateString(lastName, 1))
                {
                    ShowLastNameErrorState(true);
                    errorFound = true;
                }

                // Email is optional: only a non-empty value must pass the app's format check.
                if (!string.IsNullOrEmpty(email) && !CommonHelper.IsValidAppEmailFormat(email))
                {
                    ShowEmailAddressErrorState(true);
                    errorFound = true;
                }

                if (errorFound)
                {
                    return;
                }
                var updateCoparentInfoRequest = new UpdateCoparentInformationRequest()
                {
                    CoParentFirstName = firstName,
                    CoParentLastName = lastName,
                    CoparentEmail = email
                };

                // The spinner is cleared in HandleUpdateMatchInformationResults on the normal
                // path, or in the catch below if an exception escapes.
                ShowPopupLoadingSpinner("");
                
                // This wrapper turns exceptions into a failed result, so a network failure reaches
                // the handler as Success false, not as an exception.
                var result = await UpdateCoparentInformation(updateCoparentInfoRequest);

                await HandleUpdateMatchInformationResults(result);
            }
            catch (Exception ex)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Pressing return in the first-name entry moves focus to the last-name entry.
        /// </summary>
        private void FirstNameEntry_Completed(object sender, EventArgs e)
        {
           LastNameEntry.Focus();
        }

        /// <summary>
        /// Focusing a field clears its error styling and scrolls the header to the top. The same
        /// pattern is repeated for the other two fields.
        /// </summary>
        private async void FirstNameEntry_Focused(object sender, FocusEventArgs e)
        {
            ShowFirstNameErrorState(false);
            await ScrollViewLayout.ScrollToAsync(PositionHeaderLayout, ScrollToPosition.Start, true);
        }

        private async void LastNameEntry_Focused(object sender, FocusEventArgs e)
        {
            ShowLastNameErrorState(false);
            await ScrollViewLayout.ScrollToAsync(PositionHeaderLayout, ScrollToPosition.Start, true);
        }

        private async void EmailAddressEntry_Focused(object sender, FocusEventArgs e)
        {
            ShowEmailAddressErrorState(false);
            await ScrollViewLayout.ScrollToAsync(PositionHeaderLayout, ScrollToPosition.Start, true);
        }

        private async Task<ApiRequestResult<UpdateMatchInformationResult>> UpdateCoparentInformation(
            UpdateCoparentInformationRequest request)
        {
            try
            {
                return await _signupApiService.UpdateCoparentInformationAsync(request);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                // A failed result with no value makes the handler show the connectivity alert.
                return new ApiRequestResult<UpdateMatchInformationResult>(false);
            }
        }

        private async Task HandleUpdateMatchInformationResults(ApiRequestResult<UpdateMatchInformationResult> result)
        {
            try
            {
                // The spinner is cleared first, so it is gone before either branch runs.
                ClearPopupLoadingSpinner();

                if (result.Success)
                {
                    // Tracking identity is updated only when the server reports a match. A
                    // successful but unmatched result does nothing more on this page.
                    if (result.Value.Matched)
                    {
                        Startup.ServiceProvider.GetService<IEventTrackingService>().Identify(true);
                    }
                }
                else
                {
                    // Every failure, whatever its cause, is shown to the user as a connectivity
                    // problem.
                    ShowErrorAlert("An error has occurred", "Please make sure you are connected to the internet and try again.");
                }
            }
            catch (Exception e)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Rejects null, empty and whitespace-only input before checking the length. For example,
        /// with minLength 1, "A" passes and "   " fails at the whitespace check.
        /// </summary>
        private bool ValidateString(string str, int minLength)
        {
            if (string.IsNullOrEmpty(str))
                return false;

            if (string.IsNullOrWhiteSpace(str))
                return false;

            return str.IsMinimumLength(minLength);
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // In the signup flow, Back leaves the whole signup stack. When the page was opened
            // with a prefill result, Back returns only to the previous page.
            if (_fromSignupProcess)
            {
                Navigation.PopToRootAsync();
            }
            else
            {
                Navigation.PopAsync();
            }
        }

        private void FirstNameEntry_Unfocused(object sender, FocusEventArgs e)
        {
            // The event is sent the first time the field loses focus while holding text. Later
            // edits are not tracked again.
            if (!string.IsNullOrEmpty(FirstNameEntry.Text) && !_firstNameTracked)
            {
                _eventTrackingService.TrackSignupUpdateCoparentFirstName();
                _firstNameTracked = true;
            }
        }

        private void LastNameEntry_Unfocused(object sender, FocusEventArgs e)
        {
            // This mirrors the first-name tracking, with its own once-only flag.
            if (!string.IsNullOrEmpty(LastNameEntry.Text) && !_lastNameTracked)
            {
                _eventTrackingService.TrackSignupUpdateCoparentLastName();
                _lastNameTracked = true;
            }
        }
    }
}
