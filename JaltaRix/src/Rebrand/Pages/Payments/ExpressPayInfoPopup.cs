/*
 * Displays a popup whose layout comes from compiled XAML, and closes it through the inherited
 * close routine when its header close handler runs.
 */
using System;
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpressPayInfoPopup : BaseBCPopupPage
    {
        public ExpressPayInfoPopup()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }

        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }
    }
}
