/*
 * Shows the info library as a list of cards filtered by tab, search text, sort and filter, and
 * reloads it whenever one of those settings changes. One shared GetAllCardsRequest holds those
 * settings and is handed to the sort and filter popups and the tabs page. Data loading fetches
 * tabs and then cards into the view model, turns the cards into view-model items with new and
 * updated flags, and binds them to the collection. The public RefreshCards flag marks that the
 * list must be reloaded. It is checked and cleared when the page reappears or a popup closes. All
 * visibility changes to the loading indicator, list and empty view are queued on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JaltaRix.Data;
using JaltaRix.Pages.InfoLibrary.ViewModel;
using JaltaRix.Pages.Templates;
using JaltaRix.Services.Api;
using JaltaRix.ViewModels.InfoLibrary;
using JaltaRix.TPControls;
using System.Threading.Tasks;
using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using ALRITRA.Core.DTOs.InfoLibrary.Results;
using ALRITRA.Core.Models.InfoLibrary;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.InfoLibrary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoLibraryPage : ViewModelContentPage<InfoLibraryPageViewModel>
    {
        private readonly InfoLibraryApiService _infoLibraryApiService;

        /// <summary>
        /// The only request sent for cards, so every reload uses whatever tab, search term, sort
        /// and filter it holds at that moment, including changes made by the popups and pages it is
        /// passed to.
        /// </summary>
        private GetAllCardsRequest Request { get; set; }
        /// <summary>
        /// Public so that pages and popups given this page can ask for a reload; OnAppearing and
        /// the popup Disappearing handlers reload only while it is true, then reset it.
        /// </summary>
        public bool RefreshCards { get; set; }
        /// <summary>
        /// Also decides which empty-state label is shown: the search one while true, the normal one
        /// otherwise.
        /// </summary>
        private bool SearchActive { get; set; }

        public InfoLibraryPage()
           : base()
        {
            _infoLibraryApiService = Startup.ServiceProvider.GetService<InfoLibraryApiService>();

            // Must come before anything that touches named XAML controls, since they are created
            // here.
            InitializeComponent();

            // The first request starts from the view model's current tab with no search term.
            Request = new GetAllCardsRequest
            {
                TabID = ViewModel.CurrentTab.ItemID,
                SearchTerm = "",
            };

            GetViewModelData();
        }

        protected override void InitViewModel()
        {
            ViewModel = new InfoLibraryPageViewModel();
        }

        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            return await GetTabsAndCardsDataAsync();
        }

        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            return await GetTabsAndCardsDataAsync();
        }

        public override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            // The ObservableCollection constructor copies the items, so the later Clear in
            // GetTabsAsync does not empty the tabs already shown.
            ViewModel.DisplayTabs = new ObservableCollection<InfoLibraryTab>(ViewModel.InfoLibraryTabs);

            var viewModelResult = ViewModel.InfoLibraryCards
                                        .Select(cardDto => App.Mapper.Map<InfoLibraryCardViewModel>(cardDto))
                                        .ToList();

            // A card is new when it was never viewed (ViewedWhen is null or
            // DateTimeOffset.MinValue). It is updated when both dates exist and the update is
            // later. For example, viewed at 10:00 and updated at 11:00 gives IsNew false and
            // IsUpdated true. A ViewedWhen of MinValue with a real UpdatedWhen sets both flags.
            foreach (var card in viewModelResult)
            {
                if (card.ViewedWhen.HasValue)
                {
                    if (card.ViewedWhen.Value == DateTimeOffset.MinValue)
                        card.IsNew = true;
                    else
                        card.IsNew = false;
                }
                else
                {
                    card.IsNew = true;
                }

                card.IsUpdated = card.UpdatedWhen.HasValue && card.ViewedWhen.HasValue &&
                               card.UpdatedWhen.Value > card.ViewedWhen.Value;
            }

            ViewModel.DisplayLibraryCards = new ObservableCollection<InfoLibraryCardViewModel>(viewModelResult);

            return Task.CompletedTask;
        }

        public override void SetOrUpdateView_UI(bool isUpdate)
        {
            // Stops the pull-to-refresh spinner, whichever path started the load.
            ViewRefresher.IsRefreshing = false;

            // Rebinding to the newly built collection replaces the whole list instead of editing
            // it item by item.
            InfoLibraryCardCollection.ItemsSource = ViewModel.DisplayLibraryCards;

            SetInfoLibraryLoadingState(false);

            // The empty state is queued on the main thread after the loading state is cleared, so
            // EmptyView (with its add-card button) stays shown.
            if (ViewModel.DisplayLibraryCards.Count == 0)
                SetInfoLibraryEmptyState();
        }

        /// <summary>
        /// On a failed load the pull-to-refresh spinner is stopped and the empty state is shown in
        /// place of the list.
        /// </summary>
        public override void GetViewModelDataFromApiFailed_UI()
        {
            ViewRefresher.IsRefreshing = false;
            SetInfoLibraryEmptyState();
        }

        //Handle Refreshing stuff
        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // Returns early without a reload unless a change such as a new tab or an opened
                // card set the flag while the page was hidden.
                if (!RefreshCards)
                    return;

                ResetViewModelData();

                // Cleared after the reload call so the next appearance does not reload again.
                RefreshCards = false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #region UI Control Methods

        /// <summary>
        /// Whether loading or not, the empty view is hidden; the list and the loading indicator
        /// always show opposite states.
        /// </summary>
        private void SetInfoLibraryLoadingState(bool value)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                LoadingIndicator.IsVisible = value;
                InfoLibraryCardCollection.IsVisible = !value;
                EmptyView.IsVisible = false;
            });
        }

        /// <summary>
        /// Hides the list and the loading indicator and shows the empty view. The message depends
        /// on SearchActive, and the add-card button is hidden while a search is active.
        /// </summary>
        private void SetInfoLibraryEmptyState()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                LoadingIndicator.IsVisible = false;
                InfoLibraryCardCollection.IsVisible = false;
                EmptyView.IsVisible = true;

                EmptyViewLabel.IsVisible = !SearchActive;
                EmptySearchLabel.IsVisible = SearchActive;

                if (SearchActive)
                    EmptyViewAddCardButton.IsVisible = false;
            });
        }

        private void UpdateTabName(InfoLibraryTab tab)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                TabTitleLabel.Text = tab.Name;
            });
        }

        /// <summary>
        /// Used together with SetViewAllTab, which selects the tab with ItemID 0.
        /// </summary>
        private void UpdateViewAllTabName()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                TabTitleLabel.Text = "View All";
            });
        }

        #endregion

        #region Click Listeners

        private async void CreateToolBarItem_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                await PushNavigationPage(new CreateCardPage(this, ViewModel.CurrentTab));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void SortByButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The popup gets this page and the shared Request. The Disappearing handler then
                // decides whether anything changed.
                var sortByPopup = new SortByPopup(this, Request);
                sortByPopup.Disappearing += SortByPopup_Disappearing;
                await ShowPopupPageAsync(sortByPopup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Second entry point that opens the same sort popup.
        /// </summary>
        private void Sort_Clicked(object sender, EventArgs e)
        {
            SortByButton_Clicked(sender, e);
        }

        private async void InfoLPage_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                await PushNavigationPage(new CardPage(this, (InfoLibraryCardViewModel)e.Item));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void FilterByButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var filterByPopup = new FilterByPopup(this, Request);
                filterByPopup.Disappearing += FilterPopup_Disappearing;
                await ShowPopupPageAsync(filterByPopup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void TabsButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await PushNavigationPage(new TabsPage(this, Request, ViewModel.DisplayTabs));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SearchEntry_Completed(object sender, EventArgs e)
        {
            try
            {
                // Non-empty text starts a search and reloads. Empty text only stores the term and
                // marks search inactive, with no reload here.
                if (!string.IsNullOrEmpty(SearchEntry.Text))
                {
                    SetSearchActive(true);
                }
                else
                {
                    Request.SearchTerm = SearchEntry.Text;
                    SearchActive = false;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ClearSearchEntry_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Clearing the entry first means SetSearchActive(false) sends an empty search
                // term.
                SearchEntry.Text = "";
                SetSearchActive(false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SortByPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                // Closing the popup without a change leaves RefreshCards false, so nothing is
                // reloaded.
                if (!RefreshCards)
                    return;

                // The sort button is highlighted only for the ByName and ByUpdatedWhen orders; any
                // other order leaves it transparent.
                SortByButton.BackgroundColor = Request.SortBy == SortCardsBy.ByName || Request.SortBy == SortCardsBy.ByUpdatedWhen
                    ? Color.FromHex("#d1ede3") : Color.Transparent;

                ResetViewModelData();

                RefreshCards = false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void FilterPopup_Disappearing(object sender, EventArgs e)
        {
            try
            {
                if (!RefreshCards)
                    return;

                // The filter button is highlighted whenever any filter other than NoFilter is set.
                FilterByButton.BackgroundColor = Request.FilterBy != FilterCardsBy.NoFilter
                                                                ? Color.FromHex("#d1ede3") : Color.Transparent;

                ResetViewModelData();

                RefreshCards = false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void InfoLibraryCardCollection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Setting SelectedItem to null below raises this event again with an empty
                // selection, and this check ends that second call.
                if (e.CurrentSelection == null || e.CurrentSelection.Count == 0)
                    return;

                var chosenCard = e.CurrentSelection?.FirstOrDefault() as InfoLibraryCardViewModel;
                // Clearing the selection lets the same card be chosen again later.
                InfoLibraryCardCollection.SelectedItem = null;

                // A new or updated card from another user is opened by its ItemID and flags a
                // reload, so its new or updated flags can change once the page reappears. Cards
                // owned by the current user, and cards already seen, open from the view-model item
                // they came from.
                if (chosenCard.IsNew || chosenCard.IsUpdated) 
                {
                    if (chosenCard.UserID != AppSettings.UserID)
                    {
                        RefreshCards = true;
                        await PushNavigationPage(new CardPage(this, chosenCard.ItemID));
                    }
                    else
                    {
                        await PushNavigationPage(new CardPage(this, chosenCard));
                    }
                }
                else
                {
                    await PushNavigationPage(new CardPage(this, chosenCard));
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        /// <summary>
        /// The calls run one after the other. Cards are fetched even if tabs fail, and the result
        /// is true only when both succeed.
        /// </summary>
        private async Task<bool> GetTabsAndCardsDataAsync()
        {
            var tabsSuccess = await GetTabsAsync();
            var cardsSuccess = await GetCardsAsync();

            return tabsSuccess && cardsSuccess;
        }

        private async Task<bool> GetCardsAsync()
        {
            try
            {
                // Clearing first means a failed or throwing call leaves the card list empty rather
                // than stale.
                ViewModel.InfoLibraryCards.Clear();

                // The shared Request supplies the tab, search, sort and filter for this call.
                var getCardsResult = await _infoLibraryApiService.GetAllCardsAsync(Request);

                if (!getCardsResult.Success)
                    return getCardsResult.Success;

                ViewModel.InfoLibraryCards.AddRange(getCardsResult.Value);

                return getCardsResult.Success;

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        private async Task<bool> GetTabsAsync()
        {
            try
            {
                // Cleared before the call, so a failure leaves no tabs in the view model.
                ViewModel.InfoLibraryTabs.Clear();

                var getTabsResult = await _infoLibraryApiService.GetTabsAsync();

                if (!getTabsResult.Success)
                    return false;

                ViewModel.InfoLibraryTabs.AddRange(getTabsResult.Value);

                return getTabsResult.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// The title always follows the chosen tab. A reload is flagged only when the ID differs,
        /// e.g. TabID 5 and picking tab 5 does nothing more, while picking tab 7 sets TabID to 7
        /// and RefreshCards to true.
        /// </summary>
        public void SetChosenTab(InfoLibraryTab tab)
        {
            try
            {
                ViewModel.CurrentTab = tab;
                UpdateTabName(tab);

                //Only Reset Cards if tab changed
                if (Request.TabID == ViewModel.CurrentTab.ItemID)
                    return;

                Request.TabID = ViewModel.CurrentTab.ItemID;
                RefreshCards = true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void SetViewAllTab()
        {
            try
            {
                // A placeholder tab with ItemID 0 stands for the combined view, titled View All by
                // UpdateViewAllTabName.
                ViewModel.CurrentTab = new InfoLibraryTab { ItemID = 0 };
                UpdateViewAllTabName();

                //Only Reset Cards if tab changed
                if (Request.TabID == ViewModel.CurrentTab.ItemID)
                    return;

                Request.TabID = ViewModel.CurrentTab.ItemID;
                RefreshCards = true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Keeps SearchActive, the request's search term and the clear and search icons in step,
        /// then reloads at once rather than waiting for a flag.
        /// </summary>
        private void SetSearchActive(bool value)
        {
            try
            {
                SearchActive = value;
                Request.SearchTerm = value ? SearchEntry.Text : string.Empty;

                ClearSearchEntry.IsVisible = value;
                SearchIcon.IsVisible = !value;

                ResetViewModelData();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }


        }

        /// <summary>
        /// Pull-to-refresh reloads with the current Request unchanged. SetOrUpdateView_UI or the
        /// failure handler stops the spinner.
        /// </summary>
        private void ViewRefresher_OnRefreshing(object sender, EventArgs e)
        {
            ResetViewModelData();
        }

        private async void InfoButton_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Shows the intro popup for this feature, with its how-to link taken from app
                // settings.
                var page = new VideoPopupPage(new IntroPopupStep("",
                    "Info Library",
                    "Securely share information with your co-parent about your children or create personal cards to keep important details in one place.",
                    AppSettings.InfoLibraryHowToUrl));
                await ShowPopupPageAsync(page);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

        }
    }
}
