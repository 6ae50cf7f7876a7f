/*
 * Manages the user's linked bank accounts (funding sources) from one page. It listens for
 * MessagingCenter messages such as remove, set default, update, reverify and verify micro-deposit,
 * and sends each to an async handler. Most handlers show a loading spinner, call
 * MoneyTransferApiService, then show a popup, push a page or open the system browser at a static
 * HTML page on the API host. That URL carries the auth token, a link token and the environment
 * name. Removal takes two steps: dependencies are checked first, and the confirmed removal runs
 * later from a popup's Disappearing event.
 */
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Pages.MoneyTransfer;
using JaltaRix.Rebrand.Pages.Payments.PaymentRequests;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments.ManageBankAccounts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankAccountsPage : BasePage<BankAccountsPageViewModel>
    {
        /// <summary>
        /// Every server call this page makes directly goes through this service instance.
        /// </summary>
        private readonly MoneyTransferApiService _moneyTransferApiService;

        /// <summary>
        /// Application.Current is passed as the subscriber object, not the page.
        /// UnsubscribeFromEvents must pass that same object, the same message name and the same
        /// type arguments to remove each handler. Any message added here needs a matching
        /// Unsubscribe there.
        /// </summary>
        public override void SubscribeToEvents()
        {
            // The int payload is ignored. The navigation root is replaced with
            // VerificationStatusPage instead of this page reloading itself.
            MessagingCenter.Subscribe<Application, int>(
                Application.Current,
                "RefreshManageBankAccounts",
                async (sender, param) =>
                {
                    await SetRootNavigationPage_Async(new VerificationStatusPage());
                });



            // Starts the guarded removal, which checks the last-source rule and pending
            // dependencies before anything is deleted.
            MessagingCenter.Subscribe<Application, GetMoneyTransferFundingSourceResponse>(
                Application.Current,
                "RemoveFundingSource",
                async (sender, fundingSource) =>
                {
                    await RemoveFundingSourceAsync(fundingSource);
                });


            MessagingCenter.Subscribe<Application, GetMoneyTransferFundingSourceResponse>(
                Application.Current,
                "SetDefaultFundingSource",
                async (sender, fundingSource) => {
                    await SetDefaultFundingSourceAsync(fundingSource);
                });


            MessagingCenter.Subscribe<Application, GetMoneyTransferFundingSourceResponse>(
                Application.Current,
                "UpdateFundingSource",
                async (sender, fundingSource) => {
                    await UpdateExpressPayFundingSourceAsync(fundingSource);
                });


            MessagingCenter.Subscribe<Application, GetMoneyTransferFundingSourceResponse>(
                Application.Current,
                "ReverifyFundingSource",
                async (sender, fundingSource) => {
                    await ReverifyFundingSourceAsync(fundingSource);
                });


            MessagingCenter.Subscribe<Application, GetMoneyTransferFundingSourceResponse>(
                Application.Current,
                "VerifyMicroDeposit",
                async (sender, fundingSource) => {
                    await VerifyMicroDepositAsync(fundingSource);
                });


            // Carries an already built removal request, so it skips the dependency check and
            // confirmation step that RemoveFundingSourceAsync performs.
            MessagingCenter.Subscribe<Application, RemoveFundingSourceAndUpdateDependenciesRequest>(
                Application.Current,
                "HandleRemoveFundingSource",
                async (sender, info) => {
                    await HandleRemoveFundingSourceAsync(info);
                });

            // Registered with a single type argument and no payload, so a message sent with a
            // payload type will not reach this handler.
            MessagingCenter.Subscribe<Application>(
                Application.Current,
                "ShowExpressPayAlert",
                (sender) =>
                {
                    ShowExpressPayAlert();
                });
        }

        /// <summary>
        /// Each Unsubscribe must repeat the exact type arguments used when subscribing. A mismatch,
        /// such as using an int payload type for a funding-source message, leaves the old handler
        /// registered.
        /// </summary>
        public override void UnsubscribeFromEvents()
        {
            MessagingCenter.Unsubscribe<Application, int>(
                Application.Current,
                "RefreshManageBankAccounts");

            MessagingCenter.Unsubscribe<Application, GetMoneyTransferFundingSourceResponse>(
                Application.Current,
                "RemoveFundingSource");

            MessagingCenter.Unsubscribe<Application, GetMoneyTransferFundingSourceResponse>(
                Application.Current,
                "SetDefaultFundingSource");

            MessagingCenter.Unsubscribe<Application, GetMoneyTransferFundingSourceResponse>(
                Application.Current,
                "UpdateFundingSource");

            MessagingCenter.Unsubscribe<Application, GetMoneyTransferFundingSourceResponse>(
                Application.Current,
                "VerifyMicroDeposit");

            MessagingCenter.Unsubscribe<Application, RemoveFundingSourceAndUpdateDependenciesRequest>(
                Application.Current,
                "HandleRemoveFundingSource");


            MessagingCenter.Unsubscribe<Application>(
                Application.Current,
                "ShowExpressPayAlert");

            MessagingCenter.Unsubscribe<Application, GetMoneyTransferFundingSourceResponse>(
                Application.Current,
                "ReverifyFundingSource");
        }


        /// <summary>
        /// Decides whether a co-parent notification is still active before opening the popup. It is
        /// async void, so its exceptions are caught and reported here and never reach a caller.
        /// </summary>
        async void SendNotification()
        {
            bool IsNotificationAlreadySent = false;
            try
            {
                ShowPopupLoadingSpinner();
                var result = await _moneyTransferApiService.GetCoparentNotifyLastSentAsync();
                if (result.Success && result.Value != null)
                {
                    var response = result.Value;

                    // ExpiresWhen is compared with DateTime.UtcNow, so it must be a UTC time for
                    // this to be correct. For example, an expiry ten minutes ahead opens the popup
                    // in the already-sent state. A failed call, a null value or a null expiry
                    // opens it as not sent.
                    if (response.ExpiresWhen.HasValue)
                    {

                        if (response.ExpiresWhen.Value > DateTime.UtcNow)
                            IsNotificationAlreadySent = true;
                    }
                }

                // The spinner is cleared before the popup opens so the two are not shown together.
                ClearPopupLoadingSpinner();
                await ShowPopupPageAsync(new SendCoparentNotificationPopup(IsNotificationAlreadySent));
                
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// Shows the same explanatory text as DwollaIconInfo_TappedAsync, but through the
        /// fire-and-forget Alert rather than AlertAsync.
        /// </summary>
        private void DwollaBalanceTapped(object sender, EventArgs e)
        {
            UserDialogs.Instance.Alert("The amount displayed shows how much money is currently being held or moved by Dwolla during payment processing.", "Dwolla Balance", "Close");
        }

        private async void ContactUs_Tapped(object sender, EventArgs e)
        {
        }

        private async void SVGIconButton_SVGIconClickedEvent(object sender, EventArgs e)
        {
        }

        async void BankVerificationPopup()
        {
            var popup = new BankVerificationProcessPopup();
            await ShowPopupPageAsync(popup);
        }

        private async void SVGIconButton_SVGIconClickedEvent_2(object sender, EventArgs e)
        {
            var verifyBankAccountPage = new VerifyBankAccountPage();
            await PushPageAsync(verifyBankAccountPage, false);

        }
        /// <summary>
        /// Same link-token flow as AddFundingSources_Clicked, wrapped in exception reporting.
        /// GetLinkTokenAsync returns null on error. The null then makes result.Success throw inside
        /// HandleGetLinkTokenResultsAsync's own try, where it is reported.
        /// </summary>
        async void AddBankAccount()
        {
            try
            {
                ShowPopupLoadingSpinner();
                var result = await GetLinkTokenAsync();
                await HandleGetLinkTokenResultsAsync(result);
                ClearPopupLoadingSpinner();

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void DwollaIconInfo_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                await UserDialogs.Instance.AlertAsync("The amount displayed shows how much money is currently being held or moved by Dwolla during payment processing.", "Dwolla balance", "Okay");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Determines is removing is safe, otherwise it will display the RemoveBankAccountPopup
        /// </summary>
        public async Task RemoveFundingSourceAsync(GetMoneyTransferFundingSourceResponse fundingSource)
        {
            try
            {
                // At least one valid funding source must remain. With exactly one, an alert is
                // shown and the method returns before the spinner appears, so there is nothing to
                // clear.
                if (ViewModel.MoneyTransferManager.ValidFundingSources.Count == 1)
                {
                    ShowErrorAlert("Last Funding Source", "Cant remove");
                    return;
                }

                ShowPopupLoadingSpinner();

                // The server reports what still depends on this source, and that decides which
                // popup the user sees.
                var result = await _moneyTransferApiService.GetFundingSourceDependenciesAsync(fundingSource.Id);

                if (result.Success)
                {
                    var response = result.Value;

                    // A non-empty list of pending scheduled payments, transfer requests or
                    // transfers sends the user to RemoveBankAccountPopup, which receives the full
                    // dependency response. Null lists count as empty. A null response falls
                    // through to the simple confirmation path.
                    if (response != null && ((response.PendingScheduledPayments != null && response.PendingScheduledPayments.Count > 0) ||
                                             (response.PendingTransferRequests != null && response.PendingTransferRequests.Count > 0) ||
                                             (response.PendingTransfers != null && response.PendingTransfers.Count > 0)))
                    {
                        ClearPopupLoadingSpinner();

                        await ShowPopupPageAsync(new RemoveBankAccountPopup(ViewModel.MoneyTransferManager, fundingSource, result.Value));
                    }
                    else
                    {
                        ClearPopupLoadingSpinner();
                        
                        // The source is stored on the view model because the Disappearing handler
                        // gets only the popup as sender. It reads the id and ExternalId back from
                        // this property.
                        ViewModel.FundingSourceToRemove = fundingSource;
                        var confirmationPopup = new RemoveOnlyBankAccountPopup(ViewModel.FundingSourceToRemove);
                        // Disappearing fires whenever the popup closes, whether or not the user
                        // confirmed. ConfirmationPopup_Disappearing therefore checks Confirmed
                        // itself.
                        confirmationPopup.Disappearing += ConfirmationPopup_Disappearing;
                        await ShowPopupPageAsync(confirmationPopup);
                    }
                }
                else
                {
                    ClearPopupLoadingSpinner();
                    ShowErrorAlert(string.Empty, result.ErrorMessage);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// Runs after RemoveOnlyBankAccountPopup closes and performs the removal only when the user
        /// confirmed.
        /// </summary>
        private async void ConfirmationPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                if ((sender as RemoveOnlyBankAccountPopup).Confirmed)
                {
                    ShowPopupLoadingSpinner();

                    // The request needs both the internal Id and the ExternalId of the stored
                    // source.
                    var request = new RemoveFundingSourceAndUpdateDependenciesRequest()
                    {
                        FundingSourceId = new MoneyTransferIdRequest() { Id = ViewModel.FundingSourceToRemove.Id, ExternalId = ViewModel.FundingSourceToRemove.ExternalId }
                    };

                    var result = await RemoveFundingSourceAsync(request);

                    await HandleRemoveFundingSourceResultsAsync(result);

                    ClearPopupLoadingSpinner();
                }

                // Reset whether or not the user confirmed, so a later popup never acts on a stale
                // selection.
                ViewModel.FundingSourceToRemove = null;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// Entry point for removals that arrive already decided through the
        /// HandleRemoveFundingSource message. No last-source or dependency check is done here.
        /// </summary>
        public async Task HandleRemoveFundingSourceAsync(RemoveFundingSourceAndUpdateDependenciesRequest info)
        {
            try
            {
                ShowPopupLoadingSpinner();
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
        /// Builds the request from the chosen source's Id and the customer Id held by
        /// MoneyTransferManager. A null Customer throws, which is caught and reported, and the
        /// spinner is cleared.
        /// </summary>
        public async Task SetDefaultFundingSourceAsync(GetMoneyTransferFundingSourceResponse fundingSource)
        {
            try
            {
                ShowPopupLoadingSpinner();

                var request = new UpdateDefaultDestinationFundingSourceRequest()
                {
                    Id = fundingSource.Id,
                    MoneyTransferCustomerId = ViewModel.MoneyTransferManager.Customer.Id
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
        /// Button form of AddBankAccount: it gets a general link token and opens the
        /// account-linking page.
        /// </summary>
        private async void AddFundingSources_Clicked(object sender, EventArgs e)
        {
            ShowPopupLoadingSpinner();

            var result = await GetLinkTokenAsync();
            await HandleGetLinkTokenResultsAsync(result);

            ClearPopupLoadingSpinner();
        }

        /// <summary>
        /// Uses the express-pay link token and passes the source's Id.
        /// HandleGetLinkTokenResultsAsync adds it as the u parameter so the web page knows which
        /// account to upgrade.
        /// </summary>
        public async Task UpdateExpressPayFundingSourceAsync(GetMoneyTransferFundingSourceResponse fundingSource)
        {
            try
            {
                ShowPopupLoadingSpinner();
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
        /// Gets an update-mode link token for this specific source and opens the reverification
        /// page for it.
        /// </summary>
        public async Task ReverifyFundingSourceAsync(GetMoneyTransferFundingSourceResponse fundingSource)
        {
            try
            {
                ShowPopupLoadingSpinner();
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

        /// <summary>
        /// This getter and the other link-token getters below report any exception and return null
        /// instead of rethrowing. Callers rely on their handler's try block to absorb the resulting
        /// null access.
        /// </summary>
        private async Task<ApiRequestResult<GetLinkTokenResponse, GetLinkTokenError>> GetLinkTokenForVerifyMicrodepositsAsync(int fundingSourceId)
        {
            try
            {
                return await _moneyTransferApiService.GetLinkTokenForVerifyMicrodepositsAsync(fundingSourceId);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        /// <summary>
        /// Opens the micro-deposit verification web page for one source. An unsuccessful result
        /// shows nothing and does not pop any page.
        /// </summary>
        private async Task HandleGetLinkTokenForVerifyMicrodepositsResultsAsync(ApiRequestResult<GetLinkTokenResponse, GetLinkTokenError> result, int fundingSourceId)
        {
            try
            {
                if (result.Success)
                {
                    var value = result.Value;

                    // Only the auth token is escaped with Uri.EscapeDataString; for example a
                    // space becomes %20. The link token, environment name and id are inserted as
                    // they are. The i parameter tells the page which funding source to verify.
                    string url = $"{AppSettings.ApiBaseUrl}/StaticFiles/vmd.html?a={ Uri.EscapeDataString(AppSettings.AuthToken) }&l={value.LinkToken}&e={AppSettings.EnvironmentName}&i={fundingSourceId}";

                    // Default launch options are used, and Xamarin.Essentials opens the URL in the
                    // system browser.
                    var options = new BrowserLaunchOptions();
                    await Browser.OpenAsync(new Uri(url), options);
                }

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task<ApiRequestResult<GetLinkTokenResponse, GetLinkTokenError>> GetLinkTokenAsync()
        {
            try
            {
                return await _moneyTransferApiService.GetLinkTokenAsync();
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
                return await _moneyTransferApiService.GetLinkTokenForExpressPayAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        private async Task<ApiRequestResult<GetLinkTokenResponse, GetLinkTokenError>> GetLinkTokenForUpdateModeAsync(int fundingSourceId)
        {
            try
            {
                return await _moneyTransferApiService.GetLinkTokenForUpdateModeAsync(fundingSourceId);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        /// <summary>
        /// With upgradeFundingSourceId null, no u parameter is added. With 42, "&amp;u=42" is
        /// appended to the piav.html URL. A failed token call shows an error and pops the current
        /// modal page.
        /// </summary>
        private async Task HandleGetLinkTokenResultsAsync(ApiRequestResult<GetLinkTokenResponse, GetLinkTokenError> result, int? upgradeFundingSourceId = null)
        {
            try
            {
                if (result.Success)
                {
                    var value = result.Value;
                    string url = $"{AppSettings.ApiBaseUrl}/StaticFiles/piav.html?a={ Uri.EscapeDataString(AppSettings.AuthToken) }&l={value.LinkToken}&e={AppSettings.EnvironmentName}" + (upgradeFundingSourceId.HasValue ? $"&u={upgradeFundingSourceId}" : "");

                    var options = new BrowserLaunchOptions();
                    await Browser.OpenAsync(new Uri(url), options);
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
        /// Same shape as HandleGetLinkTokenResultsAsync, but it opens rv.html. The funding source
        /// id is always sent, as the i parameter.
        /// </summary>
        private async Task HandleGetLinkTokenForUpdateModeResultsAsync(ApiRequestResult<GetLinkTokenResponse, GetLinkTokenError> result, int fundingSourceId)
        {
            try
            {
                if (result.Success)
                {
                    var value = result.Value;
                    string url = $"{AppSettings.ApiBaseUrl}/StaticFiles/rv.html?a={ Uri.EscapeDataString(AppSettings.AuthToken) }&l={value.LinkToken}&e={AppSettings.EnvironmentName}&i={fundingSourceId}";

                    var options = new BrowserLaunchOptions();
                    await Browser.OpenAsync(new Uri(url), options);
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
        /// On iOS only, it re-runs the page's OnAppearing logic when a modal closes. On other
        /// platforms this handler does nothing.
        /// </summary>
        private void Modal_Disappearing(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                OnAppearing();
            }
        }

        /// <summary>
        /// A source with no AVStatus value is verified in the app through MicroDepositVerifyPage.
        /// Any AVStatus value sends the user to the web micro-deposit flow with a dedicated link
        /// token.
        /// </summary>
        private async Task VerifyMicroDepositAsync(GetMoneyTransferFundingSourceResponse fundingSource)
        {
            if (fundingSource.AVStatus.HasValue == false)
            {
                ShowPopupLoadingSpinner();
                using (var microDepositVerifyPage = new MicroDepositVerifyPage(ViewModel.MoneyTransferManager, fundingSource))
                {
                    await Navigation.PushAsync(microDepositVerifyPage);
                    ClearPopupLoadingSpinner();
                }
            }
            else
            {
                ShowPopupLoadingSpinner();
                // The same spinner pattern as the other link-token flows: it is shown before the
                // token request and cleared after the browser launch returns.
                var result = await GetLinkTokenForVerifyMicrodepositsAsync(fundingSource.Id);
                await HandleGetLinkTokenForVerifyMicrodepositsResultsAsync(result, fundingSource.Id);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// Sends the co-parent notification directly, without the popup. The button is disabled
        /// only on success, so a failed send leaves it available for another try.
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
        /// The tap only opens CreateTransferPage while the view model reports EmptyState. Otherwise
        /// it does nothing.
        /// </summary>
        private async void PayButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (ViewModel.EmptyState)
                {
                    await PushSubPageAsync(new CreateTransferPage(ViewModel.MoneyTransferManager));
                }

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        /// <summary>
        /// Opens the request-creation page with the shared MoneyTransferManager so both pages work
        /// on the same account data.
        /// </summary>
        private async void RequestButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await PushSubPageAsync(new CreateRequestPage(ViewModel.MoneyTransferManager, true));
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
        /// Removes this page through the base class, and any error is reported instead of crashing
        /// the back action.
        /// </summary>
        private void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            try
            {
                RemovePage();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

        }

        /// <summary>
        /// Opens the notification popup in the not-sent state without checking the last-sent
        /// expiry, unlike SendNotification.
        /// </summary>
        private async void SendNotification_Tapped(object sender, EventArgs e)
        {
            try
            {
                await ShowPopupPageAsync(new SendCoparentNotificationPopup(false));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
