/*
 * Code-behind for a ViewCell whose content comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HighlightUserMessageTemplate : ViewCell
    {
        public HighlightUserMessageTemplate()
        {
            // Builds the cell's views from the XAML, so this must run before they are used.
            InitializeComponent();
        }
    }
}
