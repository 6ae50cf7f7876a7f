/*
 * Saves a picked calendar color for the page's appointment on the server, then updates the local
 * color name and on-screen box only if the save succeeded.
 */
using System;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs.Calendar.Requests;
using Xamarin.Forms;

namespace JaltaRix.Pages.CalendarV2
{
    public partial class EventPage : BaseContentPage
    {
        private async void ShowChosenColor(object sender, CalendarColor color)
        {
            try
            {
                ShowPopupLoadingSpinner("");
                
                var request = new SetEventColorRequest
                {
                    Color = color.Name,
                    ItemId = Appointment.ItemID
                };
                var colorChangeResult = await SetEventColor(request);
                HandleSetEventColorResults(colorChangeResult);
                // A null result and a false or null Success all stop here, because `?.Success !=
                // true` is true in each case.
                if (colorChangeResult?.Success != true) return;
                    
                // Runs only after the server accepted the change, so a failed or missing result
                // leaves the local color unchanged.
                Appointment.ColorName = color.Name;
                // The box color is set through the main thread, where view changes belong.
                Device.BeginInvokeOnMainThread(() => EventColorBoxView.Color = color.HexColor);
            }
            catch (Exception exception)
            {
                // An async void method has no caller that could catch this, so failures are
                // reported here instead.
                RaygunHelper.SendInBackground(exception);
            }
        }
    }
}
