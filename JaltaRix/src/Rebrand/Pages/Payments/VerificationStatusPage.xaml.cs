/*
 * Serves as the entry page of the Payments feature. It decides which page becomes the navigation
 * root from the user's MFA setting and money-transfer account data. On each appearance it shows a
 * welcome view until the user taps Get Started, and otherwise starts the base page's data cycle.
 * In that cycle the Get, Update and Reset hooks all run FetchMoneyTransferData_Async, which fills
 * the view model's MoneyTransferManager. SetOrUpdatePage_UI then reads that shared manager and
 * hands it to the next page. The five Set…State overrides switch which of the page's five views is
 * visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telerik.XamarinForms.Input;
using JaltaRix.Rebrand.Pages.Payments;
using JaltaRix.Rebrand.Pages.Payments.ExpressPay;
using JaltaRix.Rebrand.Pages.Payments.ManageBankAccounts;
using JaltaRix.Rebrand.Pages.Payments.PathDetermination;
using JaltaRix.Resx;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Managers;
using JaltaRix.Data;
using JaltaRix.Rebrand.Enums;
using ALRITRA.Core.Models.MoneyTransfer;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VerificationStatusPage : BasePage<VerificationStatusPageViewModel>
    {
        /// <summary>
        /// Resolved from the service provider in both constructors and used here only for the
        /// coparent-notify call at the end of the fetch.
        /// </summary>
        private readonly MoneyTransferApiService _moneyTransferApiService;
        /// <summary>
        /// Gives FetchMoneyTransferData_Async the account-info result that gates every
        /// money-transfer call.
        /// </summary>
        private readonly UserDataManager _userDataManager;

        /// <summary>
        /// `new VerificationStatusPage()` binds to this overload rather than the one below, because
        /// C# prefers a candidate that needs no omitted optional argument. A failure here is
        /// reported to Raygun and not rethrown, so the caller still gets a page.
        /// </summary>
        public VerificationStatusPage() : base(true, true, true)
        {
            try
            {
                _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
                _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();

                InitializeComponent();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// SkipWelcomeStep is assigned only after InitializeComponent succeeds, so an exception
        /// before it leaves the flag at its default.
        /// </summary>
        public VerificationStatusPage(bool skipWelcomeStep = false) : base(true, true, true)
        {
            try
            {
                _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
                _userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();

                InitializeComponent();

                ViewModel.SkipWelcomeStep = skipWelcomeStep;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Runs on every appearance through OnAppearing, so returning to this page refetches all
        /// data unless the welcome view is still pending.
        /// </summary>
        protected override void InitPage()
        {
            // The flag is set in FeatureWelcomeView_OnGetStartedClicked below, so the welcome view
            // keeps coming back until Get Started is tapped.
            if (!AppSettings.HasViewedPaymentsWelcome)
            {
                SetPageState(PageState.Welcome, true);
            }
            else
            {
                UpdatePageUIFromState();
                GetDataFromAPI();
            }
        }

        /// <summary>
        /// The new view model's MoneyTransferManager is the store that the fetch fills and that
        /// routing passes on to the next page.
        /// </summary>
        protected override void InitViewModel()
        {
            ViewModel = new VerificationStatusPageViewModel();
        }

        /// <summary>
        /// The Get, Update and Reset hooks differ only in that Update first copies existing manager
        /// data into the view model; each returns false on any exception.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                return await FetchMoneyTransferData_Async();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public override async Task<bool> UpdateViewModelDataFromApi_Async()
        {
            try
            {
                // A missing MFA value counts as disabled, which sends the user to PaymentsMFAPage
                // once the page is loaded.
                ViewModel.MfaEnabled = UserData.MfaEnabled.HasValue ? UserData.MfaEnabled.Value : false;

                // These lists are built from the manager's data as it stood before the fetch below
                // runs.
                ViewModel.FundingSourcesList.AddRange(ViewModel.MoneyTransferManager.ValidFundingSources);
                // Keeps funding sources that were removed locally but still exist in the
                // third-party system, after the valid ones.
                ViewModel.FundingSourcesList.AddRange(ViewModel.MoneyTransferManager.FundingSources.Where(x => x.Removed && !x.RemovedFromThirdPartySystem));

                return await FetchMoneyTransferData_Async();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                return await FetchMoneyTransferData_Async();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Does the same view-model copy as the Update hook but makes no API calls; errors are
        /// reported and swallowed.
        /// </summary>
        public override async Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            try
            {
                ViewModel.MfaEnabled = UserData.MfaEnabled.HasValue ? UserData.MfaEnabled.Value : false;

                ViewModel.FundingSourcesList.AddRange(ViewModel.MoneyTransferManager.ValidFundingSources);
                ViewModel.FundingSourcesList.AddRange(ViewModel.MoneyTransferManager.FundingSources.Where(x => x.Removed && !x.RemovedFromThirdPartySystem));
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// The calls run one after another, so a throw in any of them skips the rest and returns
        /// false. A false account-info result skips them all and also returns false.
        /// </summary>
        private async Task<bool> FetchMoneyTransferData_Async()
        {
            try
            {
                _userDataManager.GetMfaEnabledEmptyCheck();

                var fetchedUserAccountInfo = await _userDataManager.GetAccountInfo();

                if (fetchedUserAccountInfo)
                {
                    // Endpoints used throughout the Payments feature
                    await ViewModel.MoneyTransferManager.GetAccountInfo();
                    // Customer, Coparent, FundingSources, Transfers and Requests filled here are
                    // the values SetOrUpdatePage_UI branches on.
                    await ViewModel.MoneyTransferManager.GetCustomer();
                    await ViewModel.MoneyTransferManager.GetCoparent();
                    await ViewModel.MoneyTransferManager.GetDwollaTosAccepted();
                    await ViewModel.MoneyTransferManager.GetFundingSourcesAsync();
                    await ViewModel.MoneyTransferManager.GetMoneyTransfers();
                    await ViewModel.MoneyTransferManager.GetWalletTransfers();
                    await ViewModel.MoneyTransferManager.GetMoneyRequests();
                    await ViewModel.MoneyTransferManager.GetScheduledPayments();

                    await _moneyTransferApiService.GetCoparentNotifyLastSentAsync();
                }

                // A true result means account info loaded and none of the manager calls threw.
                return fetchedUserAccountInfo;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return false;
            }
        }

        /// <summary>
        /// Each of the five state methods makes exactly one view visible: Loading, Feature,
        /// Welcome, Disconnected or Error.
        /// </summary>
        protected override void SetLoadingState()
        {
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetLoadedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = true;
        }

        protected override void SetWelcomeState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = true;

            // The welcome video source is set each time the welcome state is entered.
            WelcomeView.SetVideoSource();

            FeatureView.IsVisible = false;

            // The header info icon stays hidden while the welcome view shows and is turned back on
            // in the Get Started handler.
            PageHeader.InfoIconIsVisible = false;
        }

        protected override void SetDisconnectedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;
        }

        protected override void SetErrorState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = true;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;
        }
        
        /// <summary>
        /// Routing tree. Example: MFA on, customer Active, coparent set, funding sources fetched,
        /// tier 1, verified, with 0 transfers and 0 requests, goes to BankAccountsPage. The same
        /// user with 1 transfer goes to PaymentsPage.
        /// </summary>
        public override async void SetOrUpdatePage_UI(bool isUpdate)
        {
            try
            {
                // In any state other than Loaded, this method changes nothing.
                if (PageState == PageState.Loaded)
                {
                    if (!ViewModel.MfaEnabled)
                    {
                        SetRootNavigationPage(new PaymentsMFAPage());
                    }
                    else
                    {
                        // A missing customer opens identity verification without the manager,
                        // while None or Incomplete passes the manager along.
                        if (ViewModel.MoneyTransferManager.Customer is null)
                        {
                            SetRootNavigationPage(new VerifyIdentityPage());
                        }
                        else if (ViewModel.MoneyTransferManager.Customer.Status == MoneyTransferCustomerStatus.None ||
                                 ViewModel.MoneyTransferManager.Customer.Status == MoneyTransferCustomerStatus.Incomplete)
                        {
                            SetRootNavigationPage(new VerifyIdentityPage(ViewModel.MoneyTransferManager));
                        }
                        else if (ViewModel.MoneyTransferManager.Customer.Status == MoneyTransferCustomerStatus.Suspended ||
                                 ViewModel.MoneyTransferManager.Customer.Status == MoneyTransferCustomerStatus.Failed)
                        {
                            // Suspended or Failed customers get the suspended view without the
                            // error state, and this is the one AccountSuspendedPage call given the
                            // manager.
                            SetRootNavigationPage(new AccountSuspendedPage(setErrorState: false, setNegativeDwollaBalanceState: false, ViewModel.MoneyTransferManager));
                        }
                        else if (ViewModel.MoneyTransferManager.Customer.Status == MoneyTransferCustomerStatus.Active)
                        {
                            // If no coparent is present, indicate the coparent system is busy and they may have to wait to connect with their coparent
                            if (ViewModel.MoneyTransferManager.Coparent is null)
                            {
                                // With no coparent or no funding sources, the page is opened in
                                // its error state.
                                SetRootNavigationPage(new AccountSuspendedPage(setErrorState: true, setNegativeDwollaBalanceState: false));
                            }
                            // If no funding sources fetched, indicate the coparent system is busy and they may have to wait before adding a bank or debit account
                            else if (ViewModel.MoneyTransferManager.FundingSources is null)
                            {
                                SetRootNavigationPage(new AccountSuspendedPage(setErrorState: true, setNegativeDwollaBalanceState: false));
                            }
                            else
                            {
                                // At tier 2 or above, the Express Pay intro is shown once, while
                                // the customer has no last-viewed timestamp; it is shown before
                                // any transfer data is checked.
                                if (UserData.ActiveSubscription.Tier >= 2 && ViewModel.MoneyTransferManager.Customer.ExpressPayIntroLastViewed.HasValue == false)
                                {
                                    SetRootNavigationPage(new ExpressPayAlertPage(ViewModel.MoneyTransferManager));
                                }
                                else
                                {
                                    // Both lists must have loaded; if either is null, the user
                                    // gets the error page.
                                    if (ViewModel.MoneyTransferManager.Transfers != null && ViewModel.MoneyTransferManager.Requests != null)
                                    {
                                        // Unverified customers always land on BankAccountsPage,
                                        // and verified ones land there only when they have no
                                        // transfers and no requests at all.
                                        if (ViewModel.MoneyTransferManager.Customer.VerificationStatus != MoneyTransferCustomerVerificationStatus.Verified ||
                                           (ViewModel.MoneyTransferManager.Transfers.Count == 0 && ViewModel.MoneyTransferManager.Requests.Count == 0))
                                        {
                                            SetRootNavigationPage(new BankAccountsPage(ViewModel.MoneyTransferManager));
                                        }
                                        else
                                        {
                                            SetRootNavigationPage(new PaymentsPage(ViewModel.MoneyTransferManager), this);
                                        }
                                    }
                                    else
                                    {
                                        SetRootNavigationPage(new AccountSuspendedPage(setErrorState: true, setNegativeDwollaBalanceState: false));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Any status not matched above, such as one added to the enum later,
                            // falls back to the error page.
                            SetRootNavigationPage(new AccountSuspendedPage(setErrorState: true, setNegativeDwollaBalanceState: false));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                // InitPage runs before base.OnAppearing, so the welcome or data path is chosen
                // before the base page's own appearing logic.
                InitPage();
                base.OnAppearing();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Saves the welcome flag first, so later appearances go straight to the fetch path, then
        /// shows loading and starts the data cycle.
        /// </summary>
        private void FeatureWelcomeView_OnGetStartedClicked()
        {
            AppSettings.HasViewedPaymentsWelcome = true;
            PageHeader.InfoIconIsVisible = true;
            SetPageState(PageState.Loading);
            GetDataFromAPI();
        }
    }
}
