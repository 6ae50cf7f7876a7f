/*
 * Lets the user start a phone or video call from a page whose labels, icon and button text are
 * chosen in InitPage from the call type and optional thread ID that the constructor stores on the
 * view model. Loading fills the view model with four values: the user's phone info, the minutes
 * balance, the co-parent's name and the co-parent's calling settings. The Set*State methods switch
 * which of the loading, error, disconnected and feature views is visible. The start button leads
 * to one of two flows. A phone call checks terms acceptance, creates a calling session and shows a
 * waiting room with the returned number. A video call checks permissions and balance, then
 * navigates to a call page built around a new call instance.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Managers;
using JaltaRix.Managers.Communication;
using JaltaRix.Pages.Communication;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Resx;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Calling;
using ALRITRA.Core.DTOs.Calling.Requests;
using ALRITRA.Core.DTOs.Calling.Results;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.Models.Calling;
using JaltaRix.Interfaces;
using System.Runtime.CompilerServices;
using JaltaRix.Rebrand.Pages.Communication.Calling.VideoCalling;
using JaltaRix.Rebrand.Pages.Account.Calling;
using JaltaRix.Rebrand.Xaml.Components;

namespace JaltaRix.Rebrand.Pages
{
    /// <summary>
    /// A page that allows a user to start a call.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartCallPage : BaseSubPage<StartCallPageViewModel>
    {
        /// <summary>
        /// Each service and manager field is resolved in the constructor from
        /// Startup.ServiceProvider and cast to its concrete type; the interface one comes from
        /// DependencyService instead.
        /// </summary>
        private readonly MessagingApiService _messagingApiService;

        private readonly CallingApiService _callingApiService;

        private readonly MyAccountApiService _myAccountApiService;

        private readonly TermsOfServiceApiService _termsOfServiceApiService;

        private readonly IAdjustService _adjustService;

        private readonly BadgeCountManager _badgeCountManager;

        private readonly CallingDataManager _callingDataManager;

        private readonly UserDataManager _userDataManager;
              
        /// <summary>
        /// threadID stays null for a call that is not tied to a thread; it is passed on to both the
        /// phone session request and the video call instance.
        /// </summary>
        public StartCallPage(CallType callType, int? threadID = null) : base(true, true)
        {            
            _messagingApiService = (MessagingApiService)Startup.ServiceProvider.GetService(typeof(MessagingApiService));
            _adjustService = DependencyService.Get<IAdjustService>();

            _badgeCountManager = (BadgeCountManager)Startup.ServiceProvider.GetService(typeof(BadgeCountManager));

            _callingDataManager = (CallingDataManager)Startup.ServiceProvider.GetService(typeof(CallingDataManager));
            _userDataManager = (UserDataManager)Startup.ServiceProvider.GetService(typeof(UserDataManager));

            _callingApiService = (CallingApiService)Startup.ServiceProvider.GetService(typeof(CallingApiService));
            _myAccountApiService = (MyAccountApiService)Startup.ServiceProvider.GetService(typeof(MyAccountApiService));
     
            _termsOfServiceApiService = (TermsOfServiceApiService)Startup.ServiceProvider.GetService(typeof(TermsOfServiceApiService));

            // InitPage branches on CallType, so these two values must be on the view model before
            // InitPage runs below.
            ViewModel.CallType = callType;
            ViewModel.ThreadID = threadID;

            // InitializeComponent creates the named controls (PageHeader, PageFooter, labels,
            // layouts) that AttachNavigation and InitPage touch, so it must come before them.
            InitializeComponent();

            this.AttachNavigation(PageHeader, PageFooter);

            InitPage();
        }
  

        protected override void InitPage()
        {
            // A call type other than these two cases leaves every label with whatever the XAML
            // sets.
            switch(ViewModel.CallType)
            {
                case CallType.PhoneCall:
                    this.CallTypeIcon.ResourceId = "accountable-calling-phone-gradient.svg";
                    this.PageHeader.Title = "Start new phone call";
                    this.DescriptionLineOne.Text = "Phone call to";
                    this.StartCallButton.Text = "Start phone call";
                    this.CoparentDisabledWarning.Text = "Your co-parent has disabled recorded phone calls.";
                    this.UserDisabledWarning.Text = "Recorded phone calls are disabled. Go to your Accountable Calling Settings to enable it.";
                    this.HelpLabel.Text = AppResources.AccountableCallingPhoneCallExplainerText;
                    break;
                case CallType.VideoCall:
                    this.CallTypeIcon.ResourceId = "accountable-calling-video-gradient.svg";
                    this.PageHeader.Title = "Start new video call";
                    this.DescriptionLineOne.Text = "Video call to";
                    this.StartCallButton.Text = "Start video call";
                    this.CoparentDisabledWarning.Text = "Your co-parent has disabled recorded video calls.";
                    this.UserDisabledWarning.Text = "Recorded video calls are disabled. Go to your Accountable Calling Settings to enable it.";
                    // The video case has no explainer text, so the help label is hidden instead of
                    // filled.
                    this.HelpLabel.IsVisible = false;
                    break;
            }
            UpdatePageUIFromState();
            GetDataFromAPI();
        }

        protected override void InitViewModel()
        {
            this.ViewModel = new StartCallPageViewModel();
        }

        /// <summary>
        /// The four loaders run one after another and each catches its own exceptions and returns
        /// false, so one failure does not stop the rest. For example, if only the balance fails,
        /// the phone info, name and settings are still stored, but the method returns false.
        /// </summary>
        public async override Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                bool userPhoneSuccess = await GetUserPhoneInfoAsync();

                bool minutesSuccess = await GetMinutesAsync();

                bool coparentNameSuccess = await GetCoparentNameAsync();

                bool coparentCallSettingsSuccess = await GetCoparentCallingInfoAsync();

                return userPhoneSuccess && minutesSuccess && coparentNameSuccess && coparentCallSettingsSuccess;
            }
            catch(Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public async override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            await ProcessOrUpdateCollectionViewModelData(isUpdate, isReset);
        }

        /// <summary>
        /// On an update or reset, ProcessApiData is marshalled to the main thread because it can
        /// change bound UI values. On the first load it runs on the calling thread. Both the reset
        /// and update branches make the same call.
        /// </summary>
        private async Task ProcessOrUpdateCollectionViewModelData(bool isUpdate = false, bool isReset = false, bool insertAtTop = false)
        {
            try
            {
                if(isUpdate || isReset)
                {
                    await Device.InvokeOnMainThreadAsync(() => 
                    {
                        if(isReset)
                        {
                            ViewModel.ProcessApiData();
                        }
                        else
                        {
                            ViewModel.ProcessApiData();
                        }
                    });
                    return;
                }

                ViewModel.ProcessApiData();
            }
            catch(Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// On success the value is read from the shared UserData.PhoneInfo, not from the return
        /// value, so the manager call is what refreshes that shared state.
        /// </summary>
        public async Task<bool> GetUserPhoneInfoAsync()
        {
            try
            {
                var success = await _userDataManager.GetUserPhoneInfo();
                if (success)
                {                    
                    ViewModel.UserMobilePhoneInfo = UserData.PhoneInfo;
                }
                return success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Only HasValue on the result is checked; the number itself is read from the shared
        /// CallingData.Balance, which the manager call is relied on to have set.
        /// </summary>
        public async Task<bool> GetMinutesAsync()
        {
            try
            {
                var result = await _callingDataManager.GetCallingBalanceAsync();

                if (result.HasValue)
                {
                    ViewModel.UserMinutesBalance = CallingData.Balance.Value;
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// The co-parent name is stored only on success; on failure the view model keeps its
        /// previous name.
        /// </summary>
        private async Task<bool> GetCoparentNameAsync()
        {
            try
            {
                ApiRequestResult<string> result = await _myAccountApiService.GetCoparentNameAsync();
                if (result.Success)
                {
                    ViewModel.CoparentName = result.Value;
                }
                return result.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Both allow flags are copied together, and only when the request succeeds; the page shows
        /// co-parent-disabled warnings from them.
        /// </summary>
        public async Task<bool> GetCoparentCallingInfoAsync()
        {
            try
            {
                GetCoparentCallingSettingsResult result = await _callingApiService.GetCoparentCallingSettingsAsync();

                if (result.Success)
                {
                    ViewModel.CoparentAllowsPhoneCalls = result.AllowsPhoneCalls;
                    ViewModel.CoparentAllowsVideoCalls = result.AllowsVideoCalls;
                }
                return result.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }          

        /// <summary>
        /// Only one of the four views is visible in each state except the welcome state, which
        /// hides all four.
        /// </summary>
        protected override void SetLoadingState()
        {
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }
        protected override void SetLoadedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = true;
        }
        protected override void SetWelcomeState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
            // The welcome state is the only one that also hides the header's info icon.
            PageHeader.InfoIconIsVisible = false;
        }
        protected override void SetDisconnectedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            FeatureView.IsVisible = false;
        }

        /// <summary>
        /// Binding and the tier check run once, on the first Loaded pass; later updates skip them
        /// because the binding context already points at the same view model. Tier 2 or higher
        /// shows the add-minutes section, for example tier 1 hides it.
        /// </summary>
        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            if (PageState == PageState.Loaded && !isUpdate)
            {
                this.CreateCallLayout.BindingContext = ViewModel;
                this.AddMinutesLayout.IsVisible = UserData.ActiveSubscription.Tier >= 2;
            }
        }
        
        
        #region --- Event Handlers ---
     
        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            await PopPageAsync();
        }

        /// <summary>
        /// Any call type other than phone or video makes the button do nothing.
        /// </summary>
        private async void StartCallButton_Clicked(object sender, EventArgs e)
        {
            switch (ViewModel.CallType)
            {
                case CallType.PhoneCall:
                    await StartPhoneCallAsync();
                    break;

                case CallType.VideoCall:
                    await StartVideoCallASync();
                    break;
            }
        }

        /// <summary>
        /// Runs the phone flow in a fixed order: terms check, session creation, then the waiting
        /// room; each failure point shows an alert and returns.
        /// </summary>
        private async Task StartPhoneCallAsync()
        {
            try
            {
                var tosAcceptanceResult = await _termsOfServiceApiService.HasAcceptedLatestTosTypeAsync(ALRITRA.Core.Models.TermsOfService.TermsOfServiceType.MobileAppCalling);
                var tosAcceptanceAppeared = tosAcceptanceResult.Value.Value;

                // If the latest calling terms are not accepted, the agreement popover is shown and
                // no session is created; the user has to press the button again afterwards.
                if (!tosAcceptanceAppeared)
                {
                    await this.ShowPopupPageAsync(new JaltaRix.Pages.Account.CallingAgreementPopover());
                    return;
                }

                NewSessionParam sessionParam = new NewSessionParam
                {
                    ThreadID = ViewModel.ThreadID
                };

                ApiRequestResult<object> result = await _callingApiService.CreateCallingSessionAsync(sessionParam);

                if (!result.Success)
                {
                    var errorCode = result.ErrorCode;

                    // For these two codes the server's own message is shown, such as a missing
                    // minutes balance; any other failure gets a generic message.
                    if (errorCode == (int)JaltaRix.Models.ApiErrorCode.NoMinutesAvailable
                        || errorCode == (int)JaltaRix.Models.ApiErrorCode.UserCannotStartCall)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Could not place call", result.ErrorMessage, "OK");
                        return;
                    }

                    await AlertHelper.DisplayAlertAsync(this, "Error", "An error has occurred.", "OK");
                    return;
                }

                // A successful result that still carries an error message is treated as an error
                // and stops before the number is read.
                if (!string.IsNullOrEmpty(result.ErrorMessage))
                {
                    await AlertHelper.DisplayAlertAsync(this, "Error", result.ErrorMessage, "OK");
                    return;
                }

                // On success the value is the number to dial, formatted for display in the North
                // American style.
                string callNumber = (string)result.Value;
                var numberFormatted = PhoneNumberHelper.FormatNorthAmericanNumberToFriendly(callNumber);

                // The UI switch to the waiting room is posted to the main thread; the ?? "" keeps
                // the label text non-null when the formatter returns null.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.PageHeader.Title = "Waiting room";

                    this.CreateCallLayout.IsVisible = false;
                    this.WaitingRoomLayout.IsVisible = true;

                    this.WaitingRoomNumberLabel.Text = numberFormatted ?? "";
                });
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);

                await AlertHelper.DisplayAlertAsync(this, "Error", "An error has occurred.", "OK");
            }
        }

        /// <summary>
        /// Swaps the fill of the three circles between two greens, the outer two always opposite
        /// the middle one. Being a do-while, the body runs once even when animate is false.
        /// </summary>
        private void StartWaitingRoomAnimation(bool animate)
        {
            Color altColorOne = Color.FromHex("#28b99a");
            Color altColorTwo = Color.FromHex("#b2dece");
            do
            {
                this.CircleOne.Fill = altColorTwo;
                this.CircleTwo.Fill = altColorOne;
                this.CircleThree.Fill = altColorTwo;

                Task.Delay(750);

                this.CircleOne.Fill = altColorOne;
                this.CircleTwo.Fill = altColorTwo;
                this.CircleThree.Fill = altColorOne;

                Task.Delay(750);

            } while (animate);
        }

        /// <summary>
        /// Runs the video flow in a fixed order: permission check, balance check, call instance
        /// creation, then navigation.
        /// </summary>
        private async Task StartVideoCallASync()
        {
            try
            {
                // The flag is set before any check, so it stays set even when the flow returns
                // early on missing permissions or balance.
                CallingData.CallingPageHasUpdate = true;

                await _userDataManager.CoparentNameInfoEmptyCheck();

                if (!await PermissionsManager.HasVideoCallingPermissions(true))
                {
                    await App.AlertAsync(new AlertConfig { Title = "Missing Permissions", Message = "DraneVel can not start a Video Call without Camera/Audio permissions." });
                    return;
                }
                              
                // A zero or negative balance blocks the call. A null balance compares false here,
                // so it does not block.
                if (CallingData.Balance <= 0)
                {
                    await App.AlertAsync(new AlertConfig { Title = "Check Minutes Balance", Message = "You do not have any available minutes." });
                    return;
                }

                // A null instance means the call could not be created and leads to the error alert
                // below.
                VideoCallManager callInstance = await App.VideoCallingService.GetNewVideoCallInstanceAsync(ViewModel.ThreadID);
                if (callInstance != null)
                {
                    // With the new branding, open sub pages are popped first and the new video
                    // page becomes the menu's root page; otherwise the older video page replaces
                    // the main navigation page.
                    if (AppSettings.UseNewBranding)
                    {
                        await _mainNavigationService.PopSubPagesAsync();
                        await _mainNavigationService.NavigationMenu_SetRootPageAsync(new Rebrand.Pages.Communication.Calling.VideoCalling.NewVideoCallPage(callInstance));
                    }
                    else
                    {
                        this._mainNavigationService.SetMainNavigationPage(new JaltaRix.Pages.Communication.Calling.VideoCalling.VideoCallPage(callInstance));
                    }
                }
                else
                {
                    await App.AlertAsync(new AlertConfig { Title = "An error has occurred", Message = "The call could not be started." });
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The page has no events to subscribe to, so this and the unsubscribe override are empty.
        /// </summary>
        public override void SubscribeToEvents()
        {
            
        }
        public override void UnsubscribeFromEvents()
        {
            
        }    

        /// <summary>
        /// The tier check repeats the one that sets AddMinutesLayout visibility, so the purchase
        /// page opens only for tier 2 or higher even if this handler is raised another way.
        /// </summary>
        private async void AddMinutes_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                if (UserData.ActiveSubscription.Tier >= 2)
                {
                    await this.PushPageAsync(new PurchaseMinutesPage(), false);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        #endregion
    }
}
