/*
 * Drives a bank-account management page: it loads funding sources through the view model's
 * MoneyTransferManager, builds the list shown to the user, and switches XAML layouts by page state
 * and by the customer's and coparent's verification status. Each fetch method stores the manager's
 * success flag in ViewModel.UpdatedFundingSources, and SetOrUpdatePage_UI reads that flag to
 * decide whether to rebuild the list. Remove and set-default calls go through
 * MoneyTransferApiService, and their handlers refetch funding sources before redrawing the list on
 * the main thread. Every step catches its own exceptions and reports them with SendInBackground
 * instead of letting them reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Helpers;
using ALRITRA.Core.Models.MoneyTransfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments.ManageBankAccounts
{
    public partial class BankAccountsPage : BasePage<BankAccountsPageViewModel>
    {
        /// <summary>
        /// The three true flags are passed straight to the base page constructor; fromPaymentsPage
        /// later decides whether the header's back button stays visible.
        /// </summary>
        public BankAccountsPage(MoneyTransferManager moneyTransferManager, bool fromPaymentsPage = false) : base(true, true, true)
        {
            // Resolved from the static service provider rather than injected, and used only for
            // the remove, set-default and coparent-notify calls.
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();

            InitializeComponent();

            // Relies on ViewModel already being non-null here, which the InitViewModel override
            // supplies; the manager is shared, so every later read of funding sources, transfers
            // and verification status goes through this one instance.
            ViewModel.MoneyTransferManager = moneyTransferManager;
            ViewModel.FromPaymentsPage = fromPaymentsPage;
        }

        protected override void InitViewModel()
        {
            ViewModel = new BankAccountsPageViewModel();
        }

        protected override void InitPage()
        {
            // Until the welcome has been viewed, the page shows only the welcome state and returns
            // early, so no data is requested and no list is built.
            if(!AppSettings.HasViewedPaymentsWelcome) { SetPageState(PageState.Welcome, true); return; }

            // The UI is updated from the current state before the data request starts, so any
            // existing state is shown while the fetch runs.
            UpdatePageUIFromState();
            GetDataFromAPI();
        }

        //API
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                // GetFundingSourcesAsync returns a bool, and that bool, not a list, is stored;
                // SetOrUpdatePage_UI later rebuilds the bank list only when it is true. If the
                // call throws, the assignment never happens and the flag keeps its previous value.
                ViewModel.UpdatedFundingSources = await ViewModel.MoneyTransferManager.GetFundingSourcesAsync();
                return ViewModel.UpdatedFundingSources;
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
                return false;
            }
        }

        public override async Task<bool> UpdateViewModelDataFromApi_Async()
        {
            try
            {
                // Builds the displayed set from the manager's current data before refetching, so
                // FundingSourcesList reflects the state before this refresh.
                ViewModel.FundingSourcesList.AddRange(ViewModel.MoneyTransferManager.ValidFundingSources);
                // Removed entries still kept by the third-party system are shown after the valid
                // ones; an entry with both flags true is left out.
                ViewModel.FundingSourcesList.AddRange(ViewModel.MoneyTransferManager.FundingSources.Where(x => x.Removed && !x.RemovedFromThirdPartySystem));
                // The refetch result becomes the flag that controls whether the list view is
                // rebuilt.
                ViewModel.UpdatedFundingSources = await ViewModel.MoneyTransferManager.GetFundingSourcesAsync();
                return ViewModel.UpdatedFundingSources;
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
                return false;
            }
        }

        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                ViewModel.UpdatedFundingSources = await ViewModel.MoneyTransferManager.GetFundingSourcesAsync();
                return ViewModel.UpdatedFundingSources;
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
                return false;
            }
        }

        public override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            try
            {
                // Runs synchronously and returns an already-completed task; the isUpdate and
                // isReset arguments do not change what is added.
                ViewModel.FundingSourcesList.AddRange(ViewModel.MoneyTransferManager.ValidFundingSources);
                ViewModel.FundingSourcesList.AddRange(ViewModel.MoneyTransferManager.FundingSources.Where(x => x.Removed && !x.RemovedFromThirdPartySystem));

                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
                return Task.CompletedTask;
            }
        }

        async Task<RemoveFundingSourceResult> RemoveFundingSourceAsync(RemoveFundingSourceAndUpdateDependenciesRequest request)
        {
            try
            {
                // A thrown call is reported and turned into null, so callers get either the
                // service's result or null.
                return await _moneyTransferApiService.RemoveFundingSourceAsync(request);
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
                return null;
            }
        }

        async Task HandleRemoveFundingSourceResultsAsync(RemoveFundingSourceResult result)
        {
            try
            {
                // A null result makes this property read throw, and the catch below reports it, so
                // a failed request shows nothing to the user.
                if (result.Success)
                {
                    // The spinner covers the refetch; it is cleared whether or not the refetch
                    // succeeds.
                    ShowPopupLoadingSpinner("");

                    // The && short-circuits: the count check runs only after a successful fetch,
                    // and an empty result leaves the current list view unchanged.
                    if(await ViewModel.MoneyTransferManager.GetFundingSourcesAsync() && ViewModel.MoneyTransferManager.FundingSources.Count > 0)
                    {
                        // The list is rebuilt on the main thread because ItemsSource is a UI
                        // property and this code may be running after an await.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            var fundingSources = new List<GetMoneyTransferFundingSourceResponse>();
                            fundingSources.AddRange(ViewModel.MoneyTransferManager.ValidFundingSources);
                            fundingSources.AddRange(ViewModel.MoneyTransferManager.FundingSources.Where(x => x.Removed && !x.RemovedFromThirdPartySystem));

                            SetBanksListView(fundingSources);
                        });
                    }
                    
                    ClearPopupLoadingSpinner();
                    // Shown for 3000 ms on any successful removal, even when the refetch failed
                    // and the list was not redrawn.
                    await ToastBar.ShowAsync("Bank removed successfully", 3000, false, true, "");
                }
                else
                {
                    // Only UnableToProcessRequest produces an alert; any other error code ends
                    // silently.
                    if (result.ErrorCode == RemoveFundigSourceError.UnableToProcessRequest)
                    {
                        ShowErrorAlert("", result.ErrorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        async Task<UpdateDefaultDestinationFundingSourceResult> SetDefaultFundingSourceAsync(UpdateDefaultDestinationFundingSourceRequest request)
        {
            try
            {
                // Same contract as the remove call: exceptions are reported and become null.
                return await _moneyTransferApiService.SetDefaultFundingSourceAsync(request);
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
                return null;
            }
        }

        async Task HandleSetDefaultFundingSourceResultsAsync(UpdateDefaultDestinationFundingSourceResult result)
        {
            try
            {
                if (result.Success)
                {
                    // Unlike removal, a successful default change shows no spinner or toast, and a
                    // failed one shows nothing.
                    if (await ViewModel.MoneyTransferManager.GetFundingSourcesAsync() && ViewModel.MoneyTransferManager.FundingSources.Count > 0)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            var fundingSources = new List<GetMoneyTransferFundingSourceResponse>();
                            fundingSources.AddRange(ViewModel.MoneyTransferManager.ValidFundingSources);
                            fundingSources.AddRange(ViewModel.MoneyTransferManager.FundingSources.Where(x => x.Removed && !x.RemovedFromThirdPartySystem));

                            // Redrawing is what moves the new default entry to the top, through
                            // the ordering in SetBanksListView.
                            SetBanksListView(fundingSources);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        //PAGE STATES
        protected override void SetLoadingState()
        {
            // In the loading, loaded, disconnected and error states exactly one of the four views
            // is visible.
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetLoadedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = true;
        }

        protected override void SetWelcomeState()
        {
            // The welcome state hides all four views and also the header's info icon, which no
            // other state setter turns back on.
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;

            PageHeader.InfoIconIsVisible = false;
        }

        protected override void SetDisconnectedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            FeatureView.IsVisible = false;
        }

        protected override void SetErrorState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = true;
            DisconnectedView.IsVisible = false;
            FeatureView.IsVisible = false;           
        }

        //1. CHANGE UI IN VIEW ALREADY COMPRISED IN XAML
        private void SetDwollaAmount()
        {
            try
            {
                // "C2" formats the balance as currency with two decimals in the current culture.
                DwollaBalanceAmountLabel.Text = ViewModel.MoneyTransferManager.Customer.Balance.CurrentBalance.Value.ToString("C2");
                // Colour depends only on sign: for example -12.50 is shown red, while 0 and
                // positive amounts are gray.
                DwollaBalanceAmountLabel.TextColor = (ViewModel.MoneyTransferManager.Customer.Balance.CurrentBalance.Value < 0) ? Color.Red : Color.Gray;
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }            
        }

        private void ShowExpressPayAlert()
        {
            Acr.UserDialogs.UserDialogs.Instance.Alert("Express pay is set up for this account.", null, null);            
        }

        private void HideStatusLayouts()
        {
            try
            {
                // Only the successful-verification layout is hidden here; the other status layouts
                // keep their visibility.
                if(SuccessfulVerificationLayout.IsVisible)
                {
                    SuccessfulVerificationLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        private void SetWaitingOnCoparentLayout()
        {
            try
            {
                // Each of these status setters shows one status layout and hides the other three,
                // so the last setter called decides which one is visible.
                WaitingOnCoParentLayout.IsVisible = true;
                PendingLayout.IsVisible = false;
                SuccessfulVerificationLayout.IsVisible = false;
                VerificationFailedLayout.IsVisible = false;
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        private void SetPendingLayout()
        {
            try
            {
                WaitingOnCoParentLayout.IsVisible = false;
                PendingLayout.IsVisible = true;
                SuccessfulVerificationLayout.IsVisible = false;
                VerificationFailedLayout.IsVisible = false;
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        private void SetPendingFinalApprovalLayout()
        {
            try
            {
                WaitingOnCoParentLayout.IsVisible = false;
                PendingLayout.IsVisible = false;
                SuccessfulVerificationLayout.IsVisible = false;
                VerificationFailedLayout.IsVisible = false;
                PendingFinalApprovalLayout.IsVisible = true;
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        private void SetSuccessfulVerificationLayout()
        {
            try
            {
                WaitingOnCoParentLayout.IsVisible = false;
                PendingLayout.IsVisible = false;
                SuccessfulVerificationLayout.IsVisible = true;
                VerificationFailedLayout.IsVisible = false;                
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        private void SetVerificationFailedLayout()
        {
            try
            {
                WaitingOnCoParentLayout.IsVisible = false;
                PendingLayout.IsVisible = false;
                SuccessfulVerificationLayout.IsVisible = false;
                VerificationFailedLayout.IsVisible = true;
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        //UPDATE PAGE
        public override async void SetOrUpdatePage_UI(bool isUpdate)
        {
            try
            {
                // The balance label is set first, before any layout decision, and set again if the
                // waiting-on-coparent layout is chosen.
                SetDwollaAmount();

                if (!ViewModel.FromPaymentsPage)
                {
                    // The back button stays visible only when the page was opened from the
                    // payments page.
                    PageHeader.BackButtonIsVisible = false;
                }

                // The empty-state flag and transfer layout are turned on only when the coparent is
                // ready, the user has at least one valid funding source, is verified, and has no
                // transfers or requests yet.
                if (ViewModel.MoneyTransferManager.Coparent.HasValidFundingSource && ViewModel.MoneyTransferManager.Coparent.HasVerifiedCustomer
                    && ViewModel.MoneyTransferManager.ValidFundingSources.Count > 0)
                {
                    if (ViewModel.MoneyTransferManager.Customer.VerificationStatus == MoneyTransferCustomerVerificationStatus.Verified)
                    {
                        if (ViewModel.MoneyTransferManager.Transfers.Count == 0 && ViewModel.MoneyTransferManager.Requests.Count == 0)
                        {
                            ViewModel.EmptyState = true;

                            TransferMoneyLayout.IsVisible = true;
                        }
                    }
                }

                // Picks one status layout from the customer's verification status; any other
                // status leaves the layouts as they were.
                if (ViewModel.MoneyTransferManager.Customer.VerificationStatus == MoneyTransferCustomerVerificationStatus.Pending)
                {
                    SetPendingLayout();
                }
                else if (ViewModel.MoneyTransferManager.Customer.VerificationStatus == MoneyTransferCustomerVerificationStatus.PendingOutcome)
                {
                    SetPendingFinalApprovalLayout();
                }
                else if (ViewModel.MoneyTransferManager.Customer.VerificationStatus == MoneyTransferCustomerVerificationStatus.Verified)
                {
                    SetSuccessfulVerificationLayout();
                }
                else if (ViewModel.MoneyTransferManager.Customer.VerificationStatus == MoneyTransferCustomerVerificationStatus.Failed)
                {
                    SetVerificationFailedLayout();
                }

                // Runs after the verification switch, so when the coparent is not ready and its
                // status is neither MissingCoparent nor WaitingOnCoparent, the waiting-on-coparent
                // layout replaces the one just chosen.
                if (!(ViewModel.MoneyTransferManager.Coparent.HasValidFundingSource && ViewModel.MoneyTransferManager.Coparent.HasVerifiedCustomer))
                {
                    if (ViewModel.MoneyTransferManager.Coparent.Status != MoneyTransferCustomerStatus.MissingCoparent && ViewModel.MoneyTransferManager.Coparent.Status != MoneyTransferCustomerStatus.WaitingOnCoparent)
                    {
                        SetWaitingOnCoparentLayout();
                        SetDwollaAmount();
                    }
                }

                // Runs after the empty-state check, so having no funding sources at all hides the
                // transfer layout regardless of what was set above.
                if (ViewModel.MoneyTransferManager.FundingSources.Count == 0)
                {
                    TransferMoneyLayout.IsVisible = false;
                }

                // The list is rebuilt only after the last fetch reported success; otherwise the
                // previous list and layouts stay.
                if (ViewModel.UpdatedFundingSources)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if((ViewModel.MoneyTransferManager.FundingSources.Count > 0))
                        {
                            // With at least one funding source the success banner is hidden and
                            // the list replaces the no-accounts layout; with none, the no-accounts
                            // layout is shown instead.
                            HideStatusLayouts();

                            NoBankAccountsAddedLayout.IsVisible = false;
                            BankAccountsListLayout.IsVisible = true;
                        }
                        else
                        {
                            NoBankAccountsAddedLayout.IsVisible = true;
                            BankAccountsListLayout.IsVisible = false;
                        }                       

                        // Same composition as the other list builders: valid sources first, then
                        // removed ones not yet removed from the third-party system.
                        var fundingSources = new List<GetMoneyTransferFundingSourceResponse>();
                        fundingSources.AddRange(ViewModel.MoneyTransferManager.ValidFundingSources);
                        fundingSources.AddRange(ViewModel.MoneyTransferManager.FundingSources.Where(x => x.Removed && !x.RemovedFromThirdPartySystem));

                        SetBanksListView(fundingSources);
                    });
                }

                //MANAGE COPARENT NOTIFY
                if (ViewModel.MoneyTransferManager.Coparent != null)
                {
                    if (!(ViewModel.MoneyTransferManager.Coparent.HasValidFundingSource && ViewModel.MoneyTransferManager.Coparent.HasVerifiedCustomer))
                    {
                        // The last-sent coparent notification is fetched only when the coparent
                        // still lacks a valid funding source or verified customer.
                        var lastSentCoparentNotificationResult = await _moneyTransferApiService.GetCoparentNotifyLastSentAsync();
                        if (lastSentCoparentNotificationResult.Success && lastSentCoparentNotificationResult.Value != null)
                        {
                            var coparentNotificationData = lastSentCoparentNotificationResult.Value;
                            if (coparentNotificationData.ExpiresWhen.HasValue)
                            {
                                // Both sides are UTC, so the comparison is not shifted by the
                                // device's time zone; a missing expiry skips the check entirely.
                                if (coparentNotificationData.ExpiresWhen.Value > DateTime.UtcNow)
                                {
                                    DisableNotificationButton();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        private void DisableNotificationButton()
        {            
            Device.BeginInvokeOnMainThread(() =>
            {
            });
        }

        void SetBanksListView(List<GetMoneyTransferFundingSourceResponse> itemsSource)
        {
            try
            {
                // OrderByDescending is a stable sort, so entries with equal keys keep their
                // valid-then-removed order; with a bool key, entries A=false, B=true, C=false come
                // out B, A, C.
                var itemsSourceReverse = itemsSource.OrderByDescending(item => item.DefaultDestination);

                // ToList materialises the ordering once, so the list view gets a fixed snapshot
                // rather than a query that is re-evaluated.
                FundingSourcesListView.ItemsSource = itemsSourceReverse.ToList();
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }

        //BASE PAGE EVENT HANDLERS
        protected override void OnAppearing()
        {
            try
            {
                // InitPage runs on every appearance, before base.OnAppearing, so returning to the
                // page repeats the welcome check and the data load.
                InitPage();

                base.OnAppearing();
            }
            catch (Exception ex)
            {
                ex.SendInBackground();
            }
        }
    }
}
