/*
 * Xamarin.Forms list cell whose content is defined entirely by its build-time compiled XAML
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.ViewConversation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RightThreadViewTemplate : ViewCell
    {
        public RightThreadViewTemplate()
        {
            // Builds the XAML-declared child views; without this call the cell shows nothing.
            InitializeComponent();
        }
    }
}
