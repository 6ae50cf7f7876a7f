/*
 * Offers a choice between deleting a whole event and cancelling one occurrence. Each choice asks
 * for confirmation, then broadcasts a MessagingCenter message from the current Application and
 * closes every open popup.
 */
using System;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.CalendarV2
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DeleteEventChoicePopup : PopupPage
	{
		public DeleteEventChoicePopup()
		{			
			InitializeComponent();			
		}

		private void CloseButton_Clicked(object sender, EventArgs e)
		{
			PopupNavigation.Instance.PopAllAsync();
		}		

		private async void EditEventButton_Clicked(object sender, EventArgs e)
		{
			var result = await UserDialogs.Instance.ConfirmAsync("Are you sure you want to delete this event?", "Confirm Delete", "Delete", null);
			if (!result)
				return;
			// Subscribers must register with the Application sender type and this exact message
			// name, since no event data is passed.
			MessagingCenter.Send(Xamarin.Forms.Application.Current, "DeleteEvent");
			await PopupNavigation.Instance.PopAllAsync();
		}

		private async void EditOccurrenceButton_Clicked(object sender, EventArgs e)
		{
			var result = await UserDialogs.Instance.ConfirmAsync("Are you sure you want to cancel this event?", "Cancel Event", "Cancel Event", "Exit");
			// A declined confirmation leaves this popup open, so the user can choose again.
			if (!result)
				return;
			MessagingCenter.Send(Xamarin.Forms.Application.Current, "CancelOccurrence");
			await PopupNavigation.Instance.PopAllAsync();
		}
	}
}
