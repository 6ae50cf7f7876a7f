/*
 * Shows the user's deleted calendar events as a paged, scrollable list and opens an event's page
 * when one is tapped. The constructor binds an empty collection to the list, shows the loading
 * indicator and prepares a request for page 1 of 20. The first appearance fetches that page, and
 * later scroll-threshold events fetch the following pages. Every response passes through
 * HandleGetDeletedEventsResults, which converts times from UTC to local, replaces or extends the
 * shared collection and hides the indicator. Request is shared state: its PageNumber tells the
 * handler whether to replace the list or append to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Calendar.Requests;
using ALRITRA.Core.DTOs.Calendar.Results;
using ALRITRA.Core.Models.Calendar;
using JaltaRix.Models.Calendar;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.CalendarV2
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GraveyardPage : BaseContentPage
	{
        private readonly CalendarApiService _calendarApiService;

        private GetDeletedEventsRequest Request { get; set; }
        private ObservableCollection<AgendaAppointment> _appointments = new ObservableCollection<AgendaAppointment>();
        /// <summary>
        /// Set while a next-page fetch is in flight so that repeated threshold events don't request
        /// the same page twice.
        /// </summary>
        private bool _isLoadingNextPage;

        public GraveyardPage() : base()
        {
            try
            {
                _calendarApiService = Startup.ServiceProvider.GetService<CalendarApiService>();
                InitializeComponent();
                On<iOS>().SetUseSafeArea(true);
                GraveyardCollection.ItemsSource = _appointments;

                // The list stays hidden behind the indicator until the first response is handled.
                SetAgendaLoadingState(true);

                Request = new GetDeletedEventsRequest
                {
                    PageSize = 20,
                    PageNumber = 1
                };
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Returning to this page, for example back from EventPage, keeps the loaded pages
                // instead of resetting to page 1.
                if(_appointments.Count > 0)
                    return;

                var result = await GetDeletedEvents(Request);
                HandleGetDeletedEventsResults(result);
            }
            catch (Exception e)
            {
                base.OnAppearing();
                RaygunHelper.SendInBackground(e);
            }
        }

        private void RefreshAgendaUi()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                GraveyardCollection.ItemsSource = _appointments;
            });
        }

        private void SetAgendaLoadingState(bool value)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                LoadingIndicator.IsVisible = value;
                GraveyardCollection.IsVisible = !value;
            });
        }

        private async void AgendaCollection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.CurrentSelection == null || e.CurrentSelection.Count == 0)
                    return;

                var selectedAppointment = e.CurrentSelection.FirstOrDefault() as AgendaAppointment;
                // Clearing the selection lets the same item be tapped again; it raises this
                // handler once more with an empty selection, which the guard above ignores.
                GraveyardCollection.SelectedItem = null;

                await PushNavigationPage(new EventPage(this, selectedAppointment.ItemID), false, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Changes the DTOs in place, so callers see the entries' times as local afterwards. If any
        /// conversion throws, the whole batch comes back empty rather than partly converted.
        /// </summary>
        private static List<AgendaAppointment> ConvertEntriesToAppointments(List<CalendarEntryDTO> entries)
        {
            try
            {
                var appointments = new List<AgendaAppointment>();

                foreach (var entry in entries)
                {
                    entry.StartTime = TimeZoneInfo.ConvertTimeFromUtc(entry.StartTime, TimeZoneInfo.Local);
                    entry.EndTime = TimeZoneInfo.ConvertTimeFromUtc(entry.EndTime, TimeZoneInfo.Local);

                    if (entry.LastViewed.HasValue)
                        entry.LastViewed = TimeZoneInfo.ConvertTimeFromUtc((DateTime) entry.LastViewed, TimeZoneInfo.Local);

                    if (entry.LastEdited.HasValue)
                        entry.LastEdited = TimeZoneInfo.ConvertTimeFromUtc((DateTime)entry.LastEdited, TimeZoneInfo.Local);

                    appointments.Add(new AgendaAppointment(
                        entry,
                        entry.StartTime,
                        entry.EndTime));
                }

                return appointments;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);

                return new List<AgendaAppointment>();
            }
        }

        private async Task<ApiRequestResult<GetDeletedEventsResult, GetDeletedEventsError>> GetDeletedEvents(GetDeletedEventsRequest request)
        {
            try
            {
                return await _calendarApiService.GetDeletedEventsAsync(request);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                // Callers get null instead of an exception when the service call fails.
                return null;
            }
        }

        private void HandleGetDeletedEventsResults(ApiRequestResult<GetDeletedEventsResult, GetDeletedEventsError> result)
        {
            try
            {
                if(!result.Success)
                    return;

                var entries = result.Value.Events;
                // An empty page means there is nothing left, so paging stops by detaching the
                // threshold handler.
                if (entries.Count == 0)
                {
                    GraveyardCollection.RemainingItemsThresholdReached -= GraveyardCollection_RemainingItemsThresholdReached;
                    return;
                }

                var agendaAppointments = ConvertEntriesToAppointments(entries);

                // The threshold handler advances Request before fetching, so any page number other
                // than 1 here means appending.
                if (Request.PageNumber != 1)
                {
                    foreach (var appointment in agendaAppointments)
                        _appointments.Add(appointment);
                }
                else
                {
                    // Page 1 gets a new collection, and the list is still bound to the old
                    // instance, so RefreshAgendaUi has to rebind it.
                    _appointments = new ObservableCollection<AgendaAppointment>(agendaAppointments);
                    RefreshAgendaUi();
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
            finally
            {
                // Runs on every outcome, including a failed result, so the indicator never stays
                // on.
                SetAgendaLoadingState(false);
            }
        }

        private async void GraveyardCollection_RemainingItemsThresholdReached(object sender, EventArgs e)
        {
            if (_isLoadingNextPage)
                return;
            _isLoadingNextPage = true;
            var previousRequest = Request;
            // Request is advanced before the call so HandleGetDeletedEventsResults sees the new
            // page number, for example page 2 of size 20 after page 1.
            Request = new GetDeletedEventsRequest
            {
                PageNumber = Request.PageNumber + 1,
                PageSize = 20
            };

            var result = await GetDeletedEvents(Request);
            HandleGetDeletedEventsResults(result);
            // On failure the previous request is restored; if page 2 fails, Request goes back to
            // page 1, so the next threshold event asks for page 2 again.
            if (result == null || !result.Success)
                Request = previousRequest;
            _isLoadingNextPage = false;
        }
	}
}
