using System.Runtime.CompilerServices;
using JaltaRix.TPControls;
using Xamarin.Forms.Xaml;
using JaltaRix.ViewModels.InfoLibrary;

namespace JaltaRix.Pages.InfoLibrary;

public partial class InfoLibraryPage : ViewModelContentPage<InfoLibraryPageViewModel>
{
}
