using System;
using System.Threading.Tasks;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Pages.Login.Matching;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using JaltaRix.Services.Interfaces;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Signup.Requests;
using ALRITRA.Core.DTOs.Signup.Results;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Login
{
    public partial class CoparentInfoPage : BasePage
    {
        bool _fromSignupProcess;

        bool _firstNameTracked;
        bool _lastNameTracked;

        readonly SignUpApiService _signupApiService;

        /// <summary>
        /// Flag to identify that coparent information is indeed updated
        /// </summary>
        public bool InfoUpdated;

        private GetUnmatchedAccountInfoResult _unmatchedResult;

        public CoparentInfoPage() : base(true, true, false, false)
        {
            // The service comes from the global provider. If SignUpApiService is not registered it
            // is null, and the failure only appears as an exception caught on submit.
            _signupApiService = Startup.ServiceProvider.GetService<SignUpApiService>();

            InitializeComponent();

            // This constructor has no unmatched result. It is treated as the guided sign-up flow,
            // with the step indicator shown and no back button.
            _fromSignupProcess = true;
        }

        public CoparentInfoPage(GetUnmatchedAccountInfoResult result, bool fromSignupProcess = false) : base(true, true, false, false)
        {
            _signupApiService = Startup.ServiceProvider.GetService<SignUpApiService>();

            InitializeComponent();

            _fromSignupProcess = fromSignupProcess;

            _unmatchedResult = result;

            // Runs after InitializeComponent because it writes into the entry controls. A null
            // result would throw here, so callers of this constructor must pass a non-null result.
            PreloadMatchInformation(result);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The step indicator shows only in the guided sign-up route, which is the
            // parameterless constructor with no unmatched result. When it shows, the back button
            // is hidden. A page built with a result always shows the back button, even when
            // fromSignupProcess is true.
            SetupPageUI(_fromSignupProcess && _unmatchedResult == null);
        }

        #region Setup

        private void SetupPageUI(bool isFromGuided)
        {
            GuidedMatchStepGrid.IsVisible = isFromGuided;
            GuidedMatchStepLabel.IsVisible = isFromGuided;

            // Setup navigation menu UI
            SetupNavigation(isFromGuided);
        }

        /// <summary>
        /// Set up top navigation
        /// </summary>
        /// <param name="hideBackButton"></param>
        private void SetupNavigation(bool hideBackButton)
        {
            // Visibility is set on the main thread because this is also reached from lifecycle
            // code. The back button and the spacer toggle together so the centered logo stays
            // balanced: both 21 wide.
            Device.BeginInvokeOnMainThread(() =>
            {
                // Show if normal, create account route and hide if guided create account
                IconBackButton.IsVisible = !hideBackButton;
                HeaderSpacer.IsVisible = !hideBackButton;
            });
        }

        #endregion

        /// <summary>
        /// Update coparent info on service
        /// </summary>
        /// <returns></returns>

        private async Task<ApiRequestResult<UpdateMatchInformationResult>> UpdateCoparentInformation(UpdateCoparentInformationRequest request)
        {
            try
            {
                // On failure this returns an unsuccessful result instead of throwing, so the
                // caller's success check also covers network exceptions.
                return await _signupApiService.UpdateCoparentInformationAsync(request);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return new ApiRequestResult<UpdateMatchInformationResult>(false);
            }
        }

        /// <summary>
        /// Update match Click Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void UpdateMatchInfoButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                string firstName = EntryCoparentFirstName.Text?.Trim();
                // Despite its name, this variable holds the trimmed last name and is sent as
                // CoParentLastName.
                string middleName = EntryCoparentLastName.Text?.Trim();

                // The check uses the untrimmed entry text. Whitespace-only input is rejected, so
                // the trimmed names sent below are never empty.
                if (!IsFormValid())
                {
                    return;
                }

                UpdateCoparentInformationRequest request = new UpdateCoparentInformationRequest
                {
                    CoParentFirstName = firstName,
                    CoParentLastName = middleName,
                };

                // Set Flag once the request is sent
                InfoUpdated = (_unmatchedResult != null) && (_unmatchedResult.CoparentFirstName != firstName || _unmatchedResult.CoparentLastName != middleName);

                // Show loading spinner
                ShowPopupLoadingSpinner("");

                // Send request
                var apiResult = await UpdateCoparentInformation(request);

                // Hide loading spinner
                await HandleUpdateMatchInformationResults(apiResult);
            }
            catch (Exception ex)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// First name completed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FirstNameEntry_Completed(object sender, EventArgs e)
        {
            EntryCoparentLastName.Focus();
        }

        /// <summary>
        /// First name on focus event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FirstNameEntry_Focused(object sender, FocusEventArgs e)
        {
            ShowFirstNameErrorState(false);
        }

        /// <summary>
        /// Last name on focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LastNameEntry_Focused(object sender, FocusEventArgs e)
        {
            ShowLastNameErrorState(false);
        }

        /// <summary>
        /// First name on unfocused
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FirstNameEntry_Unfocused(object sender, FocusEventArgs e)
        {
            // Each name field is tracked at most once per page instance. The first time it loses
            // focus with text in it, the event fires and the flag blocks repeats.
            if (!string.IsNullOrEmpty(EntryCoparentFirstName.Text) && !_firstNameTracked)
            {
                _eventTrackingService.TrackSignupUpdateCoparentFirstName();
                _firstNameTracked = true;
            }
        }

        /// <summary>
        /// Last name on unfocused
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LastNameEntry_Unfocused(object sender, FocusEventArgs e)
        {
            if (!string.IsNullOrEmpty(EntryCoparentLastName.Text) && !_lastNameTracked)
            {
                _eventTrackingService.TrackSignupUpdateCoparentLastName();
                _lastNameTracked = true;
            }
        }

        /// <summary>
        /// Sign out label dispatch
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void SignOut_Tapped(object sender, EventArgs e)
        {
            try
            {
                await _mainNavigationService
                    .NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.SignOut, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The spinner is cleared first on every path, so it never stays up after success, a failed
        /// result, or an exception.
        /// </summary>
        private async Task HandleUpdateMatchInformationResults(ApiRequestResult<UpdateMatchInformationResult> result)
        {
            try
            {
                // Hide loading spinner if present
                ClearPopupLoadingSpinner();

                // Handle Success
                if (result.Success)
                {
                    // If the account is matched, go to success matching page
                    if (result.Value.Matched)
                    {
                        // Navigate to the matched page
                        await PushPageAsync(new MatchAccountPage(true, true, false), false, false);

                        // Identify the user
                        Startup.ServiceProvider.GetService<IEventTrackingService>().Identify(true);

                        return;
                    }

                    // Not Matched. Check if the account is from the sign up process
                    if (_fromSignupProcess)
                    {
                        // When there is no match, the guided sign-up route continues to the child
                        // step. Other routes go to the matching page again.
                        await PushPageAsync(new ChildInfoPage(), true, false);
                    }
                    else
                    {
                        // Go back to the previous page
                        await PushPageAsync(new MatchAccountPage(false, false, false), true, false);
                    }
                }
                else
                {
                    // Any unsuccessful result, including the one built from a caught exception,
                    // shows this same connectivity message.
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
        /// Load unmatch account info
        /// </summary>
        /// <param name="results"></param>
        private void PreloadMatchInformation(GetUnmatchedAccountInfoResult results)
        {
            EntryCoparentFirstName.Text = results.CoparentFirstName;
            EntryCoparentLastName.Text = results.CoparentLastName;
        }

        /// <summary>
        /// Show first name error states
        /// </summary>
        /// <param name="value"></param>
        private void ShowFirstNameErrorState(bool value)
        {
            // Show the label error text
            Device.BeginInvokeOnMainThread(() =>
            {
                // The label and the entry state switch together, so the error text never shows
                // beside an entry that looks valid.
                LabelCoparentFirstNameError.IsVisible = value;

                if (value)
                {
                    EntryCoparentFirstName.SetInvalidState();
                }
                else
                {
                    EntryCoparentFirstName.SetValidState();
                }
            });
        }

        /// <summary>
        /// Show last name error states
        /// </summary>
        /// <param name="value"></param>
        private void ShowLastNameErrorState(bool value)
        {
            // Show the label error text
            Device.BeginInvokeOnMainThread(() =>
            {
                LabelCoparentLastNameError.IsVisible = value;

                if (value)
                {
                    EntryCoparentLastName.SetInvalidState();
                }
                else
                {
                    EntryCoparentLastName.SetValidState();
                }
            });
        }

        /// <summary>
        /// Check if the form is valid to enable the buttons
        /// </summary>
        /// <returns></returns>
        private bool IsFormValid()
        {
            return !string.IsNullOrWhiteSpace(EntryCoparentFirstName.Text) &&
                   !string.IsNullOrWhiteSpace(EntryCoparentLastName.Text);
        }

        /// <summary>
        /// First Name text change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EntryCoparentFirstName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Both handlers re-run the full form check, so Next is enabled only while both names
            // contain non-whitespace text.
            ButtonNext.IsEnabled = IsFormValid();
        }

        /// <summary>
        /// Last name text change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EntryCoparentLastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            ButtonNext.IsEnabled = IsFormValid();
        }

        private void IconBackButton_SVGIconClickedEvent(object sender, EventArgs e)
        {
            // The back button is visible only outside the guided route, so this removal applies
            // only to pages pushed with an existing unmatched result.
            RemovePage();
        }
    }
}
