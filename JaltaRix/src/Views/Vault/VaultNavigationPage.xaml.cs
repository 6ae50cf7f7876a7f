/*
 * Drives one screen of a vault browser. The same page class serves as the root, as any subfolder,
 * and as the trash, chosen by which constructor builds it. Folders, files, favourites and search
 * results are fetched through RestHelper into separate lists. Each list is re-sorted by
 * SortListByGVI, and UpdateVaultNavigationPageListView merges them into the ListView according to
 * the view flags. While visible, the page listens for MessagingCenter messages that add, move,
 * re-sort or refresh items and report download and upload progress, and it drops those listeners
 * when it disappears. Pages pushed for subfolders or the trash hold a reference to the page that
 * opened them and pass moved items back through its VaultItemsToAdd list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Acr.UserDialogs;
using RestSharp;
using Rg.Plugins.Popup.Services;
using JaltaRix.Interfaces;
using PrideTor;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;
using JaltaRix.Pages.Templates;
using JaltaRix.Pages.Vault;
using DependencyService = Xamarin.Forms.DependencyService;
using MessagingCenter = Xamarin.Forms.MessagingCenter;

namespace JaltaRix.Views.Vault
{
	#region VaultNavigationPage

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VaultNavigationPage : ContentPage
	{

		#region Public Fields

		/// <summary>
		/// Items whose ParentItemID no longer matches the folder they were in are moved here in
		/// OnAppearing. Nothing else in this class reads the list.
		/// </summary>
		public List<TPVaultItem> VaultItemsToRemove = new List<TPVaultItem>();
		/// <summary>
		/// Filled by child pages (see MoveLocalVaultItem) and drained in OnAppearing. Each item is
		/// either placed in this folder's lists or shifted to VaultItemsToRemove, depending on
		/// whether its ParentItemID matches this page's folder.
		/// </summary>
		public List<TPVaultItem> VaultItemsToAdd = new List<TPVaultItem>();

		#endregion

		#region Private Fields

		/// <summary>
		/// Null on the root and trash pages. SetupDefaultView and SetupStarView use that to decide
		/// between a plain heading and the folder-name heading.
		/// </summary>
		string _folderName;
		/// <summary>
		/// Cleared only when a next-page request comes back empty. Reset to true whenever paging
		/// restarts at page 1.
		/// </summary>
		bool _canLoadMore = true;
		bool _isSearchView;
		bool _isStarView;
		bool _isTrashView;
		/// <summary>
		/// Guards the LoadMoreCommand handler so it is attached at most once and can be detached
		/// when the last page is reached.
		/// </summary>
		bool _loadMoreEventAttached;
		List<TPVaultItem> _folders = new List<TPVaultItem>();
		/// <summary>
		/// In the trash view this list holds every trashed item, folders included, because
		/// FetchTrashedVaultItemsAsync stores its whole result here.
		/// </summary>
		List<TPVaultItem> _files = new List<TPVaultItem>();
		List<TPVaultItem> _starred = new List<TPVaultItem>();
		List<TPVaultItem> _searchResults = new List<TPVaultItem>();

		/// <summary>
		/// The page that pushed this one. It is null for the root page, and MoveLocalVaultItem then
		/// has nowhere to queue moved items.
		/// </summary>
		VaultNavigationPage _parentPage;

		/// <summary>
		/// Carries the folder ID, paging and sort fields. It is sent with file and favourite
		/// requests and read by SortListByGVI for local ordering.
		/// </summary>
		GetVaultItemsParam _getVaultItemsParam;
		ALRITRA.Core.DTOs.Vault.Requests.GetVaultItemsParam _sortParam; // the popover's copy of the sort

		#endregion

		#region Constructors

		/// <summary>
		/// Root page: no parent, no folder name and default paging/sort (page 1, 25 per page, Name
		/// ascending).
		/// </summary>
		public VaultNavigationPage()
		{
			try
			{
				InitializeComponent();
				Title = "Vault";

				AddCreateNewTBI();

				_getVaultItemsParam = DefaultGetVaultItemsParam();

				UpdateSortButtonLayout();

				if (Device.RuntimePlatform == Device.Android)
					SearchEntry.FontSize = 13D;
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Subfolder page. The passed parameter object is kept and mutated. PageNumber is reset to
		/// 1 so the folder starts from its first page whatever page the parent had reached.
		/// </summary>
		public VaultNavigationPage(VaultNavigationPage parent,
								   GetVaultItemsParam getVaultItemsParam,
								   string folderName)
		{
			try
			{
				InitializeComponent();

				AddCreateNewTBI();

				_parentPage = parent;
				_folderName = folderName;

				// A folder page always shows its name with the folder icon in the optional
				// heading.
				ShowOptionalTitles(_folderName, string.Empty, showTitleIcon: true);

				_getVaultItemsParam = getVaultItemsParam;
				_getVaultItemsParam.PageNumber = 1;

				UpdateSortButtonLayout();

				if (Device.RuntimePlatform == Device.Android)
					SearchEntry.FontSize = 13D;
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Trash page. It adds no create-new toolbar item, and it starts with default parameters,
		/// so its ParentItemID is null.
		/// </summary>
		public VaultNavigationPage(VaultNavigationPage parent, bool isTrashView = true)
		{
			try
			{
				InitializeComponent();

				_parentPage = parent;

				_getVaultItemsParam = DefaultGetVaultItemsParam();

				UpdateSortButtonLayout();

				// SetupTrashView must run after _getVaultItemsParam is set, because it ends by
				// rendering the list.
				if (isTrashView)
					SetupTrashView();

				if (Device.RuntimePlatform == Device.Android)
					SearchEntry.FontSize = 13D;
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Runs every time the page becomes visible, including when the user comes back from a
		/// child page. Data is only fetched when the relevant list is still empty, so returning
		/// from a subfolder keeps what was loaded, plus anything queued in VaultItemsToAdd.
		/// </summary>
		protected override async void OnAppearing()
		{
			try
			{
				base.OnAppearing();

				// Check VaultAccountID
				if (AppSettings.VaultAccountID == 0)
					AppSettings.VaultAccountID = (await RestHelper.GetVaultAccountAsync()).Data;

				// Check VaultItemsToAdd
				if (VaultItemsToAdd.Count > 0)
				{
					// Iterates over a ToList snapshot because the loop removes entries from
					// VaultItemsToAdd, and removing from the list being enumerated would throw.
					foreach (var vaultItem in VaultItemsToAdd.ToList())
					{
						// Example: a child page queues an item with ParentItemID 7. On the page
						// for folder 7 it joins _folders or _files; on any other page it goes to
						// VaultItemsToRemove instead.
						if (vaultItem.ParentItemID == _getVaultItemsParam.ParentItemID)
						{
							if (vaultItem.IsFolder)
								_folders.Add(vaultItem);
							else
								_files.Add(vaultItem);

							VaultItemsToAdd.Remove(vaultItem);
						}
						else
						{
							VaultItemsToRemove.Add(vaultItem);
							VaultItemsToAdd.Remove(vaultItem);
						}
					}

					// Appended items land at the end, so both lists are re-sorted before
					// rendering.
					_folders = SortListByGVI(_folders);
					_files = SortListByGVI(_files);

					UpdateVaultNavigationPageListView();
				}

				// Fetch all items for current vault
				if (_folders.Count == 0 && !_isTrashView)
					await FetchFoldersAsync();

				// FetchVaultItemsAsync is called with its default loadNextPage false, so this is
				// an initial load that replaces _files.
				if (_files.Count == 0 && !_isTrashView)
					await FetchVaultItemsAsync();

				if (_isTrashView && _files.Count == 0)
					await FetchTrashedVaultItemsAsync();
				
				// The trash page does not listen for download, upload, folder-refresh or
				// trash-navigation messages. It only gets the move, update and sorting messages
				// subscribed below.
				if (!_isTrashView)
				{
					// Application.Current is passed as the subscriber for every page instance.
					// MessagingCenter keys subscriptions on the subscriber, so the matching
					// Unsubscribe in OnDisappearing removes the callbacks registered under that
					// message with that subscriber, not just this page's.
					MessagingCenter.Subscribe<Xamarin.Forms.Application, float>(Xamarin.Forms.Application.Current,
																				"DownloadProgress",
																				async (sender, progress) =>
																				{
																					await
																						DownloadProgressAsync
																							(sender, progress);
																				});

					MessagingCenter.Subscribe<Xamarin.Forms.Application, bool>(Xamarin.Forms.Application.Current,
				                                                               "DownloadComplete",
				                                                               (sender, completed) =>
					                                                               DownloadComplete(sender,
						                                                               completed));

					MessagingCenter.Subscribe<Xamarin.Forms.Application, int>(Xamarin.Forms.Application.Current,
					                                                           "UpdateFolderList",
					                                                           async (sender, param) =>
					                                                           {
						                                                           await
							                                                           UpdateFolderListAsync(sender,
								                                                           param);
					                                                           });

					MessagingCenter.Subscribe<Xamarin.Forms.Application, int>(Xamarin.Forms.Application.Current,
																			   "UpdateVaultItemList",
																			   async (sender, param) =>
																			   {
																				   await
																					   UpdateVaultItemListAsync(sender,
																												param);
																			   });

					MessagingCenter.Subscribe<Xamarin.Forms.Application, bool>(Xamarin.Forms.Application.Current,
																			   "UpdateUploadListView",
																			   async (sender, refreshOnEmpty) =>
																					 {
																						 await
																							 UpdateUploadListViewAsync
																								 (sender,
																								  refreshOnEmpty);
																					 });

					MessagingCenter.Subscribe<Xamarin.Forms.Application, int>(Xamarin.Forms.Application.Current,
					                                                            "OpenTrashViewRootPage",
					                                                            async (sender, param) =>
					                                                            {
						                                                            await
							                                                            OpenTrashViewRootPageAsync(sender,
								                                                            param);
					                                                            });

					// Shows the pending-upload bar for this folder without triggering a reload
					// when nothing is pending.
					await UpdateUploadLayoutAsync(false);
				}

				MessagingCenter.Subscribe<Xamarin.Forms.Application, TPVaultItem>(Xamarin.Forms.Application.Current,
																					"MoveLocalVaultItem",
																					(sender, itemId) =>
																					MoveLocalVaultItem(sender,
																										   itemId));

				MessagingCenter.Subscribe<Xamarin.Forms.Application, TPVaultItem>(Xamarin.Forms.Application.Current,
																					"UpdateLocalVaultItem",
																					(sender, vaultItem) =>
																					UpdateLocalVaultItem(sender,
																										 vaultItem));

				MessagingCenter.Subscribe<Xamarin.Forms.Application, int>(Xamarin.Forms.Application.Current,
																			"UpdateListViewSorting",
																			async (sender, param) =>
																			{
																				await
																					UpdateListViewSortingAsync(sender,
																											   param);
																			});

				// The flag is set right after the popup is started, because ShowIntroModal is
				// async void and is not awaited, so the intro appears once per install.
				if (!AppSettings.HasViewedVaultIntro)
				{
					ShowIntroModal();
					AppSettings.HasViewedVaultIntro = true;
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Unsubscribes the same messages OnAppearing subscribed, split the same way on
		/// _isTrashView. That keeps a page hidden under a pushed child from handling them as well.
		/// </summary>
		protected override void OnDisappearing()
		{
			try
			{
				base.OnDisappearing();

				if (!_isTrashView)
				{
					MessagingCenter.Unsubscribe<Xamarin.Forms.Application, float>(Xamarin.Forms.Application.Current,
																					"DownloadProgress");

					MessagingCenter.Unsubscribe<Xamarin.Forms.Application, bool>(Xamarin.Forms.Application.Current,
				                                                                   "DownloadComplete");

					MessagingCenter.Unsubscribe<Xamarin.Forms.Application, int>(Xamarin.Forms.Application.Current,
					                                                             "UpdateFolderList");

					MessagingCenter.Unsubscribe<Xamarin.Forms.Application, int>(Xamarin.Forms.Application.Current,
																				 "UpdateVaultItemList");

					MessagingCenter.Unsubscribe<Xamarin.Forms.Application, bool>(Xamarin.Forms.Application.Current,
																				   "UpdateUploadListView");

					MessagingCenter.Unsubscribe<Xamarin.Forms.Application, int>(Xamarin.Forms.Application.Current,
					                                                              "OpenTrashViewRootPage");
				}

				MessagingCenter.Unsubscribe<Xamarin.Forms.Application, TPVaultItem>(Xamarin.Forms.Application.Current,
																					"MoveLocalVaultItem");

				MessagingCenter.Unsubscribe<Xamarin.Forms.Application, TPVaultItem>(Xamarin.Forms.Application.Current,
																					"UpdateLocalVaultItem");

				MessagingCenter.Unsubscribe<Xamarin.Forms.Application, int>(Xamarin.Forms.Application.Current,
																			"UpdateListViewSorting");
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		#endregion

		#region Popup

		/// <summary>
		/// Builds the six-step intro carousel shown the first time the vault is opened. The image
		/// names must match bundled resources.
		/// </summary>
		async void ShowIntroModal()
		{
			var introPopup = new IntroPopupPage(new List<IntroPopupStep>
			{
				new IntroPopupStep("v_intro_welcome.png", "Let us show you around.",
					"The Vault is your private, secure storage space for all of your co-parenting pictures, videos, and files of any kind. It is not accessible by the other parent."),
				new IntroPopupStep("v_intro_additems.png", "Add items to your vault",
					"Easily add items to your Vault by selecting the + icon in the top right corner. Choose items from your device to add to the Vault."),
				new IntroPopupStep("v_intro_shareitems.png", "Sharing Vault Items",
					"You can share individual items from your Vault with anyone! Select the three dots to the right of any item to create a shareable link. Choose how long you want the other person to access the file."),
				new IntroPopupStep("v_intro_addattachment.png", "Attach to Conversations",
					"Attach Vault Items directly to your conversations. Choose the attachment paperclip icon and then select the Vault option."),
				new IntroPopupStep("v_intro_storage.png", "Vault Storage",
					"View your Vault storage capacity by selecting the gear icon in the upper left."),
				new IntroPopupStep("v_intro_trash.png", "Trash Items",
					"You can remove items from your Vault to the Trash. In the Trash, you can view, restore, or permanently delete your removed items.")
			});

			await PopupNavigation.Instance.PushAsync(introPopup);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Adds the plus button that opens CreateNewPopover for the current folder.
		/// </summary>
		void AddCreateNewTBI()
		{
			var tbi = new ToolbarItem {IconImageSource = "plus.png"};
			tbi.Clicked += CreateNewVaultItemTBI_ClickedAsync;
			ToolbarItems.Add(tbi);
		}

		/// <summary>
		/// Maps the sort fields to the label and arrow icon. A column or direction matching none of
		/// the known strings leaves the previous label or image in place.
		/// </summary>
		void UpdateSortButtonLayout()
		{
			try
			{
				if (_getVaultItemsParam.SortColumn == "Name") SortLabel.Text = "Name";
				if (_getVaultItemsParam.SortColumn == "CreatedDate") SortLabel.Text = "Date";
				if (_getVaultItemsParam.SortColumn == "FileSize") SortLabel.Text = "Size";

				if (_getVaultItemsParam.SortDirection == "ASC") SortImage.Source = "v_asc.png";
				if (_getVaultItemsParam.SortDirection == "DESC") SortImage.Source = "v_desc.png";
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// An empty title or subtitle hides its label rather than showing a blank line. The
		/// surrounding layout is always made visible.
		/// </summary>
		void ShowOptionalTitles(string title, string subtitle, bool showTitleIcon = false)
		{
			OptionalTitleImage.IsVisible = showTitleIcon;

			if (string.IsNullOrEmpty(title))
			{
				OptionalTitleLabel.IsVisible = false;
			}
			else
			{
				OptionalTitleLabel.Text = title;
				OptionalTitleLabel.IsVisible = true;
			}

			if (string.IsNullOrEmpty(subtitle))
			{
				OptionalSubTitleLabel.IsVisible = false;
			}
			else
			{
				OptionalSubTitleLabel.Text = subtitle;
				OptionalSubTitleLabel.IsVisible = true;
			}

			OptionalTitleLayout.IsVisible = true;
		}

		void HideOptionalTitles()
		{
			OptionalTitleLayout.IsVisible = false;
		}

		void HideFilterButtons()
		{
			FavoritesButton.IsVisible = false;
			TrashButton.IsVisible = false;
		}

		/// <summary>
		/// Swaps the list for a message label. ShowListView reverses this.
		/// </summary>
		void ShowEmptyFolderView(string emptyText)
		{
			VaultItemsListView.IsVisible = false;
			EmptyListViewLabel.IsVisible = true;
			EmptyListViewLabel.Text = emptyText;
		}

		void ShowListView()
		{
			VaultItemsListView.IsVisible = true;
			EmptyListViewLabel.IsVisible = false;
		}

		/// <summary>
		/// Returns to the plain folder listing from favourites or search. It re-renders the lists
		/// already in memory without fetching.
		/// </summary>
		void SetupDefaultView()
		{
			try
			{
				_isStarView = false;
				_isSearchView = false;

				if (!string.IsNullOrEmpty(_folderName))
					ShowOptionalTitles(_folderName, string.Empty, showTitleIcon: true);
				else
					HideOptionalTitles();

				// Clears the search text and the search flag. Setting Text to empty also fires
				// SearchEntry_TextChanged.
				RemoveSearchFiltering();

				StarFilterImage.Source = "v_heart_outline.png";

				UpdateVaultNavigationPageListView();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// The flags are set before the fetch, so anything rendering meanwhile treats the page as a
		/// search view. The search uses whatever text is in SearchEntry at call time.
		/// </summary>
		async Task SetupSearchView()
		{
			_isStarView = false;
			_isSearchView = true;

			// FetchSearchVaultItemsAsync only fills _searchResults. The rendering happens below.
			await FetchSearchVaultItemsAsync(SearchEntry.Text);

			StarFilterImage.Source = "v_heart_outline.png";

			ShowOptionalTitles("Search Results", string.Empty, showTitleIcon: false);

			UpdateVaultNavigationPageListView();
		}

		/// <summary>
		/// Favourites view: fetches starred items with the current folder and sort parameters,
		/// fills the heart icon and labels the heading. Inside a folder the heading gets a
		/// Favorites subtitle under the folder name.
		/// </summary>
		async Task SetupStarView()
		{
			_isStarView = true;
			_isSearchView = false;

			await FetchStarredItemsAsync();

			StarFilterImage.Source = "v_heart.png";

			RemoveSearchFiltering();

			if (string.IsNullOrEmpty(_folderName))
				ShowOptionalTitles("Favorites", string.Empty, showTitleIcon: false);
			else
				ShowOptionalTitles(_folderName, "Favorites", showTitleIcon: true);

			UpdateVaultNavigationPageListView();
		}

		/// <summary>
		/// Turns this instance into the trash view. It is called only from the trash constructor,
		/// so the flag is fixed for the page's lifetime and governs which fetches and subscriptions
		/// apply.
		/// </summary>
		void SetupTrashView()
		{
			Title = "Trash";
			SearchEntry.Placeholder = "Search Trash";

			_isTrashView = true;
			_isStarView = false;

			HideFilterButtons();

			SettingsButton.IsVisible = false;

			DeleteAllLayout.IsVisible = true;

			// Renders immediately, and with _files still empty this shows "Trash is empty." until
			// OnAppearing fetches.
			UpdateVaultNavigationPageListView();
		}

		/// <summary>
		/// The upload count on the button covers every pending upload, while the list below shows
		/// only those for this folder. For example, 3 pending uploads with 1 in this folder gives
		/// "3 Files" on the button and one row in the list.
		/// </summary>
		async Task UpdateUploadLayoutAsync(bool refreshOnEmpty)
		{
			if (App.VaultUploadManager.TempLocalFiles.Count > 0)
			{
				UploadButton.IsVisible = true;

				if (App.VaultUploadManager.TempLocalFiles.Count == 1)
					UploadCountLabel.Text = App.VaultUploadManager.TempLocalFiles.Count + " File";
				else
					UploadCountLabel.Text = App.VaultUploadManager.TempLocalFiles.Count + " Files";
			}
			else
			{
				UploadButton.IsVisible = false;
			}

			// Update TempLocalVaultItemListView
			var tempLocalFiles = FetchTempLocalFiles();

			// The status button shows the action the user can take: Resume when the queue is
			// stopped, Pause icon while it is running.
			if (App.VaultUploadManager.Stopped)
			{
				UploadStatusLabel.Text = "Resume";
				UploadStatusImage.Source = "v_resume.png";
			}
			else
			{
				UploadStatusLabel.Text = "Uploading";
				UploadStatusImage.Source = "v_pause.png";
			}

			if (tempLocalFiles.Count > 0)
			{
				UploadLayout.IsVisible = true;

				TempLocalVaultItemListView.ItemsSource =
					new System.Collections.ObjectModel.ObservableCollection<TPTempVaultUpload>(tempLocalFiles);
			}
			else
			{
				UploadLayout.IsVisible = false;

				// When the last upload for this folder has finished and the caller asked for it,
				// the list reloads from page 1 so the newly uploaded files appear.
				if (refreshOnEmpty)
					await FetchAppropriateListViewItems(resetLazyLoading: true);
			}
		}

		/// <summary>
		/// Reloads whichever list set belongs to the page type. With resetLazyLoading it first
		/// rewinds paging so the file fetch starts over.
		/// </summary>
		async Task FetchAppropriateListViewItems(bool resetLazyLoading = false)
		{
			if (resetLazyLoading)
			{
				_getVaultItemsParam.PageNumber = 1;
				_canLoadMore = true;
			}

			if (!_isTrashView) await FetchFoldersAsync();
			if (!_isTrashView) await FetchVaultItemsAsync(loadNextPage: false);
			if (_isTrashView) await FetchTrashedVaultItemsAsync();
		}

		async void CreateNewVaultItemTBI_ClickedAsync(object sender, EventArgs e)
		{
			try
			{
				// The popover receives FetchFoldersAsync as a callback so it can refresh this
				// page's folder list after creating something.
				await PopupNavigation.Instance.PushAsync(new CreateNewPopover(_getVaultItemsParam.ParentItemID, FetchFoldersAsync));
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		async void SettingsButton_TappedAsync(object sender, EventArgs e)
		{
			try
			{
				// The settings button is hidden in the trash view, and this check also ignores
				// taps there.
				if (!_isTrashView)
					await PopupNavigation.Instance.PushAsync(new SettingsPopover(this));
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Re-sorts before SetupDefaultView because items may have been appended or the sort
		/// changed while another view was shown.
		/// </summary>
		void AllButton_Tapped(object sender, EventArgs e)
		{
			_folders = SortListByGVI(_folders);
			_files = SortListByGVI(_files);

			SetupDefaultView();
		}

		/// <summary>
		/// Tapping the heart toggles between favourites and the normal listing.
		/// </summary>
		async void FavoritesButton_Tapped(object sender, EventArgs e)
		{
			if (_isStarView)
			{
				_folders = SortListByGVI(_folders);
				_files = SortListByGVI(_files);

				SetupDefaultView();
			}
			else
			{
				await SetupStarView();
			}
		}

		async void SortButton_TappedAsync(object sender, EventArgs e)
		{
			try
			{
				// The popover edits a separate copy of the current sort.
				// UpdateListViewSortingAsync copies it back when an UpdateListViewSorting message
				// arrives.
				_sortParam = new ALRITRA.Core.DTOs.Vault.Requests.GetVaultItemsParam { SortColumn = _getVaultItemsParam.SortColumn, SortDirection = _getVaultItemsParam.SortDirection };
				await PopupNavigation.Instance.PushAsync(new SortByPopover(_sortParam));
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		async void TrashButton_Tapped(object sender, EventArgs e)
		{
			await OpenTrashViewRootPageAsync(sender, 0);
		}

		/// <summary>
		/// Only acts in the trash view. It asks for confirmation, checks connectivity, then calls
		/// the delete-all endpoint behind a loading dialog.
		/// </summary>
		async void DeleteAllButton_ClickedAsync(object sender, EventArgs e)
		{
			try
			{
				if (_isTrashView)
				{
					var answer = await UserDialogs.Instance.ConfirmAsync("Are you sure you want to permanently delete all of the files in Trash?", "Delete Forever", "Delete All");

					if (answer)
					{
						if (Xamarin.Forms.DependencyService.Get<IConnectivity>().HasInternetAccess())
						{
							//Disable Button and show loading spinner
							var progress = Acr.UserDialogs.UserDialogs.Instance.Loading("", null, null, true);

							// Each response branch hides the loading dialog itself. Only a
							// completed, successful request shows the toast and reloads the trash.
							var response = await RestHelper.DeleteAllTrashAsync();
							// A 403 hides the loading dialog and starts the sign-out prompt.
							if (response.StatusCode == HttpStatusCode.Forbidden)
							{
								progress?.Hide();
								AppCommonHelper.SignOutPrompt();
		
							}
							else if (response.ResponseStatus != ResponseStatus.Completed || !response.IsSuccessful)
							{

								progress?.Hide();
							}
							else
							{

								progress?.Hide();

								// Show toast message when trashed file has been deleted.
								var toastOptions = new ToastConfig("All trashed files have been permanently deleted.");
								toastOptions.BackgroundColor = Xamarin.Forms.Color.FromHex("#ffdea5");
								toastOptions.MessageTextColor = Xamarin.Forms.Color.FromHex("1e1e1e");
								toastOptions.Position = ToastPosition.Top;
								toastOptions.Duration = TimeSpan.FromSeconds(3);
								var toast = toastOptions;
								UserDialogs.Instance.Toast(toast);
								// Reloads the trash from the server after the successful delete so
								// the list reflects the server state.
								await FetchTrashedVaultItemsAsync();
								progress = null;
							}

						}
						else
						{
									await
							AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");

						}
					}
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Folders push a new VaultNavigationPage for that folder, and files open ItemDetailsPage
		/// as a popup. Trash items open nothing.
		/// </summary>
		void VaultItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			try
			{
				// To get around deselect not working on iOS
				var vaultItem = e.SelectedItem as TPVaultItem;
				// Clearing the selection straight away lets the same row be tapped again. The item
				// is captured first because this assignment raises ItemSelected again with a null
				// item, which the null check below ignores.
				VaultItemsListView.SelectedItem = null;

				// no trash preview
				if (_isTrashView) return;

				if (vaultItem == null) return;

				if (vaultItem.IsFolder)
				{
					// A new parameter object is built so the child's paging and folder ID do not
					// change this page's. The child constructor resets PageNumber to 1 anyway.
					var folderParam = new GetVaultItemsParam
					{
						ParentItemID = vaultItem.ItemID,
						PageNumber = _getVaultItemsParam.PageNumber,
						PageSize = _getVaultItemsParam.PageSize,
						SortColumn = _getVaultItemsParam.SortColumn,
						SortDirection = _getVaultItemsParam.SortDirection
					};

					var folderPage = new VaultNavigationPage(this, folderParam, vaultItem.Name);
					Navigation.PushAsync(folderPage);
				}
				else
				{
					PopupNavigation.Instance.PushAsync(new ItemDetailsPage(vaultItem));
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Pull-to-refresh reloads whichever view is active. Search is checked before trash, so
		/// refreshing a trash search repeats the search.
		/// </summary>
		async void VaultItemsListView_Refreshing(object sender, EventArgs e)
		{
			try
			{
				if (_isSearchView)
				{
					// Don't search if search entry has no text
					if (!string.IsNullOrWhiteSpace(SearchEntry.Text))
						await SetupSearchView();
				}
				else if (_isTrashView)
				{
					await FetchTrashedVaultItemsAsync();
				}
				else if (_isStarView)
				{
					await SetupStarView();
				}
				else
				{
					// The normal view restarts paging so the refresh replaces the files rather
					// than appending page N+1.
					_getVaultItemsParam.PageNumber = 1;
					_canLoadMore = true;

					await FetchFoldersAsync();
					await FetchVaultItemsAsync();

					SetupDefaultView();
				}

				// Stops the spinner. It is reached only if nothing above threw.
				VaultItemsListView.EndRefresh();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		void VaultItemsListView_LoadMoreCommand(object sender, EventArgs e)
		{
			// The ListView raises this off the UI thread in some cases, so the page fetch is
			// marshalled to the main thread, where the UI updates run.
			Device.BeginInvokeOnMainThread(async () => await VaultItemsListView_LoadNextPage());
		}

		async Task VaultItemsListView_LoadNextPage()
		{
			// Paging applies only to the normal folder listing. Search, trash and favourites load
			// everything in one call.
			if (_isSearchView || _isTrashView || _isStarView)
				return;

			if (_canLoadMore)
				await FetchVaultItemsAsync(loadNextPage: true);
		}

		/// <summary>
		/// The list shown depends on the view flags, checked in this order: trash (when not
		/// searching), search, favourites, then folders plus files. The Empty Trash button is
		/// disabled whenever the trash list is empty.
		/// </summary>
		void UpdateVaultNavigationPageListView()
		{
			try
			{
				// Builds a fresh list each time and wraps it in a new ObservableCollection. The
				// ListView is re-bound rather than edited in place.
				var results = new List<TPVaultItem>();

				if (_isTrashView && !_isSearchView)
				{
					results.AddRange(_files);

					if (results.Count == 0)
					{
						ShowEmptyFolderView("Trash is empty.");

						DeleteAllButton.BackgroundColor = Xamarin.Forms.Color.FromHex("#bcbcbc");
						DeleteAllButton.IsEnabled = false;
					}
					else
					{
						DeleteAllButton.BackgroundColor = Xamarin.Forms.Color.FromHex("#D73506");
						DeleteAllButton.IsEnabled = true;

						ShowListView();
					}
				}
				else if (_isSearchView)
				{
					results.AddRange(_searchResults);

					if (results.Count == 0)
						ShowEmptyFolderView("No search results.");
					else
						ShowListView();
				}
				else if (_isStarView)
				{
					results.AddRange(_starred);

					if (results.Count == 0)
						ShowEmptyFolderView("No favorited items in this folder.");
					else
						ShowListView();
				}
				else
				{
					// Folders come before files. Each list was already ordered by SortListByGVI.
					results.AddRange(_folders);
					results.AddRange(_files);

					if (results.Count == 0)
					{
						ShowEmptyFolderView("Folder is empty.");
					}
					else
					{
						ShowListView();

						// Add LoadMoreCommand for Lazy Loading
						// ex: Display 25 items, add LoadMoreCommand, and allow subsequent calls to get next 25 items.
						if (_files.Count >= 25 && !_loadMoreEventAttached)
						{
							VaultItemsListView.LoadMoreCommand += VaultItemsListView_LoadMoreCommand;
							_loadMoreEventAttached = true;
						}
					}
				}

				var observableCollection =
					new System.Collections.ObjectModel.ObservableCollection<TPVaultItem>(results);
				VaultItemsListView.ItemsSource = observableCollection;
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Default parameters for the root and trash pages: no parent folder, first page of 25,
		/// sorted by name ascending.
		/// </summary>
		public GetVaultItemsParam DefaultGetVaultItemsParam()
		{
			return new GetVaultItemsParam
			{
				ParentItemID = null,
				PageNumber = 1,
				PageSize = 25,
				SortColumn = "Name",
				SortDirection = "ASC"
			};
		}

		/// <summary>
		/// With loadNextPage false it requests the current page and replaces _files. With true it
		/// advances PageNumber, requests that page and appends. Example: after page 1 of 25 files,
		/// the next call asks for page 2. If page 2 is empty, paging stops.
		/// </summary>
		async Task FetchVaultItemsAsync(bool loadNextPage = false)
		{
			try
			{
				if (Xamarin.Forms.DependencyService.Get<IConnectivity>().HasInternetAccess())
				{
					if (loadNextPage)
						_getVaultItemsParam.PageNumber = _getVaultItemsParam.PageNumber + 1;

					var response = await RestHelper.GetFileItemsAsync(_getVaultItemsParam);

					if (response.StatusCode == HttpStatusCode.Forbidden)
					{
						AppCommonHelper.SignOutPrompt();
					}
					else if (response.ResponseStatus != ResponseStatus.Completed)
					{
						await AlertHelper.DisplayConnectionErrorAlert(this);
					}
					else if (response.StatusCode != HttpStatusCode.OK)
					{
						// On a non-OK server status, a next-page request rewinds PageNumber so the
						// next scroll asks for the same page again.
						if (loadNextPage)
							_getVaultItemsParam.PageNumber = _getVaultItemsParam.PageNumber - 1;

						await
							AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve vault items. Please try again.", "OK");
					}
					else
					{
						if (loadNextPage)
						{
							if (_canLoadMore)
							{
								// An empty page means the end of the folder. Lazy loading is
								// turned off and detached, and the method returns without
								// re-rendering because nothing changed.
								if (response.Data.Count == 0)
								{
									_canLoadMore = false;

									// Remove LoadMore since there are no items (and turn off spinner at bottom of list)
									VaultItemsListView.LoadMoreCommand -= VaultItemsListView_LoadMoreCommand;
									_loadMoreEventAttached = false;
									return;
								}
								else
								{
									// Add items to the collection
									_files.AddRange(response.Data.ToList());
								}
							}
						}
						else
						{
							// This is intial load so just add all items
							_files = response.Data.ToList();
						}

						// Sorted after appending, so newly loaded rows can move anywhere in the
						// list rather than staying at the bottom.
						_files = SortListByGVI(_files);

						UpdateVaultNavigationPageListView();
					}
				}
				else
				{
					await
						AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.",
							"OK");
					// Offline, the alert is shown and the cached lists are re-rendered as they
					// are.
					UpdateVaultNavigationPageListView();
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				await DisplayAlert("Unexpected Error", "An unexpected error has occurred.", "OK");
			}
		}

		/// <summary>
		/// Folder requests use only the parent ID. The server result is filtered to non-trashed
		/// folders and then ordered locally. Offline, it just re-renders without an alert.
		/// </summary>
		async Task FetchFoldersAsync()
		{
			try
			{
				if (Xamarin.Forms.DependencyService.Get<IConnectivity>().HasInternetAccess())
				{
					var response = await RestHelper.GetSubfoldersAsync(_getVaultItemsParam.ParentItemID);

					if (response.StatusCode == HttpStatusCode.Forbidden)
					{
						AppCommonHelper.SignOutPrompt();
					}
					else if (response.ResponseStatus != ResponseStatus.Completed)
					{
						await AlertHelper.DisplayConnectionErrorAlert(this);
					}
					else if (response.StatusCode != HttpStatusCode.OK)
					{
						await
							AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve folders. Please try again.", "OK");
					}
					else
					{
						// The OrderBy by name is replaced by SortListByGVI's ordering on the next
						// line whenever the sort column is one it recognises.
						_folders = response.Data.Where(x => x.IsTrashed == false).OrderBy(x => x.Name).ToList();
						_folders = SortListByGVI(_folders);

						UpdateVaultNavigationPageListView();
					}
				}
				else
				{
					UpdateVaultNavigationPageListView();
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				await DisplayAlert("Unexpected Error", "An unexpected error has occurred.", "OK");
			}
		}

		/// <summary>
		/// Fills _starred only. SetupStarView, its only caller, does the rendering after this
		/// returns, even if the request failed and _starred still holds older results.
		/// </summary>
		async Task FetchStarredItemsAsync()
		{
			try
			{
				if (Xamarin.Forms.DependencyService.Get<IConnectivity>().HasInternetAccess())
				{
					var response = await RestHelper.GetStarredItemsAsync(_getVaultItemsParam);

					if (response.StatusCode == HttpStatusCode.Forbidden)
					{
						AppCommonHelper.SignOutPrompt();
					}
					else if (response.ResponseStatus != ResponseStatus.Completed)
					{
						await AlertHelper.DisplayConnectionErrorAlert(this);
					}
					else if (response.StatusCode != HttpStatusCode.OK)
					{
						await
							AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve folders. Please try again.", "OK");
					}
					else
					{
						_starred = response.Data.Where(x => x.IsTrashed == false).ToList();
						_starred = SortListByGVI(_starred);
					}
				}
				else
				{
					await
						AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.",
							"OK");
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				await DisplayAlert("Unexpected Error", "An unexpected error has occurred.", "OK");
			}
		}

		/// <summary>
		/// Loads every trashed item in one request, with no folder or paging parameters.
		/// </summary>
		async Task FetchTrashedVaultItemsAsync()
		{
			try
			{
				if (Xamarin.Forms.DependencyService.Get<IConnectivity>().HasInternetAccess())
				{
					var response = await RestHelper.GetTrashedVaultItemsAsync();

					if (response.StatusCode == HttpStatusCode.Forbidden)
					{
						AppCommonHelper.SignOutPrompt();
					}
					else if (response.ResponseStatus != ResponseStatus.Completed)
					{
						await AlertHelper.DisplayConnectionErrorAlert(this);
					}
					else if (response.StatusCode != HttpStatusCode.OK)
					{
						await
							AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve vault items. Please try again.", "OK");
					}
					else
					{
						// Folders are put first here, and SortListByGVI repeats that grouping for
						// any recognised sort column.
						var results = response.Data.OrderByDescending(x => x.IsFolder).ToList();

						// An empty result shows the empty label directly instead of going through
						// UpdateVaultNavigationPageListView.
						if (results.Count == 0)
						{
							VaultItemsListView.IsVisible = false;
							EmptyListViewLabel.IsVisible = true;
							EmptyListViewLabel.Text = "Trash is empty.";
						}
						else
						{
							_files = new List<TPVaultItem>(results);
							_files = SortListByGVI(_files);

							UpdateVaultNavigationPageListView();
						}
					}
				}
				else
				{
					await
						AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.",
							"OK");
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				await DisplayAlert("Unexpected Error", "An unexpected error has occurred. Our support team has been notified.", "OK");
			}
		}

		/// <summary>
		/// Passes _isTrashView so a search on the trash page searches trashed items. The results
		/// are only stored here, and the caller renders them.
		/// </summary>
		async Task FetchSearchVaultItemsAsync(string searchTerm)
		{
			try
			{
				if (Xamarin.Forms.DependencyService.Get<IConnectivity>().HasInternetAccess())
				{
					var response = await RestHelper.GetSearchVaultItemsAsync(searchTerm, _isTrashView);

					if (response.StatusCode == HttpStatusCode.Forbidden)
					{
						AppCommonHelper.SignOutPrompt();
					}
					else if (response.ResponseStatus != ResponseStatus.Completed)
					{
						await AlertHelper.DisplayConnectionErrorAlert(this);
					}
					else if (response.StatusCode != HttpStatusCode.OK)
					{
						await
							AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve vault items. Please try again.", "OK");
					}
					else
					{
						_searchResults = response.Data.OrderByDescending(x => x.IsFolder).ToList();
						_searchResults = SortListByGVI(_searchResults);
					}
				}
				else
				{
					await
						AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.",
							"OK");
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				await DisplayAlert("Unexpected Error", "An unexpected error has occurred. Our support team has been notified.", "OK");
			}
		}

		/// <summary>
		/// Runs on the keyboard's return key. Blank or whitespace-only text is ignored and the
		/// current view stays as it is.
		/// </summary>
		async void SearchEntry_CompletedAsync(object sender, EventArgs e)
		{
			if (!string.IsNullOrWhiteSpace(SearchEntry.Text))
			{
				await SetupSearchView();
				UpdateVaultNavigationPageListView();
			}
		}

		/// <summary>
		/// Shows the clear button whenever there is any text, including whitespace.
		/// </summary>
		void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			ClearSearch.IsVisible = e.NewTextValue.Length > 0;
		}

		void RemoveSearchFiltering()
		{
			_isSearchView = false;

			SearchEntry.Text = "";
			ClearSearch.IsVisible = false;
		}

		/// <summary>
		/// Handles DownloadProgress messages. The value is a fraction from 0 to 1, and the bar
		/// animates to it over 100 ms. Reaching 1 also runs DownloadComplete, as a DownloadComplete
		/// message would.
		/// </summary>
		public async Task DownloadProgressAsync(object sender, float progress)
		{
			try
			{
				if (!DownloadButton.IsVisible)
					DownloadButton.IsVisible = true;

				await DownloadProgressBar.ProgressTo((double) progress, 100, Easing.Linear);

				// Compares against 1 with a tolerance instead of ==, so a value of exactly 1.0f
				// counts as finished.
				if (Math.Abs(progress - 1.0f) < float.Epsilon)
					DownloadComplete(sender, true);
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Runs for both success and failure. It tells the background download service the task is
		/// done before changing any UI, then hides and resets the progress bar and shows a toast.
		/// </summary>
		public void DownloadComplete(object sender, bool completed)
		{
			try
			{
				Xamarin.Forms.DependencyService.Get<IBackgroundDownloadService>().SetDownloadTaskComplete();

				if (completed)
				{
					if (DownloadButton.IsVisible)
					{
						DownloadButton.IsVisible = false;
						DownloadProgressBar.Progress = 0D;
					}

					// Show toast message if completed
					var toastOptions = new ToastConfig("Download Complete!");
					toastOptions.BackgroundColor = Xamarin.Forms.Color.FromHex("D1EDE3");
					toastOptions.MessageTextColor = Xamarin.Forms.Color.FromHex("1E1E1E");
					toastOptions.Position = ToastPosition.Top;
					toastOptions.Duration = TimeSpan.FromSeconds(3);
					var toast = toastOptions;
					UserDialogs.Instance.Toast(toast);
				}
				else
				{
					if (DownloadButton.IsVisible)
					{
						DownloadButton.IsVisible = false;
						DownloadProgressBar.Progress = 0D;
					}

					// Show toast message if error downloading
					var toastOptions = new ToastConfig("Error downloading file, please try again.");
					toastOptions.BackgroundColor = Xamarin.Forms.Color.FromHex("D1EDE3");
					toastOptions.MessageTextColor = Xamarin.Forms.Color.FromHex("1E1E1E");
					toastOptions.Position = ToastPosition.Top;
					toastOptions.Duration = TimeSpan.FromSeconds(3);
					var toast = toastOptions;
					UserDialogs.Instance.Toast(toast);
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		#endregion

		#region Upload ListView

		/// <summary>
		/// Picks this folder's pending uploads from the upload manager. Uploads store their parent
		/// ID as a string, with an empty string for the root. Example: in folder 42 the filter
		/// keeps entries whose ParentItemID is "42".
		/// </summary>
		List<TPTempVaultUpload> FetchTempLocalFiles()
		{
			try
			{
				var tempLocalFiles = App.VaultUploadManager.TempLocalFiles;

				if (_getVaultItemsParam.ParentItemID != null)
				{
					tempLocalFiles = tempLocalFiles.Where(x => x.ParentItemID == _getVaultItemsParam.ParentItemID.Value.ToString()).ToList();
				}
				else
				{
					tempLocalFiles = tempLocalFiles.Where(x => x.ParentItemID == string.Empty).ToList();
				}

				return tempLocalFiles;
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
				// A failure yields an empty list, so UpdateUploadLayoutAsync hides the upload
				// panel.
				return new List<TPTempVaultUpload>();
			}
		}

		/// <summary>
		/// Handler for the UpdateUploadListView message. The bool tells UpdateUploadLayoutAsync
		/// whether to reload the item list when this folder has no pending uploads left.
		/// </summary>
		public async Task UpdateUploadListViewAsync(object sender, bool refreshOnEmpty)
		{
			try
			{
				await UpdateUploadLayoutAsync(refreshOnEmpty);
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		void TempLocalVaultItemListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
		}

		void TempLocalVaultItemListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Resets the selection so upload rows never stay highlighted.
			TempLocalVaultItemListView.SelectedItem = null;
		}

		/// <summary>
		/// Toggles the shared upload queue after confirmation, then redraws the status button and
		/// panel. Resume is awaited before the toast and redraw; pause is synchronous.
		/// </summary>
		async void ToggleUploadStatusGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			if (App.VaultUploadManager.Stopped)
			{
				var answer = await UserDialogs.Instance.ConfirmAsync("Resume Uploads?", null, "Resume");

				if (answer)
				{
					await App.VaultUploadManager.ResumeQueue();

					var toastOptions = new ToastConfig("Processing uploads");
					toastOptions.BackgroundColor = Xamarin.Forms.Color.FromHex("#000000");
					toastOptions.MessageTextColor = Xamarin.Forms.Color.FromHex("#FFFFFF");
					toastOptions.Position = ToastPosition.Top;
					toastOptions.Duration = TimeSpan.FromSeconds(2);
					var toast = toastOptions;
					UserDialogs.Instance.Toast(toast);

					await UpdateUploadLayoutAsync(false);
				}
			}
			else
			{
				var answer = await UserDialogs.Instance.ConfirmAsync("Pause Uploads?", null, null);

				if (answer)
				{
					App.VaultUploadManager.PauseQueue();
					await UpdateUploadLayoutAsync(false);
				}
			}
		}

		#endregion

		#region Messaging Center Methods

		/// <summary>
		/// Handler for UpdateVaultItemList. It reloads the files from the current PageNumber with
		/// loadNextPage false, replacing _files.
		/// </summary>
		public async Task UpdateVaultItemListAsync(object sender, int param)
		{
			try
			{
				await FetchVaultItemsAsync();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Handler for UpdateFolderList. It reloads this folder's subfolders.
		/// </summary>
		public async Task UpdateFolderListAsync(object sender, int param)
		{
			try
			{
				await FetchFoldersAsync();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Applies an item change broadcast by another page without a server round trip. In a
		/// normal view, a trashed item in this folder is removed and any other item is added if no
		/// entry with its ID exists. The trash view drops only items flagged as deleted.
		/// </summary>
		public void UpdateLocalVaultItem(object sender, TPVaultItem vaultItem)
		{
			try
			{
				if (vaultItem.ParentItemID == _getVaultItemsParam.ParentItemID && !_isTrashView)
				{
					if (vaultItem.IsTrashed)
					{
						if (vaultItem.IsFolder)
							_folders = _folders.Where(x => x.ItemID != vaultItem.ItemID).ToList();
						else
							_files = _files.Where(x => x.ItemID != vaultItem.ItemID).ToList();
					}
					else
					{
						if (vaultItem.IsFolder)
						{
							// SingleOrDefault throws if two entries share the ID. The catch below
							// then reports the exception and skips the re-render.
							if (_folders.Where(x => x.ItemID == vaultItem.ItemID).SingleOrDefault() == null)
								_folders.Add(vaultItem);
						}
						else
						{
							if (_files.Where(x => x.ItemID == vaultItem.ItemID).SingleOrDefault() == null)
								_files.Add(vaultItem);
						}
					}
				}
				else
				{
					if (_isTrashView)
					{
						if (vaultItem.IsDeleted)
							_files = _files.Where(x => x.ItemID != vaultItem.ItemID).ToList();
					}
				}

				// Added items are appended unsorted, so they show at the end of their group until
				// the next sort.
				UpdateVaultNavigationPageListView();
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Applies the sort chosen in SortByPopover. If every page is already loaded, or the view
		/// is search, favourites or trash, the lists in memory are re-sorted. Otherwise files are
		/// fetched again from page 1 with the new sort fields, because only part of the folder is
		/// in memory.
		/// </summary>
		public async Task UpdateListViewSortingAsync(object sender, int param)
		{
			try
			{
				// _sortParam is null until the sort popover has been opened on this page. In that
				// case the current sort is kept and only the button is redrawn.
				if (_sortParam != null) { _getVaultItemsParam.SortColumn = _sortParam.SortColumn; _getVaultItemsParam.SortDirection = _sortParam.SortDirection; }
				UpdateSortButtonLayout();

				if (_isSearchView || _isStarView || _isTrashView || !_canLoadMore)
				{
					if (_isSearchView)
						_searchResults = SortListByGVI(_searchResults);
					else if (_isStarView)
						_starred = SortListByGVI(_starred);
					else if (_isTrashView)
						_files = SortListByGVI(_files);
					else
					{
						_folders = SortListByGVI(_folders);
						_files = SortListByGVI(_files);
					}

					UpdateVaultNavigationPageListView();
				}
				else
				{
					// Need to refresh list
					if (_canLoadMore)
					{
						_folders = SortListByGVI(_folders);
						_getVaultItemsParam.PageNumber = 1;
						// Paging restarts at page 1, and files are reloaded with loadNextPage
						// false, which replaces _files rather than appending.
						await UpdateVaultItemListAsync(sender, param);
					}
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Orders by the chosen column, then does a second, stable ordering on IsFolder, so folders
		/// come first and keep the column order within each group. Example with Name ASC: [b.txt,
		/// FolderA, a.txt] becomes [FolderA, a.txt, b.txt]. An unrecognised column or direction
		/// returns the input list itself, unsorted.
		/// </summary>
		public List<TPVaultItem> SortListByGVI(List<TPVaultItem> listToSort)
		{
			// Initial sorting by sort selection
			if (_getVaultItemsParam.SortColumn == "Name" && _getVaultItemsParam.SortDirection == "ASC")
				listToSort = new List<TPVaultItem>(listToSort.OrderBy(x => x.Name).OrderByDescending(x => x.IsFolder));
			else if (_getVaultItemsParam.SortColumn == "Name" && _getVaultItemsParam.SortDirection == "DESC")
				listToSort = new List<TPVaultItem>(listToSort.OrderByDescending(x => x.Name).OrderByDescending(x => x.IsFolder));

			if (_getVaultItemsParam.SortColumn == "CreatedDate" && _getVaultItemsParam.SortDirection == "ASC")
				listToSort = new List<TPVaultItem>(listToSort.OrderBy(x => x.CreatedDate).OrderByDescending(x => x.IsFolder));
			else if (_getVaultItemsParam.SortColumn == "CreatedDate" && _getVaultItemsParam.SortDirection == "DESC")
				listToSort =
					new List<TPVaultItem>(listToSort.OrderByDescending(x => x.CreatedDate).OrderByDescending(x => x.IsFolder));

			if (_getVaultItemsParam.SortColumn == "FileSize" && _getVaultItemsParam.SortDirection == "ASC")
				listToSort = new List<TPVaultItem>(listToSort.OrderBy(x => x.FileSize).OrderByDescending(x => x.IsFolder));
			else if (_getVaultItemsParam.SortColumn == "FileSize" && _getVaultItemsParam.SortDirection == "DESC")
				listToSort =
					new List<TPVaultItem>(listToSort.OrderByDescending(x => x.FileSize).OrderByDescending(x => x.IsFolder));

			return listToSort;
		}

		/// <summary>
		/// Handler for MoveLocalVaultItem. In the trash view the item is being restored, so it is
		/// always handed to the parent page and removed here. In a folder view it is removed from
		/// this page's lists, and queued on the parent when its ParentItemID no longer matches this
		/// folder. The parent sorts it out in its next OnAppearing.
		/// </summary>
		public void MoveLocalVaultItem(object sender, TPVaultItem vaultItem)
		{
			try
			{
				if (_isTrashView)
				{
					if (_parentPage != null)
						_parentPage.VaultItemsToAdd.Add(vaultItem);

					_files = _files.Where(x => x.ItemID != vaultItem.ItemID).ToList();

					UpdateVaultNavigationPageListView();
				}
				else
				{
					// Example: an item moved from this folder 3 into folder 7 now has ParentItemID
					// 7, so it is queued on the parent page and removed from this list.
					if (vaultItem.ParentItemID != _getVaultItemsParam.ParentItemID)
					{
						if (_parentPage != null)
							_parentPage.VaultItemsToAdd.Add(vaultItem);
					}

					if (vaultItem.IsFolder)
						_folders = _folders.Where(x => x.ItemID != vaultItem.ItemID).ToList();
					else
						_files = _files.Where(x => x.ItemID != vaultItem.ItemID).ToList();

					UpdateVaultNavigationPageListView();
				}
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Pushes a new trash page whose parent is this page, so restored items are queued back
		/// here.
		/// </summary>
		public async Task OpenTrashViewRootPageAsync(object sender, int param)
		{
			try
			{
				await Navigation.PushAsync(new VaultNavigationPage(this));
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		/// <summary>
		/// Pushes the vault account info page onto the navigation stack.
		/// </summary>
		public async Task OpenStoragePageAsync(object sender, int param)
		{
			try
			{
				await Navigation.PushAsync(new VaultAccountInfoPage());
			}
			catch (Exception ex)
			{
				RaygunHelper.SendInBackground(ex);
			}
		}

		#endregion
	}

	#endregion
}
