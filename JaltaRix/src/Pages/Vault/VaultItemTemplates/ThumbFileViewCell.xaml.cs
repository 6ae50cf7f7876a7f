/*
 * List cell for a vault file thumbnail; tapping its options control opens an item options popup
 * for the bound vault item.
 */
using System;
using ALRITRA.Core.Models.Vault;
using JaltaRix.Classes.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Vault.VaultItemTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThumbFileViewCell : ViewCell
    {
        public ThumbFileViewCell()
        {
            InitializeComponent();
        }

        private async void OptionsTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // BindingContext must be a VaultItem or the cast throws; false is passed unchanged to
            // the popover.
            await NavigationHelper.PushPopupAsync(new ItemOptionsPopover((VaultItem)BindingContext, false));
        }
    }
}
