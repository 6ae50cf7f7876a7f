/*
 * Code-behind for a Xamarin.Forms list cell whose XAML layout is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConversationSearchResultTemplate : Xamarin.Forms.ViewCell
    {
        public ConversationSearchResultTemplate()
        {
            // Builds the XAML-declared views; run it before touching any named element.
            InitializeComponent();
        }
    }
}
