/*
 * Popup page that builds its layout from XAML and closes itself when either the header's close
 * control or the OK button is tapped.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using System;
using JaltaRix.Controls.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Account.PlanDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppleSubscriptionPopup : BasePopupPage
    {
        public AppleSubscriptionPopup()
        {
            // Builds the XAML-declared layout.
            InitializeComponent();
        }

        /// <summary>
        /// Async void so it can serve as an event handler.
        /// </summary>
        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }

        private async void OkayButton_Clicked(object sender, EventArgs e)
        {
            await ClosePopup();
        }
    }
}
