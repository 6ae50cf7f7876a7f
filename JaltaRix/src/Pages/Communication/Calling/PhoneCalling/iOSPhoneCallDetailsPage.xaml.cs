/*
 * Shows a phone call's details; the conversation button opens the call's existing message thread
 * or a new-message page for the call's item.
 */
using Rg.Plugins.Popup.Services;
using System;
using JaltaRix.Pages.Communication.Messaging;
using JaltaRix.Services.Interfaces;
using JaltaRix.TPControls;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using JaltaRix.XamarinCore.Controls.Custom;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Communication.Calling.PhoneCalling
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class iOSPhoneCallDetailsPage : ViewModelContentPage<PhoneCallDetailsPageViewModel>
	{
		public iOSPhoneCallDetailsPage()
		{
			this.InitializeComponent();
		}

		private async void GotoConversation_Clicked(object sender, EventArgs e)
		{
			try
			{
				// A known thread ID goes to that thread through the app-wide navigation service;
				// without one, a new message is composed.
				if (ViewModel.Call.ThreadID != null)
				{
					App.MainNavigationService.Flyout_NavToMessages(ViewModel.Call.ThreadID.Value, null);
				}
				else
				{
					if (Device.RuntimePlatform == "Android")
					{
						// On Android, an already open modal stops a second compose page from
						// stacking on it.
						if (Navigation.ModalStack?.Count >= 1)
						{
							return;
						}
					}
					await Navigation.PushModalAsync(NavigationPageHelper.Create(new NewMessagePage(ViewModel.Call.ItemID, null, null, false)));
					// Any open popups are closed after the compose page has been pushed.
					await PopupNavigation.Instance.PopAllAsync(true);
				}
			}
			catch (Exception ex)
			{
				// The handler is async void, so errors are reported here rather than escaping.
				RaygunHelper.SendInBackground(ex);
			}
		}
	}
}
