/*
 * Declines a money transfer request from a popup. The constructor fills the avatar and message
 * from the chosen list item. Decline sends a Declined status with the trimmed note for that item's
 * id. On success it broadcasts "DeclineRequest" app-wide, closes the popup and shows a toast. The
 * header close tap only closes the popup.
 */
using System;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Services.Api;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using ALRITRA.Core.DTOs.MoneyTransfer.Request;
using ALRITRA.Core.Models.MoneyTransfer;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.ViewModels.Features.Payments;

namespace JaltaRix.Rebrand.Pages.Payments
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class DeclineRequestPopup : BaseBCPopupPage
  {
    readonly MoneyTransferApiService _moneyTransferApiService;
    PaymentItemListViewModel _item;
    
    public DeclineRequestPopup(PaymentItemListViewModel item)
    {
      _moneyTransferApiService = Startup.ServiceProvider.GetService<MoneyTransferApiService>();
      InitializeComponent ();

      _item = item;
      // InitializeComponent must run first so these XAML-defined controls exist.
      UserAvatar.Initials = item.InitialsText;
      UserMessage.Text    = item.MessageText;
    }

    async void DeclineButton_ClickedAsync(object sender, EventArgs e)
    {
      var result = await this._moneyTransferApiService.UpdateTransferRequestAsync(new UpdateMoneyTransferRequestRequest()
      {
        Status = MoneyTransferRequestStatus.Declined,
        Notes = DeclineMessageEditor.Text.Trim(),
        Id = _item.ItemID
      });

      // On failure nothing happens and the popup stays open.
      if (result.Success)
      {
        // Subscribers receive the untrimmed editor text, not the trimmed note sent to the API.
        MessagingCenter.Send(Application.Current, "DeclineRequest", DeclineMessageEditor.Text);
        await ClosePopup();
        await Xaml.Components.ToastBar.ShowAsync("Request declined", 3000, false, true, "");
      }
    }

    async void PopupHeader_OnCloseTapped()
    {
      await ClosePopup();
    }
  }
}
