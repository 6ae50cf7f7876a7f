/*
 * Shows a single calendar event and lets the user act on it. The constructor takes a view model
 * and a callback. It binds the model at once when it can, and otherwise fetches the event by
 * ItemID through the calendar API service. The base page's Get, Update and Reset hooks all call
 * GetCalendarEvent_Async, which stores the result in _unseenApiEvent for
 * ProcessViewModelData_Async to turn into a new view model. The header action icon opens either an
 * owner menu (edit, cancel, delete) or a color picker, and cancel and delete share one result
 * handler that runs the callback and pops the page on success.
 */
namespace JaltaRix.Rebrand.Pages.Calendar
{
    using JaltaRix.Rebrand;
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using Rebrand.ViewModels.Features.Calendar;
    using Rebrand.Xaml.Controls;
    using JaltaRix.Data;
    using JaltaRix.Managers;
    using JaltaRix.Services.Api;
    using ALRITRA.Core.Enums;
    using ALRITRA.Core.Models.Calendar;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventDetailsPage : BaseSubPage<CalendarEventViewModel>
    {
        CalendarApiService _calendarApiService;
        BadgeCountManager _badgeCountService;

        /// <summary>
        /// Event from the last successful GetCalendarEvent_Async; ProcessViewModelData_Async reads
        /// it, so a fetch must have succeeded before that runs.
        /// </summary>
        CalendarEntryDTO _unseenApiEvent;

		/// <summary>
		/// Services and _deleteAction are set before InitPage, since InitPage can start an API
		/// fetch that uses both; a null deleteAction is allowed because every invocation uses the
		/// null-conditional call.
		/// </summary>
		public EventDetailsPage(CalendarEventViewModel calendarEvent, Action deleteAction) : base(true, true)
		{
            _calendarApiService = Startup.ServiceProvider.GetService<CalendarApiService>();
            _badgeCountService = Startup.ServiceProvider.GetService<BadgeCountManager>();

            _deleteAction = deleteAction;

            ViewModel = calendarEvent;

            this.InitializeComponent();

            this.AttachNavigation(PageHeader, PageFooter);
            this.InitPage();
        }

        protected override void InitPage()
        {
            // A new event that isn't the current user's stays unbound until the fetch completes,
            // and any other event is bound and marked loaded at once; a new event of the current
            // user takes both branches, being bound first and then fetched too.
            if (this.ViewModel.IsCurrentUser || !this.ViewModel.IsNew)
            {
                this.BindingContext = this.ViewModel;
                this.SetPageState(PageState.Loaded, true);
            }

            if (this.ViewModel.IsNew)
            {
                this.UpdatePageUIFromState();
                this.GetDataFromAPI();
            }
        }

        protected override void InitViewModel()
        {

        }

        /// <summary>
        /// Get, Update and Reset all do the same fetch, and any exception is reported and turned
        /// into false, so the base page sees a failed load rather than a throw.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                return await this.GetCalendarEvent_Async();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }

        }

