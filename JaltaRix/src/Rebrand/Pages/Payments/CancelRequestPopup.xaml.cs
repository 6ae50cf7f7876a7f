/*
 * Shows a popup for canceling a payment request, showing the request's initials and message. The
 * cancel button sends a Canceled status update with the editor's trimmed text as notes. On success
 * it broadcasts "CancelRequest", closes the popup and then shows a toast. On failure nothing
 * happens and the popup stays open.
 */
namespace JaltaRix.Rebrand.Pages.Payments
{
    using System;
    using Acr.UserDialogs;
    using Plugin.Fingerprint.Abstractions;
    using System.Runtime.CompilerServices;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using ALRITRA.Core.DTOs.MoneyTransfer.Request;
    using ALRITRA.Core.Models.MoneyTransfer;
    using JaltaRix.Helpers;
    using JaltaRix.Rebrand.ViewModels.Features.Payments;
    using JaltaRix.Rebrand.Xaml.Components;
    using JaltaRix.Rebrand.Xaml.Controls;
    using JaltaRix.Services.Api;
    using JaltaRix.ViewModels;
    using BaseStackLayout = JaltaRix.Rebrand.Xaml.BaseStackLayout;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelRequestPopup : BaseBCPopupPage
    {
        private readonly MoneyTransferApiService _moneyTransferApiService;
        private PaymentItemListViewModel _item;
        
        public CancelRequestPopup(PaymentItemListViewModel item)
        {
            _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
            // Must run before the next lines, because it creates UserAvatar and UserMessage from
            // the XAML.
            InitializeComponent();
            _item = item;
            UserAvatar.Initials = item.InitialsText;
            UserMessage.Text = item.MessageText;

        }

        async void CancelButton_ClickedAsync(object sender, System.EventArgs e)
        {
            var result = await _moneyTransferApiService.UpdateTransferRequestAsync(new UpdateMoneyTransferRequestRequest()
            {
                Status = MoneyTransferRequestStatus.Canceled,
                Notes = CancelMessageEditor.Text.Trim(),
                Id = _item.ItemID
            });
            if (result.Success)
            {
                // Subscribers must listen for the "CancelRequest" message with Application.Current
                // as the sender to receive the editor text.
                MessagingCenter.Send(global::Xamarin.Forms.Application.Current, "CancelRequest", CancelMessageEditor.Text);
                await this.ClosePopup();
                await ToastBar.ShowAsync("Request canceled");
            }
        }

        /// <summary>
        /// Closes the popup without calling the API, so the request keeps its status.
        /// </summary>
        async void PopupHeader_OnCloseTapped()
        {
            await this.ClosePopup();
        }

    }
}
