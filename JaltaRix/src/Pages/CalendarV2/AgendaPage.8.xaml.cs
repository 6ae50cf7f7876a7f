/*
 * Agenda page code-behind that loads its compiled XAML, then binds it to the base page's view
 * model.
 */
using JaltaRix.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.ViewModels.Calendar;

namespace JaltaRix.Pages.CalendarV2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaPage : TPControls.ViewModelContentPage<AgendaPageViewModel>
    {
        public AgendaPage()
        {
            InitializeComponent();
            // Without this, the page's XAML bindings have no source to read from.
            BindingContext = ViewModel;
        }
    }
}
