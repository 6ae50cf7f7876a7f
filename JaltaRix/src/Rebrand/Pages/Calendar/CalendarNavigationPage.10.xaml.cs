/*
 * Declares the calendar navigation page, whose XAML is compiled at build time, and ties it to its
 * view model type through the generic base page.
 */
using JaltaRix.Rebrand.ViewModels.Features.Calendar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Components;

namespace JaltaRix.Rebrand.Pages.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarNavigationPage : BasePage<CalendarNavigationPageViewModel>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CalendarNavigationPage()
        {
            // Builds the visual tree from the page's XAML, so named elements are available only
            // after this call.
            InitializeComponent();
        }
    }
}
