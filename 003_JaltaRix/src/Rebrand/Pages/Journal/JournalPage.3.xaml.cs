using JaltaRix.Rebrand.Constants;
using JaltaRix.Rebrand.Helpers;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.ViewModels.Features.Journal;
using JaltaRix.Rebrand.Xaml.Misc;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Journal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JournalPage : BasePage<JournalPageViewModel>
    {

    }
}
