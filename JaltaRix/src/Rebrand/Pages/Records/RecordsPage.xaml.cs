/*
 * A Xamarin.Forms page that lets the user email a record of several app features (messaging,
 * calendar, journal, calling, payments, info library) to an address they enter. The constructor
 * resolves the API services, builds the XAML and calls InitPage. InitPage either shows a
 * first-visit welcome or starts a data load. GetViewModelDataFromApi_Async asks each feature
 * whether a record can be produced and stores the answers as flags on the view model.
 * SetOrUpdatePage_UI copies those flags onto the record views. Each send handler checks the email,
 * calls its report endpoint, then opens a summary page or shows an alert.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using PhoneNumbers;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Pages.IntroPopups;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Resx;
using JaltaRix.Services.Api;
using ALRITRA.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Records
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecordsPage : BasePage<ViewModels.Features.Records.RecordsPageViewModel>
    {
        #region - Service Instances -

        /// <summary>
        /// Each service is resolved once in the constructor and only read afterwards, so it is
        /// already set before InitPage can start any API call.
        /// </summary>
        private readonly ReportApiService _reportApiService;
        private readonly CalendarApiService _calendarApiService;
        private readonly JournalApiService _journalApiService;
        private readonly UserDataManager _userDataManager;
        private readonly MessagingApiService _messagingApiService;
        private readonly CallingApiService _callingApiService;
        private readonly InfoLibraryApiService _infoLibraryApiService;

        #endregion

        #region - Constructor -

        /// <summary>
        /// The services are resolved before InitializeComponent and InitPage because InitPage may
        /// start a load that uses them right away.
        /// </summary>
        public RecordsPage() : base(usePageState: true)
        {
            // Get the singleton instance
            _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
            _reportApiService = Startup.ServiceProvider.GetService<ReportApiService>();
            _messagingApiService = Startup.ServiceProvider.GetService<MessagingApiService>();
            _calendarApiService = Startup.ServiceProvider.GetService<CalendarApiService>();
            _journalApiService = Startup.ServiceProvider.GetService<JournalApiService>();
            _infoLibraryApiService = Startup.ServiceProvider.GetService<InfoLibraryApiService>();
            _callingApiService = Startup.ServiceProvider.GetService<CallingApiService>();
            
            // InitializeComponent must run before InitPage, since InitPage writes to the named
            // XAML views, which are not created until this call.
            InitializeComponent();
            
            InitPage();
        }

        #endregion

        #region - Page Initialization -

        protected override void InitPage()
        {
            // Every record view gets the stored username as its starting email address, so a user
            // can send straight to their own account address.
            MessagingRecordView.EmailText = AppSettings.Username;
            CalendarRecordView.EmailText = AppSettings.Username;
            JournalRecordView.EmailText = AppSettings.Username;
            CallingRecordView.EmailText = AppSettings.Username;
            PaymentsRecordView.EmailText = AppSettings.Username;
            InfoLibraryRecordView.EmailText = AppSettings.Username;

            // On the first visit the page switches to the Welcome state and returns without
            // loading data. The load happens later in FeatureWelcomeView_OnGetStartedClicked once
            // the user taps Get Started.
            if (!AppSettings.HasViewedRecordsWelcome)
            {
                SetPageState(PageState.Welcome, true);
                return;
            }

            // SetWelcomeState hides the info icon, so it is turned back on here for every visit
            // after the welcome has been seen.
            PageHeader.InfoIconIsVisible = true;
            UpdatePageUIFromState();
            GetDataFromAPI();
        }

        protected override void InitViewModel()
        {
            ViewModel = new ViewModels.Features.Records.RecordsPageViewModel();
        }

        #endregion

        #region - Data Management Methods -

        /// <summary>
        /// The five eligibility checks and the subscription fetch run one after another. Each check
        /// catches its own exceptions and returns false, so one failure does not stop the rest. A
        /// flag set by a successful check stays set even when another check fails. For example, if
        /// only the journal call fails, the method returns false, but the messaging, calendar,
        /// calling and info library flags are still updated.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                // GET DATA FROM API

                bool messages = await GetNewThreadsCountAsync();
                bool calendar = await GetNewCalendarEventsCountAsync();
                bool journal = await GetJournalEntriesCountAsync();
                bool infoLibrary = await GetUnseenInfoLibraryCardsCountAsync();
                bool calling = await GetCallsCountAsync();
                // The subscription fetch counts toward the overall result like the feature checks
                // do. SetOrUpdatePage_UI reads the subscription tier to enable the calling option.
                bool subInfo = await _userDataManager.GetUserSubscriptionInfo();
                
                // RETURN RESULTS
                
                return messages && calendar && journal && infoLibrary && calling && subInfo;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// The count methods write straight into the view model flags, so nothing is left to
        /// transform here.
        /// </summary>
        public override async System.Threading.Tasks.Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            // No additional processing needed for this page
        }

        /// <summary>
        /// Messaging can be recorded only when there are no new threads. For example, 0 new threads
        /// gives true and 3 gives false. If the call fails, the flag keeps its previous value.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> GetNewThreadsCountAsync()
        {
            try
            {
                var response = await _messagingApiService.GetNewThreadsCountAsync();
                
                if (response.Success) ViewModel.CanSendMessagesRecord = response.Value == 0;
                
                return response.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Only the first page of all calls is requested, because the check only needs to know
        /// whether at least one call exists. Any() returns true as soon as one call is present.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> GetCallsCountAsync()
        {
            try
            {
                var response = await _callingApiService.GetCallsAsync(new()
                {
                    PageNumber = 0,
                    Filter = ALRITRA.Core.Models.Calling.FilterCallsBy.AllCalls
                });
                
                if (response.Success) ViewModel.CanSendCallsRecord = response.Calls.Any();
                
                return response.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// This check differs from the others in one way. When the call fails, it also forces the
        /// flag to false and sets a warning from resources, instead of leaving the previous value.
        /// On success the record is allowed only when the collection of new events is empty.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> GetNewCalendarEventsCountAsync()
        {
            try
            {
                var response = await _calendarApiService.GetNewEventsCountAsync();

                if (response.Success) ViewModel.CanSendCalendarRecord = response.Value.Count == 0;
                else
                {
                    ViewModel.CanSendCalendarRecord = false;
                    CalendarRecordView.WarningText = AppResources.RecordsCalendarWarning;
                }

                return response.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// The journal rule runs the opposite way to the "new activity" checks. A record needs at
        /// least one entry, so a count of 0 gives false and 1 or more gives true.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> GetJournalEntriesCountAsync()
        {
            try
            {
                var response = await _journalApiService.GetJournalEntriesCountAsync();
                
                if (response.Success) ViewModel.CanSendJournalRecord = response.Value > 0;
                
                return response.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Using &lt;= 0 means a count of zero, or any negative value, is read as "no unseen cards"
        /// and allows the record.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> GetUnseenInfoLibraryCardsCountAsync()
        {
            try
            {
                var response = await _infoLibraryApiService.GetUnviewedCardsCountAsync();
                
                if (response.Success) ViewModel.CanSendInfoLibraryRecord = response.Value <= 0;
                
                return response.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Each state method turns on exactly one of the five container views and hides the other
        /// four. Loading shows only LoadingView.
        /// </summary>
        protected override void SetLoadingState()
        {
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
            WelcomeView.IsVisible = false;
        }

        protected override void SetLoadedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = true;
            WelcomeView.IsVisible = false;
        }

        /// <summary>
        /// Besides showing the welcome view, this state hides the header info icon. It also sets
        /// the welcome video source, and it does so only after the view has been made visible.
        /// </summary>
        protected override void SetWelcomeState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
            PageHeader.InfoIconIsVisible = false;

            WelcomeView.IsVisible = true;
            WelcomeView.SetVideoSource();
        }

        protected override void SetDisconnectedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            FeatureView.IsVisible = false;
            WelcomeView.IsVisible = false;
        }

        #endregion

        #region - UI Methods -

        /// <summary>
        /// Flags are pushed to the views only in the Loaded state, so a call made while loading,
        /// disconnected or on the welcome screen changes nothing. Each flag sets the view's
        /// CanSendRecord, and a false flag also sets the matching warning text. PaymentsRecordView
        /// has no flag and is not touched here.
        /// </summary>
        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            if (PageState != PageState.Loaded)
                return;
            
            // Messaging record
            MessagingRecordView.CanSendRecord = ViewModel.CanSendMessagesRecord;
            
            if (!ViewModel.CanSendMessagesRecord)
                MessagingRecordView.WarningText = "Your record cannot be generated because you have new message activity. Please view all new activity and try again.";
            
            // Calling record
            CallingRecordView.CanSendRecord = ViewModel.CanSendCallsRecord;
            
            if (!ViewModel.CanSendCallsRecord)
                CallingRecordView.WarningText = "Your record cannot be generated because there is no call activity.";
            
            // The optional calling feature is enabled only for subscription tiers above 1. For
            // example, tier 1 leaves it disabled and tier 2 enables it. The calling send handler
            // passes this toggle's state to the report request.
            CallingRecordView.OptionalFeatureIsEnabled = UserData.ActiveSubscription.Tier > 1;
            
            // Calendar record
            CalendarRecordView.CanSendRecord = ViewModel.CanSendCalendarRecord;
            
            if (!ViewModel.CanSendCalendarRecord)
                CalendarRecordView.WarningText = "Your record cannot be generated because you have new calendar activity. Please view all new activity and try again.";
            
            // Journal record
            JournalRecordView.CanSendRecord = ViewModel.CanSendJournalRecord;
            
            if (!ViewModel.CanSendJournalRecord)
                JournalRecordView.WarningText = "Your record cannot be generated because you have no journal activity.";
            
            // Info library record
            InfoLibraryRecordView.CanSendRecord = ViewModel.CanSendInfoLibraryRecord;
            
            if (!ViewModel.CanSendInfoLibraryRecord)
                InfoLibraryRecordView.WarningText = "Your record cannot be generated because you have new card activity. Please view all new activity and try again.";
        }
        #endregion
        
        #region - Events -

        /// <summary>
        /// This page has no events to attach. Both overrides are left empty on purpose so the base
        /// class can still call them.
        /// </summary>
        public override void SubscribeToEvents()
        {
            // Subscribe to any events if needed
        }

        public override void UnsubscribeFromEvents()
        {
            // Unsubscribe from any events if needed
        }

        /// <summary>
        /// The info icon opens the records info popup. The handler is async void because it is
        /// wired as a XAML event.
        /// </summary>
        private async void PageHeader_InfoIconEvent(object sender, EventArgs e)
        {
            await ShowPopupPageAsync(new RecordsInfoPopup());
        }

        /// <summary>
        /// Pull-to-refresh reloads through the same GetDataFromAPI path that InitPage uses.
        /// </summary>
        private void RefreshView_Refreshing(object sender, EventArgs e)
        {
            GetDataFromAPI();
        }

        /// <summary>
        /// All the send handlers follow the same pattern. The loading dialog is created only after
        /// the email passes validation, so it stays null on the invalid-email path, and the
        /// null-conditional Hide calls allow for that. The dialog is hidden before navigating or
        /// alerting so it does not cover the next screen. The finally block hides it again for the
        /// path where the request throws.
        /// </summary>
        private async void MessagingRecordView_SendRecordButtonClicked(string emailAddress)
        {
            IProgressDialog dlgLoading = null;
            
            try
            {
                if (CommonHelper.IsValidAppEmailFormat(emailAddress))
                {
                    dlgLoading = UserDialogs.Instance.Loading();

                    var res = await _reportApiService.GetRecordRequestResponseAsync(emailAddress);

                    if (res.Success)
                    {
                        dlgLoading?.Hide();
                        await PushSubPageAsync(new RecordSummaryPage(emailAddress, "Secure Messaging"));
                    }
                    else
                    {
                        dlgLoading?.Hide();

                        // An error code of 401 is treated as "unseen messages block the record"
                        // and gets a specific alert. Any other failure shows the generic server
                        // error.
                        if (res.ErrorCode == 401)
                            await AlertHelper.DisplayAlertAsync(this, "Unseen Messages", "Your messaging record can not be generated if there are any unseen messages.", "OK");
                        else
                            await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to send record. Please try again.", "OK");
                    }
                }
                else
                    await AlertHelper.DisplayAlertAsync(this, "Invalid Email", "Please enter a valid email address.", "OK");
            }
            catch (Exception ex)
            {
                // The exception is reported and swallowed rather than rethrown. In an async void
                // handler nothing can await the task, so a rethrown exception would surface on the
                // UI context.
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                dlgLoading?.Hide();
            }
        }

        /// <summary>
        /// This handler uses the same flow as the messaging one. A 401 here means unseen calendar
        /// events.
        /// </summary>
        private async void CalendarRecordView_SendRecordButtonClicked(string emailAddress)
        {
            IProgressDialog dlgLoading = null;

            try
            {
                if (CommonHelper.IsValidAppEmailFormat(emailAddress))
                {
                    dlgLoading = UserDialogs.Instance.Loading();
                    
                    var res = await _reportApiService.SendCalendarReportRequestAsync(emailAddress);

                    if (res.Success)
                    {
                        dlgLoading?.Hide();
                        await PushSubPageAsync(new RecordSummaryPage(emailAddress, "Shared Calendar"));
                    }
                    else
                    {
                        dlgLoading?.Hide();
                        
                        if (res.ErrorCode == 401)
                            await AlertHelper.DisplayAlertAsync(this, "Unseen Events", "Your calendar record can not be generated if there are any unseen events.", "OK");
                        else
                            await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to send record. Please try again.", "OK");
                    }
                }
                else
                    await AlertHelper.DisplayAlertAsync(this, "Invalid Email", "Please enter a valid email address.", "OK");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                dlgLoading?.Hide();
            }
        }

        /// <summary>
        /// This handler uses the journal service instead of the report service. It has no 401
        /// branch, so every failure shows the generic server error.
        /// </summary>
        private async void JournalRecordView_SendRecordButtonClicked(string emailAddress)
        {
            IProgressDialog dlgLoading = null;

            try
            {
                if (CommonHelper.IsValidAppEmailFormat(emailAddress))
                {
                    dlgLoading = UserDialogs.Instance.Loading();
                    
                    var res = await _journalApiService.GetJournalRecordRequestResponseAsync(emailAddress);

                    if (res.Success)
                    {
                        dlgLoading?.Hide();
                        await PushSubPageAsync(new RecordSummaryPage(emailAddress, "Personal Journal"));
                    }
                    else
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to send record. Please try again.", "OK");
                    }
                }
                else
                    await AlertHelper.DisplayAlertAsync(this, "Invalid Email", "Please enter a valid email address.", "OK");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                dlgLoading?.Hide();
            }
        }

        /// <summary>
        /// The second argument passes the optional-feature toggle, which SetOrUpdatePage_UI enables
        /// only for higher subscription tiers, so the request reflects what the user could switch
        /// on.
        /// </summary>
        private async void CallingRecordView_SendRecordButtonClicked(string emailAddress)
        {
            IProgressDialog dlgLoading = null;

            try
            {
                if (CommonHelper.IsValidAppEmailFormat(emailAddress))
                {
                    dlgLoading = UserDialogs.Instance.Loading();
                    
                    var res = await _reportApiService.SendCallReportAsync(emailAddress, CallingRecordView.OptionalFeatureToggled);

                    if (res.Success)
                    {
                        dlgLoading?.Hide();
                        await PushSubPageAsync(new RecordSummaryPage(emailAddress, "Accountable Calling"));
                    }
                    else
                    {
                        dlgLoading?.Hide();
                        
                        if (res.ErrorCode == 401)
                            await AlertHelper.DisplayAlertAsync(this, "Unseen Events", "Your calendar record can not be generated if there are any unseen events.", "OK");
                        else
                            await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to send record. Please try again.", "OK");
                    }
                }
                else
                    await AlertHelper.DisplayAlertAsync(this, "Invalid Email", "Please enter a valid email address.", "OK");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                dlgLoading?.Hide();
            }
        }
        
        /// <summary>
        /// Payments has no eligibility check on this page, so the send is available whatever the
        /// loaded flags are. Every failure gives the generic alert.
        /// </summary>
        private async void PaymentsRecordView_SendRecordButtonClicked(string emailAddress)
        {
            IProgressDialog dlgLoading = null;

            try
            {
                if (CommonHelper.IsValidAppEmailFormat(emailAddress))
                {
                    dlgLoading = UserDialogs.Instance.Loading();
                    
                    var res = await _reportApiService.SendPaymentsReportRequestAsync(emailAddress);

                    if (res.Success)
                    {
                        dlgLoading?.Hide();
                        await PushSubPageAsync(new RecordSummaryPage(emailAddress, "Accountable Payments"));
                    }
                    else
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to send record. Please try again.", "OK");
                    }
                }
                else
                    await AlertHelper.DisplayAlertAsync(this, "Invalid Email", "Please enter a valid email address.", "OK");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                dlgLoading?.Hide();
            }
        }

        /// <summary>
        /// This handler uses the same flow as the others. A 401 maps to the unseen shared cards
        /// alert.
        /// </summary>
        private async void InfoLibraryRecordView_SendRecordButtonClicked(string emailAddress)
        {
            IProgressDialog dlgLoading = null;

            try
            {
                if (CommonHelper.IsValidAppEmailFormat(emailAddress))
                {
                    dlgLoading = UserDialogs.Instance.Loading();
                    
                    var res = await _reportApiService.SendInfoLibraryReportRequestAsync(emailAddress);

                    if (res.Success)
                    {
                        dlgLoading?.Hide();
                        await PushSubPageAsync(new RecordSummaryPage(emailAddress, "Info Library"));
                    }
                    else
                    {
                        dlgLoading?.Hide();
                        
                        if (res.ErrorCode == 401)
                            await AlertHelper.DisplayAlertAsync(this, "Unseen Shared Cards", "Your info library record can not be generated if there are any unseen shared cards.", "OK");
                        else
                            await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to send record. Please try again.", "OK");
                    }
                }
                else
                    await AlertHelper.DisplayAlertAsync(this, "Invalid Email", "Please enter a valid email address.", "OK");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                dlgLoading?.Hide();
            }
        }
        
        /// <summary>
        /// The welcome is marked as seen first, so later visits take the normal InitPage path. The
        /// handler then restores the info icon that the welcome state hid, switches to Loading and
        /// starts the same data load that InitPage would have run.
        /// </summary>
        private void FeatureWelcomeView_OnGetStartedClicked()
        {
            AppSettings.HasViewedRecordsWelcome = true;
            PageHeader.InfoIconIsVisible = true;
            SetPageState(PageState.Loading, true);
            GetDataFromAPI();
        }

        #endregion
    }
}
