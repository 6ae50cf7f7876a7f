/*
 * Shows a confirmation popup for a money transfer described by a CreateTransferPageViewModel,
 * filling in recipient, funding source, amounts, fee and a summary sentence, and submits the
 * transfer through MoneyTransferApiService when the user confirms. The constructor picks one of
 * three layouts from the IsScheduledPayment and IsRecurringPayment flags. On confirm, recurring or
 * scheduled payments go to the scheduled-transfer call with ScheduledPaymentForReview, and all
 * others go to the immediate transfer call with PaymentForReview. On success the page pops its sub
 * pages, shows a toast and sends "RefreshPayments" through MessagingCenter; on failure it shows an
 * alert chosen by error code. The loading spinner is shown before the call and cleared in both the
 * success and failure branches.
 */
using System;
using System.Threading.Tasks;
using JaltaRix.Data;
using Microsoft.Extensions.DependencyInjection;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Services.Api;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

namespace JaltaRix.Rebrand.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmTransferPopup : BaseBCPopupPage
    {
        /// <summary>
        /// Resolved from Startup.ServiceProvider in the constructor rather than injected, so the
        /// service must be registered there before this popup is created.
        /// </summary>
        private readonly MoneyTransferApiService _moneyTransferApiService;
        /// <summary>
        /// Sent as the payload of the "SetFilterType" message by SortButtonApplied_Async.
        /// </summary>
        private PaymentFilterType _selectedFilterType;
        /// <summary>
        /// Supplies every displayed value and the DTO that is submitted on confirm.
        /// </summary>
        private CreateTransferPageViewModel _viewModel;
        #region constructors
        /// <summary>
        /// Branch order matters. Scheduled without recurring gets the scheduled layout, and neither
        /// flag gets the plain payment layout. Any recurring payment falls to the last branch, so
        /// IsScheduledPayment true with IsRecurringPayment true shows the recurring layout.
        /// </summary>
        public ConfirmTransferPopup (CreateTransferPageViewModel viewModel)
        {
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();

            _viewModel = viewModel;
            // Must run before any Init method, because those methods write to named XAML controls
            // that are only created here.
            InitializeComponent();

            if (_viewModel.IsScheduledPayment && !_viewModel.IsRecurringPayment)
            {
                InitScheduledPaymentUI();
                return;
            }
            else if (!_viewModel.IsScheduledPayment && !_viewModel.IsRecurringPayment)
            {
                InitPaymentUI();
                return;
            }
            else
            {
                InitRecurringPaymentUI();
                return;
            }
        }

        /// <summary>
        /// Immediate payment layout. It reads the description from PaymentForReview. Each nullable
        /// amount is guarded, so a null Amount, Fee or TotalAmount leaves that label with whatever
        /// text the XAML gives it.
        /// </summary>
        private void InitPaymentUI()
        {
            UserAvatar.Initials = _viewModel.Initials;
            RecipientName.Text = _viewModel.RecipientFullName;
            PaymentMessage.Text = _viewModel.PaymentForReview.Description;
            // Hides the message row when the description is null, empty or whitespace.
            PaymentMessage.IsVisible = !string.IsNullOrWhiteSpace(PaymentMessage.Text);
            // The send date shown is today's date, while the summary sentence uses SendDateTime,
            // so the two can differ.
            SendDateLabel.Text = DateTime.Now.ToShortDateString();
            PaymentMethodLabel.Text = _viewModel.SelectedFundingSource.Name;

            if (_viewModel.TotalAmount != null)
            {
                // "C2" formats as currency with two decimals in the current culture, for example
                // 58.73 becomes "$58.73" under en-US.
                PaymentAmountTitleLabel.Text = ((decimal)_viewModel.TotalAmount).ToString("C2");
            }

            if (_viewModel.FulfillingRequest)
            {
                // When fulfilling a request, Request must be non-null here; the requester avatar
                // takes the co-parent initials from UserData rather than from the view model.
                FullfillingRequestFields.IsVisible = true;
                RequesterInitials.Initials = UserData.CoparentInitials;
                RequesterMessage.Text = _viewModel.Request.MessageText;
            }

            if (_viewModel.Fee != null)
            {
                FeeLabel.Text = ((decimal)_viewModel.Fee).ToString("C2");
            }

            if (_viewModel.Amount != null)
            {
                AmountLabel.Text = ((decimal)_viewModel.Amount).ToString("C2");
            }

            if (_viewModel.Amount != null)
            {
                // The summary is only built when Amount has a value, although BuildPaymentSummary
                // also tolerates a null Amount.
                SummaryLabel.Text = this.BuildPaymentSummary();
            }

            if (_viewModel.TotalAmount != null)
            {
                // The button shows TotalAmount, not Amount, so the button and the summary sentence
                // can show different figures.
                ConfirmPaymentButton.Text = "Confirm payment of " + ((decimal)_viewModel.TotalAmount).ToString("C2");
            }
        }

        /// <summary>
        /// Scheduled payment layout: same fields as the immediate one, but the description comes
        /// from ScheduledPaymentForReview, the headers are overridden, and a details row shows the
        /// chosen SendDateTime.
        /// </summary>
        private void InitScheduledPaymentUI()
        {
            PopupHeader.Text = "Confirm my scheduled payment";
            PaymentTypeHeader.Text = "Scheduled payment to";

            UserAvatar.Initials = _viewModel.Initials;
            RecipientName.Text = _viewModel.RecipientFullName;
            PaymentMessage.Text = _viewModel.ScheduledPaymentForReview.Description;
            PaymentMessage.IsVisible = !string.IsNullOrWhiteSpace(PaymentMessage.Text);
            SendDateLabel.Text = DateTime.Now.ToShortDateString();
            PaymentMethodLabel.Text = _viewModel.SelectedFundingSource.Name;

            PaymentDetailsTitle.IsVisible = true;

            //set text for label
            PaymentDetailsLabel.Text = "Scheduled on " + _viewModel.SendDateTime.ToShortDateString();
            PaymentDetailsLabel.IsVisible = true;

            if (_viewModel.TotalAmount != null)
            {
                PaymentAmountTitleLabel.Text = ((decimal)_viewModel.TotalAmount).ToString("C2");
            }

            if (_viewModel.Amount != null)
            {
                AmountLabel.Text = ((decimal)_viewModel.Amount).ToString("C2");
            }

            if (_viewModel.Fee != null)
            {
                FeeLabel.Text = ((decimal)_viewModel.Fee).ToString("C2");
            }

            if (_viewModel.FulfillingRequest)
            {
                FullfillingRequestFields.IsVisible = true;
                RequesterInitials.Initials = UserData.CoparentInitials;
                RequesterMessage.Text = _viewModel.Request.MessageText;
            }

            if (_viewModel.Amount != null)
            {
                SummaryLabel.Text = this.BuildPaymentSummary();
            }

            if (_viewModel.TotalAmount != null)
            {
                ConfirmPaymentButton.Text = "Confirm payment of " + ((decimal)_viewModel.TotalAmount).ToString("C2");
            }
        }

        /// <summary>
        /// Recurring layout: identical to the scheduled layout except for the headers and the
        /// recurring summary sentence. The details row still reads "Scheduled on" with the start
        /// date.
        /// </summary>
        private void InitRecurringPaymentUI()
        {
            PopupHeader.Text = "Confirm my recurring payments";
            PaymentTypeHeader.Text = "Recurring monthly payments to";

            UserAvatar.Initials = _viewModel.Initials;
            RecipientName.Text = _viewModel.RecipientFullName;
            PaymentMessage.Text = _viewModel.ScheduledPaymentForReview.Description;
            PaymentMessage.IsVisible = !string.IsNullOrWhiteSpace(PaymentMessage.Text);
            SendDateLabel.Text = DateTime.Now.ToShortDateString();
            PaymentMethodLabel.Text = _viewModel.SelectedFundingSource.Name;

            PaymentDetailsTitle.IsVisible = true;

            //set text for label
            PaymentDetailsLabel.Text = "Scheduled on " + _viewModel.SendDateTime.ToShortDateString();
            PaymentDetailsLabel.IsVisible = true;

            if (_viewModel.TotalAmount != null)
            {
                PaymentAmountTitleLabel.Text = ((decimal)_viewModel.TotalAmount).ToString("C2");
            }

            if (_viewModel.Amount != null)
            {
                AmountLabel.Text = ((decimal)_viewModel.Amount).ToString("C2");
            }

            if (_viewModel.Fee != null)
            {
                FeeLabel.Text = ((decimal)_viewModel.Fee).ToString("C2");
            }

            if (_viewModel.FulfillingRequest)
            {
                FullfillingRequestFields.IsVisible = true;
                RequesterInitials.Initials = UserData.CoparentInitials;
                RequesterMessage.Text = _viewModel.Request.MessageText;
            }

            if (_viewModel.Amount != null)
            {
                SummaryLabel.Text = this.BuildRecurringPaymentSummary();
            }

            if (_viewModel.TotalAmount != null)
            {
                ConfirmPaymentButton.Text = "Confirm payment of " + ((decimal)_viewModel.TotalAmount).ToString("C2");
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Joins three parts with single spaces. With Amount 58.73 and a SendDateTime of 4/22/20 it
        /// yields the sentence in the comment below, with the recipient's full name in place of
        /// "the recipient". A null Amount leaves an empty middle part and so a double space.
        /// </summary>
        private string BuildPaymentSummary()
        {
            // By selecting "confirm payment", you agree to send $58.73 to the recipient on 4/22/20.
            string summaryPart1 = "By selecting \"confirm payment\", you agree to send";
            string summaryPart2 = (_viewModel.Amount != null ? ((decimal)_viewModel.Amount).ToString("C2") : "");
            string summaryPart3 = "to " + _viewModel.RecipientFullName + " on " + _viewModel.SendDateTime.ToShortDateString() + ".";

            return summaryPart1 + " " + summaryPart2 + " " + summaryPart3;
        }
        
        /// <summary>
        /// Same assembly as BuildPaymentSummary, but the last part says the payment repeats every
        /// month beginning on SendDateTime.
        /// </summary>
        private string BuildRecurringPaymentSummary()
        {
            // By selecting "confirm payment", you agree to send $58.73 to the recipient every month, beginning 4/22/20.
            string summaryPart1 = "By selecting \"confirm payment\", you agree to send";
            string summaryPart2 = (_viewModel.Amount != null ? ((decimal)_viewModel.Amount).ToString("C2") : "");
            string summaryPart3 = "to " + _viewModel.RecipientFullName + " every month, beginning " + _viewModel.SendDateTime.ToShortDateString() + ".";

            return summaryPart1 + " " + summaryPart2 + " " + summaryPart3;
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Broadcasts the current filter type to subscribers of "SetFilterType" on
        /// Application.Current, then closes the popup.
        /// </summary>
        private async void SortButtonApplied_Async(object sender, EventArgs e)
        {
            Xamarin.Forms.MessagingCenter.Send(Xamarin.Forms.Application.Current, "SetFilterType", _selectedFilterType);

            await ClosePopup();
        }

        private async void PopupHeader_OnCloseTapped()
        {
            await this.ClosePopup();
        }

        /// <summary>
        /// The handler is async void, so an exception from either create call is not caught here
        /// and the spinner stays up. Routing matches the constructor: any recurring or scheduled
        /// flag uses the scheduled endpoint.
        /// </summary>
        private async void ConfirmPaymentButton_Clicked(object sender, EventArgs e)
        {
            this.ShowPopupLoadingSpinner();

            if (_viewModel.IsRecurringPayment || _viewModel.IsScheduledPayment)
            {
                await this.CreateScheduledTransferAsync();
            }
            else
            {
                await this.CreateTransferAsync();
            }
            
        }

        private async Task CreateTransferAsync()
        {
            // Submits PaymentForReview as built by the view model; the result carries Success,
            // ErrorCode and ErrorMessage.
            var transferDto = await _moneyTransferApiService.CreateTransferAsync(_viewModel.PaymentForReview);
            if (transferDto.Success)
            {
                //close out screen
                this.ClearPopupLoadingSpinner();
                // Navigation pops the sub pages before the toast is awaited, so the toast shows
                // over the page underneath.
                await _mainNavigationService.PopSubPagesAsync();
                await ToastBar.ShowAsync("Payment sent!", 3000, false, true, "");

                // Tells any "RefreshPayments" subscriber to reload; the payload 0 carries no
                // meaning in this code.
                MessagingCenter.Send(Xamarin.Forms.Application.Current, "RefreshPayments", 0);
            }
            else
            {
                // The spinner is cleared before any alert. An error code outside the three
                // branches below shows no alert at all, leaving the popup open with no feedback.
                this.ClearPopupLoadingSpinner();
                //error handle
                if (transferDto.ErrorCode == ALRITRA.Core.DTOs.MoneyTransfer.Response.CreateTransferError.GENERAL_ERROR)
                {
                    this.ShowErrorAlert("Server Error", "Could not connect to the DraneVel server, please try again.");
                }
                else if (transferDto.ErrorCode == ALRITRA.Core.DTOs.MoneyTransfer.Response.CreateTransferError.PARTNER_ERROR || transferDto.ErrorCode == ALRITRA.Core.DTOs.MoneyTransfer.Response.CreateTransferError.BASE_VALIDATION_FAILED)
                {
                    // Partner and validation failures show the server's own message text.
                    this.ShowErrorAlert("An error has occurred.", transferDto.ErrorMessage);
                }
                else if (transferDto.ErrorCode == ALRITRA.Core.DTOs.MoneyTransfer.Response.CreateTransferError.INSUFFICIENT_FUNDS)
                {
                    this.ShowErrorAlert("Insufficient funds.", transferDto.ErrorMessage);
                }
            }
        }

        private async Task CreateScheduledTransferAsync()
        {
            // Submits ScheduledPaymentForReview, used for both scheduled and recurring payments;
            // the response uses CreateScheduledPaymentError codes, not CreateTransferError codes.
            var scheduledPaymentDto = await _moneyTransferApiService.CreateScheduledTransferAsync(_viewModel.ScheduledPaymentForReview);
            if (scheduledPaymentDto.Success)
            {
                //close out screen
                this.ClearPopupLoadingSpinner();
                await _mainNavigationService.PopSubPagesAsync();
                // Recurring payments also get the "Payment scheduled!" toast, since they share
                // this path.
                await ToastBar.ShowAsync("Payment scheduled!", 3000, false, true, "");

                MessagingCenter.Send(Xamarin.Forms.Application.Current, "RefreshPayments", 0);
            }
            else
            {
                // As in CreateTransferAsync, an error code not matched below clears the spinner
                // but shows nothing.
                this.ClearPopupLoadingSpinner();
                //error handle
                if (scheduledPaymentDto.ErrorCode == ALRITRA.Core.DTOs.MoneyTransfer.Response.CreateScheduledPaymentError.GENERAL_ERROR)
                {
                    this.ShowErrorAlert("Server Error", "Could not connect to the DraneVel server, please try again.");
                }
                else if (scheduledPaymentDto.ErrorCode == ALRITRA.Core.DTOs.MoneyTransfer.Response.CreateScheduledPaymentError.PARTNER_ERROR || 
                        scheduledPaymentDto.ErrorCode == ALRITRA.Core.DTOs.MoneyTransfer.Response.CreateScheduledPaymentError.BASE_VALIDATION_FAILED)
                {
                    this.ShowErrorAlert("An error has occurred.", scheduledPaymentDto.ErrorMessage);
                }
                else if (scheduledPaymentDto.ErrorCode == ALRITRA.Core.DTOs.MoneyTransfer.Response.CreateScheduledPaymentError.INSUFFICIENT_FUNDS)
                {
                    this.ShowErrorAlert("Insufficient funds.", scheduledPaymentDto.ErrorMessage);
                }
            }
        }
        #endregion

        #region event subscriptions
        /// <summary>
        /// Opens FeePopup over this popup to explain the service fee.
        /// </summary>
        private async void ServiceFeePopup_Tapped(object sender, EventArgs e)
        {
            await this.ShowPopupPageAsync(new FeePopup(), true);
        }
        #endregion
    }
}
