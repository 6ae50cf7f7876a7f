/*
 * Drives the vault screen, which lists files and folders at the root, inside one folder or in the
 * trash, and shows a panel with upload progress. OnAppearing first checks that the feature is
 * available and, inside a folder, asks for secondary authentication. It then loads items in one of
 * two ways: a full server load, or applying the view model's queued additions and removals. After
 * either path, LoadVaultItemsAsync always refreshes the empty-state views and the folder headers.
 * The upload panel is rebuilt from App.VaultUploadManager's lists and counters, and the
 * action-sheet handlers route each choice by comparing it against localized strings.
 */
using Acr.UserDialogs;
using PopupAttachmentPicker.FilePicker;
using PopupMedia.Camera;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Classes;
using JaltaRix.Constants;
using JaltaRix.Managers;
using JaltaRix.Rebrand.ViewModels.Features.Vault;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Templates.Features.Vault;
using JaltaRix.Utility.Constants.Models;
using JaltaRix.Utility.Constants.Vault;
using JaltaRix.Utility.Helpers;
using JaltaRix.Utility.RemoteStrings;
using ALRITRA.Core.Helpers.Extensions;
using ALRITRA.Core.Models.Vault;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VaultPage : BasePage<VaultPageViewModel>
    {
        #region --Constructors--

        /// <summary>
        /// Builds the XAML tree and then gives the upload list its row template.
        /// </summary>
        public VaultPage()
        {
            // Creates the named XAML elements; the template assignment below would fail on a null
            // list view if it ran first.
            InitializeComponent();

            // Every upload row is built by this factory as a new FileUploadViewCell, so each row
            // gets its own cell instance.
            VaultItemUploadListView.ItemTemplate = new DataTemplate(() => new FileUploadViewCell());
        }

        #endregion

        #region --Overrides--

        /// <summary>
        /// Runs on every appearance. Welcome-only mode applies when the feature is off; otherwise
        /// access is checked, items are loaded or refreshed, and the upload panel is updated. The
        /// analytics event, action-bar state and view-model-driven UI are applied in both modes.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Check if rotation has done
            CheckScreenOrientationLocked(ActionBar, ErrorView, WelcomeView, LoadingView, VaultItemsListLoadingLayout, DisconnectedView);

            // Prepare the data state list
            ViewModel.DataStateViews = RemoteSettingsHelper.GetFeatureStates(FeatureStateViews);

            // When this is false, the else branch turns the page into a welcome page with no items
            // layout and a null page parameter.
            if (FeatureHelper.IsFeatureAvailable(FileConstants.FeatureKey))
            {
                // InitializeWelcomeView is async void and is not awaited, so the welcome view
                // refresh runs alongside the access check below.
                InitializeWelcomeView();

                // At the root this passes without a prompt; inside a folder it requires the
                // secondary PIN authentication.
                if (await CheckAccessAsync())
                {
                    // Guarded by _gesturesInitialized, so recognizers are attached once while
                    // texts and the filter reload run on every appearance.
                    InitializeGestures();

                    // A page still in Loading reloads from the cached queues instead of the
                    // server. From None, or from Done with a null parameter, this is true and the
                    // items are fetched again.
                    var refreshData = CurrentState != LayoutState.Loading;

                    // Covers the first appearance, an interrupted load, and a page whose parameter
                    // was cleared, for example by the welcome branch below.
                    if (CurrentState == LayoutState.None || CurrentState == LayoutState.Loading || ViewModel.VaultItemsPageParam == null)
                    {
                        // Posted to the main thread and not awaited, so RefreshUploadView further
                        // down can run before this load has finished.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The view model is reset before a new parameter is assigned, so no
                            // items or filter from an earlier visit remain.
                            ResetViewModel();

                            // Start to load the vault page
                            ViewModel.VaultItemsPageParam = string.IsNullOrEmpty(PageParam?.Trim()) ? VaultItemsPageParam.ForParent(null) : ASerializerService.DeserializeJsonContent<VaultItemsPageParam>(PageParam);
                            // The parameter comes from PageParam: an empty or whitespace string
                            // opens the root (ForParent(null)), and any other text is read as
                            // JSON. firstView is true only until a server load stamps
                            // FirstViewDate.
                            await LoadVaultItemsAsync(refreshData, !ViewModel.VaultItemsPageParam.FirstViewDate.HasValue, false);

                            // Reached only when the load did not throw; the server path rethrows
                            // its errors, which ends this lambda before the layout state is set to
                            // done.
                            RefreshDoneLayoutState();
                            // Runs after the done state is set, so the coach mark appears over the
                            // loaded page.
                            ViewModel.TryToShowCoachMark();

                            // When the incoming parameter carries a filter, the query info view is
                            // restored with its file types and sort text, and no search keyword.
                            if (ViewModel.VaultItemsPageParam.FilterInfo != null)
                            {
                                // Taken after the load, so this is the parameter that
                                // LoadVaultItemsFromServerAsync may have replaced.
                                var param = ViewModel.VaultItemsPageParam;
                                // SortText is indexed by SortBy cast to eSortByFilter, and the
                                // resulting key is then localized.
                                var order = TextResource.GetString(param.SortText[(eSortByFilter)param.FilterInfo.SortBy]);
                                PageService.AddQueryInfoView(this, null, param.FilterInfo.FileTypes, order, true);
                            }
                        });
                    }
                    else if (CurrentState == LayoutState.Done) // If the page is already loaded successfully, we just refresh the data
                        await LoadVaultItemsAsync(false, !ViewModel.VaultItemsPageParam.FirstViewDate.HasValue, false);

                    // Runs on both the first-load and refresh paths, after the main-thread load
                    // has been queued.
                    RefreshUploadView();
                }
            }
            else
            {
                // Make this page becomes a welcome page
                VaultItemsLayout.IsVisible = false;
                // A null parameter makes the analytics check below treat the page as the root.
                ViewModel.VaultItemsPageParam = null;
                // Welcome-only mode: the header, the feature name and the popup navigation are
                // handed to the shared welcome-state helper.
                RefreshWelcomeViewState(
                (NavigationHeader)NavHeader,
                FeatureConstants.Files,
                true,
                PageService,
                PopupNavigation);
            }

            // True for a null parameter or a root parameter, so VaultShow is tracked only for the
            // root vault and not for folder views.
            if (ViewModel.VaultItemsPageParam?.ParentItemID.HasValue != true)
                AppDelegate.Instance?.SendAnalyticsTrack(EventTrackingCode.VaultShow);

            // Runs after the branches above have set VaultItemsLayout visibility, which controls
            // the search and trash buttons.
            UpdateActionBarButtonState();
            // Applies title, action-bar glyphs and the in-trash notice from the current view model
            // state.
            ApplyViewModelChanged();
        }

        /// <summary>
        /// Every RequestPinView added to this page gets the "view" unlock text, whichever code path
        /// created it.
        /// </summary>
        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);

            // The text key is looked up by ePinAction.View in FileConstants.UnlockStrings.
            if (child is RequestPinView requestPinView)
                requestPinView.InputData = TextResource.GetString(FileConstants.UnlockStrings[ePinAction.View]);
        }

        /// <summary>
        /// Declares that the page accepts a page parameter string; TryGetPageParam below
        /// deserializes it into the view model.
        /// </summary>
        public override bool SupportPageParam => true;

        #endregion

        #region --Public Methods--

        /// <summary>
        /// Shows the upload panel only at the root outside the trash. With no per-item statuses
        /// left it shows the finished or error state; otherwise it builds the progress header once
        /// and binds the status list. stopUploadComplete selects the success message and suppresses
        /// the storage popup.
        /// </summary>
        public async Task UpdateUploadLayoutAsync(bool stopUploadComplete)
        {
            // Folder and trash views never show the upload panel, and the method leaves it as it
            // is.
            if (ViewModel.VaultItemsPageParam.ParentItemID.HasValue || ViewModel.ShowTrashItems())
                return;

            // The panel is visible whenever any item is in the upload list; an empty list hides it
            // and ends the method.
            VaultUploadListLayout.IsVisible = App.VaultUploadManager.UploadItemList.Count > 0;

            if (!VaultUploadListLayout.IsVisible)
                return;

            // An empty status list is treated as the end of the batch, so the finished or error
            // state is shown.
            if (!App.VaultUploadManager.UploadItemStatusList.Any())
            {
                // Removes whichever child sits at index 1 at this moment; indices shift after each
                // removal.
                VaultUploadListLayout.Children.RemoveAt(1);
                // Plain progress text, for example "Uploading 3/5" for three successes out of
                // five.
                UploadStatusLabel.Text = $"{TextResource.GetString("Uploading")} {App.VaultUploadManager.SuccessCount}/{App.VaultUploadManager.TotalCount}";
                // Stays null when there is no flush response; the check below tests the response
                // before reading Length.
                IFileInfo[] errorList = null;
                if (App.VaultUploadManager.FlushResponse != null)
                {
                    // Entries with status ABORTED are not counted as errors; every other status in
                    // the flush list is.
                    errorList = App.VaultUploadManager.FlushResponse.FlushList.Where(i => i.StatusCode != Utility.Constants.Utilities.eStatusCode.ABORTED).ToArray();
                }

                // Error state. The denominator excludes errors: with 5 total, 2 errors and 2
                // successes, the label reads "Uploading 2/3".
                if (App.VaultUploadManager.FlushResponse != null && errorList.Length > 0)
                {
                    VaultUploadListLayout.Children.RemoveAt(1);
                    // The icon becomes tappable only in this state, and a tap opens the flush
                    // result popup.
                    UploadStatusIcon.IsEnabled = true;
                    UploadStatusLabel.Text = $"{TextResource.GetString("Uploading")} {App.VaultUploadManager.SuccessCount}/{App.VaultUploadManager.TotalCount - errorList.Length}";
                    UploadStatusIcon.SVGImageHexColor = ColorDefinition.WARNING_COLOR;
                    UploadStatusLabel.TextColor = Color.FromHex(ColorDefinition.WARNING_COLOR);
                    UploadStatusIcon.IconClickedCommand = new Command((parameter) => ShowFlushResultPopupAsync());
                    // The per-item list is cleared because the results are now shown through the
                    // popup.
                    VaultItemUploadListView.ItemsSource = null;

                    //Show stealth popup if all vault failed to upload due to storage limit
                    var storageExceededErrorTypes = new string[]
                    {
                        eStatusDescription.EXCEED_STORAGE_LIMIT,
                        eStatusDescription.EXCEED_UPLOAD_PERMISSION
                    };
                    // Shows the stealth popup only when every error description is one of the two
                    // storage descriptions. For example, [EXCEED_STORAGE_LIMIT,
                    // EXCEED_UPLOAD_PERMISSION] qualifies, but one other description blocks it.
                    // errorList is non-empty here, so All cannot pass vacuously.
                    if (!stopUploadComplete && errorList.Select(error => error.StatusDescription).All(error => storageExceededErrorTypes.Contains(error)))
                        await RefreshDoneLayoutStateAsync(true);
                }
                else if (stopUploadComplete)
                {
                    // Success state, reached only when the caller asks for completion and there is
                    // no error list.
                    UploadStatusLabel.TextColor = Color.FromHex(ColorDefinition.SUCCESS_COLOR);
                    // The noun follows the count only when the localized Language.Item text
                    // compares equal to Language.English: 1 gives "Item" and 3 gives "Items".
                    // Otherwise the localized text is used as is.
                    UploadStatusLabel.Text = $"{App.VaultUploadManager.TotalCount} {(string.Compare(TextResource.GetString(Language.Item), Language.English) == 0 ? App.VaultUploadManager.TotalCount > 1 ? "Items" : "Item" : TextResource.GetString(Language.Item))} {TextResource.GetString("Successfully Uploaded")}";
                    // ClearEmptyStatus runs after STATUS_CLEAR_SECOND seconds; Xamarin repeats the
                    // timer while the callback returns true.
                    Device.StartTimer(TimeSpan.FromSeconds(Constants.FileConstants.STATUS_CLEAR_SECOND), ClearEmptyStatus);
                }

            }
            else
            {
                // The header is built only while the layout holds exactly one child, so repeated
                // progress updates do not stack duplicate headers.
                if (VaultUploadListLayout.Children.Count == 1)
                {
                    // Header row: "Uploading" text on the left; a search button and a 16×16
                    // animated spinner on the right.
                    var uploadingView = new BaseStackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children =
                    {
                        new BCLabel
                        {
                            Text = TextResource.GetString("Uploading"),
                            HorizontalOptions = LayoutOptions.Start,
                            VerticalOptions = LayoutOptions.Center,
                            LineBreakMode = LineBreakMode.TailTruncation,
                            MaxLines = 1
                        },
                        new BaseStackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            Children =
                            {
                                new SVGIconButton
                                {
                                    // Tapping the search icon opens the visual file search with
                                    // RequestedSearchUploadStatus set, which the serialized
                                    // parameter carries to that page.
                                    FillColor = ColorDefinition.TOP_SEARCH_ICON_COLOR,
                                    Text = IconFont.SearchIcon,
                                    FontAsset = FileConstants.IconFontAsset,
                                    HorizontalRelativeLayout = 32,
                                    VerticalRelativeLayout = 32,
                                    HorizontalOptions = LayoutOptions.End,

                                    IconClickedCommand = new Command((parameter) =>
                                        PageService.NavigateTo(this.ChildPage(),
                                            ApplicationScreen.VisualFileSearch, new FileSearchPageParam
                                            {
                                                RequestedSearchUploadStatus = true
                                            }.Serialize()
                                        ))
                                },
                                new BaseStackLayout
                                {
                                    Margin = Thickness.Zero,
                                    Padding = Thickness.Zero,
                                    Size = new Size(16, 16),
                                    VerticalOptions = LayoutOptions.Center,
                                    Children =
                                    {
                                        new ASImage
                                        {
                                            // The spinner GIF is resolved through the theme
                                            // resources.
                                            Source = ImageUtility.GetImageSourceFromThemeResource("animated_spinner.gif"),
                                            BackgroundColor = Color.Transparent,
                                            HeightRequest = 16,
                                            WidthRequest = 16,
                                        }
                                    }
                                }
                            }
                        }
                    }
                    };

                    // Paused or running is decided once, when the header is created; later calls
                    // with two children skip this block.
                    if (App.VaultUploadManager.Stopped)
                    {
                        // Inserted at index 0, ahead of the existing child.
                        VaultUploadListLayout.Children.Insert(0, new BCLabel
                        {
                            Text = TextResource.GetString("Chat_Upload_Paused_Short"),
                            HorizontalOptions = LayoutOptions.FillAndExpand
                        });
                    }
                    else
                    {
                        // The uploading header is wrapped in an end-aligned stack with a 5×15
                        // margin.
                        VaultUploadListLayout.Children.Insert(0, new StackLayout { Margin = new Thickness(5, 15), HorizontalOptions = LayoutOptions.End, Children = { uploadingView } });
                    }

                    // Tapping anywhere on the panel opens the pause or resume confirmation. It is
                    // added inside the once-only block, so one recognizer is attached per header
                    // build.
                    TapGestureRecognizer uploadListIconRecognizer = new TapGestureRecognizer();
                    uploadListIconRecognizer.Tapped += (s, e) => HandleUploadIconClicked();
                    // Icon fill is set explicitly alongside the glyph and tint chosen below.
                    UploadStatusIcon.FillColor = "#24A89D";

                    // The glyph shows the action available: resume while stopped, pause while
                    // running.
                    if (App.VaultUploadManager.Stopped)
                    {
                        UploadStatusIcon.Text = IconFont.VaultUploadResume;
                        UploadStatusIcon.SVGImageHexColor = ColorDefinition.LIGHT_GREEN_COLOR;

                    }
                    else
                    {
                        UploadStatusIcon.Text = IconFont.VaultUploadPause;
                        UploadStatusIcon.SVGImageHexColor = "MediumOrchid";

                    }
                    // Attached to the whole layout and not to the icon, which is disabled in this
                    // state.
                    VaultUploadListLayout.GestureRecognizers.Add(uploadListIconRecognizer);
                }
                // Disabled while uploads are in progress, so the flush-result command from the
                // error state cannot run.
                UploadStatusIcon.IsEnabled = false;

                // Resets any warning or success colour left from a finished batch.
                UploadStatusLabel.TextColor = Color.FromHex("#3F4B4F");
                UploadStatusLabel.Text = $"{TextResource.GetString("Uploading")} {App.VaultUploadManager.SuccessCount}/{App.VaultUploadManager.TotalCount}";

                // Binds the live status list, so rows track per-item progress.
                VaultItemUploadListView.ItemsSource = App.VaultUploadManager.UploadItemStatusList;
            }
        }

        #endregion

        #region --Protected Methods--

        /// <summary>
        /// Replaces the view model's parameter with the deserialized one and always reports
        /// success.
        /// </summary>
        protected override bool TryGetPageParam(string param)
        {
            ViewModel.VaultItemsPageParam = ASerializerService.DeserializeJsonContent<VaultItemsPageParam>(param);

            return true;
        }

        /// <summary>
        /// Intentionally empty override.
        /// </summary>
        protected override void BindableProperties_Loaded()
        {
            // Nothing to do for Vault
        }

        #endregion

        #region --Private Methods--

        /// <summary>
        /// Short-circuits: with a null parameter or no ParentItemID it returns true without a
        /// prompt. Only a folder view asks for secondary PIN authentication.
        /// </summary>
        private async Task<bool> CheckAccessAsync()
        {
            return ViewModel.VaultItemsPageParam?.ParentItemID.HasValue != true
                || await FeatureHelper.PassSecondaryAuthenticationAsync(VisibleFeatures, FileConstants.FeatureKey, PopupNavigation, PageService, AuthenticationHandler, ePinAction.View, ePinContext.CheckPIN);
        }

        /// <summary>
        /// Search availability follows VaultItemsLayout visibility. Button 0 follows AddSearchIcon,
        /// and button 1 (trash) shows only when items are visible and the trash is not open.
        /// </summary>
        private void UpdateActionBarButtonState()
        {
            ViewModel.SetSearchFileAvailability(VaultItemsLayout.IsVisible);
            ActionBar.SetActionButtonVisibilityByIndex(0, ViewModel.AddSearchIcon);
            ActionBar.SetActionButtonVisibilityByIndex(1, VaultItemsLayout.IsVisible && !ViewModel.ShowTrashItems());
        }

        /// <summary>
        /// refreshData selects a server load after clearing the lists, or a cache reload that
        /// applies the queued changes. The finally block refreshes the empty states and folder
        /// headers even when the server path throws, and the exception then reaches the caller.
        /// </summary>
        private async Task LoadVaultItemsAsync(bool refreshData, bool firstView, bool queryInfoPageForResult)
        {
            try
            {
                if (refreshData)
                {
                    ClearVaultItems();
                    await LoadVaultItemsFromServerAsync(queryInfoPageForResult);
                }
                else
                    await ReloadVaultItemsFromCacheAsync();
            }
            finally
            {
                RefreshEmptyStates(firstView);
                DisplayFolderSection();
            }
        }

        /// <summary>
        /// Clears the open folder's notification, resets the filter and empties the item lists
        /// ahead of a server load.
        /// </summary>
        private void ClearVaultItems()
        {
            if (ViewModel.VaultItemsPageParam.ParentItemID.HasValue)
                VaultNotificationService.ClearFolderNotification(ViewModel.VaultItemsPageParam.ParentItemID.Value);

            ViewModel.VaultItemsPageParam.ResetFilter();
            ViewModel.ClearVaultItems();
        }

        /// <summary>
        /// Loads the current parameter's items from the server and updates the storage label, query
        /// info view and folder label. Inside a folder it then prompts for the folder PIN. Every
        /// caught exception is handled and rethrown.
        /// </summary>
        private async Task LoadVaultItemsFromServerAsync(bool queryInfoPageForResult)
        {
            // Clear the flag if we're showing the trash
            if (ViewModel.ShowTrashItems()) ViewModel.ClearDeletedVaultItems();

            // GetFolder is called with the parent id before the request, and RefreshFolderLabel
            // later reads ViewModel.Folder.
            if (ViewModel.VaultItemsPageParam.ParentItemID != null)
                GetFolder(ViewModel.VaultItemsPageParam.ParentItemID.Value);

            try
            {
                var res = await VaultManager.LoadVaultItemsFromServerAsync(ViewModel.VaultItemsPageParam);

                // FirstViewDate is stamped only by the first successful request, so later loads
                // pass firstView as false.
                if (ViewModel.VaultItemsPageParam.FirstViewDate == null)
                {
                    ViewModel.VaultItemsPageParam.FirstViewDate = DateTime.UtcNow;
                }

                //update default space remaining
                var usageSize = AccountManager.GetUserCache().StorageUsage?.Usage;

                //first time from vault node
                if (usageSize == null)
                {
                    // With no cached usage, storage usage is fetched while the loading view is
                    // shown; the label stays as it was if the result is null.
                    var files = await this.PerformTaskWhileLoadingAsync(() => VaultManager.GetVaultStorageUsageAsync(out var isExceed));

                    if (files != null)
                    {
                        // The label is the localized prefix, a space, then the usage formatted in
                        // GB.
                        lblSpaceRemaining.Text = TextResource.GetString("Definition_Remain_Space") + ' ' + files.Usage.DisplayWithGB();
                    }
                }
                else
                {
                    // Same label built from the cached storage usage.
                    lblSpaceRemaining.Text = TextResource.GetString("Definition_Remain_Space") + ' ' + AccountManager.GetUserCache().StorageUsage?.Usage.DisplayWithGB();
                }

                // When true, the query info view shows the active keyword and file types. The
                // trash comment notice is added in the trash view and removed elsewhere.
                if (queryInfoPageForResult)
                {
                    PageService.AddQueryInfoView(this, ViewModel.VaultItemsPageParam.FilterInfo?.SearchKeyword, ViewModel.VaultItemsPageParam.FilterInfo?.FileTypes);

                    if (ViewModel.ShowTrashItems())
                        PageService.AddDatayStateView(this, DataState.TrashCommentNotice);
                    else
                        PageService.RemoveDatayStateView(this, DataState.TrashCommentNotice);
                }

                // The parameter is replaced with the one derived from VaultManager.LastParam, so
                // later code sees that query's filter and sort.
                ViewModel.VaultItemsPageParam = await VaultManager.LastParam.FilterSortQueryParamAsync();

                // Must follow the reassignment above, since the label branches on the new
                // parameter's trash and parent state.
                RefreshFolderLabel();

                // Show pin view if this folder is locked
                if (ViewModel.VaultItemsPageParam.ParentItemID != null)
                {
                    // Folder PIN prompt that uses the PIN carried in the parameter and keeps its
                    // own height.
                    var pinView = new RequestPinView(this, ePinContext.UnlockFolderPIN, new Shared.InputParam
                    {
                        PIN = ViewModel.VaultItemsPageParam.PIN
                    })
                    {
                        InputData = TextResource.GetString(FileConstants.UnlockStrings[ePinAction.View]),
                        InputPlaceholder = TextResource.GetString(FileConstants.EnterFolderPinPlaceholder),
                        ResetHeightToEmptyState = false
                    };

                    // Awaits the user's PIN entry through the popup navigation.
                    var requestResult = await pinView.ShowAsync(PopupNavigation);

                    // Any result other than Ok or OkAndPinChanged hides the folder headers and
                    // returns normally. The caller's finally block then runs DisplayFolderSection,
                    // which sets the headers again from the folder count.
                    if (requestResult != ePinResult.Ok && requestResult != ePinResult.OkAndPinChanged)
                    {
                        ShowFolderSection(false);
                        LoadingView.ResetHeightToEmptyState();
                        return;
                    }
                }
            }
            catch (PageLoadException exception)
            {
                // Handled with isExperimental set, then rethrown so the caller stops before
                // marking the layout done.
                HandlePageLoadExceptions(exception, isExperimental: true);
                throw; // Throw again to stop the execution of the overall logic
            }
            catch (LockedException exception)
            {
                HandlePageLoadExceptions(exception, isExperimental: true);
                throw; // Throw again to stop the execution of the overall logic
            }
            catch (NotFoundException exception) when (!queryInfoPageForResult)
            {
                // Taken only for loads outside query-info mode; in that mode a NotFoundException
                // falls through to the generic handler below.
                HandlePageLoadExceptions(exception);
                throw; // Throw again to stop the execution of the overall logic
            }
            catch (Exception exception)
            {
                // Generic failure: an error alert, a debug log, and removal of the query info and
                // trash notice before rethrowing.
                await DisplayAlert(TextResource.GetString("Page_Title_Error"), $"{TextResource.GetString(ErrorConstants.Error_FailedToGetFromServer)} {TextResource.GetString(FileConstants.FailedToLoadFiles)}", TextResource.GetString(Language.OK));
                System.Diagnostics.Debug.WriteLine(exception);
                PageService.RemoveQueryInfoView(this);
                PageService.RemoveDatayStateView(this, DataState.TrashCommentNotice);
                throw; // Throw again to stop the execution of the overall logic
            }
        }

        /// <summary>
        /// Applies ViewModel.VaultItemsToAdd, then VaultItemsToRemove, to the bound lists. A Lock
        /// action, for example, queues the old item for removal and the updated item for addition,
        /// so this swaps them without a server call. Items whose parent differs from the open
        /// folder are moved to the removal queue.
        /// </summary>
        private async Task ReloadVaultItemsFromCacheAsync()
        {
            // The queues are processed on the main thread because the lists are bound to the UI,
            // and any failure is reported rather than thrown, so a cache reload never fails the caller.
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                try
                {
                    if (ViewModel.VaultItemsToAdd.Count > 0)
                    {
                        // Iterates a snapshot, because entries are removed from the queue inside
                        // the loop.
                        foreach (var vaultItem in ViewModel.VaultItemsToAdd.ToList())
                        {
                            // Only items belonging to the folder on screen (null at the root) are
                            // added to the lists.
                            if (vaultItem.ParentItemID == ViewModel.VaultItemsPageParam.ParentItemID)
                            {
                                if (vaultItem.IsFolder)
                                    ViewModel.Folders.Add(vaultItem);
                                else
                                    ViewModel.Files.Add(vaultItem);

                                ViewModel.VaultItemsToAdd.Remove(vaultItem);
                            }
                            else
                            {
                                // A foreign item is moved to the removal queue, which the second
                                // block processes in this same call.
                                ViewModel.VaultItemsToRemove.Add(vaultItem);
                                ViewModel.VaultItemsToAdd.Remove(vaultItem);
                            }
                        }

                        // Sort the name list
                        ViewModel.Folders = SortListByGVI(ViewModel.Folders);
                        ViewModel.Files = SortListByGVI(ViewModel.Files);
                    }

                    if (ViewModel.VaultItemsToRemove.Count > 0)
                    {
                        // Also a snapshot, for the same reason as above.
                        foreach (var vaultItem in ViewModel.VaultItemsToRemove.ToList())
                        {
                            if (vaultItem.IsFolder)
                            {
                                // A removed folder's notification is cleared along with its list
                                // entry.
                                VaultNotificationService.ClearFolderNotification(vaultItem.ItemID);
                                ViewModel.Folders.Remove(vaultItem);
                            }
                            else
                                ViewModel.Files.Remove(vaultItem);

                            // Each processed entry leaves the queue, so a later call does not
                            // apply it again.
                            ViewModel.VaultItemsToRemove.Remove(vaultItem);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Failures are sent to Raygun in the background.
                    RaygunHelper.SendInBackground(exception);
                }
            });
        }

        /// <summary>
        /// Confirms before toggling: a stopped queue is resumed and a "Processing uploads" toast is
        /// shown; a running queue is paused. The panel is refreshed after either action. Cancelling
        /// either dialog changes nothing.
        /// </summary>
        private async void HandleUploadIconClicked()
        {
            if (App.VaultUploadManager.Stopped)
            {
                if (await UserDialogs.Instance.ConfirmAsync("Resume Uploads?", null, "Resume"))
                {
                    // Awaited, so the refresh below sees the resumed queue's state.
                    await App.VaultUploadManager.ResumeQueue();

                    var toastConfig = new ToastConfig("Processing uploads");
                    toastConfig.BackgroundColor = (System.Drawing.Color)Color.FromHex("#000000");
                    toastConfig.MessageTextColor = (System.Drawing.Color)Color.FromHex("#FFFFFF");
                    toastConfig.Position = ToastPosition.Bottom;
                    toastConfig.Duration = TimeSpan.FromSeconds(2);
                    UserDialogs.Instance.Toast(toastConfig);

                    // false keeps the success message and the storage popup out of this refresh.
                    await UpdateUploadLayoutAsync(false);
                }
            }
            else if (await UserDialogs.Instance.ConfirmAsync("Pause Uploads?"))
            {
                App.VaultUploadManager.PauseQueue();
                await UpdateUploadLayoutAsync(false);
            }
        }

        /// <summary>
        /// Clears any query info overlay and opens the file picker with the number of free slots in
        /// the current upload batch.
        /// </summary>
        private async Task UploadFilesAsync()
        {
            this.HideQueryInfoView();

            // LastOrDefault with a predicate finds the most recent QueryInfoView page in the
            // stack, if any, and that page is removed.
            var savedQueryPageView = Navigation.NavigationStack.LastOrDefault(it => it is QueryInfoView);
            if (savedQueryPageView != null)
                Navigation.RemovePage(savedQueryPageView);

            // Camera capture is offered in the picker only when the device reports capture
            // support.
            var isCameraAllowed = Xamarin.Essentials.MediaPicker.IsCaptureSupported;

            // Free slots are the batch maximum minus items already queued; for example, a maximum
            // of 10 with 4 queued leaves 6.
            var allowedCount = Constants.FileConstants.MAXIMUM_FILE_COUNT_IN_A_BATCH - App.VaultUploadManager.UploadItemList.Count;
            // Only exactly zero triggers the alert; any other value goes to the picker.
            if (allowedCount == 0)
            {
                HideActiveQueryInfoView();
                await DisplayAlert("Unable to Upload", "You cannot upload more than 10 files at the same time.", TextResource.GetString(Language.OK));
                // After the alert, a QueryInfoView that is still on top of the stack is made
                // visible again.
                if (Navigation.NavigationStack.LastOrDefault() is QueryInfoView queryInfoView)
                    queryInfoView.IsVisible = true;
            }
            else
                await PopupNavigation.PushAsync(new FilePickerPopUp(this, allowedCount, false, isCameraAllowed, true, isCameraAllowed));
        }

        /// <summary>
        /// An active filter requires confirmation, since creating a folder refreshes the vault and
        /// drops the filter and sort. Cancel leaves everything unchanged.
        /// </summary>
        private async Task CreateNewFolderAsync()
        {
            if (ViewModel.VaultItemsPageParam.FilterInfo != null)
            {
                var result = await DisplayAlert("New Folder", "The vault will be refreshed and the current filter and sort have been removed.", "Continue", "Cancel");

                if (!result) return;

                PageService.RemoveQueryInfoView(this);
            }

            // The new folder's parent is the folder on screen, or null at the root.
            PageService.NavigateTo(this.ChildPage(), ApplicationScreen.FolderCreation, new FolderCreationPageParam
            {
                ParentItemID = ViewModel.VaultItemsPageParam.ParentItemID
            }.Serialize());
        }

        /// <summary>
        /// async void and started without awaiting from OnAppearing; it passes the welcome icon,
        /// title, body and button text to the shared helper.
        /// </summary>
        private async void InitializeWelcomeView()
        {
            await RefreshWelcomeViewStateAsync(
                  (NavigationHeader)NavHeader,
                  FeatureConstants.Files,
                  "WelcomeIconFile.svg",
                  FileConstants.FileFeatureWelcomeTitle,
                  FileConstants.FileFeatureWelcomeBody,
                  TextResource.GetString("Notificaitons_Ok_Button"),
                  PageService);
        }

        /// <summary>
        /// Prevents duplicate tap handlers, since InitializeGestures runs on every appearance and
        /// each extra recognizer would fire the action again per tap.
        /// </summary>
        private bool _gesturesInitialized;

        private void InitializeGestures()
        {
            if (!_gesturesInitialized)
            {
                _gesturesInitialized = true;

                // Setup the actions for the upload files button
                TapGestureRecognizer clickRecognizer = new TapGestureRecognizer();
                // Tapping upload runs UploadFilesAsync.
                clickRecognizer.Tapped += async (s, e) => await UploadFilesAsync();
                btnUpload.GestureRecognizers.Add(clickRecognizer);

                // Setup the actions for the create new folder files button
                clickRecognizer = new TapGestureRecognizer();
                // Tapping new folder runs CreateNewFolderAsync.
                clickRecognizer.Tapped += async (s, e) => await CreateNewFolderAsync();
                btnNewFolder.GestureRecognizers.Add(clickRecognizer);

                // Setup the actions for the sort label
                clickRecognizer = new TapGestureRecognizer();
                // Tapping the sort label calls ReloadWithFilter.
                clickRecognizer.Tapped += (s, e) => ReloadWithFilter();
                SortByLayout.GestureRecognizers.Add(clickRecognizer);
            }

            // Texts are set on every call, outside the once-only block.
            btnUpload.Text = TextResource.GetString("Upload");
            btnNewFolder.Text = TextResource.GetString("NewFolder");
            lblSortingText.Text = GetSortingLabel();

            // Runs on every appearance that passes the access check.
            ReloadWithFilter();
        }

        /// <summary>
        /// Three layouts. The trash hides the folder details and the upload and new-folder buttons.
        /// The root shows the title and both buttons. A folder shows its name, creation date and
        /// description and hides the buttons. VaultItemsLayout is made visible in all three.
        /// </summary>
        private void RefreshFolderLabel()
        {
            if (ViewModel.ShowTrashItems())
            {
                FolderLayout.IsVisible = false;
                btnUpload.IsVisible = false;
                btnNewFolder.IsVisible = false;
                VaultActionButtonLayout.IsVisible = false;
            }
            else if (!ViewModel.VaultItemsPageParam.ParentItemID.HasValue)
            {
                SetPageTitleLabel();
                FolderLayout.IsVisible = false;
                btnUpload.IsVisible = true;
                btnNewFolder.IsVisible = true;
                VaultActionButtonLayout.IsVisible = true;
            }
            else
            {
                // Reads ViewModel.Folder, so this branch depends on the folder having been set for
                // the current parent id.
                lblFolderName.Text = ViewModel.Folder.Title;
                lblFolderCreatedDate.Text = $"{TextResource.GetString("Created")}: {ViewModel.Folder.CreatedDate.ToLocalDbDisplayDate()}";
                lblFolderDescription.Text = ViewModel.Folder.Description;
                FolderLayout.IsVisible = true;
                btnUpload.IsVisible = false;
                btnNewFolder.IsVisible = false;
                VaultActionButtonLayout.IsVisible = false;
            }

            VaultItemsLayout.IsVisible = true;
        }

        /// <summary>
        /// Picks which empty-state views show for the trash or the normal list. The header count
        /// reset is limited to the first view of an unfiltered, empty vault.
        /// </summary>
        private void RefreshEmptyStates(bool firstView)
        {
            if (ViewModel.ShowTrashItems())
            {
                VaultItemsEmptyList.IsVisible = false;
                VaultItemsEmptySearchLayout.IsVisible = false;
                VaultTrashEmptyLayout.IsVisible = !ViewModel.HasAnyVaultItem();
                // Trash action buttons appear whenever NoFilesView is hidden.
                VaultTrashActionButtonLayout.IsVisible = !NoFilesView.IsVisible;
            }
            else
            {
                VaultTrashEmptyLayout.IsVisible = false;
                VaultItemsEmptyList.IsVisible = !ViewModel.HasAnyVaultItem() ? true : false;
                // The empty-search view appears only when a filter exists, HasChange reports true
                // and nothing matched; a null filter gives false.
                VaultItemsEmptySearchLayout.IsVisible = ViewModel.VaultItemsPageParam.FilterInfo?.HasChange() == true ? !ViewModel.HasAnyVaultItem() : false;
                VaultTrashActionButtonLayout.IsVisible = false;
            }

            // Example: the first visit to an empty vault with no filter resets the large header
            // numbers. A later visit, or an active filter, does not.
            if (VaultItemsEmptyList.IsVisible && ViewModel.VaultItemsPageParam.FilterInfo == null && firstView)
                PageService.ResetLargeHeaderNumbers(FileConstants.FeatureKey);
        }

        /// <summary>
        /// Ties header visibility to the folder list; files alone do not show the folder section.
        /// </summary>
        private void DisplayFolderSection()
        {
            // Only show the folder section when there are folder items
            ShowFolderSection(ViewModel.Folders.Count != 0);
        }

        /// <summary>
        /// Both headers are toggled together.
        /// </summary>
        private void ShowFolderSection(bool show)
        {
            VaultListItemsHeader.IsVisible = show;
            VaultFileListHeader.IsVisible = show;
        }

        /// <summary>
        /// Applies title, action-bar visibility and glyphs, and the in-trash notice. Button 0 shows
        /// the search glyph when AddSearchIcon is set and the filter glyph otherwise. In the trash,
        /// button 1 takes the empty colour.
        /// </summary>
        private void ApplyViewModelChanged()
        {
            SetPageTitleLabel();
            ActionBar.IsVisible = ViewModel.ENABLE_ACTION_BAR;
            ActionBar.Refresh();

            if (ViewModel.ENABLE_ACTION_BAR)
            {
                ActionBar.GetChildActionButtonByIndex(0).Text = ViewModel.AddSearchIcon ? FileConstants.SearchIconOnActionBar : FileConstants.FilterIconOnActionBar;
                ActionBar.GetChildActionButtonByIndex(1).Text = FileConstants.TrashIconOnActionBar;

                if (ViewModel.ShowTrashItems())
                    ActionBar.GetChildActionButtonByIndex(1).FillColor = ColorDefinition.DEFAULT_EMPTY_COLOR;
            }

            // Each call drops the element at index 1, and the InTrashNotice view, when that key
            // exists, is added back in its place.
            if (NoFilesView.Children.Count > 1)
                NoFilesView.Children.RemoveAt(1);
            if (ViewModel.DataStateViews.ContainsKey(DataState.InTrashNotice))
                NoFilesView.Children.Add(ViewModel.DataStateViews[DataState.InTrashNotice]);
        }

        /// <summary>
        /// Counts current files and folders, or deleted ones in the trash. Only the trash adds a
        /// count suffix, and only when it is positive: 3 deleted items give "Vault (3)" in
        /// AppSetting.DashboardNumberFormat. Elsewhere the title is "Vault " with an empty suffix.
        /// </summary>
        private void SetPageTitleLabel()
        {
            var count = ViewModel.Files.Count + ViewModel.Folders.Count;

            string trashedFolderCount = string.Empty;
            if (ViewModel.ShowTrashItems())
            {
                count = ViewModel.DeletedFiles.Count + ViewModel.DeletedFolders.Count;
                trashedFolderCount = count > 0 ? $"({count.ToString(AppSetting.DashboardNumberFormat)})" : string.Empty;
            }

            if (ActionBar != null)
            {
                ActionBar.TitleLabelText = $"{TextResource.GetString("Vault")} {trashedFolderCount}";
                // The large header is applied on the main thread with the same count.
                Device.BeginInvokeOnMainThread(() => PageService.ApplyLargeHeader(this, ActionBar.TitleLabelText, count, FileConstants.FeatureKey));
            }
        }

        /// <summary>
        /// Measures both layouts at a width of 340 with unlimited height; called when the list size
        /// changes at the root.
        /// </summary>
        private void RefreshItemSize()
        {
            VaultItemsListLayout.Measure(340, double.MaxValue);

            VaultActionButtonLayout.Measure(340, double.MaxValue);
        }

        #endregion

        #region --EventHandlers--

        /// <summary>
        /// Asks for the next page when the list reaches its end, unless fetching is stuck; the
        /// Refreshing handler covers the stuck case.
        /// </summary>
        private void VaultItemsListView_ItemRequested(object sender, System.EventArgs e)
        {
            if (!ViewModel.IsFetchMoreStuck)
                ViewModel.EndReached();
        }

        /// <summary>
        /// In the trash, a tap opens the action sheet without the Select option; elsewhere it runs
        /// VaultItemTapCommand when CanExecute allows. The selection is cleared afterwards so the
        /// row does not stay highlighted.
        /// </summary>
        private void VaultItemsListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is VaultItem vaultItem)
            {
                if (ViewModel.ShowTrashItems())
                {
                    ShowPopupDialogAsync(vaultItem, false, vaultItem.IsFolder);
                }
                else if (ViewModel.VaultItemTapCommand.CanExecute(vaultItem))
                    ViewModel.VaultItemTapCommand.Execute(vaultItem);
            }

            VaultItemsListView.SelectedItem = null;
        }

        /// <summary>
        /// Shows the localized action sheet and dispatches by comparing the choice to localized
        /// strings. Cancel matches no branch. Lock and Unlock swap the item through the view model
        /// queues and a cache reload; they do not reload from the server. Select is offered only
        /// when showSelectButton is true.
        /// </summary>
        private async void ShowPopupDialogAsync(VaultItem vaultItem, bool showSelectButton, bool isFolderItem = false)
        {
            var selection = await DisplayActionSheet(null, TextResource.GetString(Language.Cancel), null, GetActionSheetList(vaultItem, showSelectButton));

            // Close the action sheet
            VaultItemsListView.SelectedItem = null;

            // Details opens editable only outside the trash.
            if (selection == TextResource.GetString("Details"))
            {
                ShowDetailPopup(vaultItem, !ViewModel.ShowTrashItems());
            }
            else if (selection == TextResource.GetString("View_Edit"))
            {
                ViewModel.VaultItemTapCommand.Execute(vaultItem);
            }
            else if (selection == TextResource.GetString("Move"))
            {
                ShowMovePopup(vaultItem.ItemID);
            }

            else if (selection == TextResource.GetString("Restore"))
            {

                // Restore stops at once when ValidateStorageSpace returns true.
                if (ViewModel.ValidateStorageSpace(vaultItem)) return;

                // A folder whose title matches a visible folder only shows a toast; the restore
                // confirmation still follows.
                if (vaultItem.IsFolder && ViewModel.Folders.Where(f => f.Title == vaultItem.Title).Count() > 0)
                {
                    var acrConfig = new ToastConfig("Folder already existing");
                    acrConfig.BackgroundColor = (System.Drawing.Color)Color.FromHex("#000000");
                    acrConfig.MessageTextColor = (System.Drawing.Color)Color.FromHex("#FFFFFF");
                    acrConfig.Position = ToastPosition.Bottom;
                    acrConfig.Duration = TimeSpan.FromSeconds(2);
                    UserDialogs.Instance.Toast(acrConfig);
                }

                // The dialog says "Folder" or "File" according to isFolderItem.
                if (await DisplayAlert($"{TextResource.GetString("Restore")} {(isFolderItem ? TextResource.GetString("Folder") : TextResource.GetString("File"))}", $"{TextResource.GetString("Are_you_sure_you_want_to_2_the_selected_3", IconFont.ASArrowLeft, isFolderItem ? TextResource.GetString("Folder") : TextResource.GetString("File"))}", TextResource.GetString("Yes"), TextResource.GetString("Cancel")))
                {
                    // The lists are cleared only when the restore succeeds; ReloadVaultItemsAsync
                    // is then started either way and not awaited.
                    if (await this.PerformTaskWhileProcessingAsync(() => VaultManager.RestoreVaultItemsAsync(new[] { vaultItem.ItemID }), true))
                        ViewModel.ClearVaultItems();
                    ViewModel.ReloadVaultItemsAsync();
                }
            }
            else if (selection == TextResource.GetString("Download"))
            {
                _ = await this.PerformTaskWhileProcessingAsync(() => ViewModel.DownloadFile(vaultItem));
            }

            else if (selection == TextResource.GetString("Lock"))
            {
                if (await DisplayAlert(TextResource.GetString("Lock"), $"{TextResource.GetString("Locked Folder Locked_folder_will_only_be_seen")}", TextResource.GetString("Yes"), TextResource.GetString("Cancel")))
                {
                    // The server returns the updated item, which replaces the old one through the
                    // queues.
                    var updatedItem = await VaultManager.UpdatePropertyAsync(vaultItem.ItemID, vaultItem.GetUpdatePatchCommand(), ePatchCommand.Set);

                    ViewModel.VaultItemsToRemove.Add(vaultItem);
                    ViewModel.VaultItemsToAdd.Add(updatedItem);
                    // refreshData is false, so this is the cache path that applies the swap; it is
                    // not awaited.
                    _ = LoadVaultItemsAsync(false, false, false);
                }
            }
            else if (selection == TextResource.GetString("Unlock"))
            {
                var updatedItem = await VaultManager.UpdatePropertyAsync(vaultItem.ItemID, vaultItem.GetUpdatePatchCommand(), ePatchCommand.Set);

                ViewModel.VaultItemsToRemove.Add(vaultItem);
                ViewModel.VaultItemsToAdd.Add(updatedItem);
                _ = LoadVaultItemsAsync(false, false, false);
            }
            else if (selection == TextResource.GetString("Delete") || selection == TextResource.GetString(ButtonConstants.DeleteForever))
            {
                // DeleteForever deletes permanently, while Delete passes false.
                var permanently = selection == TextResource.GetString(ButtonConstants.DeleteForever);

                await ViewModel.DeleteVaultItemAsync(vaultItem, permanently, isFolder: vaultItem.IsFolder);

            }
            else if (selection == TextResource.GetString("Logout"))
                ReportLogout();
            else if (selection == TextResource.GetString("Select"))
                ShowSelectionLayout(vaultItem);
        }

        /// <summary>
        /// The swipe menu never offers Select. Restore here skips the storage check and
        /// duplicate-folder toast and queues the item for removal; it does not clear the lists.
        /// Lock uses a different confirmation text key. Other choices match the long-press menu.
        /// </summary>
        public async void VaultItemsListView_ItemSwiped(object sender, VaultItem vaultItem)
        {
            var selection = await DisplayActionSheet(null, TextResource.GetString(Language.Cancel), null, GetActionSheetList(vaultItem, false));

            // Close the action sheet
            VaultItemsListView.SelectedItem = null;

            if (selection == TextResource.GetString("Details"))
            {
                ShowDetailPopup(vaultItem, !ViewModel.ShowTrashItems());
            }
            else if (selection == TextResource.GetString("View_Edit"))
            {
                ViewModel.VaultItemTapCommand.Execute(vaultItem);
            }
            else if (selection == TextResource.GetString("Move"))
            {
                ShowMovePopup(vaultItem.ItemID);
            }

            else if (selection == TextResource.GetString("Restore"))
            {

                // The title is plain "Restore"; the body names a folder or file from
                // vaultItem.IsFolder.
                if (await DisplayAlert($"{TextResource.GetString("Restore")}", $"{TextResource.GetString("Are_you_sure_you_want_to_2_the_selected_3", IconFont.ASArrowLeft, vaultItem.IsFolder ? TextResource.GetString("Folder") : TextResource.GetString("File"))}", TextResource.GetString("Yes"), TextResource.GetString("Cancel")))
                {
                    // On success the restored item leaves the list through the removal queue, then
                    // the view model reload is started without awaiting.
                    if (await this.PerformTaskWhileProcessingAsync(() => VaultManager.RestoreVaultItemsAsync(new[] { vaultItem.ItemID }), true))
                        ViewModel.VaultItemsToRemove.Add(vaultItem);
                    ViewModel.ReloadVaultItemsAsync();
                }
            }
            else if (selection == TextResource.GetString("Download"))
            {
                // The download runs under the processing indicator and its result is discarded.
                _ = await this.PerformTaskWhileProcessingAsync(() => ViewModel.DownloadFile(vaultItem));
            }

            else if (selection == TextResource.GetString("Lock"))
            {
                // Confirmation uses "Locked_folder_will_only_be_seen_after".
                if (await DisplayAlert(TextResource.GetString("Lock"), $"{TextResource.GetString("Locked_folder_will_only_be_seen_after")}", TextResource.GetString("Yes"), TextResource.GetString("Cancel")))
                {
                    // Same swap as Unlock: the old item is queued for removal and the updated one
                    // for addition.
                    var updatedItem = await VaultManager.UpdatePropertyAsync(vaultItem.ItemID, vaultItem.GetUpdatePatchCommand(), ePatchCommand.Set);

                    ViewModel.VaultItemsToRemove.Add(vaultItem);
                    ViewModel.VaultItemsToAdd.Add(updatedItem);
                    // Cache reload, not awaited.
                    _ = LoadVaultItemsAsync(false, false, false);
                }
            }
            else if (selection == TextResource.GetString("Unlock"))
            {
                // Unlock needs no confirmation.
                var updatedItem = await VaultManager.UpdatePropertyAsync(vaultItem.ItemID, vaultItem.GetUpdatePatchCommand(), ePatchCommand.Set);

                ViewModel.VaultItemsToRemove.Add(vaultItem);
                ViewModel.VaultItemsToAdd.Add(updatedItem);
                _ = LoadVaultItemsAsync(false, false, false);
            }
            else if (selection == TextResource.GetString("Delete") || selection == TextResource.GetString(ButtonConstants.DeleteForever))
            {
                // As in the long-press menu, DeleteForever alone deletes permanently.
                var permanently = selection == TextResource.GetString(ButtonConstants.DeleteForever);

                await ViewModel.DeleteVaultItemAsync(vaultItem, permanently, isFolder: vaultItem.IsFolder);

            }
            else if (selection == TextResource.GetString("Logout"))
                ReportLogout();
            else if (selection == TextResource.GetString("Select"))
                ShowSelectionLayout(vaultItem);
        }

        /// <summary>
        /// Button 0 opens file search or the filter page, seeded with the current filter; SortBy is
        /// 0 when there is no filter. Button 1 runs ModifyTrashItems.
        /// </summary>
        private void ActionBar_ActionButtonClicked(object sender, int id)
        {
            if (id == 0)
            {
                if (ViewModel.AddSearchIcon)
                {
                    // Search gets the current keyword and file-type selection, or nulls when there
                    // is no filter.
                    PageService.NavigateTo(this.ChildPage(), ApplicationScreen.FileSearch, new FileSearchPageParam
                    {
                        SearchKeyword = ViewModel.VaultItemsPageParam.FilterInfo?.SearchKeyword,
                        FileTypeSelection = ViewModel.VaultItemsPageParam.FilterInfo?.FileTypes
                    }.Serialize());
                }
                else
                {
                    // The filter page gets the current sort and selected file types.
                    PageService.NavigateTo(this.ChildPage(), ApplicationScreen.VaultFilter, new VaultFilterPageParam
                    {
                        SortBy = ViewModel.VaultItemsPageParam.FilterInfo?.SortBy ?? 0,
                        SelectedFileTypes = ViewModel.VaultItemsPageParam.FilterInfo?.FileTypes
                    }.Serialize());
                }
            }
            else if (id == 1)
            {
                ModifyTrashItems();
            }
        }

        /// <summary>
        /// Segment 0 clears the lists and reloads from the server, clearing the trash notification
        /// if the trash was showing. Segment 1 switches to the trash only when cleanup
        /// notifications exist; otherwise it shows the query info view and returns.
        /// </summary>
        private async void sldrFolderLabel_SelectionChanged(object sender, Telerik.XamarinForms.Input.SegmentedControlItemTappedEventArgs e)
        {
            if (e.Index == 0)
            {
                // Cleared before the server load starts, so the old list does not linger.
                ViewModel.ClearVaultItems();

                if (ViewModel.ShowTrashItems())
                    VaultNotificationService.ClearTrashNotification();

                // Started and not awaited.
                _ = LoadVaultItemsAsync(true, !ViewModel.VaultItemsPageParam.FirstViewDate.HasValue, false);
            }
            else if (e.Index == 1)
            {
                // A count of zero or below keeps the current view.
                if (VaultNotificationService.CountTotalTrashCleanupNotification() <= 0)
                {
                    PageService.AddQueryInfoView(this, null, null, null, true);
                    return;
                }

                // The trash flag is set before the parameter is reinitialized, so ShowTrashItems
                // is true during the load.
                ViewModel.SetOnShowTrashItems();

                // The parameter is reinitialized from the trash-only query.
                ViewModel.VaultItemsPageParam.InitBy(VaultItemsPageParam.OnlyInTrashQuery());

                // The load starts first; the title and query info updates below run while it is in
                // flight.
                var inTrashViewQueryTask = LoadVaultItemsAsync(true, !ViewModel.VaultItemsPageParam.FirstViewDate.HasValue, false);

                SetPageTitleLabel();
                PageService.RemoveQueryInfoView(this);

                // Awaited, so the header reset below sees the parameter that the load returned.
                await inTrashViewQueryTask;

                // The reset is skipped when the loaded parameter carries a filter.
                if (ViewModel.VaultItemsPageParam.FilterInfo == null)
                    PageService.ResetLargeHeaderNumbers(FileConstants.FeatureKey);
            }
        }

        /// <summary>
        /// Pull-to-refresh starts the view model reload without awaiting it.
        /// </summary>
        private void RefreshView_RefreshingBegin(object sender, EventArgs e)
        {
            ViewModel.ReloadVaultItemsAsync();
        }

        /// <summary>
        /// Complements ItemRequested: when fetching is stuck, a refresh retries the next page.
        /// </summary>
        private void VaultItemsListView_Refreshing(object sender, System.EventArgs e)
        {
            if (ViewModel.IsFetchMoreStuck)
                ViewModel.EndReached();
        }

        /// <summary>
        /// Re-measures only at the root when the items layout is visible.
        /// </summary>
        public void VaultItemsListView_SizeChanged(object sender, System.EventArgs e)
        {
            if (ViewModel.VaultItemsPageParam?.ParentItemID == null && VaultItemsLayout.IsVisible)
                RefreshItemSize();
        }

        /// <summary>
        /// Broadcasts the selected item and briefly subscribes to the dismissed message so it can
        /// clear the selection. The subscription is removed as soon as ShowPopupDialogAsync reaches
        /// its first await, because that async void method returns there.
        /// </summary>
        private void VaultItemLongTapped(object sender, VaultItem vaultItem)
        {
            // Sent before the sheet opens, with the item as payload.
            VisualMessagingCenter.Send(this, MessengerConstants.ActionSheetFileSelected, vaultItem);
            VisualMessagingCenter.Subscribe<VaultPage, object>(this, MessengerConstants.ActionSheetDismissed, (s, result) => VaultItemsListView.SelectedItem = null);
            // The long-press sheet offers Select, and the item's folder flag sets the restore
            // wording.
            ShowPopupDialogAsync(vaultItem, true, vaultItem.IsFolder);
            VisualMessagingCenter.Unsubscribe<VaultPage>(this, MessengerConstants.ActionSheetDismissed);
        }

        /// <summary>
        /// A null or empty path array is ignored; anything else is queued.
        /// </summary>
        public async Task SendAttachmentAsync(string[] result)
        {
            if (result == null || result.Length == 0) return;

            await AttachFilesAsync(result);
        }

        /// <summary>
        /// Queues the paths under a busy view and refreshes the upload panel only when at least one
        /// file was queued.
        /// </summary>
        public async Task AttachFilesAsync(string[] filePaths)
        {
            // The busy view is hidden again after the queue call returns.
            this.ShowIndeterminateBusyView(true);
            (var uploaded, _) = await VaultManager.AddFilesToQueue(filePaths);
            this.ShowBusyView(false);

            // A count of zero leaves the panel untouched.
            if (uploaded > 0)
                await UpdateUploadLayoutAsync(false);
        }

        #endregion
    }
}
