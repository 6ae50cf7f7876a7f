/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.Calling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CallTemplate : ViewCell
    {
        public CallTemplate()
        {
            // Builds the cell's views from that XAML; without this call the cell shows nothing.
            InitializeComponent();
        }
    }
}
