/*
 * Popup page deriving from BasePopupPage, with its XAML compiled at build time and an empty
 * constructor.
 */
using JaltaRix.Controls.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsDebugPage : BasePopupPage
    {
        public SettingsDebugPage()
        {
        }
    }
}