        public override async Task<bool> UpdateViewModelDataFromApi_Async()
        {
            try
            {
                return await this.GetCalendarEvent_Async();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }

        }

        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                return await this.GetCalendarEvent_Async();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public override async Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            // Rebuilds the view model from the fetched DTO, using the DTO's own StartTime and
            // EndTime as the display range; _unseenApiEvent must already hold a fetched event
            // here.
            this.ViewModel = CalendarEventViewModel.CreateViewModelFromDTO(this._unseenApiEvent, this._unseenApiEvent.StartTime, this._unseenApiEvent.EndTime);
        }

        public async Task<bool> GetCalendarEvent_Async()
        {
            try
            {
                var getEventRequest = new ALRITRA.Core.DTOs.Calendar.Requests.GetEventRequest()
                {
                    ItemId = this.ViewModel.ItemID
                };

                var getEventResult = await this._calendarApiService.GetEventAsync(getEventRequest);

                // On failure _unseenApiEvent keeps its previous value and the callback is not run.
                if (getEventResult.Success)
                {
                    this._unseenApiEvent = getEventResult.Value.Event;
                    // The caller's callback runs after every successful fetch, not only after a
                    // delete or cancel.
                    this._deleteAction?.Invoke();
                }

                return getEventResult.Success;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        #region World Order Switching

        /// <summary>
        /// Each of these four states shows at most one of the four views, and ErrorView stays
        /// hidden in all of them.
        /// </summary>
        protected override void SetLoadingState()
        {
            this.LoadingView.IsVisible		= true;
            this.ErrorView.IsVisible		= false;
            this.DisconnectedView.IsVisible = false;
            this.FeatureView.IsVisible		= false;
        }

        protected override void SetLoadedState()
        {
            this.LoadingView.IsVisible		= false;
            this.ErrorView.IsVisible		= false;
            this.DisconnectedView.IsVisible = false;
            this.FeatureView.IsVisible		= true;
        }

        /// <summary>
        /// The welcome state hides all four views.
        /// </summary>
        protected override void SetWelcomeState()
        {
            this.LoadingView.IsVisible		= false;
            this.ErrorView.IsVisible		= false;
            this.DisconnectedView.IsVisible = false;
            this.FeatureView.IsVisible		= false;
        }

        protected override void SetDisconnectedState()
        {
            this.LoadingView.IsVisible		= false;
            this.ErrorView.IsVisible		= false;
            this.DisconnectedView.IsVisible = true;
            this.FeatureView.IsVisible		= false;
        }

        #endregion

        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            // Rebinding only in the loaded state keeps a not-yet-fetched view model from being
            // bound while loading or disconnected.
            if (this.PageState == PageState.Loaded)
            {
                this.BindingContext = this.ViewModel;
            }
        }

        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            await this.PopPageAsync();
        }

        /// <summary>
        /// Holds the single callback passed to the constructor; it is invoked after a successful
        /// fetch and after a successful delete or cancel.
        /// </summary>
        private event Action _deleteAction;

        private async void PageHeader_ActionIcon1Event(object sender, EventArgs e)
        {
            // Deleted events open no menu at all.
            if (this.ViewModel.Deleted) return;

            // Only the owner gets edit, cancel and delete; any other user can only open the color
            // selection.
            if (this.ViewModel.OwnerID == AppSettings.UserID)
            {
                this.ShowEventActionSheetMenu();
            }
            else
            {
                this.ShowEventColorSelection();
            }
        }

        private void ShowEventActionSheetMenu()
        {
            var actionMenu = new ActionSheetConfig();
            actionMenu.SetTitle("Options");
            actionMenu.SetCancel("Close", null, null);

            if (this.ViewModel.IsRecurring)
            {
                // Edit event passes EditOccurence for just this occurrence, while Edit series
                // passes EditSeries for the whole recurrence.
                actionMenu.Add("Edit event", async () => await this.PushPageAsync(new CreateOrEditEventPage(this.ViewModel, CreateOrEditEventType.EditOccurence)));
                actionMenu.Add("Edit series", async () => await this.PushPageAsync(new CreateOrEditEventPage(this.ViewModel, CreateOrEditEventType.EditSeries)));

                // False only when the event is both deleted and canceled; the header handler
                // already returns for deleted events, so from there both items are always added.
                if (!this.ViewModel.Deleted || !this.ViewModel.IsCanceled)
                {
                    actionMenu.Add("Cancel event", async () => await this.ShowPopupPageAsync(new ConfirmCancelPopup(this.ViewModel.Subject, this.ViewModel.DisplayFullDateTimeDescription, CancelOccurrenceAsync)));
                    // Delete series sends the same DeleteEventRequest by ItemID as deleting a
                    // single event.
                    actionMenu.Add("Delete series", async () => await this.ShowPopupPageAsync(new ConfirmDeletePopup(this.ViewModel.Subject, this.ViewModel.DisplayFullDateTimeDescription, DeleteEventAsync)));
                }
            }
            else
            {
                // A canceled single event can still be deleted but no longer edited.
                if (!this.ViewModel.IsCanceled)
                {
                    actionMenu.Add("Edit event", async () => await this.PushPageAsync(new CreateOrEditEventPage(this.ViewModel, CreateOrEditEventType.EditEvent)));
                }

                if (!this.ViewModel.Deleted)
                {
                    actionMenu.Add("Delete event", async () => await this.ShowPopupPageAsync(new ConfirmDeletePopup(this.ViewModel.Subject, this.ViewModel.DisplayFullDateTimeDescription, DeleteEventAsync)));
                }
            }

            UserDialogs.Instance.ActionSheet(actionMenu);
        }

        private void ShowEventColorSelection()
        {
            var actionMenu = new ActionSheetConfig();
            actionMenu.SetTitle("Options");
            // Passes the current ColorName and OnColorCategorySelected_Async to the popup; this
            // menu holds just this one entry.
            actionMenu.Add("Edit color", async () => await this.ShowPopupPageAsync(new ColorCategoryPopup(this.ViewModel.ColorName, OnColorCategorySelected_Async)));
            actionMenu.SetCancel("Close", null, null);

            UserDialogs.Instance.ActionSheet(actionMenu);
        }

        private async Task CancelOccurrenceAsync()
        {
            try
            {
                // The spinner is cleared by the result handler on success or failure, or by the
                // catch block if anything throws first.
                this.ShowPopupLoadingSpinner("");

                var cancelOccurrenceRequest = new ALRITRA.Core.DTOs.Calendar.Requests.CancelOccurenceRequest()
                {
                    ItemId = this.ViewModel.ItemID
                };

                var startDateTime = this.ViewModel.DisplayStartDateTime;
                var endDateTime = this.ViewModel.DisplayEndDateTime;

                // Timed occurrences are converted from local time to UTC before their ticks are
                // taken, so 10:00 local in a UTC+2 zone is sent as 08:00 UTC; all-day occurrences
                // keep their display dates unchanged.
                if (!this.ViewModel.IsAllDay)
                {
                    startDateTime = TimeZoneInfo.ConvertTimeToUtc(startDateTime, TimeZoneInfo.Local);
                    endDateTime = TimeZoneInfo.ConvertTimeToUtc(endDateTime, TimeZoneInfo.Local);
                }
                
                // The request carries the occurrence bounds as tick counts in string form.
                cancelOccurrenceRequest.ExceptionStartDateTimeTicks = startDateTime.Ticks.ToString();
                cancelOccurrenceRequest.ExceptionEndDateTimeTicks = endDateTime.Ticks.ToString();

                var cancelOccurrenceResult = await this._calendarApiService.CancelOccurenceAsync(cancelOccurrenceRequest);

                await this.HandleCancelOccurrenceResults(cancelOccurrenceResult);
            }
            catch (Exception e)
            {
                this.ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(e);
            }
        }

        private async Task DeleteEventAsync()
        {
            try
            {
                this.ShowPopupLoadingSpinner("");

                var deleteEventRequest = new ALRITRA.Core.DTOs.Calendar.Requests.DeleteEventRequest()
                {
                    ItemId = this.ViewModel.ItemID
                };

                var deleteEventResult = await this._calendarApiService.DeleteEventAsync(deleteEventRequest);

                await this.HandleDeleteEventResults(deleteEventResult);
            }
            catch (Exception e)
            {
                this.ClearPopupLoadingSpinner();
                RaygunHelper.SendInBackground(e);
            }
        }

        private async Task HandleDeleteEventResults(ALRITRA.Core.DTOs.ApiRequestResult<ALRITRA.Core.DTOs.Calendar.Results.DeleteEventResult, ALRITRA.Core.DTOs.Calendar.Results.DeleteEventError> result)
        {
            await this.HandleDeleteOrCancelOccurrenceResults(result);
        }

        private async Task HandleCancelOccurrenceResults(ALRITRA.Core.DTOs.ApiRequestResult<ALRITRA.Core.DTOs.Calendar.Results.CancelOccurenceResult, ALRITRA.Core.DTOs.Calendar.Results.CancelOccurenceError> result)
        {
            await this.HandleDeleteOrCancelOccurrenceResults(result);
        }

        /// <summary>
        /// Serves both result types through ISuccessResult. On failure only the spinner is cleared
        /// and the page stays open with no message, while on success the callback runs before the
        /// page is popped.
        /// </summary>
        private async Task HandleDeleteOrCancelOccurrenceResults(ALRITRA.Core.DTOs.ISuccessResult result)
        {
            try
            {
                if (result.Success)
                {
                    this.ClearPopupLoadingSpinner();
                    this._deleteAction?.Invoke();
                    await this.PopPageAsync();
                }
                else
                {
                    this.ClearPopupLoadingSpinner();
                }
            }
            catch (Exception e)
            {
                // Both branches clear the spinner first, so an exception from the callback or the
                // pop leaves no spinner showing.
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Unlike the header icon, tapping opens the color popup without checking ownership or
        /// deletion.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await this.ShowPopupPageAsync(new ColorCategoryPopup(this.ViewModel.ColorName, OnColorCategorySelected_Async));
        }
    }
}
