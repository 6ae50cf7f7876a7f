/*
 * Runs the first step of calling setup: the user turns phone and/or video calling on, ticks a
 * consent checkbox when the latest terms are not known to be accepted, and submits. State is
 * shared with later steps through the CallingSetupManager passed in, and with the rest of the app
 * through the static UserData, CallingData and AppSettings. The constructor seeds the switches,
 * OnAppearing adapts texts and an upgrade frame to the subscription tier, and each switch or
 * checkbox change recomputes whether the enable button is active. Submitting validates the form,
 * sends a CompleteCallingSetupRequest, records the result and then routes either to call history
 * or to step two. Exceptions are reported through RaygunHelper.SendInBackground and are not
 * rethrown.
 */
using System;
using System.Threading.Tasks;
using FFImageLoading.Transformations;
using Microsoft.Extensions.DependencyInjection;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Managers.Communication;
using JaltaRix.Pages.Templates;
using JaltaRix.Rebrand.Pages.Account.PlanDetails;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.Calling.Requests;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling.CallingSetup
{
    public partial class CallingSetupStepOnePage : BaseSubPage
    {
        
        /// <summary>
        /// Setup state shared across the setup steps; the same instance is handed on to
        /// CallingSetupStepTwoPage.
        /// </summary>
        CallingSetupManager _callingSetupManager { set; get; }
        private readonly CallingApiService _callingApiService;
        private readonly UserDataManager _userDataManager;

        public CallingSetupStepOnePage(CallingSetupManager csm) : base(true, false)
        {
            _callingSetupManager = csm;
            _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();

            // InitializeComponent must run before any named control such as PageHeader, PageFooter
            // or the switches is used.
            InitializeComponent();
            AttachNavigation(PageHeader, PageFooter);
            
            //Is the account holder required to accept TOS
            try
            {
                // A null acceptance is treated like false, so the terms view stays visible unless
                // acceptance is known to be true.
                if (_callingSetupManager.HasAcceptedLatestTos != null && _callingSetupManager.HasAcceptedLatestTos.Value)
                {
                    TermsOfServiceView.IsVisible = false;
                }

                if (_callingSetupManager.PhoneInfo != null)
                {
                    if (_callingSetupManager.PhoneInfo.AllowCallsFromMatchedUser != null)
                    {
                        // The phone switch is seeded from the manager's phone info, while the
                        // video switch below comes from the static UserData.
                        SwitchAllowPhone.IsToggled = _callingSetupManager.PhoneInfo.AllowCallsFromMatchedUser.Value;
                    }
                }

                if (UserData.AllowsVideoCalls != null)
                {
                    SwitchAllowVideo.IsToggled = UserData.AllowsVideoCalls.Value;
                }
            }
           catch(Exception e)
           {
               RaygunHelper.SendInBackground(e);
           }
        }
     
        protected override void OnAppearing()
        {
            try
            {
             
                //Display the correct toggles and information if this is a standard user
                if (UserData.ActiveSubscription != null)
                {
                    // Tier below 2 counts as standard: tier 1 shows the standard texts and the
                    // upgrade frame, tier 2 or higher hides the frame. With no subscription
                    // loaded, the view is left as the XAML defines it.
                    SetStandardUserView(UserData.ActiveSubscription.Tier < 2);
                }
     
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }

            // Runs after the try block, so the base behaviour happens even when the tier check
            // throws.
            base.OnAppearing();
        }


        /// <summary>
        /// Enables the submit button only when at least one switch is on and consent is satisfied;
        /// the nested branches give the same result as phone OR video. Permissions are not checked
        /// here, only in IsFormValid at submit time. Example: phone off, video on, terms null, box
        /// unchecked gives a disabled button.
        /// </summary>
        private void UpdateButtonState()
        {
            // Posted to the main thread because callers reach this after awaits.
            Device.BeginInvokeOnMainThread(() =>
            {
                var validToggleState = false;
                // The checkbox only matters when acceptance is null or false; accepted terms count
                // as consent.
                var checkbox = _callingSetupManager.HasAcceptedLatestTos == null ||
                               !_callingSetupManager.HasAcceptedLatestTos.Value
                    ? CheckBoxAccountableCallingConsent.IsChecked
                    : true;
  
                if (SwitchAllowPhone.IsToggled)
                {
                    if (SwitchAllowVideo.IsToggled)
                    {
                        validToggleState = true;
                    }
                    else
                    {
                        validToggleState = true;
                    }
                }
                else
                {
                    if (SwitchAllowVideo.IsToggled)
                    {
                        validToggleState = true;
                    }
                }

                if (_callingSetupManager.HasAcceptedLatestTos != null)
                {
                    if (_callingSetupManager.HasAcceptedLatestTos.Value)
                    {
                        checkbox = true;
                    }
                }

                if (!checkbox || !validToggleState)
                {
                    btnEnableRecordedCalling.IsEnabled = false;
                }
                else
                {
                    btnEnableRecordedCalling.IsEnabled = true;
                }
            });

        }

        /// <summary>
        /// Only a standard user gets the alternative description texts; the upgrade frame is shown
        /// or hidden in both cases.
        /// </summary>
        private void SetStandardUserView(bool isStandardUser)
        {
            if (isStandardUser)
            {

                lblPhoneDescriptionText.Text = AppResources.CallingSetupStepOnePhoneToggleStandardDescriptionText;
                lblVideoDescriptionText.Text = AppResources.CallingSetupStepOneVideoToggleStandardDescriptionText;
            }
            
            SetUpgradeFrameVisible(isStandardUser);
        }
        
        private void SetUpgradeFrameVisible(bool isVisible)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                StandardUserUpgradeFrame.IsVisible = isVisible;
            });
        }
        
        /// <summary>
        /// Stores the permission result on the shared manager so IsFormValid and SetupSubmit can
        /// read it; if the check throws, the previous value stays.
        /// </summary>
        private async Task UpdatePermissions(bool shouldAskForPermission)
        {
            try
            {
                _callingSetupManager.HasPermissions =
                    await PermissionsManager.HasVideoCallingPermissions(shouldAskForPermission);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }
        
        private void DisplayPermissionNotification(bool isVisible)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                PermissionsNotificationLayout.IsVisible = isVisible;
            });
        }

        /// <summary>
        /// Waits 500 ms on a background task, then on the main thread keeps the video switch on
        /// only if permissions were granted. Example: HasPermissions false with the switch on turns
        /// it off.
        /// </summary>
        private async Task UpdateVideoToggleState()
        {
            await BackgroundTaskHelper.RunAsync(async () =>
            {
                await Task.Delay(500);
                Device.BeginInvokeOnMainThread(() =>
                {
                    SwitchAllowVideo.IsToggled = _callingSetupManager.HasPermissions && SwitchAllowVideo.IsToggled;
                });
            });
        }

        async void NavigationHeader_BackButtonEvent(System.Object sender, System.EventArgs e)
        {
            try
            {
                await PopPageAsync();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Only switching video on asks for permissions; switching it off just recomputes the
        /// button.
        /// </summary>
        async void SwitchAllowVideo_Toggled(object sender, ToggledEventArgs e)
        {
            try
            {
                if (e.Value == true)
                {
                    await UpdatePermissions(true);
                    // The permission notice is shown exactly when permissions are still missing
                    // after the request.
                    DisplayPermissionNotification(!_callingSetupManager.HasPermissions);
                    if (!_callingSetupManager.HasPermissions)
                    {
                        await UpdateVideoToggleState();
                    }
                }
                UpdateButtonState();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        async void SwitchAllowPhone_Toggled(object sender, ToggledEventArgs e)
        {
            try
            {
                // Phone info is fetched lazily; if the fetch fails the switch is put back off and
                // nothing else runs.
                if (_callingSetupManager.PhoneInfo == null)
                {
                    if (!await _callingSetupManager.GetUserMobilePhoneInfo())
                    {
                        SwitchAllowPhone.IsToggled = false;
                        return;
                    }
                }

                // An empty number or a bare "+1" counts as no number. Turning off is ignored;
                // turning on resets the switch and opens phone verification, whose completion
                // callback turns the switch back on. This branch returns before UpdateButtonState.
                if (string.IsNullOrEmpty(_callingSetupManager.PhoneInfo.UserMobilePhone) ||
                    _callingSetupManager.PhoneInfo.UserMobilePhone == "+1")
                {
                    if (!e.Value)
                    {
                        return;
                    }

                    SwitchAllowPhone.IsToggled = false;
                    await PushPageAsync(new CallingSetupVerifyPhoneNumber(OnPhoneVerifyComplete));
                    return;
                }
                UpdateButtonState();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        private void CheckBoxAccountableCallingConsent_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            {
                try
                {
                    UpdateButtonState();
                }
               catch(Exception exception)
               {
                   RaygunHelper.SendInBackground(exception);
               }
            }
        }

        
        async void btnEnableRecordedCalling_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                await SetupSubmit();
            }
           catch(Exception exception)
           {
               RaygunHelper.SendInBackground(exception);
           }
        }

        /// <summary>
        /// Completion callback for CallingSetupVerifyPhoneNumber; the switch change is marshalled
        /// to the main thread.
        /// </summary>
        private void OnPhoneVerifyComplete(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    SwitchAllowPhone.IsToggled = true;
                });
            }
           catch(Exception exception)
           {
               RaygunHelper.SendInBackground(exception);
           }
        }

        async void OpenUserAgreement(System.Object sender, System.EventArgs e)
        {
            try
            {
               // Opens the consent text page on top of this one.
               var consentPage = new CallingSetupCallingConsentPage();
               await PushPageAsync(consentPage);
            }
           catch(Exception exception)
           {
               RaygunHelper.SendInBackground(exception);
           }
        }

        async void CheckForPermissions_OnTapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Asks for permissions again on tap and updates HasPermissions.
                await UpdatePermissions(true);
            }
           catch(Exception exception)
           {
               RaygunHelper.SendInBackground(exception);
           }
        }
        
        /// <summary>
        /// Final check before submitting: at least one switch on, consent satisfied, and video on
        /// only with permissions.
        /// </summary>
        private bool IsFormValid()
        {
            try
            {
                var validToggleState = SwitchAllowPhone.IsToggled || SwitchAllowVideo.IsToggled;
                var checkbox = _callingSetupManager.HasAcceptedLatestTos == null ||
                               !_callingSetupManager.HasAcceptedLatestTos.Value
                    ? CheckBoxAccountableCallingConsent.IsChecked
                    : true;
                // Parsed as (HasPermissions && video) || !video. Example: video off passes
                // regardless; video on without permissions fails.
                var validPermissions = _callingSetupManager.HasPermissions && SwitchAllowVideo.IsToggled || !SwitchAllowVideo.IsToggled;

                return validToggleState && checkbox && validPermissions;
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                // Any failure counts as invalid, so SetupSubmit stops.
                return false;
            }
        }

        private async Task SetupSubmit()
        {
            try
            {
                // An invalid form returns silently without any message.
                if (!IsFormValid())
                {
                    return;
                }

                // If permissions are still missing, they are requested again and
                // UpdateVideoToggleState schedules the video switch to turn off after its delay.
                if (!_callingSetupManager.HasPermissions)
                {
                    await UpdatePermissions(true);
                    await UpdateVideoToggleState();
                }
               
                // The request takes the switch values as they stand at this point.
                var request = new CompleteCallingSetupRequest()
                {
                    EnablePhoneCalling = SwitchAllowPhone.IsToggled,
                    EnableVideoCalling = SwitchAllowVideo.IsToggled
                };

                // The spinner is cleared on each path: success, failed response and exception.
                ShowPopupLoadingSpinner("");
                var response = await _callingApiService.CompleteCallingSetupAsync(request);
                if (response.Success)
                {
                    ClearPopupLoadingSpinner();
                    // The completed flag is written to CallingData, AppSettings and UserData so
                    // other screens see the new settings.
                    CallingData.HasCompleteCallingSetup = true;
                    AppSettings.HasCompletedCallingSetup = true;
                    UserData.AllowsVideoCalls = request.EnableVideoCalling;
                    UserData.PhoneInfo.AllowCallsFromMatchedUser = request.EnablePhoneCalling;
                    // Coparent settings are needed to choose the next page below.
                    await _callingSetupManager.GetCoparentCallingSettings();
                    
                               
                    //Get the users subscription if we don't have it yet.
                    if (UserData.ActiveSubscription == null)
                    {
                        // The tier is needed for the routing check, so the subscription is loaded
                        // if it is not cached yet.
                        await _userDataManager.GetUserSubscriptionInfo();
                    }
                    
                    // Goes straight to call history only when tier is 2 or higher and the coparent
                    // allows both phone and video. Example: tier 2 with coparent video off goes to
                    // step two instead.
                    if (UserData.ActiveSubscription != null && UserData.ActiveSubscription.Tier >= 2 && _callingSetupManager.CoparentAllowsPhoneCalls && _callingSetupManager.CoparentAllowsVideoCalls)
                    {
                        SetRootNavigationPage(new CallingHistoryPage());
                       
                        // Since IsFormValid passed, at least one flag is normally set, so one of
                        // the three messages is chosen.
                        var textMessage = string.Empty;
                        if (request.EnablePhoneCalling)
                        {
                            if (request.EnableVideoCalling)
                            {
                                textMessage = "Success! Phone & Video Calling enabled.";
                            }
                            else if (!request.EnableVideoCalling)
                            {
                                textMessage = "Success! Phone Calling enabled.";
                            }
                        }
                        else
                        {
                            if (request.EnableVideoCalling)
                            {
                                textMessage = "Success! Video Calling enabled.";
                            }
                        }
                    
                        await ToastBar.ShowAsync(textMessage);
                        
                        await PopPageAsync();
                    }
                    else
                    {
                        // Step two receives the shared manager and the submitted request; this
                        // page is then popped.
                        await PushPageAsync(new CallingSetupStepTwoPage(_callingSetupManager, request));
                        await PopPageAsync();
                    }
                    

                  
                }
                else
                {
                    ClearPopupLoadingSpinner();
                    // On a failed response the page stays as it is so the user can submit again.
                    ShowErrorAlert("An error has occurred.", "Please try again.");
                }
            }
           catch(Exception exception)
           {
               ClearPopupLoadingSpinner();
               RaygunHelper.SendInBackground(exception);
           }
        }

        private async void PhoneCallInfoTapped(object sender, System.EventArgs e)
        {
            await HowToTapped(true);
        }

        private async void VideoCallInfoTapped(object sender, System.EventArgs e)
        {
            await HowToTapped(false);
        }

        /// <summary>
        /// The same popup serves both info taps; the flag picks the title and the matching how-to
        /// URL from AppSettings.
        /// </summary>
        private async Task HowToTapped(bool isPhone)
        {
            var popup = new VideoPopupPage(new IntroPopupStep("", isPhone ? "Accountable Phone Calls" : "Accountable Video Calls", "",
                 isPhone ? AppSettings.PhoneCallingHowToUrl : AppSettings.VideoCallingHowToUrl));
            await ShowPopupPageAsync(popup);
        }

        /// <summary>
        /// Lets a tap outside the checkbox flip its checked state.
        /// </summary>
        private void ToggleConsentCheckBox(object sender, System.EventArgs e)
        {
            CheckBoxAccountableCallingConsent.IsChecked = !CheckBoxAccountableCallingConsent.IsChecked;
        }

        /// <summary>
        /// Opens plan comparison with the user's current subscription info.
        /// </summary>
        private async void btnUpgrade_Clicked(object sender, System.EventArgs e)
        {
            await PushPageAsync(new ComparePlansPage(UserData.UserSubscriptionInfo));
        }
    }
}
