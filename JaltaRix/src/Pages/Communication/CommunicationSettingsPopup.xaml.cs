/*
 * Shows the user's calling settings in a popup: phone number and verification state, minute
 * balance for tier 2, and two switches that allow phone and video calls. The constructor fills the
 * controls from cached UserData. OnAppearing attaches the switch handlers and refreshes the minute
 * balance and the tier-based labels. A switch change is checked first: turning phone calls on
 * needs the latest calling terms, accepted through the API, and a verified number, while video
 * calls need the cached terms acceptance. It is then saved through an API service, and the switch
 * is set back if saving fails. Each Toggled handler detaches itself while it runs, so that setting
 * the switch back in code does not fire it again.
 */
using Acr.UserDialogs;
using FFImageLoading.Forms;
using JaltaRix.Controls.Pages;
using System;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Managers.Communication;
using JaltaRix.Pages.Account;
using JaltaRix.Pages.Templates;
using JaltaRix.Services.Api;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.DTOs.VideoCalling.Requests;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Managers;

namespace JaltaRix.Pages.Communication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommunicationSettingsPopup : BasePopupPage
    {
        /// <summary>
        /// Each service is resolved from Startup.ServiceProvider in the constructor, not passed in.
        /// </summary>
        private readonly CallingApiService _callingApiService;
        private readonly MyAccountApiService _myAccountApiService;
        private readonly TermsOfServiceApiService _termsOfServiceApiService;
        private readonly CallingDataManager _callingDataManager;
        private readonly UserDataManager _userDataManager;

        public CommunicationSettingsPopup()
        {
            _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();
            _myAccountApiService = Startup.ServiceProvider.GetService<MyAccountApiService>();
            _termsOfServiceApiService = Startup.ServiceProvider.GetService<TermsOfServiceApiService>();
            _callingDataManager = Startup.ServiceProvider.GetService<CallingDataManager>();
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();

            // The service lookups come before InitializeComponent, but every Show/Set call after
            // it needs the named XAML controls to exist already.
            InitializeComponent();

            // These four calls read only cached UserData and queue their UI changes onto the main
            // thread; no API call is made while building the popup.
            ShowMinutesView();
            ShowPhoneNumberView();
            SetPhoneCallSwitch();
            SetVideoCallSwitch();
        }

        protected override async void OnAppearing()
        {
            try
            {
                // The handlers are attached only while FirstLoadComplete is false, so appearing
                // again after that flag is set does not attach them a second time.
                if (!FirstLoadComplete)
                {
                    AllowPhoneCallsSwitch.Toggled += AllowPhoneCallsSwitch_Toggled;
                    AllowVideoCallsSwitch.Toggled += AllowVideoCallsSwitch_Toggled;
                }

                // Without an active subscription, the balance and the tier labels keep their XAML
                // values.
                if (UserData.ActiveSubscription != null)
                {
                    await _callingDataManager.GetCallingBalanceAsync();
                    // The text comes from CallingData.Balance, read after the awaited refresh, so
                    // a balance of 30 shows "30 minutes".
                    SetMinuteBalanceLabelText($"{CallingData.Balance} minutes");

                    SetVideoCallsLbl();
                    SetPhoneCallsLbl(); 
                }

                // base.OnAppearing runs only when nothing above threw, because an exception jumps
                // straight to the catch.
                base.OnAppearing();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }
        
        /// <summary>
        /// Label updates go through BeginInvokeOnMainThread because this can run after an await in
        /// OnAppearing.
        /// </summary>
        private void SetMinuteBalanceLabelText(string text)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                MinutesBalanceLabel.Text = text;
            });
        }

        private void SetVideoCallsLbl()
        {
            try
            {
                if (UserData.ActiveSubscription == null)
                {
                    return;
                }

                // Tier 1 can only receive calls and tier 2 can place or receive them; any other
                // tier leaves the XAML text unchanged.
                if (UserData.ActiveSubscription.Tier == 1)
                {
                    Device.BeginInvokeOnMainThread(() => { VideoCallsLbl.Text = "Receive recorded video calls"; });
                }
                else if (UserData.ActiveSubscription.Tier == 2)
                {
                    Device.BeginInvokeOnMainThread(() => { VideoCallsLbl.Text = "Place or receive recorded video calls"; });
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void SetPhoneCallsLbl()
        {
            try
            {
                if (UserData.ActiveSubscription == null)
                {
                    return;
                }

                if (UserData.ActiveSubscription.Tier == 1)
                {
                    Device.BeginInvokeOnMainThread(() => { PhoneCallsLbl.Text = "Receive recorded phone calls"; });
                }
                else if (UserData.ActiveSubscription.Tier == 2)
                {
                    Device.BeginInvokeOnMainThread(() => { PhoneCallsLbl.Text = "Place or receive recorded phone calls"; }); 
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }
        
        /// <summary>
        ///     Shows minutes tile and add minutes button if Parent (Tier2) - for edit/add minutes
        /// </summary>
        private void ShowMinutesView()
        {
            try
            {
                if (UserData.ActiveSubscription == null)
                {
                    return;
                }
                
                // Only tier 2 sees the minutes tile; for other tiers its visibility stays as the
                // XAML sets it.
                if (UserData.ActiveSubscription.Tier == 2)
                {
                    Device.BeginInvokeOnMainThread(() => { MinutesView.IsVisible = true; });
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        ///     Shows phone number and verified status
        /// </summary>
        private void ShowPhoneNumberView()
        {
            try
            {
                if (UserData.PhoneInfo == null)
                {
                    return;
                }

                // An empty or null number shows "N/A" rather than being passed to the formatter.
                var numberFormatted = !string.IsNullOrEmpty(UserData.PhoneInfo.UserMobilePhone)
                    ? PhoneNumberHelper.FormatNorthAmericanNumberToFriendly(UserData.PhoneInfo.UserMobilePhone)
                    : "N/A";

                Device.BeginInvokeOnMainThread(() => { PhoneNumberLabel.Text = numberFormatted; });

                // IsUserMobilePhoneVerified is a nullable bool, and null is treated as unknown, so
                // the verified layout is not shown at all, not even as "unverified".
                if (UserData.PhoneInfo.IsUserMobilePhoneVerified != null)
                {
                    ShowPhoneNumberVerifiedStatus((bool) UserData.PhoneInfo.IsUserMobilePhoneVerified);
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void ShowPhoneNumberVerifiedStatus(bool verified)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                VerifiedPhoneNumberLayout.IsVisible = true;
                VerifiedStatusLabel.Text = verified ? "verified" : "unverified";
                // Teal goes with verified and red with unverified, and the check image appears
                // only when verified.
                VerifiedStatusLabel.TextColor = verified ? Color.FromHex("#0a6968") : Color.FromHex("#e82112");
                VerifiedStatusImage.IsVisible = verified;
            });
        }

        /// <summary>
        ///     If allowed calls from other user is NOT null, sets the switch to that value.
        /// </summary>
        private void SetPhoneCallSwitch()
        {
            try
            {
                // When PhoneInfo or its flag is null, the switch keeps its XAML default and the
                // enabled label is not set.
                if (UserData.PhoneInfo != null && UserData.PhoneInfo.AllowCallsFromMatchedUser != null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AllowPhoneCallsSwitch.IsToggled = (bool) UserData.PhoneInfo.AllowCallsFromMatchedUser;
                    });

                    SetPhoneEnabledLabel((bool) UserData.PhoneInfo.AllowCallsFromMatchedUser);
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        ///     If allowed video calls is NOT null, sets the switch to that value.
        /// </summary>
        private void SetVideoCallSwitch()
        {
            try
            {
                // AllowsVideoCalls is nullable; null leaves the switch and its label untouched.
                if (UserData.AllowsVideoCalls != null)
                {
                    Device.BeginInvokeOnMainThread(() => { AllowVideoCallsSwitch.IsToggled = (bool) UserData.AllowsVideoCalls; });

                    SetVideoEnabledLabel((bool) UserData.AllowsVideoCalls); 
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void SetVideoEnabledLabel(bool isToggled)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                VideoEnabledLabel.Text = isToggled ? "enabled" : "disabled";
                // Teal marks enabled and grey marks disabled, matching SetPhoneEnabledLabel.
                VideoEnabledLabel.TextColor = Color.FromHex(isToggled ? "#0a6968" : "#636363");
            });
        }

        private void SetPhoneEnabledLabel(bool isToggled)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                PhoneEnabledLabel.Text = isToggled ? "enabled" : "disabled";
                PhoneEnabledLabel.TextColor = Color.FromHex(isToggled ? "#0a6968" : "#636363");
            });
        }

        private async void AddMinutesButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The popup is closed before the modal purchase page is pushed, so the page does
                // not open beneath the popup.
                await ClosePopup();
                await _mainNavigationService.DetailPage_PushModalAsync(NavigationPageHelper.Create(new PurchaseMinutesModal()));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void EditPhoneNumber_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Phone info is refreshed before navigating, so the verify page can read current
                // data.
                await _userDataManager.GetUserPhoneInfo();
                await ClosePopup();
                await _mainNavigationService.Detail_PushAsync(new PhoneNumberVerifyPage());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // When you click the toggle for phone calls
        private async void AllowPhoneCallsSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // The handler detaches itself first, so the code below can set IsToggled back without
            // starting itself again; every exit path must attach it again.
            AllowPhoneCallsSwitch.Toggled -= AllowPhoneCallsSwitch_Toggled;
            try
            {
                // Turning the switch off skips both checks and goes straight to saving.
                if (e.Value)
                {
                    // The terms check calls the API each time, unlike the video path, which uses a
                    // cached flag.
                    var hasAcceptedLatestTos = await FetchHasUserAcceptedLatestCallingTOS();
                    if (!hasAcceptedLatestTos)
                    {
                        // The switch is set back while the handler is still detached, and only
                        // then attached again, before the agreement popover is awaited.
                        AllowPhoneCallsSwitch.IsToggled = false;
                        AllowPhoneCallsSwitch.Toggled += AllowPhoneCallsSwitch_Toggled;
                        await ShowPopupPageAsync(new CallingAgreementPopover());
                        return;
                    }
                    
                    // A missing PhoneInfo or a null verified flag counts as unverified.
                    if (!(UserData.PhoneInfo?.IsUserMobilePhoneVerified ?? false))
                    {
                        AllowPhoneCallsSwitch.IsToggled = false;
                        AllowPhoneCallsSwitch.Toggled += AllowPhoneCallsSwitch_Toggled;
                        var confirm = new ConfirmConfig
                        {
                            Title = "Phone Number Not Verified",
                            Message = "Placing and receiving recorded calls requires a verified phone number. Verify phone number now?",
                            OkText = "Verify"
                        };

                        var confirmResult = await UserDialogs.Instance.ConfirmAsync(confirm);
                        // Choosing Verify closes the popup and opens the verify page, but the
                        // switch stays off either way; the setting is not saved here.
                        if (confirmResult)
                        {
                            await ClosePopup();
                            await _mainNavigationService.Detail_PushAsync(new PhoneNumberVerifyPage());
                        }
                        
                        return;
                    }
                }

                // The handler is still detached here; UpdateAllowPhoneCalls attaches it again on
                // every path.
                await UpdateAllowPhoneCalls(e.Value);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                AllowPhoneCallsSwitch.Toggled += AllowPhoneCallsSwitch_Toggled;
            }
        }

        private async Task UpdateAllowPhoneCalls(bool value)
        { 
            // The spinner blocks input during the request and is cleared on both the success and
            // the exception path.
            ShowPopupLoadingSpinner("", MaskType.Clear);
            try
            {
                var result = await _myAccountApiService.UpdateAllowCallsFromOtherUserAsync(value);
                ClearPopupLoadingSpinner();
                
                // On success only the cached UserData value is updated; on failure the switch is
                // set back, which does not fire the detached handler.
                if (result.Success)
                {
                    UserData.PhoneInfo.AllowCallsFromMatchedUser = value;   
                }
                else
                {
                    AllowPhoneCallsSwitch.IsToggled = !value;
                }
                
                // The label follows the switch's final state, so a failed attempt to turn calls on
                // still shows "disabled".
                SetPhoneEnabledLabel(AllowPhoneCallsSwitch.IsToggled);
                AllowPhoneCallsSwitch.Toggled += AllowPhoneCallsSwitch_Toggled;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                ClearPopupLoadingSpinner();
                // On an exception the switch and its label are both set back to the value before
                // the toggle, for example false after a failed attempt to turn calls on.
                AllowPhoneCallsSwitch.IsToggled = !value;
                SetPhoneEnabledLabel(!value);
                AllowPhoneCallsSwitch.Toggled += AllowPhoneCallsSwitch_Toggled;
            }
        }

        private async void AllowVideoCallsSwitch_Toggled(object sender, ToggledEventArgs e)
        {
            AllowVideoCallsSwitch.Toggled -= AllowVideoCallsSwitch_Toggled;
            try
            {
                if (e.Value)
                {
                    // CallingTosAcceptedEmptyCheck runs before the cached CallingTosAccepted flag
                    // is read below.
                    await _userDataManager.CallingTosAcceptedEmptyCheck();
                    // Only a stored true lets video calls turn on; both null and false set the
                    // switch back and show the agreement popover.
                    if (UserData.CallingTosAccepted == null || (UserData.CallingTosAccepted != null && UserData.CallingTosAccepted.Value == false))
                    {
                        AllowVideoCallsSwitch.IsToggled = false;
                        AllowVideoCallsSwitch.Toggled += AllowVideoCallsSwitch_Toggled;
                        await ShowPopupPageAsync(new CallingAgreementPopover());
                        return;
                    }
                }

                // The handler stays detached until UpdateAllowVideoCalls attaches it again, or
                // until the catch below does so if that call throws.
                await UpdateAllowVideoCalls(e.Value);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                AllowVideoCallsSwitch.Toggled += AllowVideoCallsSwitch_Toggled;
            }
        }

        /// <summary>
        /// Unlike the phone path, this has no spinner and no try/catch; exceptions go up to
        /// AllowVideoCallsSwitch_Toggled.
        /// </summary>
        private async Task UpdateAllowVideoCalls(bool value)
        {
            var request = new SetAllowsVideoCallsRequest
            {
                AllowsVideoCalls = value
            };

            var result = await _callingApiService.SetAllowsVideoCallsAsync(request);
            // A successful save updates the cached flag that SetVideoCallSwitch reads the next
            // time the popup is built.
            if (result.Success)
            {
                UserData.AllowsVideoCalls = value;    
            }
            else
            {
                // Setting the switch back here does not fire the handler, because it is still
                // detached.
                AllowVideoCallsSwitch.IsToggled = !value;
            }
            
            SetVideoEnabledLabel(AllowVideoCallsSwitch.IsToggled);
            AllowVideoCallsSwitch.Toggled += AllowVideoCallsSwitch_Toggled;
        }
        
        private async void PhoneCallsHowToTapped(object sender, EventArgs e)
        {
            // The how-to popup plays the video at AppSettings.PhoneCallingHowToUrl, with only the
            // title set.
            var popup = new VideoPopupPage(new IntroPopupStep("","Accountable Phone Calls","", AppSettings.PhoneCallingHowToUrl));
            await ShowPopupPageAsync(popup);
        }

        private async void VideoCallsHowToTapped(object sender, EventArgs e)
        {
            // Same as the phone how-to, but with the video-calling title and URL.
            var popup = new VideoPopupPage(new IntroPopupStep("","Accountable Video Calls","", AppSettings.VideoCallingHowToUrl));
            await ShowPopupPageAsync(popup);
        }
        
        public async Task<bool> FetchHasUserAcceptedLatestCallingTOS()
        {
            try
            {
                var result = await _termsOfServiceApiService.HasAcceptedLatestTosTypeAsync(ALRITRA.Core.Models.TermsOfService.TermsOfServiceType.MobileAppCalling);
                // A failed response returns its Success value, which is false; otherwise the
                // accepted flag is read from result.Value.Value.
                return !result.Success ? result.Success : result.Value.Value;
            }
            catch (Exception e)
            {
                // Any exception, including one thrown while reading the result, is logged and
                // returns false, which keeps the phone switch off.
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }
    }
}
