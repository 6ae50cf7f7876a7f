/*
 * Code-behind for a list cell whose layout comes from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.ViewConversation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RightVideoCallTemplate : ViewCell
    {
        public RightVideoCallTemplate()
        {
            // Loads the XAML-defined views into this cell; without this call the cell has no
            // content.
            InitializeComponent();
        }
    }
}
