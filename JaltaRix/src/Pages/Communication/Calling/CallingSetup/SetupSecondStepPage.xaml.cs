/*
 * Runs the second step of calling setup, where the user picks phone and/or video calling, accepts
 * the terms if needed, and submits. Initial switch and terms states come from the
 * CallingSetupManager handed in and cached user data; toggle and checkbox handlers keep the button
 * text, colour and status labels in step through UpdateButtonState. Video permission is stored on
 * SetupManager.HasPermissions by UpdatePermissions, which runs on each appearance and when video
 * is switched on. Submitting checks IsFormValid, calls the calling API, updates cached data, then
 * goes either to the calling page or to the third setup step, depending on subscription tier and
 * the coparent's settings.
 */
using System;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using Acr.UserDialogs;
using ALRITRA.Core.DTOs.Calling.Requests;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Managers.Communication;
using JaltaRix.Pages.Account;
using JaltaRix.Pages.Templates;
using JaltaRix.Services;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Calling.CallingSetup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetupSecondStepPage : BaseContentPage
    {
        private readonly CallingApiService _callingApiService;
        private readonly UserDataManager _userDataManager;
        /// <summary>
        /// Shared with the other setup steps: this page reads its terms and phone state, writes
        /// HasPermissions, and passes it on to SetupThirdStepPage.
        /// </summary>
        private CallingSetupManager SetupManager { get; set; }

        public SetupSecondStepPage(CallingSetupManager csm) : base(true)
        {
            SetupManager = csm;
            _callingApiService =
                (CallingApiService) Startup.ServiceProvider.GetService(typeof(CallingApiService));
            _userDataManager =
                (UserDataManager) Startup.ServiceProvider.GetService(typeof(UserDataManager));
            InitializeComponent();
            // The terms view is hidden only when acceptance is known and true; null (unknown)
            // keeps it shown, like false.
            if(SetupManager.HasAcceptedLatestTos != null)
            {
                if(SetupManager.HasAcceptedLatestTos.Value) { TermsOfServiceView.IsVisible = false; }
            }

            // Null values leave the switches at their XAML defaults.
            if(SetupManager.PhoneInfo.AllowCallsFromMatchedUser != null)
            {
                AllowPhoneCallsSwitch.IsToggled = SetupManager.PhoneInfo.AllowCallsFromMatchedUser.Value;
            }

            if(UserData.AllowsVideoCalls != null)
            {
                AllowVideoCallsSwitch.IsToggled = UserData.AllowsVideoCalls.Value;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Passing false checks permissions without prompting, so returning from system
            // settings refreshes the warning without a new request.
            await UpdatePermissions(false);
        }

        /// <summary>
        /// Updates only the button's text and colour, never whether it can be pressed. Video
        /// permission is not considered here; IsFormValid checks it on submit. Example: phone on,
        /// video off, HasAcceptedLatestTos null and checkbox unchecked gives "Enable recorded phone
        /// calls" on a light grey button.
        /// </summary>
        private void UpdateButtonState()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var isPhoneOrVideoToggled = false;
                // The checkbox counts only when the latest terms are not known to be accepted;
                // otherwise terms count as agreed.
                var agreedToTos = SetupManager.HasAcceptedLatestTos == null ||
                                  !SetupManager.HasAcceptedLatestTos.Value ? TosCheckbox.IsChecked : true;
                if(AllowPhoneCallsSwitch.IsToggled)
                {
                    if(AllowVideoCallsSwitch.IsToggled)
                    {
                        CompleteSetupButton.Text = "Enable recorded calls";
                        isPhoneOrVideoToggled = true;
                    }

                    else if(!AllowVideoCallsSwitch.IsToggled)
                    {
                        CompleteSetupButton.Text = "Enable recorded phone calls";
                        isPhoneOrVideoToggled = true;
                    }
                }
                else if(AllowVideoCallsSwitch.IsToggled)
                {
                    CompleteSetupButton.Text = "Enable recorded video calls";
                    isPhoneOrVideoToggled = true;
                }
                else if(!AllowVideoCallsSwitch.IsToggled)
                {
                    // With both switches off, isPhoneOrVideoToggled stays false, so the button
                    // turns grey below.
                    CompleteSetupButton.Text = "Enable recorded calls";
                }

                if(SetupManager.HasAcceptedLatestTos != null)
                {
                    if(SetupManager.HasAcceptedLatestTos.Value) { agreedToTos = true; }
                }

                if(!agreedToTos || !isPhoneOrVideoToggled)
                {
                    CompleteSetupButton.BackgroundColor = Color.LightGray;
                }
                else { CompleteSetupButton.BackgroundColor = Color.FromHex("#68c4a4"); }
            });
        }

        private void SetVideoEnabledLabel(bool isToggled)
        {
            SetEnabledLabel(VideoEnabledLabel, isToggled);
        }

        private void SetPhoneEnabledLabel(bool isToggled)
        {
            SetEnabledLabel(PhoneEnabledLabel, isToggled);
        }

        /// <summary>
        /// Changes are marshalled to the main thread because callers may run after an await.
        /// </summary>
        private static void SetEnabledLabel(Label label, bool isToggled)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                label.Text = isToggled ? "enabled" : "disabled";
                label.TextColor = isToggled ? Color.FromHex("#0a6968") : Color.FromHex("#636363");
            });
        }

        /// <summary>
        /// Any exception is reported and swallowed, so HasPermissions keeps its previous value when
        /// the check throws.
        /// </summary>
        private async Task UpdatePermissions(bool shouldAskForPermission)
        {
            try
            {
                SetupManager.HasPermissions =
                    await PermissionsManager.HasVideoCallingPermissions(shouldAskForPermission);
                // The warning view shows exactly when permissions are missing.
                Device.BeginInvokeOnMainThread(() => { WarningMessageView.IsVisible = !SetupManager.HasPermissions; });
            }
            catch(Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopAsync();
            }
            catch(Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Only ever turns the switch off: it stays on only if permissions exist and it is already
        /// on. Switching it off fires AllowVideoCallsSwitch_Toggled again with false, which
        /// refreshes the button and label.
        /// </summary>
        private async Task UpdateVideoToggleState()
        {
            //Wait for user to know app is refocusing. Looks bad/confusing when changed immediately.
            await BackgroundTaskHelper.RunAsync(async () =>
            {
                await Task.Delay(500);
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Reads IsToggled at run time, after the delay, so a change made during the
                    // wait is kept unless permissions are missing.
                    AllowVideoCallsSwitch.IsToggled = SetupManager.HasPermissions && AllowVideoCallsSwitch.IsToggled;
                });
            });
        }
        
        private async void AllowVideoCallsSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            try
            {
                //Toggled state
                if(e.Value)
                {
                    //Refresh permissions state
                    await UpdatePermissions(true);
                

                    //Still not allowed permissions. Toggle back off
                    if(!SetupManager.HasPermissions) { await UpdateVideoToggleState(); }
                }

                // These run on both branches, so the label first says enabled even when the
                // delayed switch-off follows; the second Toggled event corrects it.
                UpdateButtonState();
                SetVideoEnabledLabel(e.Value);
            }
            catch(Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void AllowPhoneCallsSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            try
            {
                // With no phone number stored, phone calling cannot be switched on directly; the
                // user is sent to verify a number first.
                if(string.IsNullOrEmpty(SetupManager.PhoneInfo.UserMobilePhone))
                {
                    // Switching off with no number needs nothing, and it also ends the re-entrant
                    // event caused by the reset on the next line.
                    if(!e.Value) { return; }
                    AllowPhoneCallsSwitch.IsToggled = false;
                    // OnPhoneVerifyComplete switches the toggle back on; if PhoneInfo then holds a
                    // number the else branch runs, otherwise this branch opens the verify page
                    // again.
                    await PushNavigationPage(new PhoneNumberVerifyPage(OnPhoneVerifyComplete), false);
                }
                else
                {
                    UpdateButtonState();
                    SetPhoneEnabledLabel(e.Value);
                }
            }
            catch(Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void TosCheckbox_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try { UpdateButtonState(); }
            catch(Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void CompleteSetupButton_Clicked(object sender, EventArgs e)
        {
            try { await SetupSubmit(); }
            catch(Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Callback handed to PhoneNumberVerifyPage; turning the switch on goes back through
        /// AllowPhoneCallsSwitch_Toggled.
        /// </summary>
        private void OnPhoneVerifyComplete(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => { AllowPhoneCallsSwitch.IsToggled = true; });
            }
            catch(Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void ShowTermsOfService_Tapped(object sender, EventArgs e)
        {
            try { await ShowPopupPageAsync(new CallingAgreementPopover(true)); }
            catch(Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private async void CheckForPermissions_OnTapped(object sender, EventArgs e)
        {
            try
            {
                await UpdatePermissions(true);
            }
            catch(Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Gate for SetupSubmit: at least one switch on, terms agreed (same rule as
        /// UpdateButtonState), and video permission present whenever video is on. Example: video on
        /// with HasPermissions false makes hasPermissionsForVideo false, so the form is invalid
        /// whatever the other values are.
        /// </summary>
        private bool IsFormValid()
        {
            try
            {
                var isPhoneOrVideoToggled = AllowPhoneCallsSwitch.IsToggled || AllowVideoCallsSwitch.IsToggled;
                var agreedToTos = SetupManager.HasAcceptedLatestTos == null ||
                                  !SetupManager.HasAcceptedLatestTos.Value ? TosCheckbox.IsChecked : true;
                // && binds tighter than ||, so this reads (permissions and video on) or video off.
                var hasPermissionsForVideo =
                    SetupManager.HasPermissions && AllowVideoCallsSwitch.IsToggled ||
                    !AllowVideoCallsSwitch.IsToggled;

                return isPhoneOrVideoToggled && agreedToTos && hasPermissionsForVideo;

            }
            catch(Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                return false;
            }
        }

        private async Task SetupSubmit()
        {
            try
            {
                // An invalid form returns without any message; only the grey button tells the user
                // why.
                if(IsFormValid())
                {
                    // Prompts for permissions again before sending the request.
                    var hasUserPermissions = await PermissionsManager.HasVideoCallingPermissions(true);

                    // The request holds the switch values as they are at submit time and is later
                    // passed on to the third step.
                    var callingSettingResult = new CompleteCallingSetupRequest
                    {
                        EnablePhoneCalling = AllowPhoneCallsSwitch.IsToggled,
                        EnableVideoCalling = AllowVideoCallsSwitch.IsToggled
                    };
                    ShowPopupLoadingSpinner("");
    
                    var fuckingHell = await _callingApiService.CompleteCallingSetupAsync(callingSettingResult);

                    // The spinner is cleared on both branches and in the catch, so it does not
                    // stay up on any exit after it is shown.
                    if(fuckingHell.Success)
                    {
                        ClearPopupLoadingSpinner();
                        
                        // Local cached data is updated only after the server reports success.
                        CallingData.HasCompleteCallingSetup = true;
                        UserData.AllowsVideoCalls = callingSettingResult.EnableVideoCalling;
                        UserData.PhoneInfo.AllowCallsFromMatchedUser = callingSettingResult.EnablePhoneCalling;
                    
                        // Loads the coparent's settings so CoparentAllowsPhoneCalls and
                        // CoparentAllowsVideoCalls are current for the decision below.
                        await SetupManager.GetCoparentCallingSettings();
                        
                        // The subscription is fetched only when it is not cached yet; it may still
                        // be null afterwards, and that leads to the third step.
                        if(UserData.ActiveSubscription == null)
                        {
                            await _userDataManager.GetUserSubscriptionInfo();
                        }
                        var subscription = UserData.ActiveSubscription;
                        // Setup ends here only for tier 2 or higher and when the coparent allows
                        // both call types; any other case goes on to SetupThirdStepPage.
                        if(subscription != null &&
                           subscription.Tier >= 2 &&
                           SetupManager.CoparentAllowsPhoneCalls &&
                           SetupManager.CoparentAllowsVideoCalls)
                        {
                            SetRootNavigationPage(new CallingPage());
                        
                            // IsFormValid required at least one switch on, so one of the three
                            // branches below always sets the message.
                            var message = string.Empty;
                            if(callingSettingResult.EnablePhoneCalling && callingSettingResult.EnableVideoCalling)
                            {
                                message = "Success! Phone & Video Calling enabled.";
                            }
                            else if(callingSettingResult.EnablePhoneCalling && !callingSettingResult.EnableVideoCalling)
                            {
                                message = "Success! Phone Calling enabled.";
                            }
                            else if (!callingSettingResult.EnablePhoneCalling && callingSettingResult.EnableVideoCalling)
                            {
                                message = "Success! Video Calling enabled.";
                            }
                        
                            var toastConfig = new ToastConfig(message)
                            {
                                Position = ToastPosition.Bottom,
                                Duration = TimeSpan.FromSeconds(5),
                                BackgroundColor = Color.FromHex("#d1ede3"),
                                MessageTextColor = Color.FromHex("#1e1e1e"),
                                Icon = "check_circle_black.png"
                            };
                        
                            UserDialogs.Instance.Toast(toastConfig);
                        }
                        else
                        {
                            // Replaces the navigation root, so the user cannot go back to this
                            // step.
                            SetRootNavigationPage(new SetupThirdStepPage(SetupManager, callingSettingResult));
                        }
                    }
                    else
                    {
                        ClearPopupLoadingSpinner();
                        ShowErrorAlert("An error has occurred.", "Please try again.");
                    }
                }
            }
            catch(Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                ClearPopupLoadingSpinner();
                ShowErrorAlert("An error has occurred.", "Please try again.");
            }
        }

        private async void PhoneCallsHowToTapped(object sender, EventArgs e)
        {
            await HowToTapped(true);
        }

        private async void VideoCallsHowToTapped(object sender, EventArgs e)
        {
            await HowToTapped(false);
        }

        /// <summary>
        /// Opens one video popup whose title and video URL depend on isPhone; the other text fields
        /// are left empty.
        /// </summary>
        private async Task HowToTapped(bool isPhone)
        {
            VideoPopupPage popup = new VideoPopupPage
                (
                    new IntroPopupStep
                    (
                        "", isPhone ? "Accountable Phone Calls" : "Accountable Video Calls", "", 
                        isPhone ? AppSettings.PhoneCallingHowToUrl : AppSettings.VideoCallingHowToUrl
                    )
                );
            await ShowPopupPageAsync(popup);
        }
    }
}
