/*
 * Runs the fetches that fill this popup's cached vault lists: subfolders, paged files, starred
 * items, search results and allowed attachment extensions. The folder, file and starred fetches
 * read the current folder, page and sort from _vaultItemsPageParam, turned into a request by
 * BuildGetVaultItemsRequest. Search takes a term instead. Each fetch drops trashed entries where
 * it filters them and reorders through SortListByGVI, so folders lead. Results are only stored in
 * fields; nothing here redraws the list, which UpdateListView does from those fields afterwards.
 * Four of the five fetches check connectivity first and report server, connectivity and unexpected
 * failures with alerts, sending exceptions to Raygun.
 */
namespace JaltaRix.Rebrand.Pages.Vault;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using JaltaRix.Interfaces;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.ViewModels.Features.Vault;
using ALRITRA.Core.DTOs.Vault.Requests;

public partial class VaultAttachmentsPopover
{
    /// <summary>
    /// First page of 25 items, newest first, at the root level.
    /// </summary>
    public VaultItemsParam DefaultGetVaultItemsParam()
    {
        // A null ParentItemID marks the root level; BackButton_Clicked sets it back to null when
        // returning there.
        return new VaultItemsParam 
        {
            ParentItemID = null,
            PageNumber = 1,
            PageSize = 25,
            SortColumn = SortColumnEnum.CreatedDate,
            SortDirection = SortDirectionEnum.DESC
        };
    }
    
    private GetVaultItemsParam BuildGetVaultItemsRequest(VaultItemsParam vaultItemsParam)
    {
        // Each call builds a new request, so raising PageNumber on it leaves _vaultItemsPageParam
        // unchanged. Enums become their member names, e.g. CreatedDate and DESC.
        return new GetVaultItemsParam
        {
            PageNumber = vaultItemsParam.PageNumber,
            ParentItemID = vaultItemsParam.ParentItemID,
            PageSize = vaultItemsParam.PageSize,
            SortColumn = vaultItemsParam.SortColumn.ToString(),
            SortDirection = vaultItemsParam.SortDirection.ToString(),
        };
    }

