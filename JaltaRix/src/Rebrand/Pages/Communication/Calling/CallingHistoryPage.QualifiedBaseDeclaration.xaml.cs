using JaltaRix.Rebrand.ViewModels;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    public partial class CallingHistoryPage : Xaml.Controls.BasePage<CallingHistoryPageViewModel>
    {
    }
}
