/*
 * Shows the details of one money transfer or request by binding sections of the page to the list
 * item, the funding source and the manager. All setup happens in the constructor, which shows and
 * binds sections based on whether the item came from a transfer or a request and whether it clears
 * as express.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Managers.MoneyTransfer;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using JaltaRix.Models.MoneyTransfer;
using System.Globalization;

namespace JaltaRix.Pages.MoneyTransfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestAndTransferDetailsPage : ContentPage
    {
        private MoneyTransferManager MoneyTransferData { get; set; }
        private ListViewModel ViewModel { get; set; }
        private GetMoneyTransferFundingSourceResponse FundingSource { get; set; }

        public RequestAndTransferDetailsPage(ListViewModel model, MoneyTransferManager mtd, GetMoneyTransferFundingSourceResponse fundingSource)
        {
            InitializeComponent();
            ViewModel = model;
            MoneyTransferData = mtd;
            DetailsLayout.BindingContext = ViewModel;


            if (model?.Transfer?.ClearingType == ALRITRA.Core.Models.MoneyTransfer.MoneyTransferClearingType.Express)
            {
                ExpressPayIndicator.IsVisible = true;
            }

            // With no funding source, FundingSource stays null and BankLayout gets no context
            // here.
            if (fundingSource != null)
            {
                FundingSource = fundingSource;
                BankLayout.BindingContext = FundingSource;
            }

            if (model.IsTransferSource)
            {
                AmountFeeTotalLayout.IsVisible = true;
                AmountFeeTotalLayout.BindingContext = model;
            }

            if (model.IsRequestSource)
            {
                // The "viewed" line appears only once ViewedWhen has a value; otherwise it stays
                // hidden.
                if (model.Request.ViewedWhen.HasValue)
                {
                    ViewedByLayout.IsVisible = true;
                    // The format string joins the current culture's short date pattern with a
                    // literal " @ " and a 12-hour time with an AM/PM designator.
                    ViewedByLabel.Text = "Viewed by " + MoneyTransferData.CoparentName + 
                        " at " + model.Request.ViewedWhen.Value.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " @ h:mm tt");
                }
            }
        }
    }
}
