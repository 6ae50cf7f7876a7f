/*
 * A list cell for a vault file entry whose options tap opens an item options popover for the
 * cell's bound item.
 */
using System;
using Xamarin.Forms;

namespace JaltaRix.Pages.Vault.VaultItemTemplates
{
    public partial class FileViewCell : ViewCell
    {
        public FileViewCell()
        {
            InitializeComponent();
        }

        private async void OptionsTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The cast throws if BindingContext holds anything other than a VaultItem.
            await JaltaRix.Classes.Navigation.NavigationHelper.PushPopupAsync(new ItemOptionsPopover((ALRITRA.Core.Models.Vault.VaultItem)base.BindingContext, false), false, false, false);
        }
    }
}
