/*
 * Shows the user's messaging conversations as a paged list and, when search is on, a paged list of
 * conversation and message matches, each opening a chat page when tapped. The fetch methods load
 * one page from MessagingApiService into the ViewModel's raw lists (ApiMessagingThreads or
 * ApiSearchResults). ProcessViewModelData_Async maps that batch through App.Mapper into
 * CollectionViewSource or SearchCollectionViewSource, decides whether lazy loading stays on, and
 * then empties the raw lists. ViewModel.SearchActive is the shared switch that picks the request
 * parameters, raw list, display collection and collection view for every step. MessagingCenter
 * messages insert newly received threads, trigger full refreshes and mark threads as read while
 * the page is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Classes;
using JaltaRix.Data;
using JaltaRix.Resx;
using JaltaRix.Services.Api;
using JaltaRix.Interfaces;
using JaltaRix.Managers;
using JaltaRix.Managers.Communication;
using JaltaRix.Models.Messaging;
using JaltaRix.Rebrand.Helpers;
using JaltaRix.Rebrand.Pages.IntroPopups;
using JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Templates;
using ALRITRA.Core.Models;
using ALRITRA.Core.Models.Messaging;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Messaging.Requests;
using ALRITRA.Core.DTOs.Messaging.Results;
using JaltaRix.Rebrand.Xaml.Components;
using Span = Xamarin.Forms.Span;
using SearchBar = JaltaRix.Rebrand.Xaml.Components.SearchBar;
using JaltaRix.Rebrand.Enums;
using Acr.UserDialogs;
using Application = Xamarin.Forms.Application;
using JaltaRix.Rebrand.Xaml.TemplateSelectors;

namespace JaltaRix.Rebrand.Pages.Communication.Messaging
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MessagingHistoryPage : BasePage<MessagingHistoryPageViewModel>
	{
		/// <summary>
		/// Resolved once in the constructor from Startup.ServiceProvider or DependencyService and
		/// kept for the life of the page.
		/// </summary>
		private readonly MessagingApiService _messagingApiService;
		private readonly IAdjustService _adjustService;
		private readonly BadgeCountManager _badgeCountManager;
		private readonly CallingDataManager _callingDataManager;
		private readonly UserDataManager _userDataManager;

		public MessagingHistoryPage() : base(true, true, true)
		{
			_messagingApiService = Startup.ServiceProvider.GetService<MessagingApiService>();
			_adjustService = DependencyService.Get<IAdjustService>();
			_badgeCountManager = Startup.ServiceProvider.GetService<BadgeCountManager>();
			_callingDataManager = Startup.ServiceProvider.GetService<CallingDataManager>();
			_userDataManager = Startup.ServiceProvider.GetService<UserDataManager>();
			InitializeComponent();
		}

        #region BasePage Override Methods

		/// <summary>
		/// First-time users get only the welcome state and no API call; data is loaded later by
		/// FeatureWelcomeView_OnGetStartedClicked once the welcome flag has been set.
		/// </summary>
		protected override void InitPage()
		{
			if (!AppSettings.HasViewedMessagesWelcome)
			{
				SetPageState(PageState.Welcome, true);
				return;
			}

			UpdatePageUIFromState();
			GetDataFromAPI();
		}

		protected override void InitViewModel()
		{
			ViewModel = new MessagingHistoryPageViewModel();
		}

        #region View Model Data Methods

		/// <summary>
		/// Account info and coparent name info are fetched before the threads, and the preview text
		/// built later reads UserData.FirstName and UserData.CoparentName.
		/// </summary>
		public override async Task<bool> GetViewModelDataFromApi_Async()
		{
			try
			{
				//Must force to get the latest data for the account info and name info
				await _userDataManager.GetAccountInfo();
				await _userDataManager.GetCoparentNameInfo();

				return await GetMessagingThreads_Async();
			}
			catch (Exception ex)
			{
				// Any failure is reported in the background and turned into false, so callers see
				// a failed load rather than an exception.
				RaygunHelper.SendInBackground(ex);
				return false;
			}
		}

		/// <summary>
		/// Loads the next page for whichever mode is active by bumping only that mode's page
		/// number, so PageNumber 1 becomes 2 and the second page is requested; the other mode's
		/// paging is left alone.
		/// </summary>
		public override async Task<bool> UpdateViewModelDataFromApi_Async()
		{
			try
			{
				if (ViewModel.SearchActive)
				{
					ViewModel.SearchConversationsPagedParam.PageNumber += 1;
				}
				else
				{
					ViewModel.GetThreadsPagedParam.PageNumber += 1;
				}

				return await GetMessagingThreads_Async();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				return false;
			}
		}

		/// <summary>
		/// A full reset refreshes the badge, returns the request parameters to their first page and
		/// drops any unprocessed raw data before fetching; the display collections themselves are
		/// emptied later, in ProcessOrUpdateCollectionViewModelData, when isReset is true.
		/// </summary>
		public override async Task<bool> ResetViewModelDataFromApi_Async()
		{
			try
			{
				await _badgeCountManager.UpdateMessagesBadgeCountAsync();

				ViewModel.ResetRequestParameters();

				ViewModel.ApiMessagingThreads.Clear();
				ViewModel.ApiSearchResults.Clear();

				return await GetMessagingThreads_Async();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				return false;
			}
		}

		/// <summary>
		/// The lazy-load decision looks at the size of the raw batch just fetched, not at the whole
		/// display collection, which is why the raw lists are cleared only after it.
		/// </summary>
		public override async Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
		{
			await ProcessOrUpdateCollectionViewModelData(isUpdate, isReset);

			if (!ViewModel.SearchActive)
			{
				MessagesCollectionView_ShouldLazyLoad();
			}
			else
			{
				SearchMessagesCollectionView_ShouldLazyLoad();
			}
		
			ViewModel.ApiMessagingThreads.Clear();
			ViewModel.ApiSearchResults.Clear();
		}

		/// <summary>
		/// Only update and reset passes are marshalled to the main thread; the initial load maps
		/// items on the calling thread.
		/// </summary>
		private async Task ProcessOrUpdateCollectionViewModelData(bool isUpdate = false, bool isReset = false, bool insertAtTop = false)
		{
			//Must run this code on the main screen to avoid odd UI issues
			try
			{
				if (isUpdate || isReset)
				{
					await Device.InvokeOnMainThreadAsync(() =>
					{
						//Clear collection
						if (isReset)
						{
							// Both display collections are emptied on reset whatever the mode, so
							// switching between search and the normal list never shows stale rows.
							ViewModel.CollectionViewSource.Clear();
							ViewModel.SearchCollectionViewSource.Clear();
						}
						ProcessApiDataToCollectionViewModelData(insertAtTop);
					});
				}
				else
				{
					ProcessApiDataToCollectionViewModelData(insertAtTop);
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Converts the current raw batch into display view models and appends them, or prepends
		/// them when insertAtTop is true.
		/// </summary>
		private void ProcessApiDataToCollectionViewModelData(bool insertAtTop = false)
		{
			try
			{
				if (ViewModel.SearchActive)
				{
					foreach (var searchResult in ViewModel.ApiSearchResults)
					{
						var viewModel = App.Mapper.Map<MessagingSearchCollectionViewModel>(searchResult);

						// Search results whose type is neither Conversation nor Message are
						// dropped.
						if (viewModel.Type == SearchResultTypeEnum.Conversation)
						{
							ViewModel.SearchCollectionViewSource.Add(BuildConversationMatchViewModel(viewModel));
						}
						else if (viewModel.Type == SearchResultTypeEnum.Message)
						{
							ViewModel.SearchCollectionViewSource.Add(BuildMessageMatchViewModel(viewModel));
						}
					}
				}
				else
				{
					// Counts only unread threads that this batch actually adds to the list.
					var unreadCount = 0;
					foreach (var thread in ViewModel.ApiMessagingThreads)
					{
						var collectionViewModel = App.Mapper.Map<MessagingHistoryCollectionViewModel>(thread);

						collectionViewModel.DisplayDate = DateTimeHelper.UtcDateTimeToConversationDateTime(collectionViewModel.LastReplyDate);

						// Preview priority: unread threads show "New message"; otherwise the
						// sender's first name is prefixed, the user's own if they wrote the last
						// reply, else the coparent's, for example "Sam: see you then".
						if (collectionViewModel.IsNew)
						{
							collectionViewModel.DisplayPreview = "New message";
						}
						else if (collectionViewModel.LastReplyUserID == AppSettings.UserID)
						{
							collectionViewModel.DisplayPreview = UserData.FirstName + ": " + collectionViewModel.LastReplyPreview;
						}
						else
						{
							collectionViewModel.DisplayPreview = NameHelper.GetFirstName(UserData.CoparentName) + ": " + collectionViewModel.LastReplyPreview;
						}

						// Threads already listed with the same ThreadID are skipped, so an overlap
						// between pages or with a pushed thread appears once and is not counted as
						// unread again.
						if (!ViewModel.CollectionViewSource.Any(x => x.ThreadID == collectionViewModel.ThreadID))
						{
							// insertAtTop is used by the new-message handler so the updated thread
							// appears first.
							if (insertAtTop)
							{
								ViewModel.CollectionViewSource.Insert(0, collectionViewModel);
							}
							else
							{
								ViewModel.CollectionViewSource.Add(collectionViewModel);
							}

							if (collectionViewModel.IsNew)
							{
								unreadCount = unreadCount + 1;
							}
						}
					}

					// The badge is only ever raised here: with a badge of 2, a batch adding 3
					// unread threads sets it to 3, while a batch adding 1 leaves it at 2.
					if (unreadCount > AppSettings.ConversationBadgeCount)
					{
						_badgeCountManager.SetMessagesBadgeCount(unreadCount);
					}
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Appends one span to a formatted string; null or empty text adds nothing, so a missing
		/// prefix or suffix of a search match leaves no gap.
		/// </summary>
		public void AddSpanToFormattedString(FormattedString formattedString, string text, bool highlight = false, bool bold = false)
		{
			if (string.IsNullOrEmpty(text))
			{
				return;
			}

			//Clean up whitespace characters
			text = text.Replace("\n", " ").Replace("\r", " ");

			var fontAttributes = bold == true ? FontAttributes.Bold : FontAttributes.None;

			// Highlighted spans mark the part of the text that matched the search term with a
			// background color.
			if (highlight)
			{
				formattedString.Spans.Add(new Span { Text = text, FontAttributes = fontAttributes, BackgroundColor = Color.FromHex("#F5EE77")});
			}
			else
			{
				formattedString.Spans.Add(new Span { Text = text, FontAttributes = fontAttributes });
			}
		}

		/// <summary>
		/// Builds a conversation match: the subject is shown as prefix, highlighted match and
		/// suffix, all bold when unread, and the preview shows the sender's name and only the
		/// preview prefix, with no highlight.
		/// </summary>
		public MessagingSearchCollectionViewModel BuildConversationMatchViewModel(MessagingSearchCollectionViewModel viewModel)
		{
			viewModel.DisplaySubject = new FormattedString();
			// The three subject parts together make up the full subject, the same join used when
			// opening the chat from a conversation match.
			AddSpanToFormattedString(viewModel.DisplaySubject, viewModel.Subject.Prefix, false, viewModel.IsNew);
			AddSpanToFormattedString(viewModel.DisplaySubject, viewModel.Subject.HighlightedText, true, viewModel.IsNew);
			AddSpanToFormattedString(viewModel.DisplaySubject, viewModel.Subject.Suffix, false, viewModel.IsNew);

			viewModel.DisplayPreview = new FormattedString();
			// Unread conversations show "New message" instead of a preview, matching the normal
			// list.
			if (viewModel.IsNew)
			{
				AddSpanToFormattedString(viewModel.DisplayPreview, "New message");
			}
			else
			{
				if (viewModel.MessageCreatorID == AppSettings.UserID)
				{
					AddSpanToFormattedString(viewModel.DisplayPreview, UserData.FirstName + ": ");
				}
				else
				{
					AddSpanToFormattedString(viewModel.DisplayPreview, NameHelper.GetFirstName(UserData.CoparentName) + ": ");
				}

				AddSpanToFormattedString(viewModel.DisplayPreview, viewModel.Preview.Prefix);
			}

			var subjectDateTime = DateTimeHelper.UtcDateTimeOffsetToConversationDateTime(viewModel.ConversationLastMessageDate);
			var localTimePattern = DateTimeHelper.UtcDateTimeOffsetToLocalShortTimePattern(viewModel.ConversationLastMessageDate);

			viewModel.DisplaySubjectDateTime = subjectDateTime;

			var previewDate = DateTimeHelper.UtcDateTimeOffsetToConversationDateTime(viewModel.MessageDate);
			var previewTime = DateTimeHelper.UtcDateTimeOffsetToLocalShortTimePattern(viewModel.MessageDate);
			// Joins the converted message date and local time with " at " for the preview's date
			// line.
			viewModel.DisplayPreviewDateTime = previewDate + " at " + previewTime;

			return viewModel;
		}
		/// <summary>
		/// Builds a message match: the subject is shown as its prefix only, and the highlight sits
		/// in the preview after the sender's name; unlike conversation matches, unread messages
		/// still show their text.
		/// </summary>
		public MessagingSearchCollectionViewModel BuildMessageMatchViewModel(MessagingSearchCollectionViewModel viewModel)
		{
			viewModel.DisplaySubject = new FormattedString();
			AddSpanToFormattedString(viewModel.DisplaySubject, viewModel.Subject.Prefix, false, viewModel.IsNew);

			viewModel.DisplayPreview = new FormattedString();

			if (viewModel.MessageCreatorID == AppSettings.UserID)
			{
				AddSpanToFormattedString(viewModel.DisplayPreview, UserData.FirstName + ": ");
			}
			else
			{
				AddSpanToFormattedString(viewModel.DisplayPreview, NameHelper.GetFirstName(UserData.CoparentName) + ": ");
			}
			AddSpanToFormattedString(viewModel.DisplayPreview, viewModel.Preview.Prefix);
			AddSpanToFormattedString(viewModel.DisplayPreview, viewModel.Preview.HighlightedText, true);
			AddSpanToFormattedString(viewModel.DisplayPreview, viewModel.Preview.Suffix);

			var subjectDateTime = DateTimeHelper.UtcDateTimeOffsetToConversationDateTime(viewModel.ConversationLastMessageDate);
			var localTimePattern = DateTimeHelper.UtcDateTimeOffsetToLocalShortTimePattern(viewModel.ConversationLastMessageDate);

			viewModel.DisplaySubjectDateTime = subjectDateTime;

			var previewDate = DateTimeHelper.UtcDateTimeOffsetToConversationDateTime(viewModel.MessageDate);
			var previewTime = DateTimeHelper.UtcDateTimeOffsetToLocalShortTimePattern(viewModel.MessageDate);
			viewModel.DisplayPreviewDateTime = previewDate + " at " + previewTime;

			return viewModel;
		}

		/// <summary>
		/// Fetches one page for the active mode into the raw lists and returns the API's success
		/// flag, so a successful empty page still returns true.
		/// </summary>
		public async Task<bool> GetMessagingThreads_Async()
		{
			try
			{
				//Clear Data
				ViewModel.ApiMessagingThreads.Clear();
				// The raw lists are emptied first, so a batch never mixes with leftovers from the
				// previous request.
				ViewModel.ApiSearchResults.Clear();

				if (!ViewModel.SearchActive)
				{
					//Get Data From Api
					GetConversationsPagedResult result = await _messagingApiService.GetConversationsPagedAsync(ViewModel.GetThreadsPagedParam);

					if (result.Success && result.Value != null)
					{
						// Sorting by LastReplyDate newest first applies within this page only.
						ViewModel.ApiMessagingThreads.AddRange(result.Value.OrderByDescending(e => e.LastReplyDate).ToList());
					}

					return result.Success;
				}

				// The search text is read again on every request, so later pages use the current
				// search bar text; a null text is sent as an empty string.
				ViewModel.SearchConversationsPagedParam.SearchTerm = MessageHistorySearchBar.SearchText ?? "";
				SearchConversationsPagedResultV2 searchResult = await _messagingApiService.SearchConversationsPagedAsync(ViewModel.SearchConversationsPagedParam);

				if (searchResult.Success && searchResult.Value != null)
				{
					ViewModel.ApiSearchResults.AddRange(searchResult.Value.ToList());
				}

				return searchResult.Success;
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				return false;
			}
		}

		/// <summary>
		/// Fetches a single thread by ID, using a page size of 1 filtered by ThreadID, and on
		/// success replaces the raw thread list with it; on failure the raw list is left as it was.
		/// </summary>
		public async Task<bool> GetMessagingThread_Async(int threadId)
		{
			GetThreadsPagedParam pagedParam = new GetThreadsPagedParam
				{PageNumber = 1, PageSize = 1, ThreadID = threadId};

			ApiRequestResult<List<MessagingThread>> result = await _messagingApiService.GetThreadsPagedAsync(pagedParam);
			if (result.Success)
			{
				ViewModel.ApiMessagingThreads.Clear();
				ViewModel.ApiMessagingThreads.AddRange(result.Value);
			}

			return result.Success;
		}

		#endregion

        #region PageState Override Methods

		/// <summary>
		/// Each page state shows exactly one of the five top-level views and hides the other four.
		/// </summary>
		protected override void SetLoadingState()
		{ 
			LoadingView.IsVisible = true;
			ErrorView.IsVisible = false;
			DisconnectedView.IsVisible = false;
			WelcomeView.IsVisible = false;
			FeatureView.IsVisible = false;
		}

		protected override void SetLoadedState()
		{
			LoadingView.IsVisible = false;
			ErrorView.IsVisible = false;
			DisconnectedView.IsVisible = false;
			WelcomeView.IsVisible = false;
			FeatureView.IsVisible = true;
			// The header info and action icons appear once content is loaded; the welcome state
			// hides them.
			PageHeader.InfoIconIsVisible = true;
			PageHeader.ActionIconsVisible = true;
		}

		protected override void SetWelcomeState()
		{
			LoadingView.IsVisible = false;
			ErrorView.IsVisible = false;
			DisconnectedView.IsVisible = false;
			WelcomeView.IsVisible = true;
			WelcomeView.SetVideoSource();
			FeatureView.IsVisible = false;
			PageHeader.InfoIconIsVisible = false;
			PageHeader.ActionIconsVisible = false;
		}

		protected override void SetDisconnectedState()
		{
			LoadingView.IsVisible = false;
			ErrorView.IsVisible = false;
			DisconnectedView.IsVisible = true;
			WelcomeView.IsVisible = false;
			FeatureView.IsVisible = false;
		}

		protected override void SetErrorState() 
		{
			LoadingView.IsVisible = false;
			ErrorView.IsVisible = true;
			DisconnectedView.IsVisible = false;
			WelcomeView.IsVisible = false;
			FeatureView.IsVisible = false;
		}

		/// <summary>
		/// Acts only in the Loaded state; a first load or refresh (isUpdate false) also chooses
		/// between the list and the empty-state layout and binds the list source the first time.
		/// </summary>
		public override void SetOrUpdatePage_UI(bool isUpdate)
		{
			if (PageState == PageState.Loaded)
			{
				//Perform Pull To Refresh Logic
				if (!isUpdate)
				{
					
					// The empty-state layout is used only outside search; an empty search shows
					// SearchBarNoResultsLabel instead.
					if (ViewModel.CollectionViewSource.Count <= 0 && !ViewModel.SearchActive)
					{
						MainLayout.IsVisible = false;
						NoMessagesLayout.IsVisible = true;
					}
					else
					{
						MainLayout.IsVisible = true;
						NoMessagesLayout.IsVisible = false;
					}

					// ItemsSource is assigned once; later changes reach the view through the same
					// collection instance.
					if (MessagingHistoryCollectionView.ItemsSource == null)
					{
						MessagingHistoryCollectionView.ItemsSource = ViewModel.CollectionViewSource;
					}

					// The refreshing spinners are stopped on every path so pull-to-refresh never
					// stays stuck.
					MessagingHistoryCollectionView.IsRefreshing = false;
					MessagingSearchHistoryCollectionView.IsRefreshing = false;
				}
				else
				{
					MessagingHistoryCollectionView.IsRefreshing = false;
					MessagingSearchHistoryCollectionView.IsRefreshing = false;
				}


				if (ViewModel.SearchActive)
				{
					MessagingHistoryCollectionView.IsVisible = false;
					MessagingSearchHistoryCollectionView.IsVisible = true;
					SearchBarNoResultsLabel.IsVisible = false;

					if (MessagingSearchHistoryCollectionView.ItemsSource == null)
					{
						MessagingSearchHistoryCollectionView.ItemsSource = ViewModel.SearchCollectionViewSource;
					}

					//Only show when search item does not have any results
					if (ViewModel.SearchCollectionViewSource.Count <= 0)
					{
						// The no-results label echoes the searched text.
						SearchTermLabel.Text = MessageHistorySearchBar.SearchText ?? "";
						SearchBarNoResultsLabel.IsVisible = true;
						MessagingSearchHistoryCollectionView.IsVisible = false;
					}
				}
				else
				{
					MessagingSearchHistoryCollectionView.IsVisible = false;
					MessagingHistoryCollectionView.IsVisible = true;
					SearchTermLabel.Text = string.Empty;
					SearchBarNoResultsLabel.IsVisible = false;
				}
			}
		}

		#endregion

        #region Event Methods

		private async void PageHeader_InfoIconEvent(object sender, EventArgs e)
		{
			await ShowPopupPageAsync(new MessagingInfoPopup());
		}

		private async void PageHeader_ActionIcon1Event(object sender, EventArgs e)
		{
			try
			{
				await PushSubPageAsync(new CreateNewMessagePage());
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		//Search events
		private void MessageHistorySearchBar_OnSearchComplete(string searchText)
		{
			// CanLoadMore is turned off before the reset so no load-more event can request a page
			// of the old mode meanwhile; ProcessViewModelData_Async turns it back on if the first
			// batch is a full page.
			ViewModel.SearchActive = MessageHistorySearchBar.SearchActive;
			ViewModel.CanLoadMore = false;
			ResetViewModelData();
		}

		private void MessageHistorySearchBar_OnSearchClear()
		{
			ViewModel.SearchActive = MessageHistorySearchBar.SearchActive;
			// Leaving search resets the page back to the normal thread list.
			ViewModel.CanLoadMore = true;
			ResetViewModelData();
		}

		// Pull to refresh event
		private void RefreshView_Refreshing(object sender, EventArgs e)
		{
			// Pull-to-refresh does nothing on the welcome screen, where no data has been loaded
			// yet.
			if (PageState != PageState.Welcome)
			{
				ResetViewModelData();
			}
		}

		//Infinite list lazy load methods
		#region Lazy Load Methods

		private void MessagesCollectionView_ShouldLazyLoad()
		{
			// A batch that fills PAGE_SIZE means more pages may exist, so loading more stays on; a
			// batch even one item short is taken as the last page.
			try
			{
				if (ViewModel.ApiMessagingThreads.Count < MessagingHistoryPageViewModel.PAGE_SIZE)
				{
					MessagesCollectionView_DisableLazyLoading();
				}
				else
				{
					MessagesCollectionView_EnableLazyLoading();
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private void SearchMessagesCollectionView_ShouldLazyLoad()
		{
			try
			{
				if (ViewModel.ApiSearchResults.Count < MessagingHistoryPageViewModel.PAGE_SIZE)
				{
					SearchMessagesCollectionView_DisableLazyLoading();
				}
				else
				{
					SearchMessagesCollectionView_EnableLazyLoading();
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Sets CanLoadMore, optionally restarts paging, and attaches the load-more handler only
		/// once; the ViewModel flag prevents a second subscription that would load two pages per
		/// threshold event.
		/// </summary>
		private void MessagesCollectionView_EnableLazyLoading(bool resetPage = false)
		{
			try
			{
				ViewModel.CanLoadMore = true;

				if (resetPage)
				{
					MessagesCollectionView_ResetPaging();
				}

				if (ViewModel.LoadMoreEventAttached)
				{
					return;
				}

				MessagingHistoryCollectionView.LoadMoreCommand += MessagesCollectionView_RemainingItemsThresholdReached;
				ViewModel.LoadMoreEventAttached = true;
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// The search counterpart of MessagesCollectionView_EnableLazyLoading, guarded by its own
		/// attached flag on the search collection view.
		/// </summary>
		private void SearchMessagesCollectionView_EnableLazyLoading(bool resetPage = false)
		{
			try
			{
				ViewModel.CanLoadMore = true;

				if (resetPage)
				{
					SearchMessagesCollectionView_ResetPaging();
				}

				if (ViewModel.SearchLoadMoreEventAttached)
				{
					return;
				}

				MessagingSearchHistoryCollectionView.LoadMoreCommand += SearchMessagesCollectionView_RemainingItemsThresholdReached;
				ViewModel.SearchLoadMoreEventAttached = true;
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// After the last page, loading more is switched off, the request parameters go back to
		/// their start, and the handler is detached only if it is attached.
		/// </summary>
		private void MessagesCollectionView_DisableLazyLoading()
		{
			try
			{
				ViewModel.CanLoadMore = false;
				ViewModel.ResetRequestParameters();

				if (!ViewModel.LoadMoreEventAttached)
				{
					return;
				}

				MessagingHistoryCollectionView.LoadMoreCommand -= MessagesCollectionView_RemainingItemsThresholdReached;
				ViewModel.LoadMoreEventAttached = false;
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private void SearchMessagesCollectionView_DisableLazyLoading()
		{
			try
			{
				ViewModel.CanLoadMore = false;
				ViewModel.ResetRequestParameters();

				if (!ViewModel.SearchLoadMoreEventAttached)
				{
					return;
				}

				MessagingSearchHistoryCollectionView.LoadMoreCommand -= SearchMessagesCollectionView_RemainingItemsThresholdReached;
				ViewModel.SearchLoadMoreEventAttached = false;
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// CanLoadMore works as a one-shot latch: it is cleared before loading, so repeated
		/// threshold events during a load do nothing until the next full batch enables loading
		/// again.
		/// </summary>
		private void MessagesCollectionView_RemainingItemsThresholdReached(object sender, EventArgs e)
		{
			try
			{
				if (!ViewModel.CanLoadMore)
				{
					return;
				}

				ViewModel.CanLoadMore = false;
				UpdateViewModelData();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private void SearchMessagesCollectionView_RemainingItemsThresholdReached(object sender, EventArgs e)
		{
			try
			{
				if (!ViewModel.CanLoadMore)
				{
					return;
				}

				ViewModel.CanLoadMore = false;
				UpdateViewModelData();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// The clear is posted to the main thread while the request parameters are replaced at
		/// once, so the list empties shortly after paging restarts from page 1.
		/// </summary>
		private void MessagesCollectionView_ResetPaging()
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					ViewModel.CollectionViewSource.Clear();
				});

				ViewModel.GetThreadsPagedParam = new GetConversationsPagedRequest()
				{ PageNumber = 1, PageSize = MessagingHistoryPageViewModel.PAGE_SIZE };
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		private void SearchMessagesCollectionView_ResetPaging()
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					ViewModel.SearchCollectionViewSource.Clear();
				});

				ViewModel.SearchConversationsPagedParam = new SearchConversationsPagedRequest()
				{ PageNumber = 1, PageSize = MessagingHistoryPageViewModel.PAGE_SIZE };
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Looks the row up now and posts only the removal to the main thread; used before a
		/// refreshed copy of the thread is inserted at the top.
		/// </summary>
		private void MessagesCollectionView_RemoveItem(int itemId)
		{
			try
			{
				var thread = ViewModel.CollectionViewSource
					.FirstOrDefault(t => t.ThreadID == itemId);
				if (thread != null)
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						ViewModel.CollectionViewSource.Remove(thread);
					});
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Marks an unread row as read; the item is written back to its own index, so a collection
		/// that raises change notifications on replace redraws that row.
		/// </summary>
		private void MessagesCollectionView_UpdateItemViewed(int itemId)
		{
			try
			{
				var thread = ViewModel.CollectionViewSource
					.FirstOrDefault(t => t.ThreadID == itemId);

				if (thread != null && thread.IsNew)
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						thread.IsNew = false;
						ViewModel.CollectionViewSource[ViewModel.CollectionViewSource.IndexOf(thread)] = thread;
					});
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		#endregion

		//Welcome methods
		private void FeatureWelcomeView_OnGetStartedClicked()
		{
			// Set first time view to false
			AppSettings.HasViewedMessagesWelcome = true;

			PageHeader.InfoIconIsVisible = true;

			// Get data and set page state to loading
			SetPageState(PageState.Loading, true);
			GetDataFromAPI();
		}

		private async void NewMessageButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				await PushSubPageAsync(new CreateNewMessagePage());
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		#endregion

        #endregion

        #region Push Handlers

		/// <summary>
		/// All three messages are expected from an Application sender; UnsubscribeFromEvents must
		/// use the same sender and argument types for the unsubscribes to match.
		/// </summary>
		public override void SubscribeToEvents()
		{
			MessagingCenter.Subscribe<Application, NewThreadNotificationParam>(this, "NewMessageReceived", async (sender, param) =>
			{
				await OnNewMessageReceived_Async(param);
			});

			MessagingCenter.Subscribe<Application>(this, "RefreshConversations", (sender) =>
			{
                OnRefreshConversations();
			});

			MessagingCenter.Subscribe<Application, int>(this, "UpdateThreadViewed", async (sender, param) =>
			{
				await UpdateThreadViewed_Async(param);
			});
		}

		public override void UnsubscribeFromEvents()
		{
			MessagingCenter.Unsubscribe<Application, NewThreadNotificationParam>(this, "NewMessageReceived");
			MessagingCenter.Unsubscribe<Application>(this, "RefreshConversations");
			MessagingCenter.Unsubscribe<Application, int>(this, "UpdateThreadViewed");
		}

		/// <summary>
		/// Refresh requests are ignored until the user has passed the welcome screen.
		/// </summary>
		private void OnRefreshConversations()
		{
			if (!AppSettings.HasViewedMessagesWelcome)
				return;
			ResetViewModelData();
		}

		/// <summary>
		/// While loaded, a pushed thread is refetched, its old row removed and the fresh copy
		/// inserted at the top through the main-thread update path; the badge is then set from the
		/// notification's count even if the fetch failed.
		/// </summary>
		private async Task OnNewMessageReceived_Async(NewThreadNotificationParam param)
		{
			if (PageState == PageState.Loaded)
			{
				try
				{
					//Do we actually have new messages for this thread
					if (await GetMessagingThread_Async(param.ThreadID))
					{
						MessagesCollectionView_RemoveItem(param.ThreadID);
						await ProcessOrUpdateCollectionViewModelData(true, false, true);
					}
						
					_badgeCountManager.SetMessagesBadgeCount(param.UnreadThreadsCount);				
				}
				catch (Exception ex)
				{
					RaygunHelper.SendInBackground(ex);
				}
			}
		}

		/// <summary>
		/// Changes are applied only while the page is loaded; otherwise the next load brings the
		/// current read state.
		/// </summary>
		private async Task UpdateThreadViewed_Async(int threadID)
		{
			if (PageState == PageState.Loaded)
			{
				try
				{
					MessagesCollectionView_UpdateItemViewed(threadID);
				}
				catch (Exception ex)
				{
					RaygunHelper.SendInBackground(ex);
				}
			}
		}

		#endregion
		 
        #region Control Event Methods

		/// <summary>
		/// InitPage runs only until the first OnAppearing has completed, so later returns to the
		/// page keep the list already shown.
		/// </summary>
		protected override void OnAppearing()
		{
			if (!FirstOnAppearingComplete)
			{
				InitPage();
			}
			
			base.OnAppearing();
		}

		/// <summary>
		/// Opens the chat for a tapped thread; the selection is cleared on the main thread so the
		/// same row can be tapped again.
		/// </summary>
		private async void MessagingHistoryCollectionView_SelectionChanged(object sender, SelectedItemChangedEventArgs e)
		{
			try
			{
				if (e.SelectedItem == null)
					return;

				Device.BeginInvokeOnMainThread(() =>
				{
					MessagingHistoryCollectionView.SelectedItem = null;
				});

				var selectedConversation = e.SelectedItem as MessagingHistoryCollectionViewModel;
				var thread = ViewModel.CollectionViewSource
					.Where(x => x.ThreadID == selectedConversation.ThreadID)
					.FirstOrDefault();

				var pageParams = new ChatPageParams()
				{
					ThreadID = selectedConversation.ThreadID,
					ThreadCreatedByUserID = selectedConversation.OwnerUserID,
					ThreadSubject = selectedConversation.Subject,
					ThreadCreatedOn = selectedConversation.CreateDate,
					ThreadIsNew = thread.IsNew,
				};

				await PushSubPageAsync(new ChatPage(pageParams));

				// After the push call completes, the row is marked as read locally without a
				// refetch.
				if (thread != null && thread.IsNew)
				{
					Device.BeginInvokeOnMainThread(() =>
					{
						thread.IsNew = false;
						ViewModel.CollectionViewSource[ViewModel.CollectionViewSource.IndexOf(thread)] = thread;
					});
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Opens the chat for a search match: message matches jump to the matched message, while
		/// conversation matches open at the default position with the full subject rebuilt from its
		/// three parts.
		/// </summary>
		private async void MessagingSearchHistoryCollectionView_SelectionChanged(object sender, SelectedItemChangedEventArgs e)
		{
			try
			{
				if (e.SelectedItem == null)
					return;

				Device.BeginInvokeOnMainThread(() =>
				{
					MessagingSearchHistoryCollectionView.SelectedItem = null;
				});

				ChatPageParams pageParams = null;

				var selectedConversation = e.SelectedItem as MessagingSearchCollectionViewModel;
				
				if (selectedConversation.Type == SearchResultTypeEnum.Message)
				{
					pageParams = new ChatPageParams()
					{
						ThreadID = selectedConversation.ConversationID,
						ThreadCreatedByUserID = selectedConversation.ConversationCreatorID,
						ThreadSubject = selectedConversation.Subject.Prefix,
						ThreadCreatedOn = selectedConversation.MessageDate.DateTime,
						ThreadIsNew = selectedConversation.IsNew,

						JumpToReplyItemID = selectedConversation.MessageID.Value,
						FromSearchResults = true,
					};
				}
				else if (selectedConversation.Type == SearchResultTypeEnum.Conversation)
				{
					var threadSubject = selectedConversation.Subject.Prefix + selectedConversation.Subject.HighlightedText + selectedConversation.Subject.Suffix;
					pageParams = new ChatPageParams()
					{
						ThreadID = selectedConversation.ConversationID,
						ThreadCreatedByUserID = selectedConversation.ConversationCreatorID,
						ThreadSubject = threadSubject,
						ThreadCreatedOn = selectedConversation.MessageDate.DateTime,
						ThreadIsNew = selectedConversation.IsNew,

						JumpToReplyPosition = null,
						JumpToReplyItemID = null,
						FromSearchResults = false,
					};
				}

				// Opening an unread result marks the conversation as read, so the user is asked
				// first; declining leaves the page as it is.
				if (selectedConversation.IsNew)
				{
					if (await UserDialogs.Instance.ConfirmAsync("Viewing this search result will mark the conversation as read. Are you sure you want to continue?",
						"Unread Conversation",
						"Continue",
						null))
					{
						await PushSubPageAsync(new ChatPage(pageParams));
					}
				}
				else
				{
					await PushSubPageAsync(new ChatPage(pageParams));
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		#endregion
	}
}
