/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes from compiled XAML.
 */
using FFImageLoading.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.ViewConversation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RightAttachmentTemplate : ViewCell
    {

        public RightAttachmentTemplate()
        {
            // Builds the XAML-declared child views, so it must run before the cell displays
            // anything.
            InitializeComponent();
        }
    }
}
