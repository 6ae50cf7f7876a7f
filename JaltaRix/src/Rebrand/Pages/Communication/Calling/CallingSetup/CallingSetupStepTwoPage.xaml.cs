/*
 * Shows a calling setup screen whose header matches whether phone calling, video calling or both
 * are being enabled, with a reminder section when the co-parent does not allow one or both call
 * types and an upgrade prompt for subscriptions below TPSelect. The constructor stores the setup
 * manager and request it is given, builds the XAML, then sets the visible state once from the
 * active subscription and the co-parent flags. OnAppearing can later hide the upgrade prompt. The
 * button handlers send a co-parent reminder through the setup manager, open the plan comparison
 * page, or record the welcome as viewed and navigate to the Calling feature.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using JaltaRix.Data;
using JaltaRix.Managers;
using Microsoft.Extensions.DependencyInjection;
using JaltaRix.Managers.Communication;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Pages.Account.PlanDetails;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Services;
using ALRITRA.Core.DTOs.Calling.Requests;
using ALRITRA.Core.Models.Subscription;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling.CallingSetup
{
    public partial class CallingSetupStepTwoPage
    {
        private readonly UserDataManager _userDataManager;
        /// <summary>
        /// Its CoparentAllowsPhoneCalls and CoparentAllowsVideoCalls flags choose the reminder
        /// text, and it sends the reminder.
        /// </summary>
        private CallingSetupManager _callingSetupManager { get; set; }
        /// <summary>
        /// Its EnablePhoneCalling and EnableVideoCalling flags pick the header text and are copied
        /// into each reminder request.
        /// </summary>
        private CompleteCallingSetupRequest _completeCallingSetupRequest { get; set; }

        /// <summary>
        /// Stays false when there is no active subscription, because only SetupPageState assigns
        /// it.
        /// </summary>
        private bool IsStandardUser { get; set; }

        // Constructor
        public CallingSetupStepTwoPage(CallingSetupManager csm, 
            CompleteCallingSetupRequest request) : base(true, false)
        {
            // Setup Managers
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();

            _callingSetupManager = csm;
            _completeCallingSetupRequest = request;
            // Setup Parts
            InitializeComponent();
            AttachNavigation(PageHeader, PageFooter);

            // This has to come after InitializeComponent because it sets properties on named XAML
            // elements.
            SetupPageState(); 
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The check runs on every appearance, so a tier raised while another page was open
            // hides the prompt. Nothing here shows the prompt again.
            Subscription sub = UserData.ActiveSubscription; 
            if (sub == null)
            {
                return; 
            }
            // TPSelect or any higher tier counts as premium, the opposite of the IsStandardUser
            // test.
            if (sub.Tier >= (int)SubscriptionLevels.TPSelect)
            {
                UpgradeView.IsVisible = false;
            }
        }

        private void SetupPageState()
        {
            // With no subscription, the upgrade view and both reminder buttons keep their XAML
            // visibility.
            if (UserData.ActiveSubscription != null)
            {
                IsStandardUser = UserData.ActiveSubscription.Tier < (int)SubscriptionLevels.TPSelect;

                UpgradeView.IsVisible = IsStandardUser;
                PremiumReminderButton.IsVisible = !IsStandardUser;
                ReminderButton.IsVisible = IsStandardUser;
            }

            // Setup Header Text
            SetupPageHeader(_completeCallingSetupRequest.EnablePhoneCalling, _completeCallingSetupRequest.EnableVideoCalling);
            // We need to determine if the other parent needs to enable this functionality as well
            if (_callingSetupManager.CoparentAllowsPhoneCalls == false && _callingSetupManager.CoparentAllowsVideoCalls == false)
            {
                ReminderView.IsVisible = true;
                ViewDivider.IsVisible = true;
                ReminderText.Text = AppResources.CallingSetupStepTwoRecordedCallsReminderText;
            }
            else if (_callingSetupManager.CoparentAllowsPhoneCalls == false)
            {
                ViewDivider.IsVisible = true;
                ReminderView.IsVisible = true;
                ReminderText.Text = AppResources.CallingSetupStepTwoPhoneCallsReminderText;
            }
            else if (_callingSetupManager.CoparentAllowsVideoCalls == false)
            {
                ReminderView.IsVisible = true;
                ViewDivider.IsVisible = true;
                ReminderText.Text = AppResources.CallingSetupStepTwoVideoCallsReminderText;
            }
            else 
            {
                ReminderView.IsVisible = false;
                ViewDivider.IsVisible = false;
            }
        }

        // Handle Some Splaying of Text
        private void SetupPageHeader(bool callingEnabled, bool videoEnabled)
        {           
            // Only three combinations set text. For example, phone true and video false gives the
            // phone title. With both false, the XAML header text stays.
            if (callingEnabled == true)
            {
                if (videoEnabled == true)
                {
                    HeaderText.Text = AppResources.CallingSetupStepTwoTitleText;
                }
                if(videoEnabled == false)
                {
                    HeaderText.Text = AppResources.CallingSetupStepTwoPhoneTitleText;
                }
            }
            else
            {
                if (videoEnabled == true)
                {
                    HeaderText.Text = AppResources.CallingSetupStepTwoVideoTitleText;
                }
            }
        }

        private async void UpgradeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                _eventTrackingService.TrackCallingCtaUpgrade();
                // A false result shows the generic error and does not open a page.
                bool readyToGoPremium = await _userDataManager.UserSubscriptionEmptyCheck(false); 
                if (readyToGoPremium)
                {
                    int user = AppSettings.UserID;
                    // A user ID of 0 is treated as no signed-in user, so the page is not opened.
                    if(user == 0)
                    {
                        ShowGenericErrorAlert();
                        return; 
                    }
                    // The subscription info is read from UserData at the time of the tap.
                    ComparePlansPage toShow = new ComparePlansPage(UserData.UserSubscriptionInfo, true, false, false, false); 
                    await PushPageAsync(toShow, false); 
                }
                else
                {
                    ShowGenericErrorAlert(); 
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported to Raygun and not shown to the user.
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ReminderButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                SendCoparentReminderRequest request = new SendCoparentReminderRequest
                {
                    RequestPhoneCalling = _completeCallingSetupRequest.EnablePhoneCalling,
                    RequestVideoCalling = _completeCallingSetupRequest.EnableVideoCalling
                }; 
                // The button is disabled before the await so a second tap can't send another
                // reminder. A failed send enables it again and shows an error; if sending throws,
                // it stays disabled and no sent label appears.
                ReminderButton.IsEnabled = false;
                // SendCoparentReminder returns a bool, and false means the send failed.
                if (!await this._callingSetupManager.SendCoparentReminder(request))
                {
                    ReminderButton.IsEnabled = true;
                    ShowGenericErrorAlert();
                    return;
                }
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ToastBar.ShowAsync(AppResources.CallingSetupStepTwoInviteSentToastText, 3000, false, true, "");
                });
                // After a successful send, both the premium and standard reminder buttons are
                // disabled, so the reminder can't be sent again from this page.
                PremiumReminderButton.IsEnabled = false;
                ReminderButton.IsEnabled = false;
                lblReminderSent.IsVisible = true;
            }
            catch(Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ContinueButton_Clicked(object sender, EventArgs e)
        {
            // The flag is saved before navigating, so it stays set even if the navigation fails.
            Data.AppSettings.HasViewedCallingWelcome = true;

            await Device.InvokeOnMainThreadAsync(async () =>
            {
                // The navigation runs on the main thread and is awaited so that it finishes before
                // the handler returns.
                await _mainNavigationService.NavigationMenu_NavigateToFeatureAsync(NavigationMenuFeatureEnum.Calling, true);
            });
        }
    }
}
