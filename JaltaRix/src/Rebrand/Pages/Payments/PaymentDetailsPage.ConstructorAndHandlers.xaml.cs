using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Managers.MoneyTransfer;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.ViewModels.Features.Payments;

namespace JaltaRix.Rebrand.Pages.Payments
{
    public partial class PaymentDetailsPage : BaseSubPage<PaymentDetailsPageViewModel>
    {
        private readonly MoneyTransferManager _moneyTransferManager;

        /// <summary>
        /// The item the actions act on: a request, scheduled or recurring payment is the second
        /// item when a transfer or response comes first, else the only one.
        /// </summary>
        private readonly PaymentItemListViewModel _actionItem;

        public PaymentDetailsPage(MoneyTransferManager moneyTransferManager, PaymentsCollectionViewModel selectedPayment) : base(true, true)
        {
            // Runs first because PageHeader, HistoryLayout and the other named elements are null
            // until it builds them.
            InitializeComponent();
            _moneyTransferManager = moneyTransferManager;
            // When SecondaryItem is null the primary item is used, so every decline or cancel
            // popup receives the same single item.
            _actionItem = selectedPayment.SecondaryItem ?? selectedPayment.PrimaryItem;
            ViewModel = new PaymentDetailsPageViewModel(moneyTransferManager, selectedPayment);
            BindableLayout.SetItemTemplate(HistoryLayout, new DataTemplate(new PaymentItemTemplate().LoadDataTemplate));
            BindingContext = ViewModel;

            AttachNavigation(PageHeader);
        }

        /// <summary>
        /// A declined, canceled or cancelled-scheduled item closes the details and refreshes the
        /// payments list.
        /// </summary>
        public override void SubscribeToEvents()
        {
            // This list must match the one in UnsubscribeFromEvents, or a handler stays registered
            // after the page goes away.
            foreach (var message in new[] { "DeclineRequest", "CancelRequest", "CancelScheduledPayment", "CancelRecurringPayment" })
            {
                // The sender and string payload are ignored; any of the four messages has the same
                // effect.
                MessagingCenter.Subscribe<Application, string>(Application.Current, message, async (sender, text) =>
                {
                    await PopPageAsync();
                    // The payload is an int, so only subscribers registered with an int argument
                    // type receive it.
                    MessagingCenter.Send(Application.Current, "RefreshPayments", 0);
                });
            }
        }

        public override void UnsubscribeFromEvents()
        {
            foreach (var message in new[] { "DeclineRequest", "CancelRequest", "CancelScheduledPayment", "CancelRecurringPayment" })
            {
                MessagingCenter.Unsubscribe<Application, string>(Application.Current, message);
            }
        }

        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            await PopPageAsync();
        }

        private async void PayRequestButton_Clicked(object sender, EventArgs e)
        {
            // The new page gets this page's view model rather than the selected item alone.
            await PushPageAsync(new CreateTransferPage(_moneyTransferManager, ViewModel), true);
        }

        private async void DeclineRequestButton_Clicked(object sender, EventArgs e)
        {
            await ShowPopupPageAsync(new DeclineRequestPopup(_actionItem));
        }

        private async void CancelRequestButton_Clicked(object sender, EventArgs e)
        {
            await ShowPopupPageAsync(new CancelRequestPopup(_actionItem));
        }

        private async void CancelScheduledPaymentButton_Clicked(object sender, EventArgs e)
        {
            await ShowPopupPageAsync(new CancelScheduledPaymentPopup(_actionItem));
        }

        private async void CancelRecurringPaymentButton_Clicked(object sender, EventArgs e)
        {
            await ShowPopupPageAsync(new CancelRecurringPaymentPopup(_actionItem));
        }
    }
}
