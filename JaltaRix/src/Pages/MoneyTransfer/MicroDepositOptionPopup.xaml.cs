/*
 * Asks whether to use micro-deposits. Continue sets EnableMicroDeposits to true and then closes,
 * while Close leaves the flag unchanged, so the caller can read the flag after the popups are
 * gone.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MicroDepositOptionPopup
    {
        public bool EnableMicroDeposits { get; set; }
        public MicroDepositOptionPopup()
        {
            InitializeComponent();
        }

        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            // PopAllAsync dismisses every open popup, not only this one.
            await PopupNavigation.Instance.PopAllAsync();
        }

        private async void ContinueButton_Clicked(object sender, EventArgs e)
        {
            // Set before popping so the flag already holds true once the popups are dismissed.
            EnableMicroDeposits = true;
            await PopupNavigation.Instance.PopAllAsync();
        }
    }
}
