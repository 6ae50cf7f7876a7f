/*
 * Loads the current user's unseen calendar events each time this popup appears and lists them as
 * notifications, newest first. The API call runs in the background through BackgroundTaskHelper.
 * Each event DTO becomes a view model whose subject and note say whether the event is new or
 * updated. The list then replaces the loading view on the main thread. A request that fails or
 * throws still ends with an empty list on screen, and tapping a notification broadcasts its start
 * time and closes all popups.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using JaltaRix.Data;
using JaltaRix.Rebrand.Helpers;
using JaltaRix.Rebrand.ViewModels.Features.Calendar;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Services;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Calendar.Results;
using ALRITRA.Core.Models.Calendar;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;
using Page = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace JaltaRix.Rebrand.Pages.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [SuppressMessage("ReSharper", "UnusedMember.Local")]
    public partial class NotificationsPopup
    {
        /// <summary>
        /// Resolved once in the constructor from the app-wide service provider and reused on every
        /// appearance.
        /// </summary>
        private readonly CalendarApiService _calendarApiService;

        public NotificationsPopup()
        {
            _calendarApiService = Startup.ServiceProvider.GetService<CalendarApiService>();

            InitializeComponent();
            // Keeps popup content inside the iOS safe area; other platforms ignore this setting.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs off the UI thread on every appearance, which is why the handler below changes
            // views only inside BeginInvokeOnMainThread.
            BackgroundTaskHelper.TryRun(async () => { HandleGetUnseenEventsResults(await GetUnseenEvents()); });
        }

        private async Task<ApiRequestResult<GetUnseenEventsResult, GetUnseenEventsError>> GetUnseenEvents()
        {
            try
            {
                return await _calendarApiService.GetUnseenEventsAsync();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                // Null makes the handler hide the loading indicator and show an empty list.
                return null;
            }
        }

        private void HandleGetUnseenEventsResults(ApiRequestResult<GetUnseenEventsResult, GetUnseenEventsError> result)
        {
            try
            {
                // The null returned after an exception and an API-reported failure both land here,
                // so the loading indicator is still replaced, by an empty list.
                if (result == null || !result.Success)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        NotificationsView.IsVisible = true;
                        LoadingView.IsVisible = false;
                        BindableLayout.SetItemsSource(NotificationCollection, new ObservableCollection<CalendarEventViewModel>());
                    });
                    return;
                }

                // Events created at 09:00 and 10:00 are listed as 10:00 then 09:00, because of the
                // CreatedWhen ordering below.
                var newOrUpdatedEvents = result.Value.Events;

                var unseenApts = new ObservableCollection<CalendarEventViewModel>();

                // Show newest to oldest
                foreach (var appt in newOrUpdatedEvents.OrderByDescending(x => x.CreatedWhen))
                {
                    var apt = CalendarEventViewModel.CreateViewModelFromDTO(appt);
                    apt.DisplayTimeDescription = DateTimeHelper.FormatNotificationDate(apt.CreatedWhen);

                    // New Event
                    if (apt.LastViewed == null)
                    {
                        // Recurrence is checked before cancellation, so a canceled recurring event
                        // reads "New repeating event".
                        apt.Subject = appt.IsRecurring ? "New repeating event" :
                            appt.IsCanceled ? "Event canceled" : "New event";

                        // Without a known coparent name, Notes keeps whatever the DTO mapping gave
                        // it.
                        if (!string.IsNullOrEmpty(UserData.CoparentName))
                        {
                            apt.Notes = "added by " + NameHelper.GetFirstName(UserData.CoparentName);
                        }
                    }

                    // Modified
                    if (apt.LastViewed != null && apt.LastEdited > apt.LastViewed)
                    {
                        // Applies only when the event was edited after it was last viewed. An
                        // event that was viewed and not edited since keeps its mapped subject but
                        // is still listed.
                        apt.Subject = appt.IsRecurring ? "Updated series" :
                            appt.IsCanceled ? "Canceled event" : "Updated event";

                        if (!string.IsNullOrEmpty(UserData.CoparentName))
                        {
                            apt.Notes = "by " + NameHelper.GetFirstName(UserData.CoparentName);
                        }
                    }

                    // Every returned event is added, whichever branch matched.
                    unseenApts.Add(apt);
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    NotificationsView.IsVisible = true;
                    LoadingView.IsVisible = false;
                    BindableLayout.SetItemsSource(NotificationCollection, unseenApts);
                });
            }
            catch (Exception e)
            {
                // Errors are only reported here, so the views stay as they were when the exception
                // occurred.
                RaygunHelper.SendInBackground(e);
            }
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Removes every popup on the stack, not only this one.
            PopupNavigation.Instance.PopAllAsync();
        }

        private void OnItemSelected(object sender, EventArgs e)
        {
            // Relies on the tapped sender being a StackLayout whose BindingContext is the row's
            // CalendarEventViewModel.
            var eventViewModel = (sender as StackLayout).BindingContext as CalendarEventViewModel;

            // Subscribers to "NavigateToDateTime" on Application.Current receive the event's start
            // time. The message is sent before the popups close.
            MessagingCenter.Send(Application.Current, "NavigateToDateTime", eventViewModel.DisplayStartDateTime);
            PopupNavigation.Instance.PopAllAsync();
        }

        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }
    }
}
