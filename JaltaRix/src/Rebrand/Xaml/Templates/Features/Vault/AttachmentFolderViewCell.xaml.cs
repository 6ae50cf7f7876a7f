/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes entirely from its paired XAML.
 */
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Separators;
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Vault
{
    public partial class AttachmentFolderViewCell : ViewCell
    {
        public AttachmentFolderViewCell()
        {
            // XAML-defined content exists only after this call.
            InitializeComponent();
        }
    }
}
