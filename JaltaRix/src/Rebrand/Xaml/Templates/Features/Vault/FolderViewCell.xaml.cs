/*
 * Displays one vault item in a list, with its binding context cast to VaultItem. When the binding
 * changes, the favorite icon is cleared for trashed, unstarred items. Tapping the options icon
 * opens a VaultItemActionSheet for the item, and tapping the favorite icon toggles its star
 * through that sheet unless the item is trashed.
 */
using System;

using JaltaRix.Rebrand.Pages.Vault;

using ALRITRA.Core.Models.Vault;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FolderViewCell : ViewCell
    {
        public FolderViewCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null context casts to null and is checked below, but a context of another type
            // makes this cast throw.
            VaultItem item = (VaultItem)BindingContext;

            if (item != null)
            {
                // An empty ResourceId hides the icon; any other item keeps the icon's current
                // ResourceId.
                VaultItemFavoriteIcon.ResourceId = (item.IsTrashed && !item.IsStarred) ? string.Empty : VaultItemFavoriteIcon.ResourceId;
            }
        }

        private void VaultItemOptionsIcon_SVGIconClickedEvent(object sender, EventArgs e)
        {
            VaultItemActionSheet vaultItemActionSheet = new VaultItemActionSheet((VaultItem)BindingContext);
            vaultItemActionSheet.OpenActionSheet();
        }

        private async void VaultItemFavoriteIcon_SVGIconClickedEvent(object sender, EventArgs e)
        {
            VaultItem vaultItem = (VaultItem)BindingContext;

            // Starring is refused for trashed items, so the tap does nothing here.
            if (vaultItem.IsTrashed) return;

            VaultItemActionSheet vaultItemActionSheet = new VaultItemActionSheet(vaultItem);
            await vaultItemActionSheet.ToggleVaultItemStarAsync();
        }
    }
}
