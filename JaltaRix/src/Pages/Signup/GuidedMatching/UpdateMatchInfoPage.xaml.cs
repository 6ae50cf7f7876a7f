/*
 * Collects the co-parent's first and last name and the oldest child's first name and birthdate,
 * then sends them to the sign-up API as an UpdateMatchInformationRequest. The parameterless
 * constructor sets the birthdate range and arms a popup chain that runs on first appearance: the
 * account-created popup, then the invitation code popup, then, if _matched is still false, the
 * email match popup. The other constructor prefills the name fields from a
 * GetUnmatchedAccountInfoResult and skips that chain. Text changes recolour the submit button
 * through PerformValidation, while the click handler repeats the checks and flags each bad field.
 * Per-field flags make each field's tracking event fire at most once per page instance.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Interfaces;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Signup.Requests;
using ALRITRA.Core.DTOs.Signup.Results;
using ALRITRA.Core.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Signup.GuidedMatching
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateMatchInfoPage : BaseContentPage, IMatchInterruptPage
    {
        /// <summary>
        /// True only after the parameterless constructor; OnAppearing clears it on first use so the
        /// popup chain runs once.
        /// </summary>
        private bool _showGuidedProcess;
        /// <summary>
        /// Read when the invitation code popup closes to decide whether the email match popup
        /// follows; in this class only SetMatched changes it.
        /// </summary>
        private bool _matched = false;
        /// <summary>
        /// The picker always holds some date, so its value can't show whether the user chose one;
        /// validation checks this flag instead. It is set when the picker is opened or focused and
        /// never reset to false.
        /// </summary>
        private bool _hasChosenChildBirthdate = false;
        private readonly SignUpApiService _signUpApiService;

        public UpdateMatchInfoPage() : base(true, false)
        {
            _signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
            InitializeComponent();

            // Limits the picker to the last 60 years up to now in UTC, so future birthdates can't
            // be selected.
            ChildBirthdatePicker.MaximumDate = DateTime.UtcNow;
            ChildBirthdatePicker.MinimumDate = DateTime.UtcNow.AddYears(-60);
            // Arms the guided popup chain for OnAppearing.
            _showGuidedProcess = true;

            if (Device.RuntimePlatform == "iOS")
                Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }

        public UpdateMatchInfoPage(GetUnmatchedAccountInfoResult result) : base(true, false)
        {
            _signUpApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
            InitializeComponent();
            // Prefilled pages skip the guided popups.
            _showGuidedProcess = false;

            // The birthdate is not prefilled, so the user must still open the picker before the
            // form passes validation.
            PreloadMatchInformation(result);

            if (Device.RuntimePlatform == "iOS")
                Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, not only the first, and before the guided check.
            ClearNavigationStack();

            if (_showGuidedProcess)
            {
                // Cleared before awaiting the popup so a later OnAppearing cannot start the chain
                // a second time.
                _showGuidedProcess = false;
                var page = new CreateAccount.AccountCreatedPopup();
                // The chain advances through Disappearing events: closing each popup opens the
                // next.
                page.Disappearing += CreatedPopup_Disappearing;

                await ShowPopupPageAsync(page);
            }
        }

        /// <summary>
        /// Exceptions escaping an async void handler go to the synchronization context and can
        /// crash the app, so this and the other handlers catch and report them instead of letting
        /// them propagate.
        /// </summary>
        private async void CreatedPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                // Passes this page, which implements IMatchInterruptPage, so the popup holds a
                // reference to it.
                var page = new InvitationCodePopup(true,this);
                page.Disappearing += MatchCodePopup_Disappearing;

                await ShowPopupPageAsync(page);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void MatchCodePopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                // The email match popup is only the fallback when _matched is still false after
                // the invitation code popup closes.
                if (!_matched)
                {
                    var page = new EmailMatchPopup(true,this);
                    page.Disappearing += EmailMatchPopup_Disappearing;

                    await ShowPopupPageAsync(page);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async private void EmailMatchPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                if (_matched)
                {
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void PreloadMatchInformation(GetUnmatchedAccountInfoResult results)
        {
            try
            {
                // Queued to the main thread, so the entries are filled after the constructor
                // returns rather than during it.
                Device.BeginInvokeOnMainThread(() =>
                {
                    FirstNameEntry.Text = results.CoparentFirstName;
                    LastNameEntry.Text = results.CoparentLastName;
                    ChildNameEntry.Text = results.ChildFirstName;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Turns the first-name label and frame red or back to normal. CoparentErrorLabel is shared
        /// with ShowLastNameErrorState, so clearing either field hides the message for both.
        /// </summary>
        void ShowFirstNameErrorState(bool value)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (value)
                    {
                        FirstNameLabel.TextColor = Color.Red;
                        FirstNameFrame.BorderColor = Color.Red;
                        FirstNameFrame.BackgroundColor = Color.LightGray;
                        CoparentErrorLabel.IsVisible = true;
                    }
                    else
                    {
                        FirstNameLabel.TextColor = Color.Black;
                        FirstNameFrame.BorderColor = Color.FromHex("#CFCFCF");
                        FirstNameFrame.BackgroundColor = Color.Transparent;
                        CoparentErrorLabel.IsVisible = false;
                    }
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void ShowLastNameErrorState(bool value)
        {
            try
            {
                // Updates are queued to the main thread like the other error-state helpers, so
                // callers may invoke them from any thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (value)
                    {
                        LastNameLabel.TextColor = Color.Red;
                        LastNameFrame.BorderColor = Color.Red;
                        LastNameFrame.BackgroundColor = Color.LightGray;
                        CoparentErrorLabel.IsVisible = true;
                    }
                    else
                    {
                        LastNameLabel.TextColor = Color.Black;
                        LastNameFrame.BorderColor = Color.FromHex("#CFCFCF");
                        LastNameFrame.BackgroundColor = Color.Transparent;
                        CoparentErrorLabel.IsVisible = false;
                    }
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// ChildErrorLabel is shared with the birthdate error state, so clearing either one hides
        /// it for both.
        /// </summary>
        void ShowChildNameErrorState(bool value, string message = "")
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (value)
                    {
                        ChildNameLabel.TextColor = Color.Red;
                        ChildNameFrame.BorderColor = Color.Red;
                        ChildNameFrame.BackgroundColor = Color.LightGray;
                        ChildErrorLabel.IsVisible = true;
                    }
                    else
                    {
                        ChildErrorLabel.IsVisible = false;
                        ChildNameLabel.TextColor = Color.Black;
                        ChildNameFrame.BorderColor = Color.FromHex("#CFCFCF");
                        ChildNameFrame.BackgroundColor = Color.Transparent;
                    }
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void ShowChildBirthdateErrorState(bool value, string message = "")
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (value)
                    {
                        ChildBirthdateLabel.TextColor = Color.Red;
                        ChildBirthdateFrame.BorderColor = Color.Red;
                        ChildBirthdateFrame.BackgroundColor = Color.LightGray;
                        ChildErrorLabel.IsVisible = true;
                    }
                    else
                    {
                        ChildErrorLabel.IsVisible = false;
                        ChildBirthdateLabel.TextColor = Color.Black;
                        ChildBirthdateFrame.BorderColor = Color.FromHex("#CFCFCF");
                        ChildBirthdateFrame.BackgroundColor = Color.Transparent;
                    }
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Only the colours change here; the click handler does its own validation and does not
        /// depend on this appearance.
        /// </summary>
        private void SetUpdateMatchInfoButtonAppearance(bool fieldsPassValidation)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (fieldsPassValidation)
                    {
                        UpdateMatchInfoButton.BackgroundColor = Color.FromHex("#0A6968");
                        UpdateMatchInfoButton.TextColor = Color.White;
                    }
                    else
                    {
                        UpdateMatchInfoButton.BackgroundColor = Color.LightGray;
                        UpdateMatchInfoButton.TextColor = Color.White;
                    }
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void UpdateMatchInfoButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Trimmed values are used for both the checks and the request. The
                // null-conditional leaves an untouched entry null, which ValidateString rejects.
                var coparentFirstName = FirstNameEntry.Text?.Trim();
                var coparentLastName = LastNameEntry.Text?.Trim();
                var childFirstName = ChildNameEntry.Text?.Trim();
                var childDateOfBirth = ChildBirthdatePicker.Date;

                // Every check runs before the return so all invalid fields are flagged at once,
                // not just the first.
                var hasError = false;

                if (!ValidateString(coparentFirstName, 1))
                {
                    ShowFirstNameErrorState(true);
                    hasError = true;
                }

                if (!ValidateString(coparentLastName, 1))
                {
                    ShowLastNameErrorState(true);
                    hasError = true;
                }

                if (!ValidateString(childFirstName, 1))
                {
                    ShowChildNameErrorState(true);
                    hasError = true;
                }

                // Checks the flag rather than the picker date, which is never empty.
                if (!_hasChosenChildBirthdate)
                {
                    ShowChildBirthdateErrorState(true);
                    hasError = true;
                }

                if (hasError)
                {
                    return;
                }

                var updateRequest = new UpdateMatchInformationRequest
                {
                    CoParentFirstName = coparentFirstName,
                    CoParentLastName = coparentLastName,
                    OldestChildBirthDate = childDateOfBirth,
                    OldestChildFirstName = childFirstName
                };

                // Cleared later in HandleUpdateMatchInformationResults, or in the catch below if
                // an exception escapes.
                ShowPopupLoadingSpinner("");

                // Does not throw for a failed call: UpdateMatchInformation turns exceptions into a
                // failed result.
                var result = await UpdateMatchInformation(updateRequest);

                await HandleUpdateMatchInformationResults(result);
            }
            catch (Exception ex)
            {
                ClearPopupLoadingSpinner();

                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Wraps the API call so the caller always gets a result. On any exception it reports the
        /// error and returns a result built with false, which sends the caller down the error-alert
        /// path.
        /// </summary>
        private async Task<ApiRequestResult<UpdateMatchInformationResult, UpdateMatchInformationError>> UpdateMatchInformation(UpdateMatchInformationRequest request)
        {
            try
            {
                return await _signUpApiService.UpdateMatchInformationAsync(request);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return new ApiRequestResult<UpdateMatchInformationResult, UpdateMatchInformationError>(false);
            }
        }

        async private Task HandleUpdateMatchInformationResults(ApiRequestResult<UpdateMatchInformationResult, UpdateMatchInformationError> result)
        {
            try
            {
                // Cleared first so the spinner closes on both success and failure.
                ClearPopupLoadingSpinner();

                if (result.Success)
                {
                    // Value is read only inside the success branch.
                    _eventTrackingService.TrackSignupSetMatchInfo();

                    if(result.Value.Matched)
                    {

                    }
                }
                else
                {
                    // One generic alert covers every failure, including exceptions converted to
                    // failed results by UpdateMatchInformation.
                    ShowErrorAlert("An error has occurred", "Please make sure you are connected to the internet and try again.");
                }
            }
            catch (Exception ex)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Return keys move focus in order: first name, last name, child name, then the birthdate
        /// picker.
        /// </summary>
        private void FirstNameEntry_Completed(object sender, EventArgs e)
        {
            try
            {
                LastNameEntry.Focus();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void LastNameEntry_Completed(object sender, EventArgs e)
        {
            try
            {
                ChildNameEntry.Focus();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ChildNameEntry_Completed(object sender, EventArgs e)
        {
            try
            {
                // Moving from the child's name into the picker counts as choosing a birthdate even
                // if the user keeps the picker's current date.
                _hasChosenChildBirthdate = true;
                // Swaps the placeholder for the real picker before focusing it, so the picker is
                // visible when it opens.
                BirthdatePlaceholderLabel.IsVisible = false;
                ChildBirthdatePicker.IsVisible = true;
                ChildBirthdatePicker.Focus();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async private void FirstNameEntry_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // Focusing a field clears its error state, so a flagged field returns to normal as
                // soon as the user edits it.
                ShowFirstNameErrorState(false);

                await ScrollViewLayout.ScrollToAsync(PositionHeaderLayout, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async private void LastNameEntry_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                ShowLastNameErrorState(false);

                await ScrollViewLayout.ScrollToAsync(PositionHeaderLayout, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async private void ChildNameEntry_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                ShowChildNameErrorState(false);

                await ScrollViewLayout.ScrollToAsync(PositionHeaderLayout, ScrollToPosition.Start, true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async private void ChildBirthdatePicker_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                // Set before PerformValidation below so the button can take its valid colour.
                _hasChosenChildBirthdate = true;

                ShowChildBirthdateErrorState(false);

                await ScrollViewLayout.ScrollToAsync(PositionHeaderLayout, ScrollToPosition.Start, true);
                // Birthdate choices reach the button colour only through this call; for the other
                // fields validation runs on TextChanged.
                PerformValidation();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Tracked before leaving, since the exit call ends this page's flow.
                _eventTrackingService.TrackSignupStepFourSignout();
                await _mainNavigationService.ExitApplicationAsync(true, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same steps as ChildNameEntry_Completed: mark the birthdate as chosen, reveal the picker
        /// and open it.
        /// </summary>
        private void ChildBirthdateFrameGesture_Tapped(object sender, EventArgs e)
        {
            try
            {
                _hasChosenChildBirthdate = true;
                BirthdatePlaceholderLabel.IsVisible = false;
                ChildBirthdatePicker.IsVisible = true;
                ChildBirthdatePicker.Focus();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void FirstNameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PerformValidation();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void LastNameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PerformValidation();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ChildNameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PerformValidation();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// IsNullOrWhiteSpace already covers null and empty, so "   " fails even though its length
        /// is 3; every caller here passes minLength 1.
        /// </summary>
        private bool ValidateString(string str, int minLength)
        {
            return !string.IsNullOrEmpty(str) &&
            !string.IsNullOrWhiteSpace(str) &&
            str.IsMinimumLength(minLength);
        }

        /// <summary>
        /// Mirrors the submit checks without flagging fields; it only recolours the button and
        /// returns the outcome. Entry text is checked untrimmed, but whitespace-only text still
        /// fails, so the result matches the trimmed checks at submit.
        /// </summary>
        private bool PerformValidation()
        {
            try
            {
                var fieldsPassValidation = true;

                if (!ValidateString(FirstNameEntry.Text, 1))
                    fieldsPassValidation = false;

                if (!ValidateString(LastNameEntry.Text, 1))
                    fieldsPassValidation = false;

                if (!ValidateString(ChildNameEntry.Text, 1))
                    fieldsPassValidation = false;

                if (!_hasChosenChildBirthdate)
                    fieldsPassValidation = false;

                SetUpdateMatchInfoButtonAppearance(fieldsPassValidation);
                return fieldsPassValidation;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Public entry through IMatchInterruptPage; the value set here decides whether the email
        /// match popup follows the invitation code popup.
        /// </summary>
        public void SetMatched(bool matched)
        {
            try
            {
                _matched = matched;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Set once the first-name tracking event has been sent; never cleared, so the event fires
        /// at most once per page instance.
        /// </summary>
        private bool _firstNameTracked;

        private void FirstNameEntry_Unfocused(object sender, FocusEventArgs e)
        {
            // Only non-empty text counts, so leaving the field blank sends nothing and a later
            // visit can still send the event.
            if (
                    !string.IsNullOrEmpty(FirstNameEntry.Text) &&
                    !(_firstNameTracked)
                )
            {
                _eventTrackingService.TrackSignupCoparentFirstNameField();
                _firstNameTracked = true;
            }
        }

        private bool _lastNameTracked;

        private void LastNameEntry_Unfocused(object sender, FocusEventArgs e)
        {
            if (
                    !string.IsNullOrEmpty(LastNameEntry.Text) &&
                    !(_lastNameTracked)
                )
            {
                _eventTrackingService.TrackSignupCoparentLastNameField();
                _lastNameTracked = true;
            }
        }

        private bool _childNameTracked;

        private void ChildNameEntry_Unfocused(object sender, FocusEventArgs e)
        {
            if (
                    !string.IsNullOrEmpty(ChildNameEntry.Text) &&
                    !(_childNameTracked)
                )
            {
                _eventTrackingService.TrackSignupChildFirstNameField();
                _childNameTracked = true;
            }
        }

        private bool _childDobTracked;

        private void ChildBirthdatePicker_Unfocused(object sender, FocusEventArgs e)
        {
            // Unlike the name fields there is no content check: the first unfocus sends the event
            // whatever date is set.
            if (
                    !(_childDobTracked)
                )
            {
                _eventTrackingService.TrackSignupChildDobField();
                _childDobTracked = true;
            }
        }
    }
}
