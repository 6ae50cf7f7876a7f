/*
 * A list cell whose layout is defined in its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserAttachmentTemplate : ViewCell
    {
        public UserAttachmentTemplate()
        {
            // Builds the XAML-declared content; without this call the cell has no view.
            InitializeComponent();
        }
    }
}
