/*
 * Shows an introduction page in one of two states, picked once when it is built: the verified view
 * if the passed manager has funding sources and its default source has HasExpressPay, otherwise
 * the unverified view. Every button first awaits the API call that records the intro as last
 * viewed, then replaces the root navigation page.
 */
using System;
using System.Linq;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Pages.MoneyTransfer.FundingSources;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer.ExpressPay {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpressPayNotificationPage : BaseContentPage {
        /// <summary>
        /// The same manager object is passed on to FundingSourcesPage by the Get Started button.
        /// </summary>
        private MoneyTransferManager _moneyTransferManager;
        private readonly MoneyTransferApiService _moneyTransferApiService;
        /// <summary>
        /// Set only in the constructor and read once by InitUI.
        /// </summary>
        private bool _hasPlaidVerifiedFundingSource;

        public ExpressPayNotificationPage(MoneyTransferManager moneyTransferData) : base(true, false) {
            InitializeComponent();

            _moneyTransferApiService =
                    Startup.ServiceProvider.GetService<MoneyTransferApiService>();

            _moneyTransferManager = moneyTransferData;

            // An empty list gives false even when a default source is set, and a null default also
            // gives false.
            if (moneyTransferData.FundingSources.Any()) {
                if (moneyTransferData.DefaultFundingSource != null &&
                    moneyTransferData.DefaultFundingSource.HasExpressPay) {
                    _hasPlaidVerifiedFundingSource = true;
                }
                else {
                    _hasPlaidVerifiedFundingSource = false;
                }
            }
            else {
                _hasPlaidVerifiedFundingSource = false;
            }

            // Runs after InitializeComponent because it sets the visibility of views declared in
            // the XAML.
            InitUI();
        }

        private void InitUI() {
            if (_hasPlaidVerifiedFundingSource) {
                SetVerifiedSourceState();
            }
            else {
                SetUnverifiedSourceState();
            }
        }

        /// <summary>
        /// Both views are set together so that only one of them is visible.
        /// </summary>
        private void SetVerifiedSourceState() {
            PlaidVerifiedSourceView.IsVisible = true;
            UnverifiedSourceView.IsVisible = false;
        }

        private void SetUnverifiedSourceState() {
            PlaidVerifiedSourceView.IsVisible = false;
            UnverifiedSourceView.IsVisible = true;
        }

        private async void GetStartedButton_Clicked(object sender, EventArgs e) {
            // Navigation happens only after this call completes, so if it throws, the page stays.
            await _moneyTransferApiService.UpdateCustomerExpressPayIntroLastViewedAsync()
                .ConfigureAwait(false);

            SetRootNavigationPage(new FundingSourcesPage(_moneyTransferManager));
        }

        /// <summary>
        /// Does the same as GotItButton_Clicked: records the view, then goes to LandingPage.
        /// </summary>
        private async void LaterButton_Clicked(object sender, EventArgs e) {
            await _moneyTransferApiService.UpdateCustomerExpressPayIntroLastViewedAsync()
                .ConfigureAwait(false);

            SetRootNavigationPage(new LandingPage());
        }

        private async void GotItButton_Clicked(object sender, EventArgs e) {
            await _moneyTransferApiService.UpdateCustomerExpressPayIntroLastViewedAsync()
                .ConfigureAwait(false);

            SetRootNavigationPage(new LandingPage());
        }
    }
}
