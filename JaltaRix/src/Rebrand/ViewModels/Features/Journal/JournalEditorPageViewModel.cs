/*
 * Holds the editor page's state for one journal entry: whether a new entry is being created, the
 * entry itself, and three separate attachment lists for phone attachments, vault items and journal
 * attachments. The lists start empty rather than null, and each property is replaced whole through
 * the base SetProperty. No member here moves items between the lists.
 */
using System.Collections.Generic;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Models.Attachments;
using ALRITRA.Core.Models.Journal;
using ALRITRA.Core.Models.Vault;
using Xamarin.Essentials;
using NativeMedia;

namespace JaltaRix.Rebrand.ViewModels.Features.Journal
{
    public class JournalEditorPageViewModel : BasePageViewModel
    {
        #region PrivateMembers

        private bool _isCreatingNewEntry;
        /// <summary>
        /// Has no initializer, so Entry is null until it is assigned, and code that reads it must
        /// handle that.
        /// </summary>
        private JournalEntry _entry;
        /// <summary>
        /// Phone, vault and journal attachments are kept in different types and lists, and nothing
        /// here merges them.
        /// </summary>
        private List<PhoneAttachment> _phoneAttachments = new List<PhoneAttachment>();
        private List<VaultItem> _vaultAttachments = new List<VaultItem>();
        private List<JournalAttachment> _attachments = new List<JournalAttachment>();

        #endregion

        #region Ctors / Init

        public JournalEditorPageViewModel()
        {
        }

        #endregion

        #region Properties

        public bool IsCreatingNewEntry
        {
            get => _isCreatingNewEntry;
            set
            {
                SetProperty(ref _isCreatingNewEntry, value);
            }
        }

        public JournalEntry Entry
        {
            get => _entry;
            set
            {
                SetProperty(ref _entry, value);
            }
        }

        public List<PhoneAttachment> PhoneAttachments
        {
            get => _phoneAttachments;
            set
            {
                SetProperty(ref _phoneAttachments, value);
            }
        }

        public List<VaultItem> VaultAttachments
        {
            get => _vaultAttachments;
            set
            {
                SetProperty(ref _vaultAttachments, value);
            }
        }

        public List<JournalAttachment> Attachments
        {
            get => _attachments;
            set
            {
                SetProperty(ref _attachments, value);
            }
        }
        #endregion
    }
}
