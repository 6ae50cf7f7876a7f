using JaltaRix.Rebrand.ViewModels;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Calling
{
    [XamlFilePath("Rebrand\\Pages\\Communication\\Calling\\CallingHistoryPage.xaml")]
    public partial class CallingHistoryPage : Xaml.Controls.BasePage<CallingHistoryPageViewModel>
    {
    }
}
