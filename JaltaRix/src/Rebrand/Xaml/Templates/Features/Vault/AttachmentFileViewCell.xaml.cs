/*
 * A list cell whose content comes entirely from its XAML markup.
 */
using Xamarin.Forms;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Vault
{
    public partial class AttachmentFileViewCell : ViewCell
    {
        public AttachmentFileViewCell()
        {
            // Builds the cell's controls from the markup; without it the cell is empty.
            InitializeComponent();
        }
    }
}
