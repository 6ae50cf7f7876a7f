/*
 * Code-behind for a Xamarin.Forms page, typed to InfoLibraryPageViewModel through its generic
 * base, that only builds its compiled XAML layout.
 */
using JaltaRix.Pages.CommonPages;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.InfoLibrary;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.InfoLibrary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoLibraryPage : ViewModelContentPage<InfoLibraryPageViewModel>
    {
        public InfoLibraryPage() : base()
        {
            // Builds the controls declared in this partial class's XAML, after the base
            // constructor has run.
            InitializeComponent();
        }
    }
}
