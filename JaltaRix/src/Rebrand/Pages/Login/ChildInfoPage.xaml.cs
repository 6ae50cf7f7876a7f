/*
 * Collects the first name and birthdate of an account's oldest child, sends them to the signup API
 * and moves to the next page based on whether an account match was found. The parameterless
 * constructor starts with empty fields inside the signup flow. The other constructor prefills the
 * fields from an earlier unmatched-account result. Submitting checks that a name is entered, shows
 * a spinner, sends the update, then either pushes a match page, the next signup step, or shows an
 * error alert. Focus handlers clear error labels and report each field's tracking event once.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Rebrand.Xaml.Controls;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Signup.Requests;
using ALRITRA.Core.DTOs.Signup.Results;
using JaltaRix.Services.Api;
using JaltaRix.Services.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Pages.Login.Matching;

namespace JaltaRix.Rebrand.Pages.Login {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChildInfoPage : BasePage {

        /// <summary>
        /// The parameterless constructor always sets this to true. Together with a null
        /// _unmatchedResult, it selects the guided layout in OnAppearing.
        /// </summary>
        private bool _fromSignupProcess;
        /// <summary>
        /// Recomputed on every submit. It is true only when prefilled data exists and the trimmed
        /// name or the date differs from it. For example, prefilled "Sam" with " Sam " entered and
        /// the same date gives false.
        /// </summary>
        public bool InfoUpdated = false;
        /// <summary>
        /// Stays null when the page is built with the parameterless constructor.
        /// </summary>
        private GetUnmatchedAccountInfoResult _unmatchedResult;
        private readonly SignUpApiService _signupApiService;

        /// <summary>
        /// These flags keep each field's tracking event to at most one call per page instance.
        /// </summary>
        bool _childNameTracked, _childDobTracked = false;

        public ChildInfoPage() : base(true, true, false, false) {
            _signupApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
            InitializeComponent();
            _fromSignupProcess = true;
            SetUpDatePicker();
        }

        public ChildInfoPage(GetUnmatchedAccountInfoResult result, bool fromSignupProcess = false) : base(true, true, false, false) {
            _signupApiService = Startup.ServiceProvider.GetService<SignUpApiService>();
            InitializeComponent();
            _fromSignupProcess = fromSignupProcess;
            _unmatchedResult = result;
            SetUpDatePicker();
            // This runs after SetUpDatePicker, so the prefilled birthdate replaces the default of
            // today. It is queued to the main thread, so the fields fill in after the constructor
            // returns.
            PreloadMatchInformation(result);
        }

        protected override async void OnAppearing() {
            base.OnAppearing();
            // The guided step indicator is shown, and the back button hidden, only when the page
            // is in the signup flow with no prefilled result.
            SetupPageUI(_fromSignupProcess && _unmatchedResult == null);
        }

        private void SetupPageUI(bool isFromGuided) {
            GuidedMatchStepGrid.IsVisible = isFromGuided;
            GuidedMatchStepLabel.IsVisible = isFromGuided;
            SetupNavigation(isFromGuided);
        }

        private void SetupNavigation(bool hideBackButton) {
            Device.BeginInvokeOnMainThread(() => {
                IconBackButton.IsVisible = !hideBackButton;
                HeaderSpacer.IsVisible = !hideBackButton;
            });
        }

        private void SetUpDatePicker() {
            // The selectable range runs from 60 years before the current UTC time up to that time.
            // The initial value is the local date for today.
            DatePickerOldestChildsBirthdate.MinDate = DateTime.UtcNow.AddYears(-60);
            DatePickerOldestChildsBirthdate.MaxDate = DateTime.UtcNow;
            DatePickerOldestChildsBirthdate.Date = DateTime.Today;
        }

        /// <summary>
        /// Only the name is checked, because the picker always holds some date.
        /// </summary>
        private bool ValidateForm() {
            var valid = !string.IsNullOrEmpty(EntryOldestChildsFirstName.Text);
            return valid;
        }

        private void PreloadMatchInformation(GetUnmatchedAccountInfoResult results) {
            Device.BeginInvokeOnMainThread(() => {
                EntryOldestChildsFirstName.Text = results.ChildFirstName;
                DatePickerOldestChildsBirthdate.Date = results.ChildBirthdate;
            });
        }

        /// <summary>
        /// Passing true shows the message and marks the entry invalid. Passing false hides the
        /// label and restores the entry's valid state.
        /// </summary>
        private void ShowChildNameErrorState(bool value, string message = "") {
            Device.BeginInvokeOnMainThread(() => {
                LabelOldestChildsFirstNameError.IsVisible = value;
                if (value) {
                    EntryOldestChildsFirstName.SetInvalidState();
                    LabelOldestChildsFirstNameError.Text = message;
                    return;
                }

                EntryOldestChildsFirstName.SetValidState();
            });
        }
        /// <summary>
        /// Unlike the name field, the picker's visual state is not changed. The label text is only
        /// replaced when the error is shown.
        /// </summary>
        private void ShowChildBirthdateErrorState(bool value, string message = "") {
            Device.BeginInvokeOnMainThread(() => {
                LabelOldestChildsBirthdateError.IsVisible = value;
                if (value) {
                    LabelOldestChildsBirthdateError.Text = message;
                }
            });
        }

        async void UpdateMatchInfoButton_Clicked(object sender, EventArgs e) {
            try {
                // The name is trimmed before it is compared with the prefilled value and sent.
                var firstName = EntryOldestChildsFirstName.Text?.Trim();
                var dob = DatePickerOldestChildsBirthdate.Date;

                var valid = ValidateForm();
                if (!valid) {
                    return;
                }

                var request = new UpdateChildInformationRequest() {
                    OldestChildBirthDate = dob,
                    OldestChildFirstName = firstName
                };

                // This is set before the request, so it reflects the edit even if the update then
                // fails.
                InfoUpdated = (_unmatchedResult != null && (_unmatchedResult.ChildBirthdate != dob || _unmatchedResult.ChildFirstName != firstName));
                ShowPopupLoadingSpinner("");
                var response = await UpdateChildInformation(request);
                await HandleUpdateMatchInformationResults(response);
            }
            catch (Exception ex) {
                // The spinner is cleared here so a failure does not leave the page blocked behind
                // it.
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ChildNameEntry_Completed(object sender, EventArgs e) {
            DatePickerOldestChildsBirthdate.Focus();
        }

        private void ChildNameEntry_Focused(object sender, FocusEventArgs e) {
            ShowChildNameErrorState(false);
        }

        private void ChildBirthdatePicker_Focused(object sender, FocusEventArgs e) {
            ShowChildBirthdateErrorState(false);
        }

        private void ChildBirthdatePicker_Unfocused(object sender, FocusEventArgs e) {
            // This fires the first time the picker loses focus, whether or not the date changed.
            if (!_childDobTracked) {
                _eventTrackingService.TrackSignupUpdateChildDob();
                _childDobTracked = true;
            }
        }

        private void ChildNameEntry_Unfocused(object sender, FocusEventArgs e) {
            // This is tracked only once a non-empty name has been entered.
            if (!string.IsNullOrEmpty(EntryOldestChildsFirstName.Text) && !_childNameTracked) {
                _eventTrackingService.TrackSignupUpdateChildFirstName();
                _childNameTracked = true;
            }
        }

        async void SignOut_Tapped(object sender, EventArgs e) {
            try {
                await _mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.SignOut, false);
            }
            catch (Exception exc) {
                RaygunHelper.SendInBackground(exc);
            }
        }

        private void IconBackButton_SVGIconClickedEvent(object sender, EventArgs e) {
            RemovePage();
        }

        private async Task HandleUpdateMatchInformationResults(ApiRequestResult<UpdateMatchInformationResult> result) {
            try {
                // The spinner is cleared first, so navigation and the error alert are not covered
                // by it.
                ClearPopupLoadingSpinner();
                if (result.Success) {
                    if (result.Value.Matched) {
                        await PushPageAsync(new MatchAccountPage(true, true, false), false, false);
                        // The tracking identity is updated only on the matched path, after the
                        // match page is pushed.
                        Startup.ServiceProvider.GetService<IEventTrackingService>().Identify(true);
                        return;
                    }
                    // When there is no match, signup users continue to the next account-creation
                    // step. Everyone else goes to the match page set up for the unmatched case.
                    if (_fromSignupProcess) {
                        
                        await PushPageAsync(new CreateAccountPageStepFour(), true, false);
                        return;
                    }
                    await PushPageAsync(new MatchAccountPage(false, false, false), false, false);
                    return;
                }
                // Reached when the API result is unsuccessful, including the failure result built
                // in UpdateChildInformation.
                ShowErrorAlert("An error has occurred", "Please make sure you are connected to the internet and try again.");
            }
            catch (Exception e) {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Exceptions are turned into an unsuccessful result, so the caller shows the generic alert
        /// instead of falling into its own catch block.
        /// </summary>
        private async Task<ApiRequestResult<UpdateMatchInformationResult>> UpdateChildInformation(UpdateChildInformationRequest request) {
            try {
                return await _signupApiService.UpdateChildInformationAsync(request);
            }
            catch (Exception e) {
                RaygunHelper.SendInBackground(e);
                return new ApiRequestResult<UpdateMatchInformationResult>(false);
            }
        }

        private void EntryOldestChildsFirstName_TextChanged(object sender, TextChangedEventArgs e) {
            // The Next button stays enabled only while the name field is non-empty.
            ButtonNext.IsEnabled = ValidateForm();
        }

        private void DatePickerOldestChildsBirthdate_OnDateSelected(DateChangedEventArgs e) {
            // ValidateForm ignores the date, so this recomputes the same name-based value.
            ButtonNext.IsEnabled = ValidateForm();
        }
    }
}
