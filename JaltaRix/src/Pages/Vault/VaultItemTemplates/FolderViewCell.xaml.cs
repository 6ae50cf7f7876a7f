/*
 * A list cell that opens an item options popover for its bound vault item when its options element
 * is tapped.
 */
using JaltaRix.Classes.Navigation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Vault.VaultItemTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FolderViewCell : ViewCell
    {
        public FolderViewCell()
        {
            InitializeComponent();
        }

        async void OptionsTapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // If the binding context is not a VaultItem, the cast passes null to the popover.
            var page = new ItemOptionsPopover(this.BindingContext as ALRITRA.Core.Models.Vault.VaultItem);

            await NavigationHelper.PushPopupAsync(page);
        }
    }
}
