/*
 * Sets the visual state of the page's type and date filter buttons, and defines a container that
 * groups money transfer, request and scheduled payment responses into categorized lists.
 * Highlighting changes only a button's background, while un-highlighting resets its background,
 * icon size and icon image together.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using FFImageLoading.Cache;
using Xamarin.CommunityToolkit.Helpers;
using FFImageLoading.Forms;
using NativeMedia;
using JaltaRix.Services;
using Microsoft.Extensions.DependencyInjection;
using JaltaRix.TPControls;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;

namespace JaltaRix.Pages.MoneyTransfer
{
    public partial class MoneyTransferPage : BaseContentPage
    {
        private void HighlightTypeFilterButton()
        {
            // Only the background changes here; the icon's size and image stay as they are.
            TypeFilterButton.BackgroundColor = Color.FromHex("#d1ede3");
        }

        private void HighlightDateFilterButton()
        {
            DateFilterByButton.BackgroundColor = Color.FromHex("#d1ede3");
        }

        /// <summary>
        /// Restores the resting state whatever came before: transparent background, a 20 by 20 icon
        /// and the default filter image.
        /// </summary>
        private void UnHighLightTypeFilterButton()
        {
            TypeFilterButton.BackgroundColor = Color.Transparent;
            FilterByButtonIcon.HeightRequest = 20;
            FilterByButtonIcon.WidthRequest = 20;
            FilterByButtonIcon.Source = "filter_dark_teal.png";
        }

        /// <summary>
        /// Same reset as the type filter, applied to the date button and its date-range icon.
        /// </summary>
        private void UnHighLightDateFilterButton()
        {
            DateFilterByButton.BackgroundColor = Color.Transparent;
            DateFilterByButtonIcon.HeightRequest = 20;
            DateFilterByButtonIcon.WidthRequest = 20;
            DateFilterByButtonIcon.Source = "date_range_dark_teal.png";
        }
    }

    /// <summary>
    /// Every list starts empty rather than null, so callers can add or enumerate without null
    /// checks; the single upcoming payment has no initializer and stays null until assigned.
    /// </summary>
    public class CreateListViewModelsDto
    {
        public GetMoneyTransferScheduledPaymentResponse UpcomingScheduledPayment { get; set; }
        /// <summary>
        /// Defaults to 0 and is set on its own; nothing here ties it to any list's length.
        /// </summary>
        public int UpcomingScheduledPaymentCount { get; set; }
        public List<GetMoneyTransferResponse> SingleTransfers { get; set; } = new();
        public List<GetMoneyTransferResponse> WalletTransfers { get; set; } = new();
        public List<GetMoneyTransferResponse> TransfersWithRequests { get; set; } = new();
        public List<GetMoneyTransferRequestResponse> SingleRequests { get; set; } = new();
        public List<GetMoneyTransferRequestResponse> RequestsWithTransfers { get; set; } = new();
        public List<GetMoneyTransferResponse> ScheduledPaymentTransfers { get; set; } = new();
        public List<GetMoneyTransferRequestResponse> RequestsWithScheduledPayment { get; set; } = new();
        public List<GetMoneyTransferScheduledPaymentResponse> StandAloneScheduledPayments { get; set; } = new();
        public List<GetMoneyTransferScheduledPaymentResponse> CanceledScheduledPayments { get; set; } = new();
    }
}
