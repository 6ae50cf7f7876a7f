/*
 * Xamarin.Forms view cell whose layout comes entirely from its XAML, with no added behavior.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Vault
{
    public partial class AttachmentThumbFileViewCell : Xamarin.Forms.ViewCell
    {
        public AttachmentThumbFileViewCell()
        {
            // Builds the cell's views from the XAML markup.
            InitializeComponent();
        }
    }
}
