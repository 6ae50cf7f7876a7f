using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.ViewModels.Features.InfoLibrary;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    public partial class InfoLibraryPage : BasePage<InfoLibraryPageViewModel>
    {
	}
}
