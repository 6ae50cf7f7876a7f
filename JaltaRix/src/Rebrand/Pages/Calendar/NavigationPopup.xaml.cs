/*
 * A month-calendar popup for browsing months and jumping to a date. On open and whenever the
 * calendar's DisplayDate changes, it recomputes the visible range into
 * DisplayMonthStartTime/EndTime, fetches navigation events for that range and turns them into
 * coloured Appointments on the calendar. The month and today buttons only change DisplayDate; the
 * reload comes from the DisplayDateChanged handler. Picking a date broadcasts it through
 * MessagingCenter and closes the popup.
 */
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Telerik.XamarinForms.Input;
using ALRITRA.Core.Models.Calendar;
using ALRITRA.Core.Helpers;
using Xamarin.Forms;
using JaltaRix.Services.Api;
using JaltaRix.Data;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Resx;
using ALRITRA.Core.DTOs.Calendar.Requests;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Calendar.Results;
using Telerik.XamarinForms.Common;

namespace JaltaRix.Rebrand.Pages.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationPopup : BaseBCPopupPage
    {
        /// <summary>
        /// Resolved from Startup.ServiceProvider in the constructor, not injected.
        /// </summary>
        private readonly CalendarApiService _calendarApiService;

        /// <summary>
        /// Bounds of the visible range. They are rewritten by SetDisplayMonth before every fetch
        /// and read as the fetch's arguments.
        /// </summary>
        private DateTime DisplayMonthStartTime { get; set; }
        private DateTime DisplayMonthEndTime { get; set; }

        public NavigationPopup(DateTime currentMonth)
        {
            _calendarApiService = Startup.ServiceProvider.GetService<CalendarApiService>();
            InitializeComponent();

            // Keeps the popup content inside the iOS safe area.
            On<iOS>().SetUseSafeArea(true);

            Calendar.DisplayDate = currentMonth.Date;
            SetDisplayMonthTitle(currentMonth.Date);
            SetDisplayMonth(currentMonth.Date);

            // The first load is queued on the main thread, so it runs after the constructor
            // returns. Both called methods catch their own exceptions.
            Device.BeginInvokeOnMainThread(async () =>
            {
                GetNavigationEventsForRangeResults(await GetNavigationEventsForRange(DisplayMonthStartTime, DisplayMonthEndTime));
            });

            // Attached only after the initial DisplayDate is set, so the first load comes from the
            // explicit fetch above.
            Calendar.DisplayDateChanged += Calendar_DisplayDateChanged;
        }

        private void SetDisplayMonth(DateTime month)
        {
            DisplayMonthStartTime = CalendarHelper.FirstDayOfCalendarMonth(month.Date);
            DisplayMonthEndTime = CalendarHelper.LastDayOfCalendarMonth(month.Date);
        }

        private void SetDisplayMonthTitle(DateTime month)
        {
            // Not awaited. The label is set on the main thread, showing the full month name
            // followed by the four-digit year.
            Device.InvokeOnMainThreadAsync(() => { return MonthTitleLabel.Text = month.Date.ToString("MMMM yyyy"); });

        }

        private void RadCalendar_SelectionChanged(object sender, Telerik.XamarinForms.Input.Calendar.CalendarSelectionChangedEventArgs<object> e)
        {
            try
            {
                // If nothing was added, FirstOrDefault yields DateTime.MinValue, and that value is
                // still sent.
                var displayDate = (e.AddedItems as List<DateTime>).FirstOrDefault();
                // Subscribers must use the same type arguments (Application, DateTime) and the
                // "NavigateToDateTime" key to receive this.
                MessagingCenter.Send<Xamarin.Forms.Application, DateTime>(Xamarin.Forms.Application.Current, "NavigateToDateTime", displayDate);
                // Animated pop, not awaited; the handler returns before the popup is gone.
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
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
                // A NewValue that is not a DateTime throws here and is reported by the catch, so
                // the title and range stay unchanged.
                var displayDate = (DateTime)e.NewValue;
                SetDisplayMonthTitle(displayDate);
                SetDisplayMonth(displayDate);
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
                // ConvertTimeToUtc treats an unspecified-kind value as local, so the range is the
                // local calendar days expressed in UTC.
                start = TimeZoneInfo.ConvertTimeToUtc(start.Date);
                // Extends the last day to 23:59:59 so events on that day are included; e.g. a last
                // day at 00:00 becomes 23:59:59 of the same day before conversion.
                end = TimeZoneInfo.ConvertTimeToUtc(end.Date.AddHours(23).AddMinutes(59).AddSeconds(59));

                var request = new GetNavigationEventsForRangeRequest()
                {
                    StartTimeTicks = start.Ticks.ToString(),
                    EndTimeTicks = end.Ticks.ToString(),
                };

                // Ticks are sent as strings. Any exception in this method yields null instead of a
                // result.
                return await _calendarApiService.GetNavigationEventsForRangeAsync(request);
            }
            catch (Exception x)
            {
                RaygunHelper.SendInBackground(x);
                return null;
            }
        }

        private void GetNavigationEventsForRangeResults(ApiRequestResult<GetNavigationEventsForRangeResult, GetNavigationEventsForRangeError> result)
        {
            try
            {
                // A null result from the fetch throws on this access and lands in the catch,
                // leaving the current appointments in place.
                if (!result.Success)
                {
                    return;
                }

                var calendars = result.Value.NavigationEvents;

                var events = new ObservableCollection<Appointment>();

                // Sorting on IsNew descending puts new events first; OrderBy is stable, so events
                // keep their API order within each group.
                foreach (var @event in calendars.OrderByDescending(x => x.IsNew).ToList())
                {
                    // We're constructing an Appointment models from our own Event model based on the API response
                    var appointment = new Appointment
                    {
                        Detail = string.Empty,
                        Title = string.Empty,
                        StartDate = (@event.IsAllDay ? @event.StartTime.Date : TimeZoneInfo.ConvertTimeFromUtc(@event.StartTime, TimeZoneInfo.Local)),
                        EndDate = (@event.IsAllDay ? @event.EndTime.Date : TimeZoneInfo.ConvertTimeFromUtc(@event.EndTime, TimeZoneInfo.Local)),
                    };

                    // New events are red and truncated to whole days. Other events take their
                    // colour from the API string, with the second ColorFromString argument false
                    // when the owner is the current user and true otherwise.
                    if (@event.IsNew)
                    {
                        // Special case, if the API has returned with a flag saying this event is New, then that overrides all and
                        // we designate as such.
                        appointment.Color = Color.Red;
                        // Drops the time part, so a new timed event 09:30–10:00 becomes
                        // 00:00–00:00 of the same day.
                        appointment.StartDate = appointment.StartDate.Date;
                        appointment.EndDate = appointment.EndDate.Date;
                    }
                    else
                    {
                        // Different coloring scheme if the event was attached to that user
                        appointment.Color = @event.OwnerID == AppSettings.UserID ? AppCommonHelper.ColorFromString(@event.Color, false) : AppCommonHelper.ColorFromString(@event.Color, true);
                    }

                    events.Add(appointment);

                }
                // The collection is replaced as a whole rather than merged with the previous
                // month's appointments.
                this.Calendar.AppointmentsSource = events;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        // Usually called by buttons that navigate through the month view
        private void SetCalendarDisplayDate(DateTime displayDate)
        {
            // Assigning DisplayDate on the main thread raises DisplayDateChanged, which updates
            // the title, the range and the appointments.
            Device.BeginInvokeOnMainThread(() =>
            {
                this.Calendar.DisplayDate = displayDate;
            });
        }
        private void JumpToTodayButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Passes the current time rather than midnight, unlike TodayButton_Clicked and
                // JumpToToday_Async.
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
                // AddMonths clamps the day, e.g. the 31st minus one month becomes the last day of
                // the shorter month.
                SetCalendarDisplayDate(this.Calendar.DisplayDate.AddMonths(-1));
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
                SetCalendarDisplayDate(this.Calendar.DisplayDate.AddMonths(1));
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

        /// <summary>
        /// Async void; ClosePopup comes from BaseBCPopupPage.
        /// </summary>
        private  async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }
        private void JumpToToday_Async(object sender, EventArgs e)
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
    }
}
