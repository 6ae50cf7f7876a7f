using JaltaRix.Rebrand.ViewModels;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallingHistoryPage : BasePage<CallingHistoryPageViewModel>
    {
    }
}
