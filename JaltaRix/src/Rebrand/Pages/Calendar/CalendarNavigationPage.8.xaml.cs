/*
 * Code-behind for a page whose XAML is compiled at build time, typed by its view model through the
 * generic base page.
 */
using JaltaRix.Rebrand.ViewModels.Features.Calendar;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarNavigationPage : BasePage<CalendarNavigationPageViewModel>
    {
        public CalendarNavigationPage()
        {
            // Builds the XAML-declared elements; anything touching them must come after this call.
            InitializeComponent();
        }
    }
}
