/*
 * Code-behind for a Xamarin.Forms list cell whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.ViewConversation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RightVideoVoicemailTemplate : ViewCell
    {

        public RightVideoVoicemailTemplate()
        {
            // Builds the XAML-declared child views; without it the cell renders empty.
            InitializeComponent();
        }
    }
}
