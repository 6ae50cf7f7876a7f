/*
 * Shows a popup that lets the user choose which money transfer entries the calling page shows. The
 * constructor keeps a reference to that page. Each button handler assigns one
 * MoneyTransferFilterType value to the page's FilterType and then closes the popup.
 */
using Rg.Plugins.Popup.Services;
using System;
using JaltaRix.Models.MoneyTransfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.MoneyTransfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterByPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Set once in the constructor. A null parent would make every button handler throw a
        /// NullReferenceException.
        /// </summary>
        private MoneyTransferPage ParentPage { get; set; }

        public FilterByPopup(MoneyTransferPage parent)
        {
            InitializeComponent();
            ParentPage = parent;
        }

        async void PaymentRequestsButton_Clicked(object sender, EventArgs e)
        {
            ParentPage.FilterType = MoneyTransferFilterType.PaymentRequests;
            // The filter is assigned before the pop, so the page already holds the new value by
            // the time this popup is dismissed. Passing true animates the close.
            await PopupNavigation.Instance.PopAsync(true);
        }

        async void PendingPaymentsButton_Clicked(object sender, EventArgs e)
        {
            ParentPage.FilterType = MoneyTransferFilterType.PendingPayments;
            await PopupNavigation.Instance.PopAsync(true);
        }

        async void SentPaymentsButton_Clicked(object sender, EventArgs e)
        {
            ParentPage.FilterType = MoneyTransferFilterType.SentPayments;
            await PopupNavigation.Instance.PopAsync(true);
        }

        async void ReceivedPaymentsButton_Clicked(object sender, EventArgs e)
        {
            ParentPage.FilterType = MoneyTransferFilterType.ReceivedPayments;
            await PopupNavigation.Instance.PopAsync(true);
        }

        async void FailedPaymentsFilterButton_Clicked(object sender, EventArgs e)
        {
            ParentPage.FilterType = MoneyTransferFilterType.FailedPayments;
            await PopupNavigation.Instance.PopAsync(true);
        }

        async void ScheduledPaymentsFilterButton_Clicked(object sender, EventArgs e)
        {
            // Like the five handlers above, this one differs only in the enum value it assigns.
            ParentPage.FilterType = MoneyTransferFilterType.ScheduledPayments;
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
