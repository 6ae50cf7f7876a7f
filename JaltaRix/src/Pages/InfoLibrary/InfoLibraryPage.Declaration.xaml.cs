using System.Runtime.CompilerServices;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.InfoLibrary;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.InfoLibrary;

public partial class InfoLibraryPage : ViewModelContentPage<InfoLibraryPageViewModel>
{
}
