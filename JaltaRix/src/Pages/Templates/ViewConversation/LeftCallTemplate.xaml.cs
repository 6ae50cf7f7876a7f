/*
 * Code-behind for a list cell whose layout is XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.ViewConversation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeftCallTemplate : ViewCell
    {
        public LeftCallTemplate()
        {
            // Builds the cell's view tree from its XAML.
            InitializeComponent();
        }
    }
}
