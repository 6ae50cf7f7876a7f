/*
 * Shows an informational popup whose close and okay buttons both dismiss it by clearing the whole
 * popup stack.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreAboutBankVerificationPopup : Rg.Plugins.Popup.Pages.PopupPage
	{
		public MoreAboutBankVerificationPopup()
		{
			InitializeComponent();
		}

        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Pops every open popup, animated, not just this one, so any popup beneath it also
            // closes.
            await PopupNavigation.Instance.PopAllAsync(true);
        }

        private async void OkayButton_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAllAsync(true);
        }
    }
}
