/*
 * Popup offering an upgrade: the header's close tap dismisses it, while the upgrade button records
 * the tap, pops sub-pages, then broadcasts a request to open the upgrade page.
 */
using JaltaRix.Rebrand.Xaml.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpressPayUpgradePopup : BaseBCPopupPage
    {
        public ExpressPayUpgradePopup()
        {
            InitializeComponent();
        }

        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }

        private async void UpgradeButton_Clicked(object sender, System.EventArgs e)
        {
            _eventTrackingService.TrackPaymentsCtaUpgrade();

            // Awaited first, so the sub-page stack is popped before the upgrade navigation message
            // is sent.
            await _mainNavigationService.PopSubPagesAsync();

            MessagingCenter.Send<Application, int>(Application.Current, "NavigateToUpgradePage", 0);
        }
    }
}
