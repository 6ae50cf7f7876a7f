using JaltaRix.TPControls;
using JaltaRix.ViewModels.Calendar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.CalendarV2
{
    public partial class AgendaPage : ViewModelContentPage<AgendaPageViewModel>
    {

    }
}
