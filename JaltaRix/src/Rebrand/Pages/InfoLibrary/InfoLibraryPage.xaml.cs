/*
 * Shows the info library as cards grouped into tabs, with search, filter and sort, and moves the
 * page through loading, welcome, error, disconnected and loaded views. One GetAllCardsRequest
 * holds the tab, search term, filter and sort, and every card fetch sends it. The filter and sort
 * popups get that same object, so their edits feed the next fetch. Loading fetches the tabs and
 * then the cards, and ProcessViewModelData_Async turns the card DTOs into view models flagged as
 * new or updated. Popup and detail-page closes, tab changes and OnAppearing start a reload; the
 * popup handlers and OnAppearing do so only while RefreshCards is true.
 */
using AutoMapper;
using JaltaRix.Data;
using JaltaRix.Rebrand.ViewModels.Features.InfoLibrary;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Pickers;
using JaltaRix.Resx;
using JaltaRix.Services.Api;
using Microsoft.Extensions.DependencyInjection;
using ALRITRA.Core.DTOs.InfoLibrary;
using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using ALRITRA.Core.DTOs.InfoLibrary.Results;
using ALRITRA.Core.Models.InfoLibrary;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoLibraryPage : BasePage<InfoLibraryPageViewModel>
    {
        /// <summary>
        /// Resolved from the app-wide service provider in the constructor; all tab and card API
        /// calls go through it.
        /// </summary>
        private readonly InfoLibraryApiService _infoLibraryApiService;
        /// <summary>
        /// Shared card query state: it is handed by reference to the filter and sort popups, and
        /// GetCardsAsync sends it as is, so whatever the page or a popup last set is what the next
        /// fetch uses.
        /// </summary>
        private GetAllCardsRequest Request { get; set; }
        /// <summary>
        /// Gate for reloads: OnAppearing and the popup-close handlers do nothing unless this is
        /// true, and OnAppearing clears it after resetting.
        /// </summary>
        public bool RefreshCards { get; set; }
        /// <summary>
        /// Together with FilterActive, tells DetermineView whether zero cards means an empty
        /// library or an empty search or filter result.
        /// </summary>
        private bool SearchActive { get; set; }
        private bool FilterActive { get; set; }

        public InfoLibraryPage() : base(usePageState: true)
        {
            _infoLibraryApiService = Startup.ServiceProvider.GetService<InfoLibraryApiService>();

            InitializeComponent();

            // Built before InitPage because InitPage can start the data load, and GetCardsAsync
            // sends this request with the current tab's ID.
            Request = new GetAllCardsRequest()
            {
                TabID = ViewModel.CurrentTab.ItemID,
                SearchTerm = string.Empty
            };

            InitPage();
        }

        protected override void InitViewModel()
        {
            ViewModel = new InfoLibraryPageViewModel();
        }

        /// <summary>
        /// Gets Info Library Data.
        /// </summary>
        ///
        /// <returns>Retrieves Data and Sets View to Result State.</returns>
        public async override Task<bool> GetViewModelDataFromApi_Async()
        {
            // The first load and the reset both run the same tabs-then-cards fetch.
            return await GetTabsAndCardsDataAsync();
        }

        /// <summary>
        /// Resets and Refreshes Info Library Data.
        /// </summary>
        ///
        /// <returns>Resets Data and Sets View to Result State.</returns>
        public async override Task<bool> ResetViewModelDataFromApi_Async()
        {
            return await GetTabsAndCardsDataAsync();
        }

        protected override void SetLoadingState()
        {
            // Each state setter makes exactly one of the five views visible; only the loaded state
            // shows the header info icon.
            LoadingView.IsVisible = true;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;
            PageHeader.InfoIconIsVisible = false;
        }

        protected override void SetLoadedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = true;
            // Stops the pull-to-refresh spinner once data is shown.
            ViewRefresher.IsRefreshing = false;
            PageHeader.InfoIconIsVisible = true;
        }

        protected override void SetWelcomeState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = true;
            // The welcome video source is set each time the welcome state is entered.
            WelcomeView.SetVideoSource();
            FeatureView.IsVisible = false;
            PageHeader.InfoIconIsVisible = false;
        }

        protected override void SetDisconnectedState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = false;
            DisconnectedView.IsVisible = true;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;
            PageHeader.InfoIconIsVisible = false;
        }

        protected override void SetErrorState()
        {
            LoadingView.IsVisible = false;
            ErrorView.IsVisible = true;
            DisconnectedView.IsVisible = false;
            WelcomeView.IsVisible = false;
            FeatureView.IsVisible = false;
            PageHeader.InfoIconIsVisible = false;
        }

        protected override void InitPage()
        {
            // Until the welcome has been viewed, the page stays on the welcome view and the return
            // skips the API load entirely.
            if (AppSettings.HasViewedInfoLibraryWelcome == false)
            {
                SetPageState(Xaml.Controls.PageState.Welcome, true);
                return;
            }

            SetPageState(Xaml.Controls.PageState.Loading, true);
            GetDataFromAPI();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // Reloads only when something set RefreshCards. If ResetViewModelData throws, the
                // flag is not cleared, so the next appearance tries again.
                if (RefreshCards == false)
                    return;

                ResetViewModelData();
                RefreshCards = false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Builds / Rebuilds InfoLibraryPage Information and Visual Elements depending on whether update.
        /// </summary>
        ///
        /// <param name="isUpdate">Boolean (Optional): Flag as to whether InfoLibraryPage UI is updating or not.</param>
        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            SetInfoLibraryLoading(false);
            InfoLibraryCardCollection.ItemsSource = ViewModel.DisplayLibraryCards;
            this.InfoLibraryTabDropdown.PickerControl.SelectedIndexChanged += PickerControl_SelectedIndexChanged;
            this.InfoLibraryTabLabel.Text = ViewModel.CurrentTab.Name;
            // SelectedItem may be null when nothing is picked; the null-conditional then leaves
            // the dropdown text null.
            var selectedTab = (InfoLibraryTab)InfoLibraryTabDropdown.PickerControl.SelectedItem;
            InfoLibraryTabDropdown.SelectedItemText = selectedTab?.Name;
            DetermineView();
        }

        private void DetermineView()
        {
            // With zero cards and neither search nor filter active, the no-cards view shows; with
            // either active, the empty-results view shows instead. Any cards hide both.
            if (ViewModel.DisplayLibraryCards.Count == 0)
            {
                if (SearchActive == false && FilterActive == false)
                {
                    SetInfoLibraryNoCardsView(true);
                }
                else
                {
                    SetInfoLibraryEmptyResultsView(true);
                }
            }
            else
            {
                SetInfoLibraryNoCardsView(false);
                SetInfoLibraryEmptyResultsView(false);
            }
        }

        private void SetInfoLibraryEmptyResultsView(bool isVisible)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // A filter with no search shows the filter message. Any search, with or without a
                // filter, shows the search message. For example, searching "school" on a tab named
                // "Medical" fills the labels with "school", " in " and "Medical", while on
                // AllCardsTab the prefix and tab name stay blank.
                if (FilterActive == true && SearchActive == false)
                {
                    EmptyFilterResultLabel.IsVisible = isVisible;
                    EmptySearchLabel.IsVisible = !isVisible;
                }
                else
                {
                    EmptyFilterResultLabel.IsVisible = !isVisible;
                    EmptySearchLabel.IsVisible = isVisible;

                    SearchKeywordLabel.Text = Request.SearchTerm;
                    SearchTabPrefix.Text = ViewModel.CurrentTab == AllCardsTab ? string.Empty : " in ";
                    SearchTab.Text = ViewModel.CurrentTab == AllCardsTab ? string.Empty : ViewModel.CurrentTab.Name;
                }
                // This container's visibility decides whether either message is seen, so the label
                // toggles above matter only while it is shown.
                EmptySearchView.IsVisible = isVisible;
            });
        }

        private void SetInfoLibraryNoCardsView(bool isVisible)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // When the empty view shows, the tab dropdown appears only if more than one tab
                // exists. For example, a single tab with no cards hides it. When the empty view is
                // hidden, the expression yields true, so the dropdown shows.
                TabDropDownLayout.IsVisible = isVisible ? ViewModel.InfoLibraryTabs.Count > 1 : !isVisible;
                InfoLibraryView.IsVisible = !isVisible;
                EmptyView.IsVisible = isVisible;
                // The ellipsis button is hidden on the all-cards tab, compared by ItemID rather
                // than by reference.
                btnEllipsis.IsVisible = !(ViewModel.CurrentTab.ItemID == AllCardsTab.ItemID);
            });
        }

        /// <summary>
        /// Invoked upon InfoLibraryTab Dropdown selection.
        /// </summary>
        ///
        /// <param name="sender">Object: Tab Dropdown Picker.</param>
        /// <param name="args">EventArgs: Event.</param>
        private void PickerControl_SelectedIndexChanged(object sender, EventArgs args)
        {
            try
            {
                // SetChosenTab returns early on a null tab, so an empty selection does nothing.
                SetChosenTab((InfoLibraryTab)InfoLibraryTabDropdown.PickerControl.SelectedItem);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Opens Filter Action.
        /// </summary>
        ///
        /// <param name="sender">Object: Calling Object.</param>
        /// <param name="e">EventArgs: Event.</param>
        private async void FilterAction_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The popup receives this page and the shared Request; when it closes,
                // FilterPopup_Disappearing decides whether to reload.
                var filterPopup = new InfoLibraryCardFilterPopup(this, Request);
                filterPopup.Disappearing += FilterPopup_Disappearing;
                await ShowPopupPageAsync(filterPopup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }


        /// <summary>
        /// Opens Sorting Action.
        /// </summary>
        ///
        /// <param name="sender">Object: Calling Object.</param>
        /// <param name="e">EventArgs: Event.</param>
        async void SortingAction_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                var sortPopup = new InfoLibraryCardSortingPopup(this, Request);
                sortPopup.Disappearing += SortByPopup_Disappearing;
                await ShowPopupPageAsync(sortPopup);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }



        /// <summary>
        /// Encapsulates Business logic for Enter Text
        ///
        /// </summary>
        /// <param name="searchTerm">String To Be Searched</param>
        private void SearchEntry_Completed(string searchTerm)
        {
            try
            {
                // Both branches store the term. An empty term only clears the flag, while a
                // non-empty one goes through SetSearchActive(true).
                if (string.IsNullOrEmpty(searchTerm))
                {
                    Request.SearchTerm = searchTerm;
                    SearchActive = false;
                }
                else
                {
                    Request.SearchTerm = searchTerm;
                    SetSearchActive(true);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Encapsulates Business logic for Clearing Text
        ///
        /// </summary>
        private void ClearSearchEntry_Clicked()
        {
            try
            {
                Request.SearchTerm = string.Empty;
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
                // When the popup closed without setting RefreshCards, the sort icon, label and
                // cards stay as they were.
                if (RefreshCards == false)
                    return;

                // Icon and label updates are queued to the main thread; RefreshCollectionData is
                // then called without waiting for them.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The toolbar icon picks ascending only for ASC; any other SortBy value,
                    // including None, gives the descending icon.
                    actionBar.ActionItem3ResourceId = Request.SortBy == SortCardsBy.ASC ? "sorting-ascending-purple.svg" : "sorting-descending-purple.svg";
                    DisplaySorting(true, Request.SortBy);
                });

                RefreshCollectionData();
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
                if (RefreshCards == false)
                    return;

                // Data refresh is requested first, then the filter label and FilterActive are
                // updated from the request's FilterBy.
                RefreshCollectionData();
                DisplayFilter(Request.FilterBy);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void DisplaySorting(bool isVisible, SortCardsBy sort)
        {
            try
            {
                SortingLayout.IsVisible = isVisible;

                // ASC is labelled as oldest first and DESC as newest first; None or any other
                // value clears the label.
                AppliedSortLabel.Text = sort switch
                {
                    SortCardsBy.ASC => AppResources.InfoLibraryCardSortingOldestText,
                    SortCardsBy.DESC => AppResources.InfoLibraryCardSortingNewestText,
                    _ => string.Empty,
                };

                DisplaySortOrFilterLayout();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

        }

        private void DisplaySortOrFilterLayout()
        {
            // The combined bar shows while either the sort or the filter part is visible, so it is
            // recomputed after every change to either.
            FilterAndSortLayout.IsVisible = SortingLayout.IsVisible || FilterLayout.IsVisible;
        }

        private void DisplayFilter(FilterCardsBy filter)
        {
            try
            {
                // None clears FilterActive, which DetermineView and SetInfoLibraryEmptyResultsView
                // use to choose the empty message.
                if (filter == FilterCardsBy.None)
                {
                    FilterActive = false;
                    FilterLayout.IsVisible = false;
                }
                else
                {
                    FilterActive = true;
                    FilterLayout.IsVisible = true;

                    switch (filter)
                    {
                        case FilterCardsBy.Shared:
                            AppliedFilterLabel.Text = AppResources.InfoLibraryCardFilterSharedText;
                            break;
                        case FilterCardsBy.Private:
                            AppliedFilterLabel.Text = AppResources.InfoLibraryCardFilterPrivateText;
                            break;
                        case FilterCardsBy.MyCards:
                            AppliedFilterLabel.Text = AppResources.InfoLibraryCardFilterMyCardsText;
                            break;
                        case FilterCardsBy.CoparentsCards:
                            // Reads cached initials; if none are cached, the label keeps whatever
                            // text it had before.
                            var displayedCoparentName = App.GetMemoryCache<string>("_coparentInitials");
                            if (!string.IsNullOrEmpty(displayedCoparentName))
                                AppliedFilterLabel.Text = displayedCoparentName + "'s shared cards";
                            break;
                    }
                }

                DisplaySortOrFilterLayout();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ClearAllFilters(object sender, EventArgs e)
        {
            // Resets both filter and sort on the shared request, hides their labels, and sets
            // RefreshCards before RefreshCollectionData, the same flag that OnAppearing and the
            // popup handlers check.
            Request.FilterBy = FilterCardsBy.None;
            Request.SortBy = SortCardsBy.None;
            DisplayFilter(Request.FilterBy);
            DisplaySorting(false, Request.SortBy);
            RefreshCards = true;
            RefreshCollectionData();
        }


        private async void InfoLibraryCardCollection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Also catches the event raised when SelectedItem is cleared below, which arrives
                // with an empty selection.
                if (e.CurrentSelection == null || e.CurrentSelection.Count == 0)
                    return;

                var card = e.CurrentSelection.FirstOrDefault() as InfoLibraryCardViewModel;

                // Clearing the selection lets the same card be tapped again later.
                InfoLibraryCardCollection.SelectedItem = null;

                bool newCard = card.IsNew || card.IsUpdated;

                // A new or updated card owned by another user opens by ItemID. Any other card
                // opens from the view model already held.
                CardDetailsPage iLibCardDetailsPage = card.UserID != AppSettings.UserID && newCard
                                                      ? new CardDetailsPage(this, card.ItemID)
                                                      : new CardDetailsPage(this, card);

                // Closing the details page always requests a collection refresh, with no
                // RefreshCards check.
                iLibCardDetailsPage.Disappearing += DetailsPage_Disappearing;
                await PushSubPageAsync(iLibCardDetailsPage);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void DetailsPage_Disappearing(object sender, EventArgs e)
        {
            RefreshCollectionData();
        }

        private async Task<bool> GetTabsAndCardsDataAsync()
        {
            // The two fetches run one after the other, and cards are fetched even if tabs failed;
            // the result is true only when both succeed.
            var tabsSuccess = await GetTabsAsync();
            var cardsSuccess = await GetCardsAsync();

            return tabsSuccess && cardsSuccess;
        }

        private async Task<bool> GetCardsAsync()
        {
            try
            {
                // The list is cleared before the call, so a failed or throwing call leaves no
                // cards rather than stale ones.
                ViewModel.InfoLibraryCards.Clear();

                var result = await _infoLibraryApiService.GetAllCardsAsync(Request);

                if (result.Success == false)
                    return result.Success;

                ViewModel.InfoLibraryCards.AddRange(result.Value);

                return result.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        private async Task<bool> GetTabsAsync(bool navigateToNewTab = false, string newTabName = null)
        {
            try
            {
                // Cleared up front for the same reason as the cards: on failure the tab list is
                // left empty.
                ViewModel.InfoLibraryTabs.Clear();

                var result = await _infoLibraryApiService.GetTabsAsync();

                if (result.Success == false)
                    return false;

                ViewModel.InfoLibraryTabs.AddRange(result.Value);

                // When a newly created tab name is given, the tab with that name becomes current
                // and the request's TabID is updated. First throws if no tab has that name, which
                // the catch turns into false. This path returns before FillTabPicker runs.
                if (navigateToNewTab == true && string.IsNullOrEmpty(newTabName) == false)
                {
                    var currentTab = ViewModel.InfoLibraryTabs.First(x => x.Name == newTabName);
                    ViewModel.CurrentTab = currentTab;
                    Request.TabID = ViewModel.CurrentTab.ItemID;
                    return result.Success;
                }

                FillTabPicker();

                return result.Success;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        private async Task<DeleteTabResult> DeleteTabAsync(DeleteTabRequest request)
        {
            try
            {
                // Any exception is reported and turned into a null result, so callers must check
                // for null.
                var result = await _infoLibraryApiService.DeleteTabAsync(request);

                return result;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return null;
            }
        }

        /// <summary>
        /// Decides how data should Be Displayed.
        /// </summary>
        ///
        /// <param name="isUpdate">Boolean (Optional) Flag as to whether View is Updating or building anew.</param>
        /// <param name="isReset">Boolean (Optional) Flag as to whether View is Resetting or updating.</param>
        ///
        /// <returns>Returns Asynchronous Task.</returns>
        public override Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            // Each card DTO is mapped through the app-wide mapper into a card view model before
            // the flags are set.
            var cards = ViewModel.InfoLibraryCards.Select(cardDto => App.Mapper.Map<InfoLibraryCardViewModel>(cardDto)).ToList();

            foreach (var card in cards)
            {
                // A card counts as new when it was never viewed (no ViewedWhen) or ViewedWhen is
                // DateTimeOffset.MinValue.
                if (card.ViewedWhen.HasValue)
                    card.IsNew = card.ViewedWhen.Value == DateTimeOffset.MinValue ? true : false;
                else
                    card.IsNew = true;

                // Updated means both dates exist and the update is later. For example, viewed at
                // 10:00 and updated at 11:00 gives true. A missing ViewedWhen gives false even
                // though the card is new.
                card.IsUpdated = card.UpdatedWhen.HasValue && card.ViewedWhen.HasValue
                                 ? card.UpdatedWhen.Value > card.ViewedWhen.Value
                                 : false;
            }

            // A fresh collection replaces the old one, so SetOrUpdatePage_UI reassigns ItemsSource
            // to show it.
            ViewModel.DisplayLibraryCards = new ObservableCollection<InfoLibraryCardViewModel>(cards);

            return Task.CompletedTask;
        }

        public void SetChosenTab(InfoLibraryTab tab)
        {
            try
            {
                if (tab == null)
                    return;

                // CurrentTab is set even when the ID matches, but the request and data are left
                // alone in that case, avoiding a reload of the same tab.
                ViewModel.CurrentTab = tab;

                if (Request.TabID == ViewModel.CurrentTab.ItemID)
                    return;

                Request.TabID = ViewModel.CurrentTab.ItemID;
                RefreshCards = true;
                RefreshCollectionData();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void InsertAllCardsTab()
        {
            // Contains uses InfoLibraryTab's equality; when it reports no match, the all-cards tab
            // is placed at index 0 so it leads the list.
            if (!ViewModel.InfoLibraryTabs.Contains(AllCardsTab))
                ViewModel.InfoLibraryTabs.Insert(0, AllCardsTab);
        }

        private void RenameTab(string newTabName, InfoLibraryTab tab)
        {
            // First throws if no tab has the given ItemID, and nothing here catches it. The list
            // entry and CurrentTab are both renamed, then RefreshCards is set before RefreshPage.
            var currentTab = ViewModel.InfoLibraryTabs.First(x => x.ItemID == tab.ItemID);
            currentTab.Name = newTabName;
            ViewModel.CurrentTab.Name = newTabName;
            RefreshCards = true;
            RefreshPage();
        }
    }
}
