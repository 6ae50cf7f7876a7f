/*
 * Shows a confirmation popup for a money transfer request and sends it when the user confirms. The
 * constructor stores the request, fills the labels from it and the co-parent data, then waits for
 * a tap. On confirm, the API call's result decides the outcome: on success it pops the sub-pages,
 * shows a toast and broadcasts a refresh message; on specific error codes it shows an alert and
 * closes the popup.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments.PaymentRequests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmPayRequestPopup : BaseBCPopupPage
    {
        public ALRITRA.Core.DTOs.MoneyTransfer.Response.CreateTransferRequestResult Response;
        /// <summary>
        /// Built by the caller and sent unchanged; the confirm handler skips the API call when it
        /// is null.
        /// </summary>
        private CreateMoneyTransferRequestRequest _request;
        private MoneyTransferManager MoneyTransferData;

        /// <summary>
        /// Selects which refresh message goes out after a successful request: the bank-accounts one
        /// or the payments one.
        /// </summary>
        private bool FromBankAccounts { get; set; }
        private readonly MoneyTransferApiService _moneyTransferApiService;

        public ConfirmPayRequestPopup(CreateMoneyTransferRequestRequest request, MoneyTransferManager moneyTransferData, string depositSource, bool fromBankAccounts = false)
        {
            // Resolved before InitializeComponent, so the service is available before any handler
            // can run.
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
            
            InitializeComponent();
            
            _request = request;
            MoneyTransferData = moneyTransferData;
            FromBankAccounts = fromBankAccounts;
            Setup(depositSource);
        }

        /// <summary>
        /// Exceptions while filling the labels are reported and swallowed, so the popup still
        /// opens, possibly with some labels unset.
        /// </summary>
        private void Setup(string depositSource)
        {
            try
            {
                UserAvatar.Initials = UserAvatar.Initials = Data.UserData.CoparentInitials;
                SendPaymentRequestLabel.Text = "Send payment request to" + "\n" + Data.UserData.CoparentName;
                PaymentMessage.Text = _request.Description;
                PaymentMessage.IsVisible = !String.IsNullOrWhiteSpace(PaymentMessage.Text);

                // The amount is concatenated with its default string form; no currency formatting
                // is applied here.
                PaymentRequestAmountLabel.Text = "$" + _request.Amount;
                RequestDateLabel.Text = _request.CreatedWhen.DateTime.ToString("MM/dd/yyyy");
                DepositSourceLabel.Text = depositSource;
                ConfirmRequestButton.Text = "Confirm request of $" + _request.Amount;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }

        /// <summary>
        /// Runs the whole confirm flow while a spinner is shown and the button is disabled, which
        /// blocks a second tap from sending a duplicate request.
        /// </summary>
        private async void ConfirmRequestButton_Clicked(object sender, EventArgs e)
        {
            ShowPopupLoadingSpinner(string.Empty);
            this.ConfirmRequestButton.IsEnabled = false;
            try
            {
                if (_request != null)
                {
                    var response = await CreateMoneyRequest(_request);

                    ClearPopupLoadingSpinner();
                    // A null response, which CreateMoneyRequest returns when the call throws,
                    // matches none of these branches and leaves the popup open.
                    if (response?.Success == true)
                    {
                        await _mainNavigationService.PopSubPagesAsync();
                        await Xaml.Components.ToastBar.ShowAsync("Request sent!", 3000, false, true, "");

                        if (FromBankAccounts)
                        {
                            // The bank-accounts screen is refreshed only when the manager already
                            // holds at least one transfer, request or scheduled payment.
                            if (MoneyTransferData.Transfers.Any() || MoneyTransferData.Requests.Any() || MoneyTransferData.ScheduledPayments.Any())
                            {
                                MessagingCenter.Send(Application.Current, "RefreshManageBankAccounts", 0);
                            }
                        }
                        else
                        {
                            MessagingCenter.Send(Application.Current, "RefreshPayments", 0);
                        }
                    }
                    else if (response?.ErrorCode == ALRITRA.Core.DTOs.MoneyTransfer.Response.CreateTransferRequestError.TransferRequestsNotAllowed)
                    {
                        // This error code is shown to the user as a connection error, not with the
                        // server's message.
                        ShowErrorAlert("Server Error", "Could not connect to the DraneVel server, please try again.");
                        await ClosePopup();
                    }
                    else if (
                        response?.ErrorCode == ALRITRA.Core.DTOs.MoneyTransfer.Response.CreateTransferRequestError.FeatureNotEnabled ||
                        response?.ErrorCode == ALRITRA.Core.DTOs.MoneyTransfer.Response.CreateTransferRequestError.TransferFailed)
                    {
                        // For these codes the server-supplied ErrorMessage is shown as it is.
                        ShowErrorAlert("An error has occurred.", response.ErrorMessage);
                        await ClosePopup();
                    }
                }

                // Any completed attempt, successful or not, re-enables the button so the user can
                // retry.
                this.ConfirmRequestButton.IsEnabled = true;
                ClearPopupLoadingSpinner();
            }
            catch(Exception error)
            {
                RaygunHelper.SendInBackground(error);
                ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// Wraps the API call so that any exception is reported and becomes a null result, which
        /// the caller treats as an unrecognised outcome.
        /// </summary>
        private async Task<ALRITRA.Core.DTOs.MoneyTransfer.Response.CreateTransferRequestResult> CreateMoneyRequest(CreateMoneyTransferRequestRequest request)
        {
            try
            {
                return await _moneyTransferApiService.CreateTransferRequestAsync(request);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }
    }
}
