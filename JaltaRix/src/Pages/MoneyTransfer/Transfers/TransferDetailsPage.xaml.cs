/*
 * Shows one money transfer's details by binding the transfer model to the details layout and the
 * funding source to the bank layout. The constructor makes every visibility choice once, from the
 * transfer's clearing type, status and source flag.
 */
using JaltaRix.Models.MoneyTransfer;
using JaltaRix.Pages.Templates.MoneyTransfer.Transfers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Helpers;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;

namespace JaltaRix.Pages.MoneyTransfer.Transfers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferDetailsPage : ContentPage
    {
        ListViewModel Transfer { get; set; }
        GetMoneyTransferFundingSourceResponse FundingSource { get; set; }

        public TransferDetailsPage(ListViewModel model, GetMoneyTransferFundingSourceResponse fundingSource)
        {
            InitializeComponent();
            Transfer = model;
            FundingSource = fundingSource;
            this.TransferDetailsLayout.BindingContext = Transfer;
            this.BankLayout.BindingContext = FundingSource;
            // Visibility is only ever switched on here, so any other clearing type keeps the
            // indicator's visibility as declared in XAML.
            if (Transfer?.Transfer?.ClearingType == MoneyTransferClearingType.ExpressPay)
                this.ExpressPayIndicator.IsVisible = true;

            // Amount, fee and total get their binding context only when shown.
            if (model.IsTransferSource)
            {
                this.AmountFeeTotalLayout.IsVisible = true;
                this.AmountFeeTotalLayout.BindingContext = Transfer;
            }

            // Assigned in both cases, so the reason is hidden unless a source-side transfer has
            // failed.
            this.FailureReasonStackLayout.IsVisible = model.Transfer.Status == MoneyTransferStatus.Failed && model.IsTransferSource;
        }
    }
}
