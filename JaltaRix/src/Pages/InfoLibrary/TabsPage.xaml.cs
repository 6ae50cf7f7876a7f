/*
 * Shows the info library's tabs in a list and lets the user pick one, go back to "view all", or
 * create, rename and delete tabs through dialogs. The parent page supplies the initial tabs and is
 * told which choice was made before this page pops itself off the navigation stack. Every create,
 * edit or delete goes through a pair of methods: one calls the API service and turns any exception
 * into null, and a handler then either reloads the full tab list or shows an error alert. The
 * per-tab options sheet opens when an "OpenOptionsForTab" message arrives through MessagingCenter.
 * Loading, list and empty views are switched on the main thread, so only one of them is visible at
 * a time.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using ALRITRA.Core.DTOs.InfoLibrary.Results;
using ALRITRA.Core.Models.InfoLibrary;
using JaltaRix.TPControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.InfoLibrary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabsPage : BaseContentPage
    {
        #region Fields

        /// <summary>
        /// Holds the collection bound to the list. At first it is the same collection instance the
        /// caller passed in, and each successful reload replaces it with a new collection built
        /// from the server's result.
        /// </summary>
        private ObservableCollection<InfoLibraryTab> _tabs;
        private readonly InfoLibraryApiService _infoLibraryApiService;

        #endregion

        #region Properties

        /// <summary>
        /// Set from outside this page. When it is true, the next OnAppearing reloads the tabs from
        /// the server and then clears the flag.
        /// </summary>
        public bool RefreshTabs { get; set; }

        /// <summary>
        /// Receives the user's choice, either a specific tab or the "view all" option, before this
        /// page pops itself.
        /// </summary>
        private InfoLibraryPage ParentPage { get; set; }

        /// <summary>
        /// Stored as given. No code in this page reads it.
        /// </summary>
        public GetAllCardsRequest Request { get; set; }

        #endregion

        #region Constructor

        public TabsPage(InfoLibraryPage parent, GetAllCardsRequest request,
            ObservableCollection<InfoLibraryTab> tabs) : base(true)
        {
            _infoLibraryApiService = Startup.ServiceProvider.GetService<InfoLibraryApiService>();

            InitializeComponent();
            ParentPage = parent;
            Request = request;
            _tabs = tabs;
            TabsCollection.ItemsSource = _tabs;
            // Both state changes are queued to the main thread in order, so with zero tabs the
            // empty-state call below runs last and its visibility settings win.
            SetTabsLoadingState(false);

            if (_tabs.Count == 0)
            {
                SetTabsEmptyState();
                return;
            }

            TabsCollection.ItemsSource = _tabs;
        }

        #endregion

        #region Subscriptions

        public override void SubscribeToEvents()
        {
            MessagingCenter.Subscribe<Application, InfoLibraryTab>(
                Application.Current,
                "OpenOptionsForTab",
                (sender, e) =>
                {
                    OpenOptionsForTab(e);
                });
        }

        public override void UnsubscribeFromEvents()
        {
            MessagingCenter.Unsubscribe<Application, InfoLibraryTab>(
                Application.Current,
                "OpenOptionsForTab");
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Marked async void because it overrides a lifecycle method. The flag is cleared only
        /// after the reload's await finishes, and SetupTabsCollection catches its own exceptions.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!RefreshTabs)
                return;

            await SetupTabsCollection();
            RefreshTabs = false;
        }

        /// <summary>
        /// Only ever hides the empty view. To show it again, call SetTabsEmptyState after this.
        /// </summary>
        private void SetTabsLoadingState(bool value)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                LoadingIndicator.IsVisible = value;
                TabsCollection.IsVisible = !value;
                EmptyView.IsVisible = false;
            });
        }

        private void SetTabsEmptyState()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                LoadingIndicator.IsVisible = false;
                TabsCollection.IsVisible = false;
                EmptyView.IsVisible = true;
            });
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Asks for a name of at most 50 characters. It stops when the user cancels or leaves the
        /// name empty, and otherwise creates the tab and passes the result, null included, to
        /// HandleCreateTabResult.
        /// </summary>
        private async void CreateToolBarItem_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                var promptConfig = new PromptConfig
                {
                    InputType = Acr.UserDialogs.InputType.Name,
                    CancelText = "Cancel",
                    OkText = "Create",
                    IsCancellable = true,
                    Title = "Create New Tab",
                    Placeholder = "New tab name",
                    MaxLength = 50,

                };

                var promptResult = await UserDialogs.Instance.PromptAsync(promptConfig);

                // Ok is false when the user pressed Cancel, so nothing is sent to the server.
                if (!promptResult.Ok)
                    return;

                var createTabRequest = new CreateTabRequest();

                if (!string.IsNullOrEmpty(promptResult.Text))
                {
                    createTabRequest.Name = promptResult.Text;
                }
                else
                {
                    UserDialogs.Instance.Alert(
                        "Tab name must not be empty."
                    );
                    return;
                }

                // CreateTab returns null when the call throws; the handler treats that null as a
                // failed create and shows the connectivity alert.
                var createTabResult = await CreateTab(createTabRequest);
                await HandleCreateTabResult(createTabResult);

            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        #endregion

        #region Api Requests and Results

        //Get all Tabs
        private async Task SetupTabsCollection()
        {
            try
            {
                SetTabsLoadingState(true);
                HandleGetTabsResults(await GetTabs());
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Any exception from the service is reported in the background and becomes null. Callers
        /// must therefore treat null the same as an unsuccessful result.
        /// </summary>
        private async Task<GetTabsResult> GetTabs()
        {
            try
            {
                return await _infoLibraryApiService.GetTabsAsync();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }

        /// <summary>
        /// Used by the initial load and after every successful create, edit or delete. A failed or
        /// null result keeps the current collection and just hides the loading indicator. A success
        /// with an empty Value shows the empty view. If Value is null, the Count access throws and
        /// the catch below handles it.
        /// </summary>
        private void HandleGetTabsResults(GetTabsResult result)
        {
            try
            {
                if (result != null && result.Success)
                {
                    var tabs = result.Value;
                    if (tabs.Count == 0)
                    {
                        SetTabsEmptyState();
                        return;
                    }

                    // A new collection is bound here rather than the old one being changed in
                    // place. The caller's original collection is therefore no longer shown after
                    // the first successful reload.
                    _tabs = new ObservableCollection<InfoLibraryTab>(tabs);
                    TabsCollection.ItemsSource = _tabs;

                    SetTabsLoadingState(false);

                }
                else
                {
                    SetTabsLoadingState(false);
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }


        // //Create Tab
        private async Task<CreateTabResult> CreateTab(CreateTabRequest request)
        {
            try
            {
                return await _infoLibraryApiService.CreateTabAsync(request);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }

        /// <summary>
        /// On success the tab is tracked and the whole list is fetched again; the new tab is not
        /// added locally. For a null result, result?.ErrorCode is null and falls to the default
        /// case. The named cases show the server's own message.
        /// </summary>
        private async Task HandleCreateTabResult(CreateTabResult result)
        {
            try
            {
                if (result != null && result.Success)
                {
                    _eventTrackingService.TrackCreatedTab();
                    HandleGetTabsResults(await GetTabs());
                }
                else
                {
                    switch (result?.ErrorCode)
                    {
                        case CreateTabError.TabExists:
                            ShowErrorAlert("Tab Exists", result.ErrorMessage);
                            break;
                        case CreateTabError.MaxTabs:
                            ShowErrorAlert("Max Tabs", result.ErrorMessage);
                            break;
                        default:
                            ShowErrorAlert("Error Creating Event",
                                "Please make sure you are connected to the internet and try again.");
                            break;
                    }

                    SetTabsLoadingState(false);
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        //Edit Tab

        private async Task<EditTabResult> EditTab(EditTabRequest request)
        {
            try
            {
                return await _infoLibraryApiService.EditTabAsync(request);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }

        /// <summary>
        /// Only the TabExists error shows the server's message. Any other failure, including a null
        /// result, shows the generic connectivity text. result.ErrorMessage is read only on the
        /// TabExists branch, where result cannot be null.
        /// </summary>
        private async Task HandleEditTabResult(EditTabResult result)
        {
            try
            {
                if (result != null && result.Success)
                {
                    HandleGetTabsResults(await GetTabs());
                }
                else
                {
                    ShowErrorAlert(
                        result?.ErrorCode == EditTabError.TabExists ? "Tab Exists" : "Error Creating Event",
                        result?.ErrorCode == EditTabError.TabExists
                            ? result.ErrorMessage
                            : "Please make sure you are connected to the internet and try again.");

                    SetTabsLoadingState(false);
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }


        // //Delete Tab
        private async Task<DeleteTabResult> DeleteTab(DeleteTabRequest request)
        {
            try
            {
                return await _infoLibraryApiService.DeleteTabAsync(request);
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                return null;
            }
        }

        /// <summary>
        /// Has the same shape as HandleEditTabResult, with TabNotEmpty as the only error that shows
        /// the server's message.
        /// </summary>
        private async Task HandleDeleteTabResult(DeleteTabResult result)
        {
            try
            {
                if (result != null && result.Success)
                {
                    HandleGetTabsResults(await GetTabs());
                }
                else
                {
                    ShowErrorAlert(
                        result?.ErrorCode == DeleteTabError.TabNotEmpty ? "Tab not empty" : "Error Creating Event",
                        result?.ErrorCode == DeleteTabError.TabNotEmpty
                            ? result.ErrorMessage
                            : "Please make sure you are connected to the internet and try again.");

                    SetTabsLoadingState(false);
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        #endregion

        #region XAML Tapped Events

        /// <summary>
        /// Tells the parent page to show all tabs before this page is popped.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            ParentPage.SetViewAllTab();
            await Navigation.PopAsync();
        }

        private async void TabsCollection_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem below raises this event again with a null item. This check
                // makes that second call do nothing.
                if (e.SelectedItem == null)
                {
                    return;
                }

                var item = e.SelectedItem as InfoLibraryTab;
                // Clearing the selection lets the same tab be picked again the next time this page
                // is shown.
                TabsCollection.SelectedItem = null;
                ParentPage.SetChosenTab(item);
                await Navigation.PopAsync();
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        #endregion

        #region Tab Options

        /// <summary>
        /// Runs when the "OpenOptionsForTab" message arrives. Each action's lambda captures the
        /// tab, so Edit and Delete act on the tab that was sent with the message.
        /// </summary>
        private void OpenOptionsForTab(InfoLibraryTab tab)
        {
            var config = new ActionSheetConfig()
                .SetCancel("Cancel")
                .Add("Edit Tab",() => EditTabAction(tab))
                .Add("Delete Tab",() => DeleteTabAction(tab));

            UserDialogs.Instance.ActionSheet(config);
        }

        /// <summary>
        /// The placeholder shows the current name, but the input starts empty. Leaving it empty
        /// shows an alert and sends nothing. ItemID is set only on the path that goes on to send
        /// the request.
        /// </summary>
        private async void EditTabAction(InfoLibraryTab tab)
        {
            try
            {
                var promptConfig = new PromptConfig
                {
                    InputType = Acr.UserDialogs.InputType.Name,
                    CancelText = "Cancel",
                    OkText = "Save",
                    IsCancellable = true,
                    Title = "Edit Tab Name",
                    Placeholder = tab.Name,
                    MaxLength = 50
                };

                var promptResult = await UserDialogs.Instance.PromptAsync(promptConfig);

                if (!promptResult.Ok)
                    return;

                var editTabRequest = new EditTabRequest();

                if (!string.IsNullOrEmpty(promptResult.Text))
                {
                    editTabRequest.Name = promptResult.Text;
                    editTabRequest.ItemID = tab.ItemID;
                }

                else
                {
                    UserDialogs.Instance.Alert(
                        "New tab name must not be empty."
                    );
                    return;
                }

                var editTabResult = await EditTab(editTabRequest);
                await HandleEditTabResult(editTabResult);

            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        /// <summary>
        /// Nothing is deleted unless the user confirms. The request uses the tab's ItemID as its
        /// TabID, and the result, null included, is passed to HandleDeleteTabResult.
        /// </summary>
        private async void DeleteTabAction(InfoLibraryTab tab)
        {
            try
            {
                var confirmConfig = new ConfirmConfig
                {
                    Title = "Confirm delete",
                    Message = "Are you sure you want to delete this tab?",
                    OkText = "Delete"
                };

                var confirmed = await UserDialogs.Instance.ConfirmAsync(confirmConfig);

                if (!confirmed)
                {
                    return;
                }

                var deleteTabRequest = new DeleteTabRequest
                {
                    TabID = tab.ItemID,
                };

                var deleteTabResult = await DeleteTab(deleteTabRequest);
                await HandleDeleteTabResult(deleteTabResult);

            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
            }
        }

        #endregion
    }
}
