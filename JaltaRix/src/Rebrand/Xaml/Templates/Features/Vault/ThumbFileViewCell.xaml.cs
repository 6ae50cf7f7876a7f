/*
 * Displays a vault item as a list cell and hides the favorite icon for trashed, unstarred items
 * whenever the binding context changes. Tapping the options icon opens a VaultItemActionSheet for
 * the bound item. Tapping the favorite icon toggles the item's star through that sheet, unless the
 * item is trashed.
 */
using Acr.UserDialogs;
using FFImageLoading.Transformations;
using System;
using JaltaRix.Rebrand.Pages.Vault;
using ALRITRA.Core.Models.Vault;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Xaml.Templates.Features.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThumbFileViewCell : ViewCell
    {
        public ThumbFileViewCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var context = (VaultItem)this.BindingContext;
            if (context is VaultItem)
            {
                // An empty ResourceId hides the star, while every other case keeps the current
                // ResourceId rather than resetting it.
                VaultItemFavoriteIcon.ResourceId = context.IsTrashed && !context.IsStarred ? string.Empty : VaultItemFavoriteIcon.ResourceId;
            }
        }

        private void VaultItemOptionsIcon_SVGIconClickedEvent(object sender, EventArgs e)
        {
            var page = new VaultItemActionSheet((VaultItem)this.BindingContext);
            page.OpenActionSheet();
        }

        private async void VaultItemFavoriteIcon_SVGIconClickedEvent(object sender, EventArgs e)
        {
            var item = (VaultItem)BindingContext;

            // Trashed items ignore star taps, whether or not the icon was hidden above.
            if (item.IsTrashed)
            {
                return;
            }

            var page = new VaultItemActionSheet(item);
            await page.ToggleVaultItemStarAsync();
        }
    }
}
