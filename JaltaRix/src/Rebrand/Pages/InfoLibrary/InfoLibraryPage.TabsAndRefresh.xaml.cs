/*
 * Drives the Info Library page's tab picker, its reload cycle and the add, rename and delete tab
 * actions. Reloads are gated by the shared RefreshCards flag: callers set it to true, and
 * RefreshCollectionData or RefreshPage clear it after calling ResetViewModelData, so a second call
 * does nothing until the flag is set again. Before a reload, both detach the picker's
 * SelectedIndexChanged handler, so rebinding tabs does not act as a user tab change. Popups report
 * back through their Disappearing events, which read a success flag on the popup before refreshing
 * or renaming. Failures in these handlers are sent to Raygun instead of being rethrown.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Resx;
using JaltaRix.Rebrand.Pages.IntroPopups;
using JaltaRix.Rebrand.ViewModels.Features.InfoLibrary;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Pickers;
using ALRITRA.Core.DTOs.InfoLibrary;
using ALRITRA.Core.DTOs.InfoLibrary.Requests;
using ALRITRA.Core.DTOs.InfoLibrary.Results;
using ALRITRA.Core.Models;
using ALRITRA.Core.Models.InfoLibrary;
using Xamarin.Essentials;
using Xamarin.Forms;
using JaltaRix.Rebrand.Xaml.Components;
using Page = Xamarin.Forms.Page;
using ToastBar = JaltaRix.Rebrand.Xaml.Components.ToastBar;

namespace JaltaRix.Rebrand.Pages.InfoLibrary
{
    public partial class InfoLibraryPage 
    {
        public void FillTabPicker()
        {
            try
            {
                // The picker's items and selection are UI state, so all of this work runs on the
                // main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // InsertAllCardsTab runs first so that the All Cards tab is part of
                    // InfoLibraryTabs before the list is bound and searched.
                    InsertAllCardsTab();
                    if (ViewModel.InfoLibraryTabs.Count > 0)
                    {
                        InfoLibraryTabDropdown.PickerControl.ItemsSource = ViewModel.InfoLibraryTabs;
                        InfoLibraryTabDropdown.PickerControl.ItemDisplayBinding = new Binding("Name");
                    }

                    // A null CurrentTab is replaced first, because the ItemID lookup below reads
                    // CurrentTab.ItemID.
                    ViewModel.CurrentTab = ViewModel.CurrentTab == null ? AllCardsTab : ViewModel.CurrentTab;
                    
                    // If no tab has the current tab's ItemID, for example when a remembered tab is
                    // gone after a reload, the selection falls back to the All Cards tab.
                    ViewModel.CurrentTab = ViewModel.InfoLibraryTabs.FirstOrDefault(x =>
                        x.ItemID == ViewModel.CurrentTab.ItemID) ?? AllCardsTab;
                    // The match found above comes from InfoLibraryTabs itself, so IndexOf finds it
                    // by reference. If AllCardsTab is not in the list, IndexOf returns -1.
                    var index = ViewModel.InfoLibraryTabs.IndexOf(ViewModel.CurrentTab);

                    InfoLibraryTabDropdown.PickerControl.SelectedIndex = index;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        
        private void SetSearchActive(bool value)
        {
            try
            {
                SearchActive = value;
                // RefreshCards is set here because RefreshCollectionData returns at once without
                // it, and the search change would not reload any cards.
                RefreshCards = true;
                RefreshCollectionData();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task RefreshPageAndSelectTabAsync(bool navigateToNewTab, string newTabName)
        {
            // The refresh only happens when both conditions hold. A false flag or an empty tab
            // name leaves the page as it is.
            if (navigateToNewTab && !string.IsNullOrEmpty(newTabName))
            {
                // The flag is set before GetTabsAsync so that the RefreshPage call after it is not
                // skipped.
                RefreshCards = true;
                // The handler is removed while GetTabsAsync reloads the tabs, so picker changes
                // made during the reload do not trigger tab selection.
                InfoLibraryTabDropdown.PickerControl.SelectedIndexChanged -= PickerControl_SelectedIndexChanged;
                await GetTabsAsync(navigateToNewTab, newTabName);
                RefreshPage();
            }
        }

        private void SetInfoLibraryLoading(bool isLoading)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Loading hides the card list and action bar and shows the loading view. Passing
                // false reverses all three.
                InfoLibraryCardCollection.IsVisible = !isLoading;
                InfoLibraryLoadingView.IsVisible = isLoading;
                actionBar.IsVisible = !isLoading; 

                // The empty view is only hidden when loading starts. When loading ends, it stays
                // hidden until SetInfoLibraryNoCardsView is called elsewhere.
                if (EmptyView.IsVisible && isLoading)
                {
                    SetInfoLibraryNoCardsView(false);
                }
            });
        }

        public void RefreshCollectionData()
        {
            try
            {
                // Without this check, repeated triggers would reload the cards again. The flag is
                // cleared below, so only the first call after it is set does any work.
                if (!RefreshCards)
                {
                    return;
                }
            
                InfoLibraryTabDropdown.PickerControl.SelectedIndexChanged -= PickerControl_SelectedIndexChanged;
                // Only the card area shows a loading state here. RefreshPage puts the whole page
                // into PageState.Loading instead.
                SetInfoLibraryLoading(true);
                ResetViewModelData();
                RefreshCards = false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public void RefreshPage()
        {
            try
            {
                // This uses the same RefreshCards gate as RefreshCollectionData, but the whole
                // page enters the loading state rather than just the card area.
                if (!RefreshCards)
                {
                    return;
                }
               
                InfoLibraryTabDropdown.PickerControl.SelectedIndexChanged -= PickerControl_SelectedIndexChanged;
                SetPageState(PageState.Loading, true);
                ResetViewModelData();
                RefreshCards = false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void ViewRefresher_OnRefreshing(object sender, EventArgs e)
        {
            // The refresher calls ResetViewModelData directly, so it skips the RefreshCards gate
            // and does not detach the picker handler.
            ResetViewModelData();
        }

        private async void InfoButton_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                InfoLibraryInfoPopup page = new InfoLibraryInfoPopup();
                await ShowPopupPageAsync(page);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void AddNewCardAsync(object sender, EventArgs e)
        {
            try
            {
                // The page passes itself and the current tab, so the new card is created against
                // the tab that is selected now.
                await PushSubPageAsync(new CreateCardPage(this, ViewModel.CurrentTab));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void AddNewTabAsync(object sender, EventArgs e)
        {
            try
            {
                AddNewTabPopup page = new AddNewTabPopup();
                // The result is read when the popup disappears, because ShowPopupPageAsync is not
                // used to return whether a tab was created.
                page.Disappearing += AddNewTabDisappearingAsync;
                await ShowPopupPageAsync(page);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void AddNewTabDisappearingAsync(object sender, EventArgs e)
        {
            try
            {
                AddNewTabPopup page = sender as AddNewTabPopup;
                // Closing the popup without creating a tab shows no toast and causes no refresh.
                if (page.TabCreatedSuccessfully)
                {
                    await ToastBar.ShowAsync("Tab created successfully", millisecondsDuration: 3000);
                    // The new tab's name is passed on so that the reload can select that tab.
                    await RefreshPageAndSelectTabAsync(true, page.TabName);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void GetStartedClicked()
        {
            try
            {
                this.SetPageState(PageState.Loading, true);
                // The welcome is marked as viewed before the data request, so the flag is stored
                // even if GetDataFromAPI fails.
                AppSettings.HasViewedInfoLibraryWelcome = true;
                GetDataFromAPI();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void DisconnectedView_RefreshEvent(object sender, EventArgs e)
        {
            // The flag is set first because RefreshPage returns at once without it.
            RefreshCards = true;
            RefreshPage();
        }

        private void TabOptions_Clicked(object sender, EventArgs e)
        {
            // The All Cards tab cannot be edited or deleted, so tapping the options button there
            // does nothing.
            if (ViewModel.CurrentTab.ItemID != AllCardsTab.ItemID)
            {
                var editTabLabel = "Edit Tab";
                var deleteTabLabel = "Delete Tab";
                var closeLabel = "Close";
                var config = new ActionSheetConfig()
                    .SetTitle(AppResources.InfoLibraryTabOptionsTitle)
                    .SetCancel(closeLabel)
                    .Add(editTabLabel, () => { OpenEditTabAsync(); })
                    .Add(deleteTabLabel, () => { OpenDeleteTabModalAsync(); });
                UserDialogs.Instance.ActionSheet(config);
            }
        }

        private async void OpenEditTabAsync()
        {
            // The All Cards guard is checked again because this method can be called apart from
            // the action sheet.
            if (ViewModel.CurrentTab.ItemID != AllCardsTab.ItemID)
            { 
                RenameTabPopup page = new RenameTabPopup(ViewModel.CurrentTab);
                page.Disappearing += EditTabDisappearingAsync;
                await ShowPopupPageAsync(page);
            }
        }

        private async Task HandleDeleteTabResultAsync(DeleteTabResult result)
        {
            try
            {
                if (result.Success)
                {
                    await ToastBar.ShowAsync("Tab deleted successfully", millisecondsDuration: 3000);
                    SetPageState(PageState.Loading, true);
                    // The deleted tab can no longer be shown, so the selection moves to All Cards.
                    // A new request for that tab is built with an empty search term, which drops
                    // any previous search.
                    ViewModel.CurrentTab = AllCardsTab;
                    Request = new GetAllCardsRequest
                    {
                        TabID = ViewModel.CurrentTab.ItemID,
                        SearchTerm = ""
                    };

                    // RefreshPage only reloads when RefreshCards is true, so the flag is set just
                    // before the call.
                    RefreshCards = true;
                    RefreshPage();
                    return;
                }

                // TabNotFound gets its own title and text. Any other error code uses the generic
                // delete error messages.
                var isTabNotFoundError = result.ErrorCode == DeleteTabError.TabNotFound;
                var errorTitle = isTabNotFoundError
                    ? AppResources.InfoLibraryTabDeleteErrorTitle
                    : AppResources.InfoLibraryTabDeleteGenericErrorTitle;
                var errorText = isTabNotFoundError
                    ? AppResources.InfoLibraryTabDeleteErrorText
                    : AppResources.InfoLibraryTabDeleteGenericErrorText;

                ShowErrorAlert(errorTitle, errorText);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }


        private async void OpenDeleteTabModalAsync()
        {
            try
            {
                if (ViewModel.CurrentTab.ItemID != AllCardsTab.ItemID)
                {
                    var btLabelName = "Delete";
                    var config = new ConfirmConfig
                    {
                        Title = "Confirm delete",
                        Message = "Are you sure you want to delete this tab?",
                        OkText = btLabelName
                    };

                    // The confirmation dialog is shown before any tab is deleted.
                    var shouldConfirmDelete = await UserDialogs.Instance.ConfirmAsync(config);

                    // Cancelling the dialog ends the method before any delete request is sent.
                    if (!shouldConfirmDelete) return;

                    var deleteRequest = new DeleteTabRequest
                    {
                        TabID = ViewModel.CurrentTab.ItemID
                    };
                    // The delete request carries the ID of the tab that was current when the
                    // dialog opened, and the result is handled only after the request finishes.
                    var result = await DeleteTabAsync(deleteRequest);
                    await HandleDeleteTabResultAsync(result);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void EditTabDisappearingAsync(object sender, EventArgs e)
        {
            try
            {
                RenameTabPopup page = sender as RenameTabPopup;
                // The popup's TabRenamedSuccessfully flag decides the outcome, so closing it
                // without renaming changes nothing.
                if (page.TabRenamedSuccessfully)
                {
                    await ToastBar.ShowAsync("Tab renamed successfully", millisecondsDuration: 3000);
                    // The rename is applied to the page with RenameTab, using the popup's tab and
                    // new name, rather than by reloading the page.
                    RenameTab(page.NewTabName, page.Tab);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
    }
}
