/*
 * Provides a parameterless constructor for the event details page that only builds its
 * XAML-declared layout.
 */
using Acr.UserDialogs;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.ViewModels.Features.Calendar;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Calendar
{
    public partial class EventDetailsPage : BaseSubPage<CalendarEventViewModel>
    {
        public EventDetailsPage()
        {
            // Builds the controls declared in the page's XAML; named elements are unset until this
            // runs.
            InitializeComponent();
        }
    }
}
