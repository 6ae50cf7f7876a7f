/*
 * Constructs the page from its compiled XAML markup, then runs Init and InitEvents, in that order.
 */
namespace JaltaRix.Rebrand.Pages.InfoLibrary;

using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CreateCardPage : BaseSubPage
{
    public CreateCardPage()
    {
        // This must run first, because element fields named in the XAML stay null until it builds
        // the page's visual tree.
        InitializeComponent();

        Init();
        InitEvents();
    }
}
