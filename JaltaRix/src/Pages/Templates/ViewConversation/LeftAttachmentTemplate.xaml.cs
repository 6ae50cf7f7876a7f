/*
 * Code-behind for a conversation list cell whose whole layout comes from compiled XAML loaded by
 * the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Templates.ViewConversation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeftAttachmentTemplate : ViewCell
    {
        public LeftAttachmentTemplate()
        {
            InitializeComponent();
        }
    }
}
