/*
 * Shows one vault item in a list, hiding the favorite icon for trashed items that are not starred.
 * Taps on either icon build an action sheet around the bound item, which either opens the sheet or
 * toggles the item's star.
 */
using JaltaRix.Rebrand.Pages.Vault;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FileViewCell : ViewCell
    {
        public FileViewCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var item = BindingContext as ALRITRA.Core.Models.Vault.VaultItem;

            if(item != null)
            {
                // A trashed, unstarred item gets an empty ResourceId so no icon shows; in every
                // other case the icon keeps its current value.
                VaultItemFavoriteIcon.ResourceId = item.IsTrashed && !item.IsStarred ? string.Empty : VaultItemFavoriteIcon.ResourceId;
            }
        }

        private void VaultItemOptionsIcon_SVGIconClickedEvent(object sender, System.EventArgs e)
        {
            VaultItemActionSheet vaultItemActionSheet = new VaultItemActionSheet(BindingContext as ALRITRA.Core.Models.Vault.VaultItem);
            vaultItemActionSheet.OpenActionSheet();
        }

        private async void VaultItemFavoriteIcon_SVGIconClickedEvent(object sender, System.EventArgs e)
        {
            var item = this.BindingContext as ALRITRA.Core.Models.Vault.VaultItem;

            // The star of a trashed item cannot be changed from this cell, so the tap is ignored.
            if(item.IsTrashed)
            {
                return;
            }

            VaultItemActionSheet vaultItemActionSheet = new VaultItemActionSheet(item);
            await vaultItemActionSheet.ToggleVaultItemStarAsync();
        }
    }
}
