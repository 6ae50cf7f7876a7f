/*
 * Lets the user pick the payment sort order with two radio buttons, preselected from the direction
 * passed in, and on apply broadcasts the chosen direction as a "SetSortingDirection" message
 * before closing.
 */
using System;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.ViewModels.Features.Payments;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Payments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentsSortingPopup
        : BaseBCPopupPage
    {

        /// <summary>
        /// Direction sent on apply; only the radio handlers write it.
        /// </summary>
        private PaymentSortDirection _selectedSortingDirection;

        public PaymentsSortingPopup( PaymentSortDirection sortDirection )
        {
            InitializeComponent();

            // Descending checks the newest option and Ascending the oldest; any other value checks
            // neither here.
            switch ( sortDirection )
            {
                case PaymentSortDirection.Descending:
                    radioSortNewest.IsChecked = true;
                    break;

                case PaymentSortDirection.Ascending:
                    radioSortOldest.IsChecked = true;
                    break;
            }
        }

        private async void SortButtonApplied_Async(object sender, EventArgs e)
        {
            // Subscribers must use the same Application and PaymentSortDirection type arguments
            // and message name to receive this.
            MessagingCenter.Send<Application,PaymentSortDirection>(Application.Current, "SetSortingDirection", _selectedSortingDirection);
            await ClosePopup();
        }

        private void radioSortOldest_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Runs on any checked change, without reading e.Value.
            _selectedSortingDirection = PaymentSortDirection.Ascending;
        }

        private void radioSortNewest_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            _selectedSortingDirection = PaymentSortDirection.Descending;
        }

        /// <summary>
        /// Closing from the header sends no message.
        /// </summary>
        private async void PopupHeader_OnCloseTapped()
        {
            await ClosePopup();
        }
    }
}
