/*
 * A popup month calendar lets the user pick a date, and the chosen date is broadcast to the app.
 * The constructor and the DisplayDateChanged handler share one sequence: they update the month
 * title, then recompute DisplayMonthStartTime/EndTime, then fetch navigation events for that range
 * and turn them into coloured appointments on the calendar. The prev/next/today buttons only
 * change Calendar.DisplayDate, and the reload runs through the same handler. Selecting a date
 * sends "NavigateToDate" and closes the popup.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Services.Api;
using ALRITRA.Core;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Calendar.Requests;
using ALRITRA.Core.DTOs.Calendar.Results;
using ALRITRA.Core.Enums;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.Models.Calendar;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

namespace JaltaRix.Pages.CalendarV2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationPopup : PopupPage
    {
        /// <summary>
        /// The range written by SetDisplayMonth and read by both fetch calls, so SetDisplayMonth
        /// must run before each fetch.
        /// </summary>
        private DateTime DisplayMonthStartTime { get; set; }
        private DateTime DisplayMonthEndTime { get; set; }

        private readonly CalendarApiService _calendarApiService;

        public NavigationPopup(DateTime currentMonth)
        {
            _calendarApiService = Startup.ServiceProvider.GetService<CalendarApiService>();

            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);

            // The display date is assigned before the handler is subscribed further down, so this
            // first assignment triggers no reload. The constructor loads the first month itself
            // instead.
            Calendar.DisplayDate = currentMonth.Date;
            SetDisplayMonthTitle(currentMonth.Date); // call before SetDisplayMonth();
            SetDisplayMonth(currentMonth.Date);
            // Queued on the main thread so the constructor returns first; the awaited fetch then
            // fills the appointments.
            Device.BeginInvokeOnMainThread(async () =>
            {
                GetNavigationEventsForRangeResults(await GetNavigationEventsForRange(DisplayMonthStartTime, DisplayMonthEndTime));
            });

            Calendar.DisplayDateChanged += Calendar_DisplayDateChanged;
        }

        private void SetDisplayMonth(DateTime month)
        {
            DisplayMonthStartTime = CalendarHelper.FirstDayOfCalendarMonth(month.Date);
            DisplayMonthEndTime = CalendarHelper.LastDayOfCalendarMonth(month.Date);
        }

        private void SetDisplayMonthTitle(DateTime month)
        {
            // Formats the title as the full month name followed by the four-digit year. Only the
            // date part of the value is used.
            Device.InvokeOnMainThreadAsync(() => { return MonthTitleLabel.Text = month.Date.ToString("MMMM yyyy"); });
        }

        private void RadCalendar_SelectionChanged(object sender, Telerik.XamarinForms.Input.Calendar.CalendarSelectionChangedEventArgs<object> e)
        {
            try
            {
                // If AddedItems is not a List<DateTime>, the "as" cast yields null and
                // FirstOrDefault throws. The catch then reports the error, and nothing is sent and
                // the popup stays open.
                var selectedItem = (e.AddedItems as List<DateTime>).FirstOrDefault();
                MessagingCenter.Send(Xamarin.Forms.Application.Current, "NavigateToDate", selectedItem);
                // The close is not awaited, so the message above is sent before the popup is
                // dismissed.
                PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void Calendar_DisplayDateChanged(object sender, Telerik.XamarinForms.Common.ValueChangedEventArgs<object> e)
        {
            try
            {
                // NewValue is cast directly, so a non-DateTime value throws and is reported by the
                // catch.
                var newDate = (DateTime)e.NewValue;
                SetDisplayMonthTitle(newDate); // call before SetDisplayMonth();
                SetDisplayMonth(newDate);
                GetNavigationEventsForRangeResults(await GetNavigationEventsForRange(DisplayMonthStartTime, DisplayMonthEndTime));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task<ApiRequestResult<GetNavigationEventsForRangeResult, GetNavigationEventsForRangeError>> GetNavigationEventsForRange(DateTime start, DateTime end)
        {
            try
            {
                // The range is widened to whole days in local time before conversion. The start
                // becomes local midnight and the end becomes 23:59:59 of the last day, and both
                // are converted to UTC and sent as tick strings.
                start = TimeZoneInfo.ConvertTimeToUtc(start.Date);
                end = TimeZoneInfo.ConvertTimeToUtc(end.Date.AddHours(23).AddMinutes(59).AddSeconds(59));

                var getNavigationEventsForRangeRequest = new GetNavigationEventsForRangeRequest
                {
                    StartTimeTicks = start.Ticks.ToString(),
                    EndTimeTicks = end.Ticks.ToString(),
                };

                return await _calendarApiService.GetNavigationEventsForRangeAsync(getNavigationEventsForRangeRequest);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                // A failed request yields null rather than a failed result.
                return null;
            }
        }

        private void GetNavigationEventsForRangeResults(ApiRequestResult<GetNavigationEventsForRangeResult, GetNavigationEventsForRangeError> result)
        {
            try
            {
                // An unsuccessful result returns early and leaves the previously shown
                // appointments in place.
                if (!result.Success)
                {
                    return;
                }

                var allEvents = result.Value.NavigationEvents;

                var appointments = new ObservableCollection<Appointment>();

                // Ordering by IsNew descending puts new events (true) ahead of the rest.
                foreach (var evnt in allEvents.OrderByDescending(x => x.IsNew).ToList())
                {
                    var appointment = new Appointment()
                    {
                        Detail = "",
                        Title = "",
                        StartDate = evnt.IsAllDay ? evnt.StartTime.Date : TimeZoneInfo.ConvertTimeFromUtc(evnt.StartTime, TimeZoneInfo.Local),
                        EndDate = evnt.IsAllDay ? evnt.EndTime.Date : TimeZoneInfo.ConvertTimeFromUtc(evnt.EndTime, TimeZoneInfo.Local),
                    };

                    if (evnt.IsNew)
                    {
                        appointment.Color = Color.Red;
                        // New events are shown red and truncated to whole dates, whatever their
                        // owner or all-day flag.
                        appointment.StartDate = appointment.StartDate.Date;
                        appointment.EndDate = appointment.EndDate.Date;
                    }
                    else
                    {
                        // Events owned by the current user and events owned by others both get
                        // their colour from evnt.Color, but others' events pass true as the extra
                        // argument.
                        appointment.Color = evnt.OwnerID == AppSettings.UserID ? AppCommonHelper.ColorFromString(evnt.Color) : AppCommonHelper.ColorFromString(evnt.Color, true);
                    }



                    appointments.Add(appointment);
                }

                // The whole collection is replaced, so the previous month's appointments
                // disappear.
                Calendar.AppointmentsSource = appointments;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SetCalendarDisplayDate(DateTime displayDate)
        {
            // Posted to the main thread. The resulting DisplayDate change is what triggers
            // Calendar_DisplayDateChanged and the reload.
            Device.BeginInvokeOnMainThread(() =>
            {
                Calendar.DisplayDate = displayDate;
            });
        }

        private void JumpToTodayButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Unlike TodayButton_Clicked, this passes the current time as well as the date.
                SetCalendarDisplayDate(DateTime.Now);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SubtractMonthButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // AddMonths clamps the day, so a display date on the 31st moves to the last day of
                // a shorter month.
                SetCalendarDisplayDate(Calendar.DisplayDate.AddMonths(-1));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void AddMonthButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetCalendarDisplayDate(Calendar.DisplayDate.AddMonths(1));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void TodayButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetCalendarDisplayDate(DateTime.Now.Date);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ViewGraveyardTapped(object sender, EventArgs e)
        {
            // Unlike a date selection, this closes every open popup, not only this one.
            MessagingCenter.Send(Xamarin.Forms.Application.Current, "ViewGraveyard");
            PopupNavigation.Instance.PopAllAsync(true);
        }
    }
}