    private async Task FetchFoldersAsync()
    {
        try
        {
            if (DependencyService.Get<IConnectivity>().HasInternetAccess())
            {
                // Asks for the subfolders of whichever folder _vaultItemsPageParam currently
                // points at.
                var folders = await _vaultApiService.GetSubfoldersAsync(_vaultItemsPageParam.ParentItemID);

                if (!folders.Success)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve folders. Please try again.", "OK");
                    // On a failed call _folders keeps its earlier contents.
                    return;
                }

                // Folders come from their own call that is not paged, so all subfolders arrive at
                // once; trashed folders are dropped, and the name ordering is then replaced by
                // SortListByGVI.
                _folders = folders.Value.Where(x => !x.IsTrashed).OrderBy(x => x.Name).ToList();
                _folders = SortListByGVI(_folders);
            }
            else
            {
                // Without a connection no list is changed, so the view keeps showing the last
                // data.
                await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
            }
        }
        catch (Exception e)
        {
            // The exception is reported in the background and replaced by a generic alert, so the
            // caller continues to UpdateListView.
            RaygunHelper.SendInBackground(e);
            await DisplayAlert("Unexpected Error", "An unexpected error has occurred.", "OK");
        }
    }

    private async Task FetchFileItemsAsync(bool loadNextPage = false)
    {
        try
        {
            if (DependencyService.Get<IConnectivity>().HasInternetAccess())
            {
                GetVaultItemsParam getVaultItemsParam = BuildGetVaultItemsRequest(_vaultItemsPageParam);
                if (loadNextPage)
                {
                    // The next page is requested; the stored page number is raised only once the
                    // call succeeds, so a failed page is requested again on the next attempt.
                    getVaultItemsParam.PageNumber += 1;
                }

                // Files are paged, unlike folders: one call returns at most PageSize items of the
                // requested page.
                var vaultItemsResult = await _vaultApiService.GetFileItemsAsync(getVaultItemsParam);

                if (vaultItemsResult.Success)
                {
                    if (loadNextPage)
                    {
                        _vaultItemsPageParam.PageNumber += 1;
                        // Once paging has ended, a successful page still advances PageNumber but
                        // its items are not added.
                        if (_canLoadMore)
                        {
                            // An empty page ends paging and detaches the load-more handler so it
                            // does not fire again.
                            if (vaultItemsResult.Value.Count == 0)
                            {
                                _canLoadMore = false;
                                VaultItemsListView.LoadMoreCommand -= VaultItemsListView_LoadMoreCommand;
                                _loadMoreEventAttached = false;
                                // Returning here skips the re-sort below, leaving _vaultItems as
                                // it was.
                                return;
                            }

                            // With PageSize 25, loading page 2 appends up to 25 more items, so
                            // _vaultItems then holds up to 50.
                            _vaultItems.AddRange(vaultItemsResult.Value.ToList());
                        }
                    }
                    else
                    {
                        // A fresh fetch keeps the current PageNumber rather than resetting it to
                        // 1.
                        _vaultItems = vaultItemsResult.Value.ToList();
                    }
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve vault items. Please try again.", "OK");
                    // Failure keeps both the previous _vaultItems and the stored PageNumber.
                    return;
                }

                // The appended pages are re-sorted as one list, so the whole list follows the
                // current sort rather than page order.
                _vaultItems = SortListByGVI(_vaultItems);
            }
            else
            {
                await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
            }
        }
        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
            await DisplayAlert("Unexpected Error", "An unexpected error has occurred.", "OK");
        }
    }

    /// <summary>
    /// Unlike the other fetches, this one makes no connectivity check and shows no alert; failure
    /// only returns false, leaving _starred as it was.
    /// </summary>
    private async Task<bool> FetchStarredItemsAsync()
    {
        try
        {
            // Reuses the paged request, so the current folder, page number, page size and sort are
            // sent with it.
            GetVaultItemsParam getVaultItemsParam = BuildGetVaultItemsRequest(_vaultItemsPageParam);
            var starredItemsResult = await _vaultApiService.GetStarredItemsAsync(getVaultItemsParam);
            if (!starredItemsResult.Success)
            {
                return false;
            }

            // Trashed items are filtered out before sorting, as with folders.
            _starred = starredItemsResult.Value.Where(x => !x.IsTrashed).ToList();
            _starred = SortListByGVI(_starred);
            return true;
        }
        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
            return false;
        }
    }

    private async Task FetchSearchVaultItemsAsync(string searchTerm)
    {
        try
        {
            if (DependencyService.Get<IConnectivity>().HasInternetAccess())
            {
                // Search results include trashed items, which are removed below; folders are also
                // ordered first here before the full sort.
                var searchResults = await _vaultApiService.GetSearchVaultItemsAsync(searchTerm, false);
                if (searchResults.Success)
                {
                    // This ordering survives only when SortListByGVI leaves the list unchanged;
                    // for a handled sort column it is replaced.
                    _searchResults = searchResults.Value.OrderByDescending(x => x.IsFolder).ToList();
                    // Iterates a snapshot made by ToList, because removing from _searchResults
                    // while enumerating it directly would throw.
                    foreach (var item in _searchResults.Where(x => x.IsTrashed).ToList())
                    {
                        _searchResults.Remove(item);
                    }

                    _searchResults = SortListByGVI(_searchResults);
                }
                else
                {
                    // On failure _searchResults keeps the previous search's items, which
                    // UpdateListView will show.
                    await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve vault items. Please try again.", "OK");
                }
            }
            else
            {
                await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
            }
        }
        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
            await DisplayAlert("Unexpected Error", "An unexpected error has occurred. Our support team has been notified.", "OK");
        }
    }

    private async Task FetchAllowedAttachmentExtensions()
    {
        try
        {
            if (DependencyService.Get<IConnectivity>().HasInternetAccess())
            {
                // The same connectivity check and alert pattern applies, but the result is a list
                // of extension strings.
                var allowedExtensions = await _vaultApiService.GetAllowedAttachmentExtensions();

                if (allowedExtensions.Success)
                {
                    // Cached under this key for 10 minutes, measured from the fetch time, for
                    // other screens to read.
                    App.SetMemoryCache<List<string>>("_allowedFileTypes", allowedExtensions.Value, DateTimeOffset.Now.AddMinutes(10));
                    // The field copy is what this popup uses.
                    _allowedFileTypes = allowedExtensions.Value;
                }
                else
                {
                    // On failure _allowedFileTypes stays as it was, an empty list until a fetch
                    // succeeds.
                    await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to retrieve folders. Please try again.", "OK");
                }
            }
            else
            {
                await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
            }
        }
        catch (Exception e)
        {
            RaygunHelper.SendInBackground(e);
            await DisplayAlert("Unexpected Error", "An unexpected error has occurred.", "OK");
        }
    }
}
