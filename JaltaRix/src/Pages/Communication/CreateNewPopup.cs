/*
 * Shows a popup with three actions: start a new message, place a recorded phone call or place a
 * video call. Each tap goes on to the matching confirm popup or page. Both constructors start with
 * the call buttons greyed out. OnAppearing then loads the user's phone info, the co-parent's
 * calling settings and the calling balance, and it repaints the buttons and warning text only when
 * the settings fetch returns true. Each tap handler checks the co-parent flags held by the
 * CallingSetupManager, the user's own settings in UserData and the subscription tier before
 * opening a confirm popup. When the popup is built with a thread ID, the message action is hidden
 * and the ID is passed to the call confirm popups.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using Rg.Plugins.Popup.Services;
using JaltaRix.Controls.Pages;
using JaltaRix.Managers.Communication;
using JaltaRix.Data;
using JaltaRix.Managers;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Pages.Communication.Messaging;
using JaltaRix.Pages.Subscription;
using JaltaRix.Classes.Navigation;
using JaltaRix.Pages.Communication.Calling.VideoCalling;
using JaltaRix.Pages.Communication.Calling.PhoneCalling;

namespace JaltaRix.Pages.Communication
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CreateNewPopup : BasePopupPage
	{
		private readonly CallingDataManager _callingDataManager;
		private readonly UserDataManager _userDataManager;
		/// <summary>
		/// Holds the CoparentAllowsPhoneCalls and CoparentAllowsVideoCalls flags filled by
		/// GetCoparentCallingSettings. They are read both to paint the buttons and to gate the tap
		/// handlers.
		/// </summary>
		private CallingSetupManager _callingSetupManager = new CallingSetupManager();
		/// <summary>
		/// Only passed on to PromptUpgradePopup, and it stays false in the thread constructor.
		/// </summary>
		private bool _fromMessages = false;
		private INavigation _parentNavigation;
		private int? ThreadID { get; set; }//This is set when the call is placed from inside a message thread
		/// <summary>
		/// Passed on to each ConfirmVideoCallPopup by subscribing it to that popup's own event.
		/// Since delegates are immutable, only handlers added here before a video call is tapped
		/// are carried over.
		/// </summary>
		public EventHandler<VideoCallPage> OpenVideoCallPage { get; set; }

		public CreateNewPopup (INavigation parentNavigation, bool fromMessages = false)
		{
			this._parentNavigation = parentNavigation;

			_callingDataManager = Startup.ServiceProvider.GetService<CallingDataManager>();
			_userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();

			this._fromMessages = fromMessages;

			InitializeComponent ();

			// The buttons start greyed out, and UpdateButtonAndWarningStates repaints them once
			// the settings load.
			SetPhoneCallButtonState(false);
			SetVideoCallButtonState(false);
		}

		/// <summary>
		/// Used when the popup is opened from inside a message thread. The nullable thread ID is
		/// kept for the confirm popups, and the layout drops the message button.
		/// </summary>
		public CreateNewPopup(INavigation parentNavigation, int? threadId)
		{
			this._parentNavigation = parentNavigation;

			_callingDataManager = Startup.ServiceProvider.GetService<CallingDataManager>();
			_userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();

			InitializeComponent();

			this.ThreadID = threadId;

			SetPhoneCallButtonState(false);
			SetVideoCallButtonState(false);

			// Runs after InitializeComponent because it edits the named Grid and buttons that
			// InitializeComponent creates.
			SetFromThreadState();
		}

		protected override async void OnAppearing()
		{
			try
			{
				base.OnAppearing();

				// Loaded first because UpdateButtonAndWarningStates reads UserData.PhoneInfo to
				// decide the phone button state.
				await this._userDataManager.GetUserPhoneInfo();

				// If the settings fetch returns false, the buttons stay greyed out and no warning
				// is shown.
				if (await this._callingSetupManager.GetCoparentCallingSettings())
				{
					this.UpdateButtonAndWarningStates();
				}

				await this._callingDataManager.GetCallingBalanceAsync();
			}
			catch(Exception ex)
			{
				// Exceptions are reported through RaygunHelper and not rethrown, because an async
				// void override has no caller to receive them.
				RaygunHelper.SendInBackground(ex);
			}
		}

		//When the popover is opened from inside a thread, the buttons and text need to change to reflect that a message isn't needed
		private void SetFromThreadState()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				this.HeaderLabel.Text = "Create a new call in this message";
				// After column index 2 is removed the grid keeps two columns, so the two call
				// buttons are moved to columns 0 and 1 below.
				this.ActionButtonsGrid.ColumnDefinitions.RemoveAt(2); //Remove the message button since it's not needed
				this.CreateMessageButton.IsVisible = false;

				//Position the buttons back to the center
				Grid.SetColumn(CreatePhoneCallButton, 0);
				Grid.SetColumn(CreateVideoCallButton, 1);
			});
		}

		private void SetPhoneCallButtonState(bool enabled)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				// Both call buttons use the same pattern: the first value of each ternary is the
				// enabled look and the second is the disabled look.
				PhoneCallCircle.Fill = new SolidColorBrush(Color.FromHex(enabled ? "#68C4A4" : "#e2e2e2"));
				PhoneCallImage.Source = enabled ? "phone_plus_black.png" : "phone_plus_lightgray.png";
				this.PhoneCallLabel.TextColor = Color.FromHex(enabled ? "#1e1e1e" : "#636363");
			});
		}

		private void SetVideoCallButtonState(bool enabled)
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				VideoCallCircle.Fill = new SolidColorBrush(Color.FromHex(enabled ? "#68C4A4" : "#e2e2e2"));
				VideoCallImage.Source = enabled ? "camera_plus_dark.png" : "camera_plus_light.png";
				this.VideoCallLabel.TextColor = Color.FromHex(enabled ? "#1e1e1e" : "#636363");
			});
		}

		/// <summary>
		/// When show is false the text argument is ignored, and the label keeps its last text while
		/// hidden.
		/// </summary>
		private void ShowWarningMessage(bool show, string text)
		{
			if (show)
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					this.WarningMessageView.IsVisible = true;
					this.WarningMessageLabel.Text = text;
				});
			}
			else
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					this.WarningMessageView.IsVisible = false;
				});
			}
		}

		private void UpdateButtonAndWarningStates()
		{
			try
			{
				// A null AllowsVideoCalls counts as not allowed. Likewise, a missing PhoneInfo or
				// a null AllowCallsFromMatchedUser below gives false.
				bool videoCallsAllowedByUser = UserData.AllowsVideoCalls.HasValue && UserData.AllowsVideoCalls.Value;
				bool phoneCallsAllowedByUser = UserData.PhoneInfo != null && UserData.PhoneInfo.AllowCallsFromMatchedUser.HasValue
					? UserData.PhoneInfo.AllowCallsFromMatchedUser.Value
					: false;

				//Update states for buttons
				this.SetPhoneCallButtonState(this._callingSetupManager.CoparentAllowsPhoneCalls && phoneCallsAllowedByUser);
				// A button looks enabled only when both the co-parent and the user allow that call
				// type. For example, if the co-parent allows phone calls but the user's
				// AllowCallsFromMatchedUser is null, the phone button stays grey.
				this.SetVideoCallButtonState(this._callingSetupManager.CoparentAllowsVideoCalls && videoCallsAllowedByUser);

				//Set warning messages
				if (!this._callingSetupManager.CoparentAllowsPhoneCalls)
				{
					// Warnings depend only on the co-parent flags. When both flags are true no
					// branch runs and the warning view is left as it was, so a restriction on the
					// user's side shows no warning here.
					if (!this._callingSetupManager.CoparentAllowsVideoCalls) //Neither allowed
					{
						this.ShowWarningMessage(true, "Your co-parent does not have recorded video and phone calls enabled.");
					}
					else if (this._callingSetupManager.CoparentAllowsVideoCalls) //Coparent allows video calls, but no phone calls
					{
						this.ShowWarningMessage(true, "Your co-parent does not have recorded phone calls enabled.");
					}
				}
				else if (!this._callingSetupManager.CoparentAllowsVideoCalls) //Has phone calls, but no video calls
				{
					this.ShowWarningMessage(true, "Your co-parent does not have recorded video calls enabled.");
				}
			}
			catch(Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private async Task OpenConfirmCallPopover()
		{
			try
			{
				// Same rule as in UpdateButtonAndWarningStates: missing phone info or a null flag
				// stops the call with an alert.
				bool allowedByUser = UserData.PhoneInfo != null && UserData.PhoneInfo.AllowCallsFromMatchedUser.HasValue
					? UserData.PhoneInfo.AllowCallsFromMatchedUser.Value
					: false;
				if(!allowedByUser)
				{
					this.ShowErrorAlert("Phone Calls Disabled.", "To place and receive recorded phone calls, you must enable the feature in Account or Communication settings.");
					return;
				}

				// Every popup, this one included, is closed first; the parent navigation and
				// thread ID are then handed to the confirm popup.
				await PopupNavigation.Instance.PopAllAsync(true);
				await this.ShowPopupPageAsync(new ConfirmPhoneCallPopup(this._parentNavigation, this.ThreadID), true);
			}
			catch(Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private async Task OpenConfirmVideoCallPopup()
		{
			try
			{
				// A null Balance after this refetch is treated as a failed load and shows the
				// connection error instead of the confirm popup.
				await this._callingDataManager.GetCallingBalanceAsync(); //Ensure balance is up to date
				if(!CallingData.Balance.HasValue)
				{
					this.ShowErrorAlert("An error has occurred.", "Please check your connection, refresh, and try again. If the problem continues, please contact support.");
					return;
				}

				ConfirmVideoCallPopup popup = new ConfirmVideoCallPopup(this.ThreadID);
				popup.OpenVideoCallPage += this.OpenVideoCallPage;
                // Unlike the phone path, only the top popup is popped, and the confirm popup is
                // shown without animation.
                await PopupNavigation.Instance.PopAsync(true);
                await this.ShowPopupPageAsync(popup, false);
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private async void CreateMessage_Tapped(object sender, EventArgs e)
		{
			try
			{
				// Asked before navigating so that the new message page knows whether to load the
				// saved draft.
				bool useDraft = await CheckForDraftAsync();
				await NavigationHelper.PushModalAsync(this.Navigation, new NewMessagePage(null, null, null, useDraft), true);
				// Popups are cleared only after the modal page has been pushed.
				await PopupNavigation.Instance.PopAllAsync(true);
			}
			catch(Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

        private static async Task<bool> CheckForDraftAsync()
        {
            try
            { 
                // Prompts only when a non-blank draft is saved. Choosing No clears the draft so it
                // is not offered again, and any exception counts as no draft.
                if (!string.IsNullOrWhiteSpace(AppSettings.NewConversationDraft) && AppSettings.NewConversationDraft != string.Empty)
                {
                    var useDraft = await UserDialogs.Instance.ConfirmAsync("Would you like to load the saved draft?",
                        "Saved Draft",
                        "Yes, Use Saved Draft",
                        "No, Delete Draft");

                    if (!useDraft)
                    {
                        AppSettings.NewConversationDraft = string.Empty;
                    }

                    return useDraft;
                }

                return false;
			}
            catch(Exception ex)
            {
				RaygunHelper.SendInBackground(ex);
				return false;
            }
        }

		private async void CreatePhoneCall_Tapped(object sender, EventArgs e)
		{
			try
			{
				// The tap is ignored when the co-parent has phone calls off, since the warning
				// text already covers that case.
				if (!this._callingSetupManager.CoparentAllowsPhoneCalls)
				{
					return;
				}

				if(UserData.ActiveSubscription != null)
				{
					// Any tier other than 2 closes this popup and shows the upgrade prompt on the
					// main thread.
					if(UserData.ActiveSubscription.Tier != 2)
					{
						await ClosePopup();
						Device.BeginInvokeOnMainThread(async () => {
							await this.ShowPopupPageAsync(new PromptUpgradePopup(this._fromMessages), true);
						});
						return;
					}

				}
				else
				{
					//Get the user's data, perhaps something broke
					//Fail silently, the user will upgrade or not
					await this._userDataManager.FetchMissingDataAsync(true, false, false);
					// With no subscription loaded, the user data is fetched again and the tap ends
					// without opening anything, so the user has to tap again.
					return;
				}

				await this.OpenConfirmCallPopover();
			}
			catch(Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private async void CreateVideoCall_Tapped(object sender, EventArgs e)
		{
			try
			{
				if (!this._callingSetupManager.CoparentAllowsVideoCalls)
				{
					return;
				}

				//Check if user has enabled video calls
				if(!(UserData.AllowsVideoCalls.HasValue && UserData.AllowsVideoCalls.Value))
				{
					this.ShowErrorAlert("Video calls disabled.", "To place video calls, you must enable the feature in Account or Communication settings.");
					return;
				}

				// Here the user's own video setting is checked before the tier, and a null
				// ActiveSubscription skips the tier check and goes on to the confirm popup.
				if(UserData.ActiveSubscription != null && UserData.ActiveSubscription.Tier != 2)
				{
					//Direct user to upgrade
					await ClosePopup();
					Device.BeginInvokeOnMainThread(async () => {
						await this.ShowPopupPageAsync(new PromptUpgradePopup(this._fromMessages), true);
					});
					return;
				}

				await this.OpenConfirmVideoCallPopup();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}
	}
}
