/*
 * Saves a colour chosen for a calendar event by sending its name to the calendar API; only a
 * successful reply updates the view model's colour name and, on the main thread, its display
 * colour.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Helpers;
using JaltaRix.Rebrand.ViewModels.Features.Calendar;
using JaltaRix.Rebrand.Xaml.Controls;
using ALRITRA.Core.DTOs.Calendar.Requests;
using ALRITRA.Core.DTOs.Calendar.Results;
using ALRITRA.Core.Enums;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Calendar
{
    public partial class EventDetailsPage : BaseSubPage<CalendarEventViewModel>
    {
        private async Task OnColorCategorySelected_Async(ColorCategory selectedColor)
        {
            try
            {
                var request = new SetEventColorRequest
                {
                    ItemId = ViewModel.ItemID,
                    Color = selectedColor.Name
                };
                var result = await _calendarApiService.SetEventColorAsync(request);
                // A null result or a false Success leaves the view model unchanged.
                if (result?.Success == true)
                {
                    ViewModel.Color = selectedColor.Name;
                    // Queued onto the main thread, whatever thread the await resumed on.
                    Device.BeginInvokeOnMainThread(() => ViewModel.DisplayColor = selectedColor.HexColor);
                }
            }
            catch (Exception e)
            {
                // Exceptions are reported and swallowed, so the caller never sees them.
                RaygunHelper.SendInBackground(e);
            }
        }
    }
}
