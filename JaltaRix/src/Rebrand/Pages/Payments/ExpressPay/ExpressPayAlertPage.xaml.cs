/*
 * Shows one of two layouts on an express pay intro screen, chosen once in the constructor. The
 * verified layout appears when the transfer data has funding sources and a default source with
 * express pay; otherwise the unverified layout appears. Each of the three button handlers first
 * records on the server that the intro was viewed, then replaces the navigation root with either
 * the bank accounts page or the verification status page. The manager passed in is kept only to
 * hand on to the bank accounts page.
 */
using System;
using System.Linq;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Rebrand.Pages.Payments.ManageBankAccounts;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments.ExpressPay
{
	[XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ExpressPayAlertPage : BasePage
    {
	    private MoneyTransferManager _mtm;
	    private readonly MoneyTransferApiService _moneyTransferApiService;
	    
	    /// <summary>
	    /// Set once in the constructor and read only by InitUI.
	    /// </summary>
	    private bool _hasPlaidVerifiedFundingSource;

	    public ExpressPayAlertPage (MoneyTransferManager moneyTransferData) : base(true, true, true, false)
        {
            InitializeComponent();
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
            _mtm = moneyTransferData;

            // With an empty FundingSources list the flag stays false, even if a default source
            // with express pay is set.
            if (moneyTransferData.FundingSources.Any())
            {
	            if (moneyTransferData.DefaultFundingSource != null && moneyTransferData.DefaultFundingSource.HasExpressPay)
	            {
		            _hasPlaidVerifiedFundingSource = true;
	            }
	            else
	            {
		            _hasPlaidVerifiedFundingSource = false;
	            }
            }
            else
            {
	            _hasPlaidVerifiedFundingSource = false;
            }
            InitUI();
        }

        private void InitUI()
        {
	        // The two states toggle the same pair of layouts in opposite ways, so exactly one of
	        // them is visible.
	        if (_hasPlaidVerifiedFundingSource)
	        {
		        SetVerifiedSourceState();
	        }
	        else
	        {
		        SetUnverifiedSourceState();
	        }
        }

        private void SetVerifiedSourceState()
        {
	        PlaidVerifiedSourceLayout.IsVisible = true;
	        UnverifiedSourceLayout.IsVisible = false;
        }

        private void SetUnverifiedSourceState()
		{
			PlaidVerifiedSourceLayout.IsVisible = false;
			UnverifiedSourceLayout.IsVisible = true;
		}

		private async void GetStartedButton_Clicked(object sender, EventArgs e)
		{
			// Navigation runs only after the update call completes; if that call throws, the
			// handler stops before navigating.
			await _moneyTransferApiService.UpdateCustomerExpressPayIntroLastViewedAsync().ConfigureAwait(false);
			SetRootNavigationPage(new BankAccountsPage(_mtm, false));
		}

		private async void LaterButton_Clicked(object sender, EventArgs e)
		{
			await _moneyTransferApiService.UpdateCustomerExpressPayIntroLastViewedAsync().ConfigureAwait(false);
			SetRootNavigationPage(new VerificationStatusPage());
		}

		private async void GotItButton_Clicked(object sender, EventArgs e)
		{
			// Same path as the Later button: record the view, then open the verification status
			// page.
			await _moneyTransferApiService.UpdateCustomerExpressPayIntroLastViewedAsync().ConfigureAwait(false);
			SetRootNavigationPage(new VerificationStatusPage());
		}
	}
}
