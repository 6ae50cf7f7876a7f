/*
 * Defines a list ViewCell whose content comes from XAML that is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CoparentDownloadedAttachmentTemplate : ViewCell
    {
        public CoparentDownloadedAttachmentTemplate()
        {
            // Builds the XAML-defined content; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
