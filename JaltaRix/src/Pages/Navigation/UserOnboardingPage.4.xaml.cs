using JaltaRix.TPControls;
using JaltaRix.ViewModels.Navigation.UserOnboarding;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserOnboardingPage : ViewModelContentPage<UserOnboardingPageViewModel>
    {
    }
}
