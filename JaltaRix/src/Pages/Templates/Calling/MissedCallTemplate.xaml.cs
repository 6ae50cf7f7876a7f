/*
 * A Xamarin.Forms list cell whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.Calling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissedCallTemplate : ViewCell
    {
        public MissedCallTemplate()
        {
            // Builds the XAML-declared children, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
