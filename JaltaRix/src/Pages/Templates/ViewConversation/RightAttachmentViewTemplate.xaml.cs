/*
 * Code-behind for a Xamarin.Forms list cell whose layout is defined in build-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.ViewConversation
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RightAttachmentViewTemplate : ViewCell
    {
        public RightAttachmentViewTemplate ()
        {
            // Builds the XAML-declared views; without this call the cell has no content.
            InitializeComponent ();
        }
    }
}
