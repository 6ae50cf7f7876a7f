/*
 * Lets a customer pay off a negative balance by choosing a funding source and creating a transfer
 * to the wallet. When the page appears it preselects a funding source, first the manager's most
 * recent one and otherwise its default one if no default error is flagged. It then fetches a
 * payment total for the manager's negative balance amount and binds the view model to the details
 * layout. The confirm button is visible only while a funding source id is set. Confirming sends
 * one transfer request keyed by a Guid fixed for the page's lifetime, and on success sets two
 * cache flags and pops the page.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Services.Api;
using System.Threading.Tasks;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;

namespace JaltaRix.Pages.MoneyTransfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayNegativeDwollaBalancePage : TPControls.BaseContentPage
    {
        readonly MoneyTransferApiService _moneyTransferApiService;
        /// <summary>
        /// Created once per page instance, so every confirm tap on this page sends the same Key
        /// value.
        /// </summary>
        readonly Guid _transferKey = Guid.NewGuid();

        MoneyTransferManager MtManager { get; set; }
        int? SelectedFundingSourceId { get; set; }

        PayNegativeDwollaBalanceViewModel ViewModel { get; set; } = new PayNegativeDwollaBalanceViewModel();

        public PayNegativeDwollaBalancePage(MoneyTransferManager mtManager, decimal amountNegative) : base(true)
        {
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();

            InitializeComponent();

            MtManager = mtManager;
            // This amount is what the transfer request sends, while the payment total is requested
            // for the manager's own negative balance amount.
            ViewModel.AmountNegative = amountNegative;
        }

        protected override async void OnAppearing()
        {
            SetupDefaultPayment();
            // Called before the await so the button already reflects any default selection while
            // the total loads; it is called again once loading finishes.
            SetConfirmPaymentButtonVisibility();

            // If the request threw, GetPaymentTotal returns null, result.Success then throws
            // inside the handler's try, the exception is reported, and PaymentTotal stays unset.
            HandleGetPaymentTotalResults(await GetPaymentTotal(MtManager.Customer.Balance.NegativeBalance.AmountNegative));

            Device.BeginInvokeOnMainThread(() =>
            {
                PageLoadingIndicator.IsVisible = false;
                DetailsLayout.IsVisible = true;
                SetConfirmPaymentButtonVisibility();

                // The binding context is assigned only after PaymentTotal may have been set, so
                // the details layout binds to the finished view model.
                DetailsLayout.BindingContext = ViewModel;
            });
        }

        async void SelectPaymentMethodButton_Clicked(object sender, EventArgs e)
        {
            if (SelectedFundingSourceId != null)
            {
                // Passing the current id lets the selection page know which source is already
                // chosen; with no selection the other constructor is used.
                await PushNavigationPage(new FundingSources.FundingSourcesSelectPage(this, MtManager, SelectedFundingSourceId.Value), false);
            }
            else
            {
                await PushNavigationPage(new FundingSources.FundingSourcesSelectPage(this, MtManager), false);
            }
        }

        async void ConfirmPaymentButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                ShowPopupLoadingSpinner("");

                // SelectedFundingSourceId.Value throws if no source is set, and ExternalId throws
                // if the id matches no entry in FundingSources; either exception lands in the
                // catch below.
                var requestModel = new CreateTransferToWalletRequest
                {
                    NegativeBalanceId = MtManager.Customer.Balance.NegativeBalance.Id,
                    Key = _transferKey,
                    Amount = ViewModel.AmountNegative,
                    SourceFundingSourceId = SelectedFundingSourceId.Value,
                    ExternalSourceFundingSourceId = MtManager.FundingSources.FirstOrDefault(x => x.Id == SelectedFundingSourceId.Value).ExternalId
                };

                var results = await _moneyTransferApiService.CreateTransferToWalletAsync(requestModel);

                if (results.Success)
                {
                    // Both cache flags are set before popping, so they are already in place when
                    // the previous page is shown again.
                    App.SetMemoryCache("refreshNegativeBalance", true);
                    App.SetMemoryCache("refreshMoneyTransfers", true);

                    await Navigation.PopAsync();
                }
                else
                {
                    ShowErrorAlert("", results.ErrorMessage);
                }

                // On success this runs only after PopAsync has completed.
                ClearPopupLoadingSpinner();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                ClearPopupLoadingSpinner();

                ShowErrorAlert("", "There was an issue processing your payment.");
            }
        }

        public void SetSelectedFundingSource(GetMoneyTransferFundingSourceResponse selectedFundingSource)
        {
            try
            {
                // A null argument keeps any earlier selection and its labels unchanged, but the
                // confirm button visibility is still recomputed.
                if(selectedFundingSource != null)
                {
                    SelectedFundingSourceId = selectedFundingSource.Id;
                    SelectPaymentMethodButton.IsVisible = false;
                    SelectedFundingSourceLayout.IsVisible = true;
                    SelectedFundingSourceLabel.Text = selectedFundingSource.Name;
                }

                SetConfirmPaymentButtonVisibility();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void SetConfirmPaymentButtonVisibility()
        {
            ConfirmPaymentButton.IsVisible = SelectedFundingSourceId != null;
        }

        void SetupDefaultPayment()
        {
            try
            {
                GetMoneyTransferFundingSourceResponse fundingSource = null;

                // GetMostRecentFundingSource returns whether a most recent source is available,
                // and only then is MostRecentFundingSource read.
                if (MtManager.GetMostRecentFundingSource())
                {
                    fundingSource = MtManager.MostRecentFundingSource;
                }
                else if (!MtManager.DefaultFundingSourceError)
                {
                    fundingSource = MtManager.DefaultFundingSource;
                }

                // When neither source applies, nothing is selected and the confirm button stays
                // hidden until the user picks one.
                if (fundingSource != null)
                {
                    SetSelectedFundingSource(fundingSource);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async Task<ApiRequestResult<GetPaymentTotalResponse, GetPaymentTotalError>> GetPaymentTotal(decimal amount)
        {
            try
            {
                // Exceptions are caught here and turned into a null result, so OnAppearing
                // continues and still shows the details layout.
                return await _moneyTransferApiService.GetPaymentTotalAsync(amount);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        void HandleGetPaymentTotalResults(ApiRequestResult<GetPaymentTotalResponse, GetPaymentTotalError> result)
        {
            try
            {
                // On an unsuccessful result PaymentTotal keeps its previous value and no error is
                // shown.
                if (result.Success)
                {
                    var value = result.Value;

                    ViewModel.PaymentTotal = value;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
