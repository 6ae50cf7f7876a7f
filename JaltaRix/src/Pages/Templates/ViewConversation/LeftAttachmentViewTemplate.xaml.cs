/*
 * Declares a list cell whose visual content is defined in its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.ViewConversation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeftAttachmentViewTemplate : ViewCell
    {
        /// <summary>
        /// InitializeComponent builds the XAML-defined content; without it the cell would stay
        /// empty.
        /// </summary>
        public LeftAttachmentViewTemplate() => InitializeComponent();
    }
}
