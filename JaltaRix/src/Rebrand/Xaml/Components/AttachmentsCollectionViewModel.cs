/*
 * Holds one attachment entry for binding, either a file identified by a guid string or a vault
 * item identified by an integer id. The constructor used picks the kind and sets IsVaultAttachment
 * to match, and every property writes through SetProperty inherited from BaseViewModel.
 */
using System;
using System.Runtime.CompilerServices;
using JaltaRix.Rebrand.ViewModels;

namespace JaltaRix.Rebrand.Xaml.Components
{
    public class AttachmentsCollectionViewModel : BaseViewModel
    {
        private string _fileName;
        private string _guid;
        /// <summary>
        /// Nullable so that guid-based entries carry no vault id.
        /// </summary>
        private int? _vaultItemID;
        private bool _isVaultAttachment;

        /// <summary>
        /// Leaves VaultItemID null, so callers should read Guid when IsVaultAttachment is false.
        /// </summary>
        public AttachmentsCollectionViewModel(string fileName, string guid)
        {
            FileName = fileName;
            Guid = guid;
            IsVaultAttachment = false;
        }

        /// <summary>
        /// Leaves Guid null; only VaultItemID identifies this entry.
        /// </summary>
        public AttachmentsCollectionViewModel(string fileName, int vaultItemID)
        {
            FileName = fileName;
            VaultItemID = vaultItemID;
            IsVaultAttachment = true;
        }

        public string FileName
        {
            get => _fileName;
            set => SetProperty(ref _fileName, value);
        }

        public string Guid
        {
            get => _guid;
            set => SetProperty(ref _guid, value);
        }

        public int? VaultItemID
        {
            get => _vaultItemID;
            set => SetProperty(ref _vaultItemID, value);
        }

        public bool IsVaultAttachment
        {
            get => _isVaultAttachment;
            set => SetProperty(ref _isVaultAttachment, value);
        }
    }
}
