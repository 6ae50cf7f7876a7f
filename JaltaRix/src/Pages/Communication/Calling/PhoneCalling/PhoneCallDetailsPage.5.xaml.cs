/*
 * Shows the details of one call log entry and lets the user play, download and search its
 * recording and transcript. The fetch methods fill the view model in order: first the call record,
 * then, for subscription tier 2 and up, the recording info and transcript segments, or the
 * transcript job status when no segments come back. SetOrUpdateView_UI reads those view model
 * values to fill the labels, the recording area, the transcript list or an error panel. Playback
 * goes through BackgroundPlayer; the play button, a tapped transcript segment and "SkipToTime"
 * messages received while the page is showing all route to PlayRecording.
 */
#region Using Directives

using System;
using System.Threading.Tasks;
using System.Text;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Globalization;

using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using Acr.UserDialogs;
using FFImageLoading.Forms;

using JaltaRix.Data;
using JaltaRix.Pages;
using JaltaRix.Services.Api;
using JaltaRix.ViewModels.Communication.PhoneCalling;
using JaltaRix.ViewModels.Communication.Conversations;
using JaltaRix.TPControls;

using ALRITRA.Core.DTOs;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.Subscription;
using ALRITRA.Core.ThirdParty.Rev;

#endregion

namespace JaltaRix.Pages.Communication.Calling.PhoneCalling
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PhoneCallDetailsPage : ViewModelContentPage<PhoneCallDetailsPageViewModel>
	{
		#region Private Members

		/// <summary>
		/// Id passed in by the caller; every call-log, recording-info and transcript request is
		/// keyed on it.
		/// </summary>
		private int CallLogItemId { get; set; }
		/// <summary>
		/// Read once in the constructor; each Tier &gt;= 2 check on this page (fetching, display,
		/// transcribe permission) uses this same object.
		/// </summary>
		private readonly Subscription _subscriptionInfo;
		private readonly CallingApiService _callingApiService;

		/* Audio Fields */
		private bool ShowingPopup { get; set; }
		/// <summary>
		/// Cache for the recording's SAS URL, filled on the first successful PlayRecording so later
		/// plays and seeks skip the request.
		/// </summary>
		private string Mp3Url { get; set; }
		private float? SkipToTime { get; set; } = null;
		/// <summary>
		/// Read by PlayRecordingButton_Clicked to decide whether the button starts playback or
		/// pauses it.
		/// </summary>
		private bool _playingRecording { get; set; } //NOTE: Does initialize to false

		#endregion

		#region Constructors

		public PhoneCallDetailsPage (int callLogItemId, bool fromConversation = false) : base(false, true, true)
		{
			// Resolved before InitializeComponent because the fetch started at the end of this
			// constructor needs it.
			_callingApiService = App.ServiceProvider.GetService<CallingApiService>();

			// Must run before ConversationActionButton is touched below, since the XAML-named
			// elements are created here.
			InitializeComponent();

			_subscriptionInfo = UserData.ActiveSubscription; //Set the member to the active subscription

			CallLogItemId = callLogItemId; // Initialize the CallItem ID for access in other methods
			if(fromConversation)
			{
				// Hidden when the page was opened from a conversation.
				ConversationActionButton.IsVisible = false;
			}

			// Placed last, after CallLogItemId and _subscriptionInfo are set, because the fetch
			// methods read both.
			GetViewModelData();
			return;
		}

		#endregion

		#region Content Page-Specific Methods

		protected override void InitViewModel()
		{
			ViewModel = new PhoneCallDetailsPageViewModel();
			return;
		}

		/// <summary>
		/// Success depends mainly on the call record. Example: tier 2, call fetched, no segments
		/// returned, so the job status is fetched and the result is true even if the recording-info
		/// request failed. Only when segments exist do all three results have to succeed. Below
		/// tier 2 only the call record is requested.
		/// </summary>
		public async override Task<bool> GetViewModelDataFromApi_Async ()
		{
			try
			{
				bool fetchedCall = await GetCallLogAsync();
				if (_subscriptionInfo.Tier >= 2)
				{
					// Runs after GetCallLogAsync because it writes into ViewModel.Call, which that
					// call replaces.
					var fetchedCallLogRecordingInfo = await GetCallLogRecordingInfo();
					bool fetchedTranscripts = await GetTranscriptSegmentsAsync();

					if (ViewModel.TranscriptSegmentsDisplay.Count > 0)
					{
						return fetchedCall && fetchedTranscripts && fetchedCallLogRecordingInfo;
					}
					else
					{
						// Needs the RecordingSid set just above; its result is not part of the
						// return value and is only surfaced later through TranscriptJobStatus.
						await GetTranscriptJobStatusAsync();
					}
				}

				return fetchedCall;
			}
			catch (Exception exc)
			{
				RaygunHelper.SendInBackground(exception: exc);
				return false;
			}
		}

		//NOTE: Inherited from ViewModelContentPage
		public override async Task<bool> ResetViewModelDataFromApi_Async()
		{
			// A reset repeats the full fetch, including the tier checks.
			return await GetViewModelDataFromApi_Async();
		}

		//NOTE: Callback for reload and initial update (not reset)
		public override async Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
		{ }

		public override void SetOrUpdateView_UI(bool isUpdate)
		{
			try
			{
				LoadingIndicator.IsVisible = false;
				SetCallDirectionIcon();
				SetCallDirectionLabel();

				//Set the display name label
				DisplayName.Text = ViewModel.Call.ToName;

				SetCallDateTimeLabel();

				// Action buttons show only for a call where both legs were accepted.
				if (ViewModel.Call.IsFirstLegAccepted && ViewModel.Call.IsSecondLegAccepted) {
					SetActionButtonArea(isVisible: true);
				} else {
					SetActionButtonArea(isVisible: false);
				}

				
				if (_subscriptionInfo.Tier >= 2)
				{
					if (ViewModel.Call.IsSecondLegAccepted)
					{
						if (ViewModel.TranscriptSegmentsDisplay.Any())
						{
							// The selector's Speaker is taken from the first segment before any
							// relabelling below, so it keeps the original speaker name.
							Segment firstSegment = ViewModel.TranscriptSegmentsDisplay.First();
							TranscriptSegmentTemplateSelector.Speaker = firstSegment.SpeakerName;
							// A first segment containing either phrase is relabelled "System";
							// this changes the Segment object inside TranscriptSegmentsDisplay
							// itself.
							if (firstSegment.SegmentText.Contains("dranevel") || firstSegment.SegmentText.Contains("recorded by") )
							{
								firstSegment.SpeakerName = "System";
							}
						}

						RecordingInformationLayout.IsVisible = true;
						UpdateRecordingDetails();
						
						//Set the transcript search bar visible
						TranscriptSearchBar.IsVisible = true;

						// Update the items source
						TranscriptCollectionView.ItemsSource = ViewModel.TranscriptSegmentsDisplay;
					}

					// Display any transcript generation errors if no results
					if (!ViewModel.TranscriptSegmentsDisplay.Any() && !string.IsNullOrWhiteSpace(ViewModel.TranscriptJobStatus))
					{
						// "in_progress" gives the wait message; any other non-blank status is
						// shown as an error. This panel only appears when there are no segments.
						string errorTitle = ViewModel.TranscriptJobStatus == "in_progress" ? "Generating Transcript" : "Error Generating Transcript";
						string errorSubtitle = ViewModel.TranscriptJobStatus == "in_progress" ? "Your transcript is in the process of being created. Please come back later." : "Please contact support";
						ShowError(errorTitle, errorSubtitle);
					}
				}
				return;
			}
			catch (Exception exception)
			{
				RaygunHelper.SendInBackground(exception);
				return;
			}
		}

		public override void GetViewModelDataFromApiFailed_UI()
		{
			try
			{
				ShowError("An Error Has Occurred", "Please make sure you are connected to the Internet and try again.");
			}
			catch (Exception exc)
			{
				RaygunHelper.SendInBackground(exc);
			}
		}

		#endregion

		#region Lifecycle Handlers

		protected override void OnAppearing()
		{
			try
			{
				base.OnAppearing();

				// Registered on Application.Current and removed again in OnDisappearing, so the
				// handler only reacts while this page is showing; the float is a position in
				// seconds.
				MessagingCenter.Subscribe<Application, float>(Application.Current, "SkipToTime", async (sender, param) =>
				{
					// Do something with the passed parameter
					await PlayRecording(param);
				});

			}
			catch (Exception exception)
			{
				RaygunHelper.SendInBackground(exception);
			}
		}

		protected override async void OnDisappearing()
		{
			base.OnDisappearing();

			MessagingCenter.Unsubscribe<Application, float>(Application.Current, "SkipToTime");

			try
			{
				// Playback stops when the page is left, after the message subscription is removed.
				BackgroundPlayer.Stop();
			}
			catch(Exception exc)
			{
				RaygunHelper.SendInBackground(exc);
			}
		}

		#endregion

		#region Update UI Methods
		private void UpdateRecordingDetails()
		{
			try
			{
				// With no RecordingSid yet the download button is hidden and a placeholder
				// replaces the length.
				if (string.IsNullOrEmpty(ViewModel.Call.RecordingSid))
				{
					RecordingLengthLabel.Text = "Generating Recording";
					RecordingButton.IsVisible = false;
				}
				else
				{
					// A null duration leaves RecordingLengthLabel with its previous text.
					if(ViewModel.Call.RecordingDuration != null)
					{
						CalculateDisplayDuration();
					}
					RecordingButton.IsVisible = true;
				}
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
			}
		}

		private void SetCallDirectionIcon()
		{
			// The call counts as inbound when its recipient is the signed-in user; otherwise it is
			// treated as outbound.
			CallDirectionIcon.Source = ViewModel.Call.ToUserID == AppSettings.UserID ? "call_inbound_green.png" : "outbound_call_icon_light_gray.png";
		}

		private void SetCallDirectionLabel()
		{
			// In each branch the three conditions cannot overlap, so exactly one label is set:
			// both legs accepted, only the first accepted, or the first not accepted.
			try
			{
				// INCOMING CALLS:
				// 1) Call Logs where THIS user is the sendee/recipient
				//     FLA = true
				//     SLA = true
				// 2) Call Logs where THIS user is the sendee/recipient, left a message but THIS user did not answer
				//     FLA = true
				//     SLA = false
				// 3) Call Logs where THIS user is the sendee/recipient, missed/incomplete call
				if (ViewModel.Call.ToUserID == AppSettings.UserID)
				{
					// 1 - Incoming Call
					if (ViewModel.Call.IsFirstLegAccepted && ViewModel.Call.IsSecondLegAccepted)
					{
						// Incoming - Incoming Call label
						CallDirectionLabel.Text = "Incoming Call";
					}

					// 2 - Missed Incoming Call
					if (ViewModel.Call.IsFirstLegAccepted && !ViewModel.Call.IsSecondLegAccepted)
					{
						// Incoming Unanswered - Unanswered Incoming Call label
						CallDirectionLabel.Text = "Unanswered Incoming Call";
					}

					// 3 - Incomplete Incoming Call
					if (!ViewModel.Call.IsFirstLegAccepted)
					{
						// Incomplete - Incomplete Incoming Call label
						CallDirectionLabel.Text = "Incomplete Incoming Call";
					}
				}

				// OUTGOING CALLS:
				// 1) Call Logs where THIS user is the sender/caller
				//     FLA = true
				//     SLA = true
				// 2) Call Logs where THIS user is the sender/caller, THIS user left message but the recipient did not answer
				//     FLA = true
				//     SLA = false
				// 3) Call Logs where THIS user is the sender/caller, THIS user missed call
				else
				{
					// 1 - Outgoing Call
					if (ViewModel.Call.IsFirstLegAccepted && ViewModel.Call.IsSecondLegAccepted)
					{
						// Outgoing - Outgoing Call label
						CallDirectionLabel.Text = "Outgoing Call";
					}

					// 2 - Outgoing Call Recipient Missed Call
					if (ViewModel.Call.IsFirstLegAccepted && !ViewModel.Call.IsSecondLegAccepted)
					{
						// Outgoing Unanswered - Unanswered Outgoing Call label
						CallDirectionLabel.Text = "Unanswered Outgoing Call";
					}

					// 3 - Incomplete Outgoing Call
					if (!ViewModel.Call.IsFirstLegAccepted)
					{
						// Incomplete - Incomplete Outgoing Call label
						CallDirectionLabel.Text = "Incomplete Outgoing Call";
					}
				}
			}
			catch (Exception exception)
			{
				RaygunHelper.SendInBackground(exception);
			}
		}

		private void SetCallDateTimeLabel()
		{
			try
			{
				// A null start time leaves both date and time labels unchanged.
				if (ViewModel.Call.StartTime == null) {
					return;
				}

				// StartTime is treated as UTC; a value whose Kind is Local makes
				// ConvertTimeFromUtc throw, which the catch reports.
				DateTime convertedDateTime = TimeZoneInfo.ConvertTimeFromUtc(ViewModel.Call.StartTime ?? default(DateTime), TimeZoneInfo.Local);
				string dateFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern ?? "";

				// Format the date and set the date label
				CallDateLabel.Text = convertedDateTime.ToString(dateFormat) ?? "";

				// Format the time and set the time label
				CallTimeLabel.Text = convertedDateTime.ToString("h:mm tt") ?? "";
			}
			catch (Exception exception)
			{
				RaygunHelper.SendInBackground(exception);
			}
		}

		private void SetActionButtonArea(bool isVisible)
		{
			ActionButtonArea.IsVisible = isVisible;

			// The thread layout and labels are set whatever isVisible is, so they are ready even
			// when the button area is hidden.
			if (ViewModel.Call.ThreadID != null)
			{
				CallThreadLayout.IsVisible = true;
				ThreadSubjectLabel.Text = ViewModel.Call.Subject;
				ConversationActionLabel.Text = "View Messages";
				ConversationActionIcon.Source = "comments_solid_green.png";
			}
			else {
				ConversationActionLabel.Text = "Create Message";
				ConversationActionIcon.Source = "comment_plus_darkteal.png";
			}
		}
		#endregion

		#region Handlers

		/// <summary>
		/// ShowingPopup blocks a second tap while the SAS URL request is pending. It is cleared as
		/// soon as the sheet is shown, on a failed response and in the catch, so the button never
		/// stays locked.
		/// </summary>
		private async void RecordingButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				if (ShowingPopup)
				{
					return;
				}

				ShowingPopup = true;

				var sasUrlResponse = await _callingApiService.GetRecordingSasUrlAsync(callLogItemId: ViewModel.Call.ItemID);

				//If SAS URL gets returned successfully
				if (sasUrlResponse.Success)
				{
					string attachmentUrl = sasUrlResponse.Value.ToString();
					string deviceDownloadButtonText = Device.RuntimePlatform == Device.iOS ? "Download to Files" : "Download";

					var actionConfig = new ActionSheetConfig()
					.SetCancel("Cancel")
					.Add("View In Browser", async () =>
					{
						// The URL goes to the platform implementation of IAttachmentDownloader.
						var attachmentDownloader = DependencyService.Get<IAttachmentDownloader>();
						await attachmentDownloader.DownloadFileFromUrl(attachmentUrl);
					})
					.Add(deviceDownloadButtonText, async () =>
					{
						// The saved file is named after the RecordingSid with an ".mp3" extension.
						await AttemptDownloadAsync(attachmentUrl, ViewModel.Call.RecordingSid + ".mp3");
					});

					UserDialogs.Instance.ActionSheet(actionConfig);
					ShowingPopup = false;
				}
				else
				{
					ShowingPopup = false;
				}
			}
			catch (Exception exc)
			{
				ShowingPopup = false;
				RaygunHelper.SendInBackground(exc);
				await UserDialogs.Instance.AlertAsync("Attachment Download Error", "Unexpected error. Our support team has been notified.");
			}
		}

		private async void ActionButtonTapped(object sender, EventArgs e)
		{
			try
			{
				// Transcription is offered in the popover only to tier 2 and above, matching the
				// fetch checks.
				await ShowPopupPageAsync(popup: new SingleCallRecordPopover(callLogItemID: ViewModel.Call.ItemID, canTranscribe: (_subscriptionInfo.Tier >= 2) ));
			}
			catch (Exception exc)
			{
				RaygunHelper.SendInBackground(exception: exc);
			}
		}

		private async void PlayRecordingButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				// With _playingRecording false this starts or resumes from the current position;
				// otherwise it pauses and updates the play state UI.
				if (!_playingRecording)
				{
					await PlayRecording();
				}
				else
				{
					BackgroundPlayer.Pause();
					SetAudioPaused();
				}
			}
			catch (Exception exc)
			{
				RaygunHelper.SendInBackground(exc);
			}
		}

		/// <summary>
		/// The URL is requested once and cached in Mp3Url, and the player's Source is only assigned
		/// while it is null. If the URL request fails, an alert is shown and the player is left
		/// untouched. skipToTime is in seconds: 12.5 seeks to 00:00:12.5 before playing.
		/// </summary>
		private async Task PlayRecording(float? skipToTime = null)
		{
			try
			{
				if (string.IsNullOrEmpty(Mp3Url))
				{
					var sasUrlResponse = await _callingApiService.GetRecordingSasUrlAsync(callLogItemId: ViewModel.Call.ItemID);
					// Set the url if we got it
					if (sasUrlResponse.Success)
					{
						Mp3Url = sasUrlResponse.Value.ToString();
					}
					else
					{
						ShowErrorAlert("Error", "Could not play recording audio. Please try again.");
						return;
					}
				}

				// Set the source of the player if it has not been set yet
				if(null == BackgroundPlayer.Source)
				{
					BackgroundPlayer.Source = Mp3Url;
				}

				// If we are seeking...skip to the requested time
				if (skipToTime != null)
				{
					BackgroundPlayer.Position = TimeSpan.FromSeconds((float)skipToTime);
					BackgroundPlayer.Play();
					SetAudioPlaying();
				}
				else
				{
					BackgroundPlayer.Play();
					SetAudioPlaying();
				}
			}
			catch (Exception e)
			{
				RaygunHelper.SendInBackground(e);
			}
		}

		#endregion

		#region Data Fetching

		public async Task<bool> GetCallLogAsync ()
		{
			try
			{
				var getCallResponse = await _callingApiService.GetCallLogAsync(CallLogItemId);
				// The response value is stored even when Success is false, so ViewModel.Call may
				// hold whatever the failed response carried.
				ViewModel.Call = getCallResponse.Value;

				return getCallResponse.Success;
			}
			catch (Exception exc)
			{
				RaygunHelper.SendInBackground(exception: exc);
				return false;
			}
		}

		public async Task<bool> GetCallLogRecordingInfo()
		{
			try
			{
				var getCallLogRecordingSidResponse = await _callingApiService.GetCallLogRecordingInfoAsync(CallLogItemId);

				// The call's recording fields are only overwritten when the request succeeded and
				// returned a value.
				if (getCallLogRecordingSidResponse.Success &&  getCallLogRecordingSidResponse.Value != null)
				{
					ViewModel.Call.RecordingSid = getCallLogRecordingSidResponse.Value.RecordingSid;
					ViewModel.Call.RecordingDuration = getCallLogRecordingSidResponse.Value.RecordingDuration;
				}

				return getCallLogRecordingSidResponse.Success;
			}
			catch (Exception exc)
			{
				RaygunHelper.SendInBackground(exception: exc);
				return false;
			}
		}
	
		public async Task<bool> GetTranscriptSegmentsAsync()
		{
			try
			{
				var transcriptSegmentsResponse = await _callingApiService.GetTranscriptSegmentsAsync(callLogItemId: CallLogItemId);

				if (transcriptSegmentsResponse.Success)
				{
					// A null or empty list leaves the existing TranscriptSegmentsDisplay in place,
					// which GetViewModelDataFromApi_Async then treats as "no transcript".
					if (transcriptSegmentsResponse.Value != null && transcriptSegmentsResponse.Value.Count > 0)
					{
						ViewModel.TranscriptSegmentsDisplay = new ObservableCollection<Segment>(transcriptSegmentsResponse.Value);
					}
				}

				return transcriptSegmentsResponse.Success;
			}
			catch (Exception exc)
			{
				RaygunHelper.SendInBackground(exception: exc);
				return false;
			}
		}

		public async Task<bool> GetTranscriptJobStatusAsync()
		{
			try
			{
				// Keyed on RecordingSid rather than the call id, so it relies on
				// GetCallLogRecordingInfo having run.
				var transcriptJobStatusResponse = await _callingApiService.GetTranscriptJobStatusAsync(recordingSid: ViewModel.Call.RecordingSid);

				if (transcriptJobStatusResponse.Success)
				{
					// A null value gives a null status, which SetOrUpdateView_UI treats as nothing
					// to report.
					ViewModel.TranscriptJobStatus = transcriptJobStatusResponse.Value?.ToString();
				}

				return transcriptJobStatusResponse.Success;
			}
			catch(Exception exc)
			{
				RaygunHelper.SendInBackground(exception: exc);
				return false;
			}
		}

		private void ShowError(string title, string subtitle)
		{
			// Marshalled to the main thread because it can be called from the async fetch path as
			// well as from UI handlers.
			Device.BeginInvokeOnMainThread(() =>
			{
				TranscriptErrorView.IsVisible = true;
				TranscriptErrorTitle.Text = title;
				TranscriptErrorSubtitle.Text = subtitle;
			});
		}

		#endregion

		#region Search Handlers
		private void SearchEntry_CompletedAsync(object sender, EventArgs e)
		{
			try
			{
				if (!string.IsNullOrWhiteSpace(SearchEntry.Text))
				{
					// Filtering builds a new collection, so TranscriptSegmentsDisplay stays the
					// full list that the clear and empty-text paths restore.
					TranscriptCollectionView.ItemsSource = new ObservableCollection<Segment>(
						ViewModel.TranscriptSegmentsDisplay.Where(
							x => ContainsIgnoreCase(
								x.SegmentText, SearchEntry.Text)));
				}
				else
				{
					TranscriptCollectionView.ItemsSource = ViewModel.TranscriptSegmentsDisplay;
				}
			}
			catch (Exception exc)
			{
				RaygunHelper.SendInBackground(exc);

			}
		}

		private void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				// The clear button tracks whether any text is present, and emptying the text also
				// restores the full list.
				ClearSearch.IsVisible = e.NewTextValue.Length > 0;

				if (!ClearSearch.IsVisible)
				{
					TranscriptCollectionView.ItemsSource = ViewModel.TranscriptSegmentsDisplay;
				}

			}
			catch (Exception exc)
			{
				RaygunHelper.SendInBackground(exc);
			}
		}

		private void ClearSearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			try
			{
				// Setting the text also raises SearchEntry_TextChanged, which hides ClearSearch.
				SearchEntry.Text = "";
				TranscriptCollectionView.ItemsSource = ViewModel.TranscriptSegmentsDisplay;
			}
			catch (Exception exc)
			{
				RaygunHelper.SendInBackground(exc);
			}
		}
		#endregion
		#region Support Methods
		public bool ContainsIgnoreCase(string source, string toCheck)
		{
			// A null source gives a null int?, and null >= 0 is false, so segments without text
			// never match.
			return source?.IndexOf(toCheck, StringComparison.OrdinalIgnoreCase) >= 0;
		}

		/// <summary>
		/// The duration is split into hours, minutes and seconds, and only non-zero parts are
		/// joined with ", " and pluralised. With integer division, 3725 gives "1 hour, 2 minutes, 5
		/// seconds", 3605 gives "1 hour, 5 seconds", 60 gives "1 minute" and 0 gives an empty
		/// label.
		/// </summary>
		public void CalculateDisplayDuration()
		{
			try
			{
				RecordingLengthLabel.Text = string.Empty;
				var hour = ViewModel.Call.RecordingDuration / 3600;
				var minute = (ViewModel.Call.RecordingDuration % 3600) / 60;
				var second = ViewModel.Call.RecordingDuration % 60;
				var atLeastOneHour = hour >= 1;
				var atLeashOnMinute = minute >= 1;
				var atLeastOneSecond = second >= 1;
				var stringBuilder = new StringBuilder();

				stringBuilder.Append(atLeastOneHour ?
					string.Format("{0} hour{1}", hour, hour > 1 ? "s" : "") : "");
				stringBuilder.Append(atLeastOneHour && atLeashOnMinute ? ", " : "");

				stringBuilder.Append(atLeashOnMinute ? string.Format("{0} minute{1}", minute, minute > 1 ? "s" : "") : "");
				stringBuilder.Append((atLeastOneHour || atLeashOnMinute) && atLeastOneSecond ? ", " : "");

				stringBuilder.Append(atLeastOneSecond ? string.Format("{0} second{1}", second, second > 1 ? "s" : "") : "");

				RecordingLengthLabel.Text = stringBuilder.ToString();
			}
			catch (Exception exc)
			{
				RaygunHelper.SendInBackground(exc);
			}
		}

		private async void TranscriptCollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			try
			{
				if (TranscriptCollectionView.SelectedItem == null)
				{
					return;
				}

				var selectedSegment = TranscriptCollectionView.SelectedItem as Segment;

				// TS is passed as the seek position in seconds.
				await PlayRecording(selectedSegment.TS);

				// Clearing the selection lets the same segment be tapped again; the resulting
				// SelectionChanged event stops at the null check above.
				TranscriptCollectionView.SelectedItem = null;
			}
			catch (Exception exc)
			{
				RaygunHelper.SendInBackground(exc);
			}
		}
		#endregion

		#region Media Player Methods
		private void BackgroundPlayer_MediaEnded(object sender, System.EventArgs e)
		{
			// The media event handlers only write to the console.
			Console.WriteLine("BackgroundPlayer_MediaEnded");
		}

		private void BackgroundPlayer_MediaOpened(object sender, System.EventArgs e)
		{
			Console.WriteLine("BackgroundPlayer_MediaOpened");
		}

		private void BackgroundPlayer_MediaFailed(object sender, System.EventArgs e)
		{
			Console.WriteLine("BackgroundPlayer_MediaFailed");
		}

		private void BackgroundPlayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only a change of CurrentState to Stopped updates the UI; pauses and other states are
			// handled where they are triggered.
			if (e.PropertyName == "CurrentState" && BackgroundPlayer.CurrentState == Xamarin.CommunityToolkit.UI.Views.MediaElementState.Stopped)
			{
				SetAudioStopped();
			}
		}

		private void SetAudioLoading()
		{
			// Shows the spinner image and hides the restart button on the main thread.
			Device.BeginInvokeOnMainThread(() =>
			{
				PlayStatusImage.Source = "v_spinner.gif";
				RestartRecordingButton.IsVisible = false;
			});
		}
		#endregion
	}
}
