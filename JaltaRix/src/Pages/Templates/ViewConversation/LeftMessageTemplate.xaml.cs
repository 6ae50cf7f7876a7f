/*
 * Defines a list cell whose visual layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.ViewConversation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeftMessageTemplate : ViewCell
    {
        public LeftMessageTemplate()
        {
            // Builds the XAML-declared content; without this call the cell shows nothing.
            InitializeComponent();
        }
    }
}
