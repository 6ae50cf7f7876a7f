/*
 * Shows the display amount and payment method for settling a negative balance and, once confirmed,
 * sends one transfer-to-wallet request through the money transfer API service. The constructor
 * stores the caller's values, builds the XAML and then fills the labels. The confirm handler reads
 * the customer's negative balance and funding sources from the shared MoneyTransferManager. On
 * success it sets cache flags and closes the popup; callers can read PaymentSuccessful afterwards.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Rebrand.Xaml.Components;
using Xamarin.Forms.Xaml;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;

namespace JaltaRix.Rebrand.Pages.Payments.NegativeDwollaBalance
{
    public partial class ConfirmNegativeBalancePaymentPopup : BaseBCPopupPage
    {
        public string Amount { get; set; }
        public string PaymentMethod { get; set; }
        /// <summary>
        /// This decimal is what the request sends; Amount is only display text, and the two are
        /// passed in separately without any check that they match.
        /// </summary>
        public decimal AmountNegative { get; set; }
        public int SelectedFundingSourceId { get; set; }
        public MoneyTransferManager MtManager { get; set; }
        public bool PaymentSuccessful { get; set; }
        private readonly MoneyTransferApiService _moneyTransferApiService;
        private readonly Guid _transferKey = Guid.NewGuid();

        public ConfirmNegativeBalancePaymentPopup(MoneyTransferManager mtManager, decimal amountNegative,  
            string amount, string paymentMethod, int fundingSourceId)
        {
            // The service comes from the app-wide provider rather than being passed in.
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
            Amount = amount;
            PaymentMethod = paymentMethod;
            MtManager = mtManager;
            AmountNegative = amountNegative;
            SelectedFundingSourceId = fundingSourceId;
            // This has to run before SetLabels, because the named labels only exist after it;
            // otherwise SetLabels would only report the exception it hits.
            InitializeComponent();
            SetLabels();
        }

        private void SetLabels()
        {
            try
            {
                AmountLabel.Text = Amount;
                PaymentMethodLabel.Text = PaymentMethod;
                FinalMemoLabel.Text = "By selecting “confirm payment,” you agree to pay " + Amount +
                                      " to DraneVel to resolve the negative Dwolla balance on your account.";
                ConfirmRequestButton.Text = "Confirm payment of " + Amount;
            }
            catch (Exception e)
            {
                // The failure is only reported, so the popup still opens with whichever labels
                // were already set.
                RaygunHelper.SendInBackground(e);
            }
        }

        private async void ServiceFeePopup_Tapped(object sender, EventArgs e)
        {
            try
            {
                await UserDialogs.Instance.AlertAsync("Balance payments do not have a service fee.", string.Empty, "Okay");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        
        private async void ConfirmRequestButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                ShowPopupLoadingSpinner();
                // Key is created once per popup, so repeated taps send the same key and the
                // service can match them to the first request.
                var result = await _moneyTransferApiService.CreateTransferToWalletAsync(new CreateTransferToWalletRequest
                {
                    NegativeBalanceId = MtManager.Customer.Balance.NegativeBalance.Id,
                    Key = _transferKey,
                    Amount = AmountNegative,
                    SourceFundingSourceId = SelectedFundingSourceId,
                    ExternalSourceFundingSourceId = MtManager.FundingSources.FirstOrDefault(x=> x.Id == SelectedFundingSourceId).ExternalId
                });

                if (result.Success)
                {
                    PaymentSuccessful = true;
                    // These flags tell other screens to reload the negative balance and the
                    // transfer list.
                    App.SetMemoryCache("refreshNegativeBalance", true);
                    App.SetMemoryCache("refreshMoneyTransfers", true);
                    await ClosePopup();
                }
                else
                {
                    // The popup stays open, so a retry reuses the same transfer key.
                    ShowErrorAlert("", result.ErrorMessage);
                }
                
                ClearPopupLoadingSpinner();
            }
            catch (Exception ex)
            {
                // Any exception is reported and the popup closes with PaymentSuccessful still
                // false.
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
                await ClosePopup();
            }
        }

        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }
    }
}
