using System.Linq.Expressions;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using JaltaRix.Rebrand.Helpers;
using JaltaRix.Rebrand.ViewModels.Features.InfoLibrary;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    public partial class InfoLibraryPage : BasePage<InfoLibraryPageViewModel>
    {
    }
}
