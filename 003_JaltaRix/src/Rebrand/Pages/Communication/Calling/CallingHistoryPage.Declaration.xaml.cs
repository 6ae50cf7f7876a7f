using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Rebrand.Xaml.Controls;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    public partial class CallingHistoryPage : BasePage<CallingHistoryPageViewModel>
    {
    }
}
