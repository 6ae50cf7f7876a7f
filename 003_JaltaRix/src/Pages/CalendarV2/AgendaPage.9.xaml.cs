using JaltaRix.TPControls;
using JaltaRix.TPControls.Calendar;
using JaltaRix.ViewModels.Calendar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.CalendarV2
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaPage : ViewModelContentPage<AgendaPageViewModel>
    {

    }
}
