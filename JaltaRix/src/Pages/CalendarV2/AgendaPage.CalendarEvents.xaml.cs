/*
 * Loads the displayed month's calendar events into the view model and splits events that span
 * several days into one agenda item per day. GetCalendarEventsAsync clears the view model's
 * entries and refills them from GetEventsForDateRange, which turns the month bounds into a
 * whole-day UTC range sent as tick strings to the calendar API. NavigateToMonth scrolls to a day's
 * group when that day is in the month already shown and groups are loaded. Otherwise it clears the
 * groups and re-initialises the page for the new month. Most methods report exceptions through
 * RaygunHelper and return false, null or nothing instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Models.Calendar;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Calendar;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Calendar.Requests;
using ALRITRA.Core.DTOs.Calendar.Results;
using ALRITRA.Core.Models.Calendar;
using Xamarin.Forms;
using JaltaRix.Pages.Templates;

namespace JaltaRix.Pages.CalendarV2
{
    public partial class AgendaPage : ViewModelContentPage<AgendaPageViewModel>
    {
        /// <summary>
        /// Clamps the event to the displayed month, then emits one item per day. For example, an
        /// event from Mar 30 10:00 to Apr 2 15:00 shown in April starts at Apr 1. Apr 1 is neither
        /// its start date nor its end date, so it becomes a 00:00–23:59 item with the second flag
        /// set. Apr 2 is the end date, so it runs from 00:00 to 15:00 with the third flag set.
        /// </summary>
        public List<AgendaAppointment> CreateMultidayAppointments(CalendarEntryDTO original)
        {
            try
            {
                List<AgendaAppointment> newItems = new List<AgendaAppointment>();
                //create the copy of the selected appointment on each of the days it spans
                DateTime startTime =
                    original.StartTime.Date <= ViewModel.DisplayMonthStartTime
                        ? ViewModel.DisplayMonthStartTime
                        : original.StartTime.Date;
                DateTime endTime = original.EndTime.Date >= ViewModel.DisplayMonthEndTime
                    ? ViewModel.DisplayMonthEndTime
                    : original.EndTime.Date;
                // The loop includes endTime. If the event lies wholly outside the month, the
                // clamped start falls after the end and no items are produced.
                for (DateTime monthDay = startTime; monthDay <= endTime; monthDay = monthDay.AddDays(1))
                {
                    // The start-day check comes first, so an event whose start and end share a
                    // date takes this branch only.
                    if (monthDay == original.StartTime.Date)
                    {
                        //display for all events that start on this day
                        AgendaAppointment agendaAppointment = new AgendaAppointment(original, original.StartTime,
                            monthDay.AddHours(23).AddMinutes(59),
                            true, false, false);
                        newItems.Add(agendaAppointment);
                    }
                    else if (monthDay == original.EndTime.Date)
                    {
                        //display for all events that end on this day
                        AgendaAppointment agendaAppointment = new AgendaAppointment(original, monthDay,
                            original.EndTime,  false, false, true);
                        newItems.Add(agendaAppointment);
                    }
                    else
                    {
                        //display for all events that run all day
                        AgendaAppointment agendaAppointment = new AgendaAppointment(original, monthDay,
                            monthDay.AddHours(23).AddMinutes(59),
                            false, true, false);
                        newItems.Add(agendaAppointment);
                    }
                }

                return newItems;
            }
            catch
            {
                // Any exception gives an empty list and is not reported.
                return new List<AgendaAppointment>();
            }
        }

        public async Task<bool> GetCalendarEventsAsync()
        {
            try
            {
                // Entries are cleared before the request, so they stay empty if the fetch fails.
                ViewModel.CalendarEntries.Clear();

                // GetEventsForDateRange returns null on an exception; reading Success then throws,
                // and the catch below turns that into false.
                var result = await GetEventsForDateRange(ViewModel.DisplayMonthStartTime, ViewModel.DisplayMonthEndTime);

                if (!result.Success)
                    return result.Success;

                ViewModel.CalendarEntries.AddRange(result.Value.Events);

                return result.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// All work here is synchronous, so the returned task is already complete.
        /// </summary>
        private Task NavigateToMonth(DateTime monthDateTime, bool scrollToDay = false)
        {
            try
            {
                //check to see if we can just scroll to the event
                if (scrollToDay)
                {
                    // Scrolling is used only when the target is in the same month and year as the
                    // displayed start and groups are already built. Every other case falls through
                    // to a full reload.
                    if (monthDateTime.Month == ViewModel.DisplayMonthStartTime.Month)
                    {
                        if (monthDateTime.Year == ViewModel.DisplayMonthStartTime.Year)
                        {
                            if (ViewModel.AgendaDisplayGroups.Count != 0)
                            {
                                NavigateToEventGroup(monthDateTime);
                                return Task.CompletedTask;
                            }
                        }
                    }
                }

                // Existing groups are dropped before the month changes, so days from the previous
                // month are not shown.
                if (ViewModel.AgendaDisplayGroups != null && ViewModel.AgendaDisplayGroups.Count > 0)
                {
                    ViewModel.AgendaDisplayGroups.Clear();
                }

                SetDisplayMonth(monthDateTime);
                SetAgendaLoadingState(true);
                ResetViewModelData();
                ShowNotificationAlert();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

            return Task.CompletedTask;
        }

        private void NavigateToEventGroup(DateTime day)
        {
            try
            {
                if (ViewModel.AgendaDisplayGroups.Count == 0)
                {
                    return;
                }

                // Matching is by date only, so the time of day in the argument is ignored.
                AppointmentGroup appointmentGroup =
                    ViewModel.AgendaDisplayGroups.FirstOrDefault(x => x.GroupDateTime.Date == day.Date);

                if (appointmentGroup == null || appointmentGroup.Count == 0)
                {
                    return;
                }

                AgendaAppointment item = appointmentGroup.First();

                if (item == null)
                {
                    return;
                }

                // Centres the first appointment of that day's group in the agenda list.
                AgendaCollection.ScrollTo(item, position: ScrollToPosition.Center, animate: true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        
        private async Task<ApiRequestResult<GetEventsForRangeResult, GetEventsForRangeError>>
            GetEventsForDateRange(DateTime start, DateTime end)
        {
            try
            {
                // The range runs from 00:00:00 on the start day to 23:59:59 on the end day.
                // ConvertTimeToUtc treats Unspecified or Local values as local time. For example,
                // in a UTC−5 zone, Apr 1 00:00 becomes Apr 1 05:00 UTC.
                start = TimeZoneInfo.ConvertTimeToUtc(start.Date);
                end = TimeZoneInfo.ConvertTimeToUtc(end.Date.Add(new TimeSpan(23, 59, 59)));
                var request = new GetEventsForRangeRequest()
                {
                    StartTimeTicks = start.Ticks.ToString(),
                    EndTimeTicks = end.Ticks.ToString()
                };

                // The API takes the bounds as decimal strings of UTC ticks, not as DateTime
                // values.
                return await _calendarApiService.GetEventsForRangeAsync(request);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                // Callers receive null rather than a failed result and must handle that.
                return null;
            }
        }

        private async Task<bool> GetHasDeletedEvents()
        {
            try
            {
                // HasUnseenDeletedEvents is updated only on success. A failed request leaves its
                // previous value unchanged.
                var hasDeletedEventsRequestResult = await _calendarApiService.GetHasNewDeletedEventsAsync();
                if (!hasDeletedEventsRequestResult.Success)
                    return hasDeletedEventsRequestResult.Success;

                ViewModel.HasUnseenDeletedEvents = hasDeletedEventsRequestResult.Value.HasNewDeletedEvents;
                return hasDeletedEventsRequestResult.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// The handler is async void, so the try/catch keeps exceptions from escaping into the UI
        /// event loop.
        /// </summary>
        private async void InfoButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                await ShowIntroModal();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task ShowIntroModal()
        {
            try
            {
                // The popup shows a fixed title and description together with the how-to link from
                // AppSettings.
                var popupPage = new VideoPopupPage(new IntroPopupStep("", "Calendar",
                    "The Shared Calendar helps you plan, coordinate, and get organized. Manage custody schedules and appointments to keep both parents in sync.", AppSettings.CalendarHowToUrl));

                await ShowPopupPageAsync(popupPage);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
