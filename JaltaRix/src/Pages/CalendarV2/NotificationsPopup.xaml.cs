/*
 * Shows a popup listing calendar events the user hasn't seen yet. The events are fetched from the
 * calendar API each time the page appears. Each event becomes an AgendaAppointment with local
 * times and a short status label, and the list is bound to the NotificationCollection layout.
 * Tapping a row, or the graveyard link, broadcasts a MessagingCenter message to the app and closes
 * every open popup. API and handling errors are reported through SendInBackground instead of being
 * shown.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Calendar.Results;
using ALRITRA.Core.Models.Calendar;
using JaltaRix.Models.Calendar;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.CalendarV2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsPopup : PopupPage
    {
        /// <summary>
        /// Resolved from the app-wide service provider when the page is constructed.
        /// </summary>
        private readonly CalendarApiService _calendarApiService = Startup.ServiceProvider.GetService<CalendarApiService>();

        public NotificationsPopupViewModel ViewModel { get; set; } = new NotificationsPopupViewModel();

        public NotificationsPopup(bool newDeletedEvents = false)
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);

            // The trash alert is only switched on here; without the flag it keeps whatever
            // visibility the XAML gives it.
            if (newDeletedEvents)
            {
                TrashAlert.IsVisible = true;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Get Notifications
            var result = await GetUnseenEvents();
            
            HandleGetUnseenEventsResults(result);
        }
        
        /// <summary>
        /// On an exception this returns null, and the handler's own try block then reports that
        /// case through SendInBackground.
        /// </summary>
        private async Task<ApiRequestResult<GetUnseenEventsResult, GetUnseenEventsError>> GetUnseenEvents()
        {
            try
            {
                return await _calendarApiService.GetUnseenEventsAsync();
            }
            catch (Exception e)
            {
                e.SendInBackground();
            }

            return null;
        }

        private void HandleGetUnseenEventsResults(ApiRequestResult<GetUnseenEventsResult, GetUnseenEventsError> result)
        {
            try
            {
                // An unsuccessful result leaves any previously bound list untouched.
                if (!result.Success)
                {
                    return;
                }

                // Display Notifications
                var events = result.Value.Events;
                var model = new ObservableCollection<AgendaAppointment>();

                foreach (var calendarEntry in events)
                {
                    // Convert to local time
                    var aptStart = calendarEntry.StartTime;
                    var aptEnd = calendarEntry.EndTime;

                    // All-day entries keep their times as given; others are treated as UTC, e.g.
                    // 14:00 UTC becomes 16:00 on a UTC+2 device.
                    if (!calendarEntry.IsAllDay)
                    {
                        aptStart = TimeZoneInfo.ConvertTimeFromUtc(aptStart, TimeZoneInfo.Local);
                        aptEnd = TimeZoneInfo.ConvertTimeFromUtc(aptEnd, TimeZoneInfo.Local);
                    }

                    var calAppt = new AgendaAppointment(calendarEntry, aptStart, aptEnd, false, false, false);

                    // If never viewed, new event/series
                    if (calendarEntry.LastViewed == null)
                    {
                        // The recurring check comes first, so a canceled recurring entry is
                        // labelled "New series".
                        calAppt.Description = calendarEntry.IsRecurring ? "New series" : calendarEntry.IsCanceled ? "Canceled event" : "New event";
                    }

                    // If updated, display updated
                    if (calendarEntry.LastViewed != null && calendarEntry.LastEdited > calendarEntry.LastViewed)
                    {
                        // The displayed time becomes the edit time, so the row shows when the
                        // change happened rather than when the event starts.
                        calAppt.AptStartDateTime = calendarEntry.LastEdited.Value;
                        calAppt.Description = calendarEntry.IsRecurring ? "Updated series" : calendarEntry.IsCanceled ? "Canceled event" : "Updated event";
                    }

                    model.Add(calAppt);
                }

                this.ViewModel.Appointments = model;
                BindableLayout.SetItemsSource(NotificationCollection, ViewModel.Appointments);
            }
            catch (Exception e)
            {
                e.SendInBackground();
            }
        }
        
        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Not awaited, and it closes every popup on the stack, not just this one.
            PopupNavigation.Instance.PopAllAsync();
        }

        private void ViewGraveyardTapped(object sender, EventArgs e)
        {
            // Subscribers elsewhere react to this message, using the application as the sender.
            MessagingCenter.Send(Xamarin.Forms.Application.Current, "ViewGraveyard");
            PopupNavigation.Instance.PopAllAsync();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                var calApt = sender as AgendaAppointment;
                
                MessagingCenter.Send(Xamarin.Forms.Application.Current, "NavigateToDate", calApt.AptStartDateTime);
                PopupNavigation.Instance.PopAllAsync();
            }
            catch (Exception exc)
            {
                exc.SendInBackground();
            }

        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // Each row's StackLayout carries its appointment as BindingContext. EntryStartDateTime
            // is used here, unlike AptStartDateTime, which may have been replaced with the edit
            // time.
            var calApt = (sender as StackLayout).BindingContext as AgendaAppointment;

            MessagingCenter.Send(Xamarin.Forms.Application.Current, "NavigateToDate", calApt.EntryStartDateTime);
            PopupNavigation.Instance.PopAllAsync();
        }
    }
}
