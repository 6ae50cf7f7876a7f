/*
 * Shows the user's money-transfer activity: it reloads the customer, funding sources, transfers,
 * requests, scheduled payments and wallet transfers into the view model's MoneyTransferManager,
 * then rebuilds the bound collection from that data. Loading runs once per page instance, through
 * InitPage on the first appearance. After that, MessagingCenter messages on Application.Current
 * drive sorting, filtering, refreshing and navigation to the upgrade page. Each handler changes
 * view-model state and then reprocesses the data already held. Exceptions are reported to Raygun
 * instead of propagating, except where noted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FFImageLoading.Work;
using JaltaRix.Data;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Rebrand.Pages.Payments.ManageBankAccounts;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Helpers;
using JaltaRix.Rebrand.Pages.IntroPopups;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Services;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.MoneyTransfer;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using Console = System.Console;

namespace JaltaRix.Rebrand.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentsPage : BasePage<PaymentsPageViewModel>
    {
        /// <summary>
        /// Resolved from Startup.ServiceProvider by both constructors rather than passed in; every
        /// API fetch below goes through it.
        /// </summary>
        private readonly MoneyTransferApiService _moneyTransferApiService;
        
        public PaymentsPage() : base(true) 
        { 
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
            InitializeComponent();
        }

        /// <summary>
        /// Attaches the caller's manager so this page fills, and later reads, that same shared
        /// instance.
        /// </summary>
        public PaymentsPage(MoneyTransferManager moneyTransferManager) : base(true, true, true)
        {
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
            InitializeComponent();
            this.ViewModel.MoneyTransferManager = moneyTransferManager;
        }

        /// <summary>
        /// Because InitPage only runs before the first appearance completes, returning from a
        /// pushed page such as BankAccountsPage does not refetch; a new load needs the
        /// RefreshPayments message.
        /// </summary>
        protected override void OnAppearing()
        {
            // Do not reload from API if already loaded
            if (!FirstOnAppearingComplete)
            {
                InitPage();
            }
            base.OnAppearing();
        }

        protected override void InitPage()
        {
            UpdatePageUIFromState();
            GetDataFromAPI();
        }

        protected override void InitViewModel()
        {
            ViewModel = new PaymentsPageViewModel();
        }

        private async void PageHeader_InfoIconEvent(object sender, EventArgs e)
        {
            try
            {
                var popup = new PaymentsInfoPopup();
                await ShowPopupPageAsync(popup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void PageHeader_ActionIcon1Event(object sender, EventArgs e)
        {
            try
            {
                // Hands over the same MoneyTransferManager, so both pages work on one set of
                // loaded data.
                await PushPageAsync(new BankAccountsPage(ViewModel.MoneyTransferManager), false); 
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public override void SubscribeToEvents()
        {
            // MessagingCenter runs these async lambdas without awaiting them, so each target
            // method catches and reports its own exceptions.
            MessagingCenter.Subscribe<Application, PaymentSortDirection>(Application.Current, "SetSortingDirection", async (sender, param) => await SetSortingDirection_Async(param));
            MessagingCenter.Subscribe<Application, PaymentFilterType>(Application.Current, "SetFilterType", async (sender, param) => await SetFilterType_Async(param));
            MessagingCenter.Subscribe<Application, int>(Application.Current, "RefreshPayments", async (sender, param) => await RefreshPayments_Async());

            // The int payload of this message is ignored, as it is for RefreshPayments.
            MessagingCenter.Subscribe<Application, int>(Application.Current, "NavigateToUpgradePage", async (sender, param) => await NavigateToUpgradePage_Async());
        }

        private async Task NavigateToUpgradePage_Async()
        {
            await PushSubPageAsync(new JaltaRix.Rebrand.Pages.Account.PlanDetails.ComparePlansPage(UserData.UserSubscriptionInfo, true, false, false, false));
        }

        public override void UnsubscribeFromEvents()
        {
            // MessagingCenter matches a subscription by message name together with sender and
            // argument types, so each generic pair here must equal the one used in
            // SubscribeToEvents or the handler stays registered.
            MessagingCenter.Unsubscribe<Application, PaymentSortDirection>(Application.Current, "SetSortingDirection");
            MessagingCenter.Unsubscribe<Application, PaymentFilterType>(Application.Current, "SetFilterType");
            MessagingCenter.Unsubscribe<Application, int>(Application.Current, "RefreshPayments");
            MessagingCenter.Unsubscribe<Application, int>(Application.Current, "NavigateToUpgradePage");
        }

        public async Task SetSortingDirection_Async(PaymentSortDirection direction)
        {
            try
            {
                // Only the direction changes; the data already loaded is reprocessed without
                // calling the API.
                ViewModel.SortDirection = direction;
                await ProcessViewModelAndUpdateUI_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public async Task SetFilterType_Async(PaymentFilterType type)
        {
            try
            {
                // The filter also applies only to the data already loaded, with no refetch.
                ViewModel.FilterType = type;

                // Any type other than None counts as an active filter, and the action bar switches
                // to the purple icon to show it.
                if (type == PaymentFilterType.None)
                {
                    ViewModel.TypeFilterEnabled = false;
                    PaymentsActionBar.ActionItem1ResourceId = "icons-fa-filter-slider.svg";
                }
                else
                {
                    ViewModel.TypeFilterEnabled = true;
                    PaymentsActionBar.ActionItem1ResourceId = "filter-slider-purple.svg";
                }

                await ProcessViewModelAndUpdateUI_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Get, Update and Reset all run the same full clear-and-fetch; the update/reset difference
        /// only matters later, in ProcessViewModelData_Async.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                return await GetPayments_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public override async Task<bool> UpdateViewModelDataFromApi_Async()
        {
            try
            {
                return await GetPayments_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                return await GetPayments_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Has no try/catch of its own, so API exceptions reach the callers above, which report
        /// them and return false.
        /// </summary>
        public async Task<bool> GetPayments_Async()
        {
                return await ClearAndFetchMoneyTransferManagerData();
        }

        /// <summary>
        /// Runs from the RefreshPayments message; an exception from the fetch or the UI update is
        /// reported rather than rethrown. The message's int payload is ignored.
        /// </summary>
        public async Task RefreshPayments_Async()
        {
            try
            {
                await ClearAndFetchMoneyTransferManagerData();
                await ProcessViewModelAndUpdateUI_Async();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task<bool> ClearAndFetchMoneyTransferManagerData()
        {
            // The four lists are emptied before fetching, so a call that fails or returns null
            // leaves its list empty rather than stale.
            ViewModel.MoneyTransferManager.Transfers.Clear();
            ViewModel.MoneyTransferManager.Requests.Clear();
            ViewModel.MoneyTransferManager.ScheduledPayments.Clear();
            ViewModel.MoneyTransferManager.WalletTransfers.Clear();

            // Get customer information and funding sources
            ApiRequestResult<GetMoneyTransferCustomerResponse, GetCustomerError> customerResponse = await _moneyTransferApiService.GetCustomerAsync();
            
            // Customer is replaced only on a successful, non-null result; otherwise the previous
            // value is kept.
            if (customerResponse.Success && customerResponse.Value != null)
            {
                ViewModel.MoneyTransferManager.Customer = customerResponse.Value;
            }

            ApiRequestResult<List<GetMoneyTransferFundingSourceResponse>, GetFundingSourcesError> fundingSourcesResponse = await _moneyTransferApiService.GetFundingSourcesAsync();

            if (fundingSourcesResponse.Success && fundingSourcesResponse.Value != null)
            {
                // FundingSources is swapped for the new list instance, while the other four
                // collections keep their instances and receive AddRange, so holders of those
                // references see the new items.
                ViewModel.MoneyTransferManager.FundingSources = fundingSourcesResponse.Value;
            }

            // Get Transfers and Requests
            ApiRequestResult<List<GetMoneyTransferResponse>, GetTransfersError> transferResponse = await _moneyTransferApiService.GetTransfersAsync();

            if (transferResponse.Success && transferResponse.Value != null)
            {
                ViewModel.MoneyTransferManager.Transfers.AddRange(transferResponse.Value);
            }

            ApiRequestResult<List<GetMoneyTransferRequestResponse>, GetTransferRequestsError> transferRequestsResponse = await _moneyTransferApiService.GetTransferRequestsAsync();

            if (transferRequestsResponse.Success && transferRequestsResponse.Value != null)
            {
                ViewModel.MoneyTransferManager.Requests.AddRange(transferRequestsResponse.Value);
            }

            ApiRequestResult<List<GetMoneyTransferScheduledPaymentResponse>, GetScheduledPaymentsError> transferScheduledResponse = await _moneyTransferApiService.GetScheduledPaymentsAsync();

            if (transferScheduledResponse.Success && transferScheduledResponse.Value != null)
            {
                ViewModel.MoneyTransferManager.ScheduledPayments.AddRange(transferScheduledResponse.Value);                
            }

            ApiRequestResult<List<GetMoneyTransferResponse>, GetTransfersToWalletError> transfersWalletResponse = await _moneyTransferApiService.GetWalletTransfersAsync();

            if (transfersWalletResponse.Success && transfersWalletResponse.Value != null)
            {
                ViewModel.MoneyTransferManager.WalletTransfers.AddRange(transfersWalletResponse.Value);
            }

            // Returns true whenever no exception escapes, even if every individual request
            // reported failure.
            return true;
        }

        public override async Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            // insertAtTop is never passed, so it stays false on this path.
            await ProcessOrUpdateCollectionViewModelData(isUpdate, isReset);
        }

        private async Task ProcessOrUpdateCollectionViewModelData(bool isUpdate = false, bool isReset = false, bool insertAtTop = false)
        {
            try
            {
                // Only update and reset are marshalled to the main thread. For example,
                // isReset=true clears CollectionViewSource and then processes; isUpdate=true alone
                // processes without clearing; both false runs on the calling thread.
                if (isUpdate || isReset)
                {
                    await Device.InvokeOnMainThreadAsync(() =>
                    {
                        if (isReset)
                        {
                            ViewModel.CollectionViewSource.Clear();
                        }

                        ProcessApiDataToCollectionViewModelData();
                    });
                }
                else
                {
                    ProcessApiDataToCollectionViewModelData();
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown inside the main-thread lambda surface through the awaited task
                // and are reported here too.
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
