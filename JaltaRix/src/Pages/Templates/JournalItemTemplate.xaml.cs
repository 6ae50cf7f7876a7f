/*
 * Code-behind for a list cell whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JournalItemTemplate : ViewCell
    {
        public JournalItemTemplate()
        {
            // Builds the cell's views from the XAML; without this call the cell stays empty.
            InitializeComponent();
        }
    }
}
