/*
 * Shows a confirmation popup for a scheduled or recurring money transfer, built from a fee
 * calculation result, the amount, the send date and a repeat flag. The constructor checks the fee
 * result and either fills every label through SetText and SetConfirmationText or closes all popups
 * at once. The wording depends on two things: whether the payment repeats, and whether the send
 * date falls on today. Confirmed stays false unless the confirm button is tapped, and either
 * button closes every popup on the stack.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Globalization;
using System.Text;
using JaltaRix.Helpers;
using JaltaRix.Managers.MoneyTransfer;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer.Transfers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmScheduledTransferPopup
    {
        private readonly MoneyTransferManager _moneyTransferManager;
        private readonly GetPaymentTotalResponse _feeResponse;
        private readonly DateTime _scheduledDate;
        private readonly bool _isRepeating;
        private readonly decimal _amount;

        /// <summary>
        /// Defaults to false and is set to true only in ConfirmTransferButton_Clicked.
        /// </summary>
        public bool Confirmed { get; set; }

        public ConfirmScheduledTransferPopup(MoneyTransferManager moneyTransferManager,
                                             GetPaymentTotalResponse feeResponse,
                                             decimal amount,
                                             DateTime scheduledDate,
                                             bool isRepeating)
        {
            InitializeComponent();

            _moneyTransferManager = moneyTransferManager;
            _feeResponse = feeResponse;
            _scheduledDate = scheduledDate;
            _isRepeating = isRepeating;
            _amount = amount;

            // Labels are filled only when a fee result exists and its total is positive; a null
            // result or a zero total dismisses the popup before anything is shown.
            if (_feeResponse is not null && _feeResponse.TotalAmount > 0)
            {
                SetText();
            }
            else
            {
                PopupNavigation.Instance.PopAllAsync();
            }
        }

        private void SetText()
        {
            if (_isRepeating)
            {
                // Comparing Date with Today ignores the time of day, so any time on today's date
                // counts as starting now.
                if (_scheduledDate.Date == DateTime.Today)
                {
                    TitleLabel.Text = "Confirm my recurring payments";
                }
                else
                {
                    TitleLabel.Text = "Confirm my recurring payment";
                }
            }
            else
            {
                TitleLabel.Text = "Confirm my scheduled payment";
            }

            // The button shows the total including the fee, while PayAmountLabel below shows the
            // bare amount.
            ConfirmTransferButton.Text = "Confirm payment of " + _feeResponse.TotalAmount.ToString("C2", CultureInfo.CurrentCulture);

            SetConfirmationText();

            PayToLabel.Text = "Pay " + _moneyTransferManager.CoparentName;
            PayAmountLabel.Text = _amount.ToString("C2", CultureInfo.CurrentCulture);
            FeeAmountLabel.Text = _feeResponse.FeeAmount.ToString("C2", CultureInfo.CurrentCulture);
            TotalAmountLabel.Text = _feeResponse.TotalAmount.ToString("C2", CultureInfo.CurrentCulture);

            // Formatted with the current culture's short date pattern, the same way as in
            // SetConfirmationText.
            string send = _scheduledDate.Date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
            SendDateLabel.Text = "Send date: " + send;
        }

        private void SetConfirmationText()
        {
            string send = _scheduledDate.Date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);

            StringBuilder strBuilder = new StringBuilder();
            // The sentence stops at "on"; each branch below supplies the rest, starting with a
            // space.
            strBuilder.Append("By selecting 'Confirm payment', you agree to send " + _amount.ToString("C2", CultureInfo.CurrentCulture) + " to " + _moneyTransferManager.CoparentName + " on");

            if (_isRepeating)
            {
                if (_scheduledDate.Date == DateTime.Today)
                {
                    // Uses only the day of the month, so a date on the 15th reads "the 15" plus
                    // the helper's suffix.
                    strBuilder.Append($" the {_scheduledDate.Day}{DateTimeHelpers.GetDaySuffix(_scheduledDate.Day)} of every month, beginning immediately. ");
                    strBuilder.Append("This initial payment cannot be canceled.");
                }
                else
                {
                    // Unlike the today case, this branch adds no sentence about cancellation.
                    strBuilder.Append($" the {_scheduledDate.Day}{DateTimeHelpers.GetDaySuffix(_scheduledDate.Day)} of every month, beginning on {send}. ");
                }
            }
            else
            {
                // One-off payments state the date and that they can be canceled before it.
                strBuilder.Append(" " + send + ". This scheduled payment can be canceled at any time before the selected date.");
            }
            ConfirmationText.Text = strBuilder.ToString();
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Closes without touching Confirmed, so it remains false.
            PopupNavigation.Instance.PopAllAsync();
        }

        private async void ConfirmTransferButton_Clicked(object sender, EventArgs e)
        {
            // Set before the popups are removed, so the flag is already true once the popup has
            // closed.
            this.Confirmed = true;

            await PopupNavigation.Instance.PopAllAsync();
        }
    }
}
