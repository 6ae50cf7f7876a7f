/*
 * Shows a popup of radio buttons for choosing one payment filter, with the button for the filter
 * passed in already checked. Each button's checked handler records its filter in
 * _selectedFilterType. Applying broadcasts that value through MessagingCenter under
 * "SetFilterType", with Application.Current as the sender, and then closes the popup. The header
 * action instead broadcasts None, clears every button and closes, while the close tap only closes.
 */
using System;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments
{
    public partial class TypeFilterPopup : BaseBCPopupPage
    {
        /// <summary>
        /// Only the checked handlers and the header action write this; until one runs it holds the
        /// enum's default value, so applying with nothing checked sends that default.
        /// </summary>
        PaymentFilterType _selectedFilterType;

        public TypeFilterPopup(PaymentFilterType filterType)
        {
            InitializeComponent();

            // Checks the button that matches the incoming filter; None and unlisted values leave
            // every button unchecked.
            switch (filterType)
            {
                case PaymentFilterType.None:
                    break;
                case PaymentFilterType.AllRequests:
                    RequestsButton.IsChecked = true;
                    break;
                case PaymentFilterType.ScheduledPayments:
                    ScheduledButton.IsChecked = true;
                    break;
                case PaymentFilterType.AllPendingTransfers:
                    PendingButton.IsChecked = true;
                    break;
                case PaymentFilterType.TransfersSentByUser:
                    SentButton.IsChecked = true;
                    break;
                case PaymentFilterType.TransfersSentByCoparent:
                    ReceivedButton.IsChecked = true;
                    break;
                case PaymentFilterType.FailedTransfers:
                    FailedButton.IsChecked = true;
                    break;
                default:
                    break;
            }
        }

        async void SortButtonApplied_Async(object sender, EventArgs e)
        {
            // To receive this, subscribers must listen on Application.Current with the same key
            // and a PaymentFilterType argument; the message goes out before the popup closes.
            MessagingCenter.Send(
                Application.Current,
                "SetFilterType",
                _selectedFilterType);

            await ClosePopup();
        }

        /// <summary>
        /// Dismisses the popup without sending any message, so no filter change is broadcast.
        /// </summary>
        async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }

        private void RequestsButton_RadioButtonCheckChanged(object sender, CheckedChangedEventArgs e)
        {
            // Unchecked events are ignored, so when the selection moves between buttons only the
            // newly checked one writes the field, whichever event fires first.
            if (e.Value)
            {
                _selectedFilterType = PaymentFilterType.AllRequests;
            }
        }

        private void ScheduledButton_RadioButtonCheckChanged(object sender, CheckedChangedEventArgs e)
        {
            if (e.Value)
            {
                _selectedFilterType = PaymentFilterType.ScheduledPayments;
            }
        }

        private void PendingButton_RadioButtonCheckChanged(object sender, CheckedChangedEventArgs e)
        {
            if (e.Value)
            {
                _selectedFilterType = PaymentFilterType.AllPendingTransfers;
            }
        }

        private void SentButton_RadioButtonCheckChanged(object sender, CheckedChangedEventArgs e)
        {
            if (e.Value)
            {
                _selectedFilterType = PaymentFilterType.TransfersSentByUser;
            }
        }

        private void ReceivedButton_RadioButtonCheckChanged(object sender, CheckedChangedEventArgs e)
        {
            if (e.Value)
            {
                _selectedFilterType = PaymentFilterType.TransfersSentByCoparent;
            }
        }

        private void FailedButton_RadioButtonCheckChanged(object sender, CheckedChangedEventArgs e)
        {
            if (e.Value)
            {
                _selectedFilterType = PaymentFilterType.FailedTransfers;
            }
        }

        async void PopupHeader_OnActionTapped()
        {
            // Set before the buttons are cleared, because unchecking them raises only false
            // events, which the handlers ignore, so the field stays None.
            _selectedFilterType = PaymentFilterType.None;
            MessagingCenter.Send(
                Application.Current,
                "SetFilterType",
                _selectedFilterType);

            // Clears the buttons on the UI thread; the close below is awaited right away and does
            // not wait for this queued work.
            Device.BeginInvokeOnMainThread(() =>
            {
                RequestsButton.IsChecked = false;
                ScheduledButton.IsChecked = false;
                PendingButton.IsChecked = false;
                SentButton.IsChecked = false;
                ReceivedButton.IsChecked = false;
                FailedButton.IsChecked = false;
            });

            await ClosePopup();
        }
    }
}
