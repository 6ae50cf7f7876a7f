/*
 * Lets a user enter or correct a child's first name and birthdate and sends them to the signup API
 * as an update request. The parameterless constructor is used inside the signup flow: the page
 * then shows a welcome popup when it appears, and Back returns to the root page. The constructor
 * that takes a lookup result fills the fields from that result instead, and Back pops a single
 * page. Pressing the update button trims and checks the name, shows a spinner, calls the API and
 * hands the result to a handler that clears the spinner. Focus and unfocus events reset the error
 * styling and send one-time tracking events.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading.Tasks;
using JaltaRix.Services.Api;
using JaltaRix.Services.Interfaces;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Signup.Requests;
using ALRITRA.Core.DTOs.Signup.Results;
using ALRITRA.Core.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;

namespace JaltaRix.Pages.Signup.Matching
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateChildInfoPage
    {
        /// <summary>
        /// Set only by the constructors; it decides both the welcome popup in OnAppearing and how
        /// far BackButton_Clicked navigates.
        /// </summary>
        bool _fromSignupProcess;
        private readonly SignUpApiService _signupApiService;
        /// <summary>
        /// Once-per-instance guards, so each tracking event is sent at most once, however often the
        /// user leaves the field.
        /// </summary>
        private bool _childNameTracked;
        private bool _childDobTracked;

        public UpdateChildInfoPage() : base(true, false)
        {
            _signupApiService = Startup.ServiceProvider.GetService<SignUpApiService>();

            InitializeComponent();

            _fromSignupProcess = true;

            // The picker accepts birthdates from 60 years before now up to now, so future dates
            // can't be chosen.
            ChildBirthdatePicker.MaximumDate = DateTime.UtcNow;
            ChildBirthdatePicker.MinimumDate = DateTime.UtcNow.AddYears(-60);

            if (Device.RuntimePlatform == Device.iOS)
            {
                On<iOS>().SetUseSafeArea(true);
            }

        }

        public UpdateChildInfoPage(GetUnmatchedAccountInfoResult result) : base(true, false)
        {
            _signupApiService = Startup.ServiceProvider.GetService<SignUpApiService>();

            InitializeComponent();

            _fromSignupProcess = false;

            // The result must be non-null, because the queued assignments read its fields without
            // a check.
            PreloadMatchInformation(result);

            ChildBirthdatePicker.MaximumDate = DateTime.UtcNow;
            ChildBirthdatePicker.MinimumDate = DateTime.UtcNow.AddYears(-60);

            if (Device.RuntimePlatform == Device.iOS)
            {
                On<iOS>().SetUseSafeArea(true);
            }
        }

        /// <summary>
        /// OnAppearing runs on every appearance, so in the signup flow the popup can show again
        /// when the user comes back to this page.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (_fromSignupProcess)
            {
                var welcomePopup = new Signup.CreateAccount.AccountCreatedPopup();

                await ShowPopupPageAsync(welcomePopup);
            }
        }

        #region Private Functions

        private void PreloadMatchInformation(GetUnmatchedAccountInfoResult results)
        {
            // The control updates are queued to the main thread, which makes the method usable
            // from any thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                ChildNameEntry.Text = results.ChildFirstName;
                ChildBirthdatePicker.Date = results.ChildBirthdate;
            });
        }

        /// <summary>
        /// Passing true applies the red error styling, and the error label is shown only when a
        /// message is given. Passing false hides the label and restores the normal colours. The
        /// callers here never pass a message.
        /// </summary>
        private void ShowChildNameErrorState(bool value, string message = "")
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (value)
                {
                    ChildNameLabel.TextColor = Color.Red;
                    ChildNameFrame.BorderColor = Color.Red;
                    ChildNameFrame.BackgroundColor = Color.LightGray;

                    if (!string.IsNullOrEmpty(message))
                    {
                        ChildNameErrorLabel.IsVisible = true;
                        ChildNameErrorLabel.Text = message;
                    }
                }
                else
                {
                    ChildNameErrorLabel.IsVisible = false;
                    ChildNameLabel.TextColor = Color.Black;
                    ChildNameFrame.BorderColor = Color.FromHex("#6f6f6f");
                    ChildNameFrame.BackgroundColor = Color.Transparent;
                }
            });
        }

        private void ShowChildBirthdateErrorState(bool value, string message = "")
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (value)
                {
                    ChildBirthdateLabel.TextColor = Color.Red;
                    ChildBirthdateFrame.BorderColor = Color.Red;
                    ChildBirthdateFrame.BackgroundColor = Color.LightGray;

                    if (!string.IsNullOrEmpty(message))
                    {
                        ChildBirthdateErrorLabel.IsVisible = true;
                        ChildBirthdateErrorLabel.Text = message;
                    }
                }
                else
                {
                    ChildBirthdateErrorLabel.IsVisible = false;
                    ChildBirthdateLabel.TextColor = Color.Black;
                    ChildBirthdateFrame.BorderColor = Color.FromHex("#6f6f6f");
                    ChildBirthdateFrame.BackgroundColor = Color.Transparent;
                }
            });
        }
        #endregion

        #region Events

        async void UpdateMatchInfoButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Null text stays null after the null-conditional Trim, and ValidateString rejects
                // it. Whitespace such as "  " trims to "" and is rejected as well.
                var firstName = ChildNameEntry.Text?.Trim();
                var childBirthdate = ChildBirthdatePicker.Date;

                var isError = false;
                // Only the name is checked. The birthdate needs no check here, since the picker
                // bounds already limit it.
                if (!ValidateString(firstName, 1))
                {
                    ShowChildNameErrorState(true);
                    isError = true;
                }
                if (isError)
                {
                    return;
                }

                var updateMatchInformationRequest = new UpdateChildInformationRequest
                {
                    OldestChildBirthDate = childBirthdate,
                    OldestChildFirstName = firstName,
                };

                // Every path after this clears the spinner: the result handler on a normal return,
                // the catch below on an exception.
                ShowPopupLoadingSpinner(string.Empty);

                // UpdateChildInformation turns exceptions into a failed result, so network errors
                // arrive here as Success == false.
                var results = await UpdateChildInformation(updateMatchInformationRequest);

                await HandleUpdateMatchInformationResults(results);
            }
            catch (Exception ex)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(ex);
            }
        }

        void ChildNameEntry_Completed(object sender, EventArgs e)
        {
            // Enter on the name field moves the focus on to the birthdate picker.
            ChildBirthdatePicker.Focus();
        }

        void ChildNameEntry_Focused(object sender, FocusEventArgs e)
        {
            // Focusing a field clears its error styling, so a stale error goes away while the user
            // corrects the value.
            ShowChildNameErrorState(false);
        }

        void ChildBirthdatePicker_Focused(object sender, FocusEventArgs e)
        {
            ShowChildBirthdateErrorState(false);
        }

        void BackButton_Clicked(object sender, EventArgs e)
        {
            if (_fromSignupProcess)
            {
                // In the signup flow, Back leaves the whole stack for the root page. When the page
                // was opened with an existing result, Back pops only this page.
                Navigation.PopToRootAsync();
            }
            else 
            {
                Navigation.PopAsync();
            }
        }
        #endregion

        #region Api Functions
        private async Task<ApiRequestResult<UpdateMatchInformationResult>> UpdateChildInformation(UpdateChildInformationRequest request)
        {
            try
            {
                return await _signupApiService.UpdateChildInformationAsync(request);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                // The failed result has no value, which sends the handler to its connectivity
                // alert.
                return new ApiRequestResult<UpdateMatchInformationResult>(false);
            }
        }
        #endregion

        #region Handle API Results
        private async Task HandleUpdateMatchInformationResults(ApiRequestResult<UpdateMatchInformationResult> result)
        {
            try
            {
                ClearPopupLoadingSpinner();
                // Value is read only when Success is true. A successful but unmatched result only
                // clears the spinner and does nothing more.
                if (result.Success)
                {
                    if (result.Value.Matched)
                    {
                        var _eventTrackingService = Startup.ServiceProvider.GetService<IEventTrackingService>();

                        // Identify(true) is called only after the server reports a match.
                        _eventTrackingService.Identify(true);
                    }
                }
                else
                {
                    ShowErrorAlert("An error has occurred", "Please make sure you are connected to the internet and try again.");
                }
            }
            catch (Exception e)
            {
                ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(e);
            }
        }
        #endregion

        #region Validations
        private bool ValidateString(string str, int minLength)
        {
            // The whitespace check also rejects null and empty strings. With minLength 1 from the
            // caller, any non-blank trimmed name passes.
            return !string.IsNullOrEmpty(str) && !string.IsNullOrWhiteSpace(str) && str.IsMinimumLength(minLength);
        }

        #endregion

        private void ChildBirthdatePicker_Unfocused(object sender, FocusEventArgs e)
        {
            // The date-of-birth event is sent on the first unfocus whether or not the date was
            // changed.
            if (!_childDobTracked)
            {
                _eventTrackingService.TrackSignupUpdateChildDob();
                _childDobTracked = true;
            }
        }

        private void ChildNameEntry_Unfocused(object sender, FocusEventArgs e)
        {
            // The name event waits for the first unfocus at which the entry holds some text, so
            // leaving the field empty does not use up the single send.
            if(!string.IsNullOrEmpty(ChildNameEntry.Text) && !_childNameTracked)
            {
                _eventTrackingService.TrackSignupUpdateChildFirstName();
                _childNameTracked = true;
            }
        }
    }
}
