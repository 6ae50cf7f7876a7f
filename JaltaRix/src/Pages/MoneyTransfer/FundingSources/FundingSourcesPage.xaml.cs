/*
 * Shows the user's money-transfer balance and linked bank funding sources, and lets them add,
 * remove, re-verify, update or make default a source. The constructor and InitUI choose which
 * status layouts are visible from the state held in the shared MoneyTransferManager. OnAppearing
 * reloads funding sources through that manager and rebuilds the list. Actions raised elsewhere
 * arrive as MessagingCenter messages on Application.Current; SubscribeToEvents routes them to the
 * async handlers and UnsubscribeFromEvents detaches them. Most actions follow one shape: show a
 * loading spinner, call MoneyTransferApiService, then either refresh the list from the manager or
 * open a hosted web page in the browser with a link token, and clear the spinner.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using JaltaRix.Classes.TemplateSelectors;
using JaltaRix.Data;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Pages.Support;
using JaltaRix.Services.Api;
using JaltaRix.TPControls;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Models.MoneyTransfer;
using JaltaRix.Pages.MoneyTransfer.Transfers;
using JaltaRix.Pages.MoneyTransfer.Requests;
using System.Threading.Tasks;
using Application = Xamarin.Forms.Application;

namespace JaltaRix.Pages.MoneyTransfer.FundingSources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FundingSourcesPage : TPControls.BaseContentPage
    {
        /// <summary>
        /// Resolved from the app's service provider in the constructor. The direct API calls this
        /// page makes go through it, while the manager holds the cached customer, coparent and
        /// funding source state.
        /// </summary>
        private readonly MoneyTransferApiService _moneyTransferApiService;
        private MoneyTransferManager _moneyTransferManager { get; set; }

        /// <summary>
        /// Set only in the constructor. PayButton_Clicked opens the transfer page only when it is
        /// true.
        /// </summary>
        public bool EmptyState { get; set; }

        /// <summary>
        /// Holds the source picked in RemoveFundingSourceAsync until the confirmation popup closes,
        /// because the Disappearing handler receives only the popup as sender.
        /// ConfirmationPopup_Disappearing resets it to null.
        /// </summary>
        private GetMoneyTransferFundingSourceResponse FundingSourceToRemove { get; set; }

        /// <summary>
        /// Reads everything from the passed manager, so its customer, coparent and list properties
        /// must already be loaded. Any exception is reported through RaygunHelper and leaves the
        /// page partly set up.
        /// </summary>
        public FundingSourcesPage(MoneyTransferManager moneyTransferManager) : base(true, false)
        {
            try
            {
                _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
                InitializeComponent();
                // Keeps content inside the iOS safe area; this platform-specific setting has no
                // effect on other platforms.
                On<iOS>().SetUseSafeArea(true);

                _moneyTransferManager = moneyTransferManager;
                // InitUI runs before the empty-state check below, so that check can make the
                // transfer prompt visible after InitUI has set its layouts.
                InitUI();

                // Empty state means both parties are fully set up but nothing has been exchanged
                // yet. The coparent must have a valid source and a verified customer, and this
                // customer must be Verified with at least one valid source. There must also be
                // zero transfers and zero requests.
                if (_moneyTransferManager.Coparent.HasValidFundingSource && _moneyTransferManager.Coparent.HasVerifiedCustomer
                    && _moneyTransferManager.ValidFundingSources.Count > 0
                    && _moneyTransferManager.Customer.VerificationStatus == MoneyTransferCustomerVerificationStatus.Verified
                    && _moneyTransferManager.Transfers.Count == 0 && _moneyTransferManager.Requests.Count == 0)
                {
                    EmptyState = true;
                    TransferMoneyLayout.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            
        }

        /// <summary>
        /// Sets the initial visibility of layouts from the manager's state. Later checks win, so
        /// the RiskTerminated block at the end hides layouts that earlier branches may have shown.
        /// </summary>
        protected override void InitUI()
        {
            BalanceLayout.IsVisible = true;
            // Formats with the current culture's currency format and two decimals. A balance of
            // -12.5 shows as a negative amount and turns the label red; zero and positive balances
            // are gray.
            BalanceAmountLabel.Text = _moneyTransferManager.Customer.Balance.CurrentBalance.Value.ToString("C2");
            BalanceAmountLabel.TextColor = _moneyTransferManager.Customer.Balance.CurrentBalance.Value < 0M ? Color.Red : Color.Gray;

            // No sources at all, removed ones included, shows the verification success layout.
            // OnAppearing hides it again once the reloaded list is non-empty.
            if (_moneyTransferManager.FundingSources.Count == 0)
            {
                VerificationSuccessLayout.IsVisible = true;
            }

            if (_moneyTransferManager.ValidFundingSources.Count == 0)
            {
                TransferMoneyLayout.IsVisible = false;
            }

            // Coparent status banners need a coparent who lacks a valid funding source or a
            // verified customer and whose status is neither Suspended nor RvTerminated.
            if (_moneyTransferManager.Coparent != null && (!_moneyTransferManager.Coparent.HasValidFundingSource || !_moneyTransferManager.Coparent.HasVerifiedCustomer))
            {
                if (_moneyTransferManager.Coparent.Status != MoneyTransferCustomerStatus.Suspended && 
                    _moneyTransferManager.Coparent.Status != MoneyTransferCustomerStatus.RvTerminated)
                {
                    CoparentStatusLayout.IsVisible = true;
                    PausedStatusLayout.IsVisible = true;
                }
            }
            else if (_moneyTransferManager.Customer.VerificationStatus == MoneyTransferCustomerVerificationStatus.PendingIdentityReview)
            {
                // Reached only when there is no coparent or the coparent is fully set up. The
                // pending-review notice then depends on this customer's own verification status.
                PendingApprovalLayout.IsVisible = true;
            }

            // Checked last so it overrides the branches above. A risk-terminated customer sees the
            // failure layout, while the add-source frame, read-more, balance and coparent status
            // layouts are hidden.
            if (_moneyTransferManager.Customer.VerificationStatus == MoneyTransferCustomerVerificationStatus.RiskTerminated)
            {
                ApprovalFailedLayout.IsVisible = true;
                AddFundingSourceFrame.IsVisible = false;
                ReadMoreLayout.IsVisible = false;
                BalanceLayout.IsVisible = false;
                CoparentStatusLayout.IsVisible = false;
            }
        }

        public override void SubscribeToEvents()
        {
            // Each message uses Application.Current as both subscriber and expected sender, and
            // carries the funding source to act on. The lambdas await their handler without
            // catching, so error handling is left to each handler.
            MessagingCenter.Subscribe<Application, GetMoneyTransferFundingSourceResponse>(Xamarin.Forms.Application.Current, "RemoveFundingSource", async (sender, fundingSource) =>
            {
                await RemoveFundingSourceAsync(fundingSource);
            });
            MessagingCenter.Subscribe<Application, GetMoneyTransferFundingSourceResponse>(Xamarin.Forms.Application.Current, "SetDefaultFundingSource", async (sender, fundingSource) =>
            {
                await SetDefaultFundingSourceAsync(fundingSource);
            });
            MessagingCenter.Subscribe<Application, GetMoneyTransferFundingSourceResponse>(Xamarin.Forms.Application.Current, "UpdateFundingSource", async (sender, fundingSource) =>
            {
                await UpdateExpressPayFundingSourceAsync(fundingSource);
            });
            MessagingCenter.Subscribe<Application, GetMoneyTransferFundingSourceResponse>(Xamarin.Forms.Application.Current, "ReverifyFundingSource", async (sender, fundingSource) =>
            {
                await ReverifyFundingSourceAsync(fundingSource);
            });
            MessagingCenter.Subscribe<Application, GetMoneyTransferFundingSourceResponse>(Xamarin.Forms.Application.Current, "VerifyMicroDeposit", async (sender, fundingSource) =>
            {
                await VerifyMicroDepositAsync(fundingSource);
            });
            // Unlike the others, this message carries a ready-made removal request rather than a
            // funding source. It removes without the dependency check or the confirmation popup.
            MessagingCenter.Subscribe<Application, RemoveFundingSourceAndUpdateDependenciesRequest>(Xamarin.Forms.Application.Current, "HandleRemoveFundingSource", async (sender, info) =>
            {
                await HandleRemoveFundingSourceAsync(info);
            });
            MessagingCenter.Subscribe<Application>(Xamarin.Forms.Application.Current, "ShowExpressPayAlert", (sender) =>
            {
                ShowExpressPayAlert();
            });
        }

        private void ShowExpressPayAlert()
        {
            UserDialogs.Instance.Alert("Express pay is set up for this account.");
        }

        /// <summary>
        /// Every message key subscribed above is removed here with the same type arguments, which
        /// MessagingCenter needs to match the subscription. The order differs from
        /// SubscribeToEvents and does not matter.
        /// </summary>
        public override void UnsubscribeFromEvents()
        {
            MessagingCenter.Unsubscribe<Application, GetMoneyTransferFundingSourceResponse>(Xamarin.Forms.Application.Current, "RemoveFundingSource");
            MessagingCenter.Unsubscribe<Application, GetMoneyTransferFundingSourceResponse>(Xamarin.Forms.Application.Current, "SetDefaultFundingSource");
            MessagingCenter.Unsubscribe<Application, GetMoneyTransferFundingSourceResponse>(Xamarin.Forms.Application.Current, "UpdateFundingSource");
            MessagingCenter.Unsubscribe<Application, GetMoneyTransferFundingSourceResponse>(Xamarin.Forms.Application.Current, "VerifyMicroDeposit");
            MessagingCenter.Unsubscribe<Application, RemoveFundingSourceAndUpdateDependenciesRequest>(Xamarin.Forms.Application.Current, "HandleRemoveFundingSource");
            MessagingCenter.Unsubscribe<Application>(Xamarin.Forms.Application.Current, "ShowExpressPayAlert");
            MessagingCenter.Unsubscribe<Application, GetMoneyTransferFundingSourceResponse>(Xamarin.Forms.Application.Current, "ReverifyFundingSource");
        }

        /// <summary>
        /// This is an async void override, so base.OnAppearing runs only after the awaits finish.
        /// The try block keeps exceptions from escaping the async void method.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                // The list is rebuilt only when the manager reports a successful reload; the UI
                // changes are posted to the main thread.
                if (await _moneyTransferManager.GetFundingSourcesAsync())
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (_moneyTransferManager.FundingSources.Count > 0)
                        {
                            VerificationSuccessLayout.IsVisible = false;
                        }

                        // The items are typed as object because the list joins two groups.
                        // ValidFundingSources come first, followed by sources marked Removed that
                        // are not yet removed from the third-party system.
                        var dataSource = new List<object>();
                        dataSource.AddRange(_moneyTransferManager.ValidFundingSources);
                        dataSource.AddRange(_moneyTransferManager.FundingSources.Where(x => x.Removed && !x.RemovedFromThirdPartySystem));

                        FundingSourcesListView.ItemsSource = dataSource;
                    });
                }

                // Only a coparent who is not fully set up can be notified, so the last-sent lookup
                // is skipped otherwise.
                if (_moneyTransferManager.Coparent != null)
                {
                    if (!_moneyTransferManager.Coparent.HasValidFundingSource || !_moneyTransferManager.Coparent.HasVerifiedCustomer)
                    {
                        var result = await _moneyTransferApiService.GetCoparentNotifyLastSentAsync();
                        if (result.Success && result.Value != null)
                        {
                            var response = result.Value;
                            // An expiry one hour after now disables the button; a past or missing
                            // expiry leaves it as it is.
                            if (response.ExpiresWhen.HasValue)
                            {
                                if (response.ExpiresWhen.Value > DateTime.UtcNow)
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
                RaygunHelper.SendInBackground(ex);
            }

            base.OnAppearing();
        }

        /// <summary>
        /// Posted to the main thread because it is called after awaited API calls, both from
        /// OnAppearing and from the send button handler.
        /// </summary>
        private void DisableNotificationButton()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                SendNotificationButton.IsEnabled = false;
                SendNotificationButton.BackgroundColor = Color.LightGray;
                SendNotificationButton.TextColor = Color.White;
                SendNotificationButton.Text = "Notification sent";
            });
        }

        /// <summary>
        /// Thin wrapper around the API call that logs any exception and returns null instead of
        /// throwing.
        /// </summary>
        private async Task<RemoveFundingSourceResult> RemoveFundingSourceAsync(RemoveFundingSourceAndUpdateDependenciesRequest request)
        {
            try
            {
                var response = await _moneyTransferApiService.RemoveFundingSourceAsync(request);
                return response;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        /// <summary>
        /// Runs after a removal request. On success it reloads sources, rebuilds the list by the
        /// same rule as OnAppearing, and shows a three-second toast. Only the
        /// LastFundingSourceIsLinked error shows its message; other failures return with no dialog.
        /// </summary>
        private async Task HandleRemoveFundingSourceResultsAsync(RemoveFundingSourceResult result)
        {
            try
            {
                if (result.Success)
                {
                    // This spinner is cleared before the toast; callers also show and clear their
                    // own spinner around this call.
                    ShowPopupLoadingSpinner("");
                    if (await _moneyTransferManager.GetFundingSourcesAsync())
                    {
                        // When the reload leaves no sources, the list keeps its previous items.
                        if (_moneyTransferManager.FundingSources.Count > 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                var dataSource = new List<object>();
                                dataSource.AddRange(_moneyTransferManager.ValidFundingSources);
                                dataSource.AddRange(_moneyTransferManager.FundingSources.Where(x => x.Removed && !x.RemovedFromThirdPartySystem));

                                FundingSourcesListView.ItemsSource = dataSource;
                            });
                        }
                    }
                    ClearPopupLoadingSpinner();

                    UserDialogs.Instance.Toast(new ToastConfig("Bank removed successfully")
                    {
                        BackgroundColor = Color.FromHex("68c4a4"),
                        MessageTextColor = Color.FromHex("000000"),
                        Position = ToastPosition.Bottom,
                        Duration = TimeSpan.FromSeconds(3),
                        Icon = "check.png"
                    });
                }
                else if (result.ErrorCode == RemoveFundigSourceError.LastFundingSourceIsLinked)
                {
                    ShowErrorAlert("", result.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same wrapper pattern as the removal call: log any exception and return null.
        /// </summary>
        private async Task<UpdateDefaultDestinationFundingSourceResult> SetDefaultFundingSourceAsync(UpdateDefaultDestinationFundingSourceRequest request)
        {
            try
            {
                var response = await _moneyTransferApiService.SetDefaultFundingSourceAsync(request);
                return response;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        /// <summary>
        /// Same list refresh as after a removal, but with no spinner, toast or error message; a
        /// failed result changes nothing.
        /// </summary>
        private async Task HandleSetDefaultFundingSourceResultsAsync(UpdateDefaultDestinationFundingSourceResult result)
        {
            try
            {
                if (result.Success)
                {
                    if (await _moneyTransferManager.GetFundingSourcesAsync())
                    {
                        if (_moneyTransferManager.FundingSources.Count > 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                var dataSource = new List<object>();
                                dataSource.AddRange(_moneyTransferManager.ValidFundingSources);
                                dataSource.AddRange(_moneyTransferManager.FundingSources.Where(x => x.Removed && !x.RemovedFromThirdPartySystem));

                                FundingSourcesListView.ItemsSource = dataSource;
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Entry point for the RemoveFundingSource message. It refuses when this is the only valid
        /// source, then fetches the source's dependencies. Any pending scheduled payment, transfer
        /// request or transfer opens the pending-items popup; otherwise it asks for confirmation,
        /// and the removal itself happens in ConfirmationPopup_Disappearing.
        /// </summary>
        public async Task RemoveFundingSourceAsync(GetMoneyTransferFundingSourceResponse fundingSource)
        {
            try
            {
                // Counts valid sources only. With one valid source and any number of removed ones,
                // the removal is refused before any server call.
                if (_moneyTransferManager.ValidFundingSources.Count == 1)
                {
                    ShowErrorAlert("Last Funding Source", "Cant remove");
                    return;
                }

                ShowPopupLoadingSpinner("");
                
                var result = await _moneyTransferApiService.GetFundingSourceDependenciesAsync(fundingSource.Id);
                if (result.Success)
                {
                    var dependencies = result.Value;
                    if (dependencies != null)
                    {
                        // Null lists count as empty. For example, 0 scheduled payments, null
                        // requests and 1 pending transfer still open the pending popup.
                        if ((dependencies.PendingScheduledPayments != null && dependencies.PendingScheduledPayments.Count > 0)
                        || (dependencies.PendingTransferRequests != null && dependencies.PendingTransferRequests.Count > 0)
                        || (dependencies.PendingTransfers != null && dependencies.PendingTransfers.Count > 0))
                        {
                            ClearPopupLoadingSpinner();

                            // The popup receives the dependency data; this page removes nothing on
                            // this path.
                            await ShowPopupPageAsync(new RemoveFundingSourceWithPendingPopup(_moneyTransferManager, fundingSource, result.Value));
                            return;
                        }
                    }

                    ClearPopupLoadingSpinner();

                    // Stored before the popup opens so the Disappearing handler can build the
                    // request. The handler is attached before ShowPopupPageAsync, so the close is
                    // observed.
                    FundingSourceToRemove = fundingSource;
                    var confirmPopup = new ConfirmRemoveFundingSourcePopup(FundingSourceToRemove);
                    confirmPopup.Disappearing += ConfirmationPopup_Disappearing;
                    await ShowPopupPageAsync(confirmPopup);
                }
                else
                {
                    ClearPopupLoadingSpinner();
                    ShowErrorAlert("", result.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// Runs whenever the confirmation popup closes, confirmed or not. On confirmation it sends
        /// the removal with both the internal Id and the ExternalId, then reuses the shared result
        /// handling.
        /// </summary>
        private async void ConfirmationPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                if ((sender as ConfirmRemoveFundingSourcePopup).Confirmed)
                {
                    ShowPopupLoadingSpinner("");
                    var request = new RemoveFundingSourceAndUpdateDependenciesRequest()
                    {
                        FundingSourceId = new MoneyTransferIdRequest()
                        {
                            Id = FundingSourceToRemove.Id,
                            ExternalId = FundingSourceToRemove.ExternalId
                        }
                    };

                    var result = await RemoveFundingSourceAsync(request);
                    await HandleRemoveFundingSourceResultsAsync(result);
                    ClearPopupLoadingSpinner();
                }
                // Cleared on every close, including a cancel.
                FundingSourceToRemove = null;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// Handler for the HandleRemoveFundingSource message. It sends the given request directly,
        /// and clears its spinner before result handling because that method shows its own.
        /// </summary>
        public async Task HandleRemoveFundingSourceAsync(RemoveFundingSourceAndUpdateDependenciesRequest info)
        {
            try
            {
                ShowPopupLoadingSpinner("");
                var result = await RemoveFundingSourceAsync(info);
                ClearPopupLoadingSpinner();
                await HandleRemoveFundingSourceResultsAsync(result);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// Builds the request from the chosen source's Id and the current customer's Id, then
        /// refreshes the list through HandleSetDefaultFundingSourceResultsAsync.
        /// </summary>
        public async Task SetDefaultFundingSourceAsync(GetMoneyTransferFundingSourceResponse fundingSource)
        {
            try
            {
                ShowPopupLoadingSpinner("");
                var request = new UpdateDefaultDestinationFundingSourceRequest()
                {
                    Id = fundingSource.Id,
                    MoneyTransferCustomerId = _moneyTransferManager.Customer.Id
                };

                var result = await SetDefaultFundingSourceAsync(request);
                await HandleSetDefaultFundingSourceResultsAsync(result);
                ClearPopupLoadingSpinner();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// No try block here; both awaited helpers catch and log their own exceptions.
        /// </summary>
        private async void AddFundingSources_Clicked(object sender, EventArgs e)
        {
            ShowPopupLoadingSpinner("");
            var result = await GetLinkTokenAsync();
            await HandleGetLinkTokenResultsAsync(result);
            ClearPopupLoadingSpinner();
        }

        /// <summary>
        /// Same link flow as adding a bank, but with an express-pay token. The source's Id is
        /// passed on so the hosted page receives it as an extra parameter.
        /// </summary>
        public async Task UpdateExpressPayFundingSourceAsync(GetMoneyTransferFundingSourceResponse fundingSource)
        {
            try
            {
                ShowPopupLoadingSpinner("");
                var result = await GetLinkTokenForExpressPayAsync();
                await HandleGetLinkTokenResultsAsync(result, fundingSource.Id);
                ClearPopupLoadingSpinner();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// Re-verification uses a token tied to this source and a separate hosted page that always
        /// receives the source Id.
        /// </summary>
        public async Task ReverifyFundingSourceAsync(GetMoneyTransferFundingSourceResponse fundingSource)
        {
            try
            {
                ShowPopupLoadingSpinner("");
                var result = await GetLinkTokenForUpdateModeAsync(fundingSource.Id);
                await HandleGetLinkTokenForUpdateModeResultsAsync(result, fundingSource.Id);
                ClearPopupLoadingSpinner();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
            }
        }

        private async Task<ApiRequestResult<GetLinkTokenResponse, GetLinkTokenError>> GetLinkTokenForVerifyMicrodepositsAsync(int fundingSourceId)
        {
            try
            {
                var result = await _moneyTransferApiService.GetLinkTokenForVerifyMicrodepositsAsync(fundingSourceId);
                return result;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        /// <summary>
        /// On success it opens the hosted micro-deposit page in the browser, passing the escaped
        /// auth token, link token, environment name and source Id as query parameters. Failures are
        /// silent here, unlike in the other link handlers.
        /// </summary>
        private async Task HandleGetLinkTokenForVerifyMicrodepositsResultsAsync(ApiRequestResult<GetLinkTokenResponse, GetLinkTokenError> result, int fundingSourceId)
        {
            try
            {
                if (result.Success)
                {
                    var linkTokenResponse = result.Value;

                    var destination =
                        $"{AppSettings.ApiBaseUrl}/StaticFiles/vmd.html?" +
                        $"a={Uri.EscapeDataString(AppSettings.AuthToken)}" +
                        $"&l={linkTokenResponse.LinkToken}" +
                        $"&e={AppSettings.EnvironmentName}" +
                        $"&i={fundingSourceId}";

                    var options = new Xamarin.Essentials.BrowserLaunchOptions();
                    await Xamarin.Essentials.Browser.OpenAsync(new Uri(destination), options);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Token for linking a new bank; exceptions are logged and turned into a null result.
        /// </summary>
        private async Task<ApiRequestResult<GetLinkTokenResponse, GetLinkTokenError>> GetLinkTokenAsync()
        {
            try
            {
                var result = await _moneyTransferApiService.GetLinkTokenAsync();
                return result;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        private async Task<ApiRequestResult<GetLinkTokenResponse, GetLinkTokenError>> GetLinkTokenForExpressPayAsync()
        {
            try
            {
                var result = await _moneyTransferApiService.GetLinkTokenForExpressPayAsync();
                return result;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        /// <summary>
        /// Requests a token bound to one existing source, for the re-verification page.
        /// </summary>
        private async Task<ApiRequestResult<GetLinkTokenResponse, GetLinkTokenError>> GetLinkTokenForUpdateModeAsync(int fundingSourceId)
        {
            try
            {
                var result = await _moneyTransferApiService.GetLinkTokenForUpdateModeAsync(fundingSourceId);
                return result;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        /// <summary>
        /// Shared by add-bank and express-pay update. The optional Id is appended only when
        /// present: 42 adds a final parameter with value 42, while null adds nothing. Only the auth
        /// token is URI-escaped; the other values go in as they are. On failure it shows an error
        /// and pops the top modal page.
        /// </summary>
        private async Task HandleGetLinkTokenResultsAsync(ApiRequestResult<GetLinkTokenResponse, GetLinkTokenError> result, int? upgradeFundingSourceId = null)
        {
            try
            {
                if (result.Success)
                {
                    var linkTokenResponse = result.Value;

                    //Via in app browser
                    var destination = 
                        $"{AppSettings.ApiBaseUrl}/StaticFiles/piav.html?" +
                        $"a={Uri.EscapeDataString(AppSettings.AuthToken)}" +
                        $"&l={linkTokenResponse.LinkToken}" +
                        $"&e={AppSettings.EnvironmentName}" +
                        (upgradeFundingSourceId.HasValue ? $"&u={upgradeFundingSourceId}" : "");

                    var options = new Xamarin.Essentials.BrowserLaunchOptions();
                    await Xamarin.Essentials.Browser.OpenAsync(new Uri(destination), options);
                }
                else
                {
                    ShowErrorAlert("An Error Has Occurred", "Please try again.");
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same as the shared link handler, but it builds the re-verification page URL and always
        /// includes the source Id.
        /// </summary>
        private async Task HandleGetLinkTokenForUpdateModeResultsAsync(ApiRequestResult<GetLinkTokenResponse, GetLinkTokenError> result, int fundingSourceId)
        {
            try
            {
                if (result.Success)
                {
                    var linkTokenResponse = result.Value;

                    var destination =
                        $"{AppSettings.ApiBaseUrl}/StaticFiles/rv.html?" +
                        $"a={Uri.EscapeDataString(AppSettings.AuthToken)}" +
                        $"&l={linkTokenResponse.LinkToken}" +
                        $"&e={AppSettings.EnvironmentName}" +
                        $"&i={fundingSourceId}";

                    var options = new Xamarin.Essentials.BrowserLaunchOptions();
                    await Xamarin.Essentials.Browser.OpenAsync(new Uri(destination), options);
                }
                else
                {
                    ShowErrorAlert("An Error Has Occurred", "Please try again.");
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void Modal_Disappearing(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                OnAppearing();
            }
        }

        /// <summary>
        /// AVStatus decides the path. A null status opens the in-app MicroDepositVerifyPage; any
        /// other value opens the hosted micro-deposit page with a fresh link token.
        /// </summary>
        private async Task VerifyMicroDepositAsync(GetMoneyTransferFundingSourceResponse fundingSource)
        {
            if (fundingSource.AVStatus == null)
            {
                ShowPopupLoadingSpinner("");
                using (var verifyPage = new MicroDepositVerifyPage(_moneyTransferManager, fundingSource))
                {
                    await Navigation.PushAsync(verifyPage);
                    ClearPopupLoadingSpinner();
                }
            }
            else
            {
                ShowPopupLoadingSpinner("");
                var result = await GetLinkTokenForVerifyMicrodepositsAsync(fundingSource.Id);
                await HandleGetLinkTokenForVerifyMicrodepositsResultsAsync(result, fundingSource.Id);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// The button is disabled only on success, so a failed send leaves it available for a
        /// retry. OnAppearing disables it again while the server's last notification has not
        /// expired.
        /// </summary>
        private async void SendNotificationButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var result = await _moneyTransferApiService.NotifyCoparentNotVerifiedAsync();
                if (result.Success)
                {
                    DisableNotificationButton();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Opens the transfer page only in empty state; otherwise the tap does nothing.
        /// </summary>
        private async void PayButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (EmptyState)
                {
                    await PushNavigationPage(new CreateTransferPage(_moneyTransferManager, true), false, false);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Always opens the request page, unlike PayButton_Clicked, which depends on EmptyState.
        /// </summary>
        private async void RequestButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                 await PushNavigationPage(new CreateRequestPage(_moneyTransferManager), false, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void ReadMoreLabel_Tapped(object sender, EventArgs e)
        {
            await ShowPopupPageAsync(new MoreAboutBankVerificationPopup());
        }

        /// <summary>
        /// Shows a fixed explanation of the balance label and does not refresh the balance.
        /// </summary>
        private void DwollaBalanceTapped(object sender, EventArgs e)
        {
            UserDialogs.Instance.Alert("The amount displayed shows how much money is currently being held or moved by Dwolla during payment processing.", "Dwolla Balance", "Close");
        }

        private async void ContactUs_Tapped(object sender, EventArgs e)
        {
            try
            {
                await PushNavigationPage(new ContactUsPage(false), false, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    } 
}
