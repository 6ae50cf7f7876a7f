/*
 * Holds the vault browser state: item lists for folders, files, starred items and search results,
 * pending add and remove lists, the current folder and view mode, the selected file, and the
 * paging and sort parameters for the next item fetch. List and parameter properties notify through
 * SetProperty; the plain auto-properties below do not.
 */
using System.Collections.Generic;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Pages.Vault;
using ALRITRA.Core.Models.Vault;
using Xamarin.Essentials;

namespace JaltaRix.Rebrand.ViewModels.Features.Vault
{
    public class VaultPageViewModel : BasePageViewModel
    {
        /// <summary>
        /// Read when each instance builds its default VaultItemsParam, so changing this static
        /// affects only view models created afterwards.
        /// </summary>
        public static int PAGE_SIZE = 25;

        public List<VaultItem> VaultItemsToRemove
        {
            get => _vaultItemsToRemove;
            set => SetProperty(ref _vaultItemsToRemove, value);
        }
        public List<VaultItem> VaultItemsToAdd
        {
            get => _vaultItemsToAdd;
            set => SetProperty(ref _vaultItemsToAdd, value);
        }
        List<VaultItem> _vaultItemsToRemove = new List<VaultItem>();
        List<VaultItem> _vaultItemsToAdd = new List<VaultItem>();

        public List<VaultItem> Folders
        {
            get => _folders;
            set => SetProperty(ref _folders, value);
        }
        public List<VaultItem> Files
        {
            get => _files;
            set => SetProperty(ref _files, value);
        }
        public List<VaultItem> Starred
        {
            get => _starred;
            set => SetProperty(ref _starred, value);
        }
        public List<VaultItem> SearchResults
        {
            get => _searchResults;
            set => SetProperty(ref _searchResults, value);
        }
        List<VaultItem> _folders = new List<VaultItem>();
        List<VaultItem> _files = new List<VaultItem>();
        List<VaultItem> _starred = new List<VaultItem>();
        List<VaultItem> _searchResults = new List<VaultItem>();

        /// <summary>
        /// These auto-properties raise no PropertyChanged when set.
        /// </summary>
        public string SearchTerm { get; set; }
        public string FolderName { get; set; }
        public bool CanLoadMore { get; set; } = true;
        public bool IsSearchView { get; set; }
        public bool IsStarView { get; set; }
        public bool IsTrashView { get; set; }
        public bool LoadMoreEventAttached { get; set; }
        public VaultItem CurrentFolder { get; set; }
        public VaultPage ParentPage { get; set; }
        public VaultQuotaInfo QuotaInfo { get; set; }
        /// <summary>
        /// Paging starts at PageNumber 1, unlike the zero-based Page in the call history view
        /// model, and SortColumn and SortDirection start at their enums' default values. Changing
        /// fields of this object in place raises nothing; only replacing it through
        /// VaultItemsPageParam notifies.
        /// </summary>
        VaultItemsParam _VaultItemsParam =
            new VaultItemsParam 
            {
                PageNumber = 1,
                PageSize = PAGE_SIZE
            };
        public VaultItemsParam VaultItemsPageParam { 
            get => _VaultItemsParam; 
            set => SetProperty(ref _VaultItemsParam, value); 
        }


        /// <summary>
        /// Kept separately from VaultItemsParam.ParentItemID; nothing here copies one into the
        /// other.
        /// </summary>
        int? _parentItemID;
        public int? ParentItemID 
        { 
            get => _parentItemID;
            set => SetProperty(ref _parentItemID, value);
        }

        FileResult _selectedFile;
        public FileResult SelectedFile 
        { 
            get => _selectedFile;
            set => SetProperty(ref _selectedFile, value);
        }
    }

    public class VaultItemsParam
    {
        public int? ParentItemID { get; set; }
        public int PageNumber { get; set; }
        public int PageSize { get; set; }
        public SortColumnEnum SortColumn { get; set; }
        public SortDirectionEnum SortDirection { get; set; }
    }
}
