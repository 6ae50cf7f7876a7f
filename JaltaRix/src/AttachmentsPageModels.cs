/*
 * Event-argument types carry the phone attachments and vault items that were picked.
 * AttachmentsPageListViewItem wraps either one vault item or one phone attachment so both kinds
 * can sit in a single list, and IsVaultItem tells which field holds the data.
 */
using System;
using System.Collections.Generic;
using PrideTor;
using JaltaRix.Models.Attachments;

namespace JaltaRix
{
    public class AttachmentsPickedEventArgs : EventArgs
    {
        public List<PhoneAttachment> Attachments { get; set; }
        public List<TPVaultItem> VaultAttachments { get; set; }
        public AttachmentsPickedEventArgs(List<PhoneAttachment> attachments, List<TPVaultItem> vaultAttachments)
        {
            Attachments = attachments;
            VaultAttachments = vaultAttachments;
        }
    }

    public class VaultItemPickedEventArgs : EventArgs
    {
        public TPVaultItem SelectedVaultAttachment { get; set; }
        public VaultItemPickedEventArgs(TPVaultItem vaultAttachment)
        {
            SelectedVaultAttachment = vaultAttachment;
        }
    }
  

    /// <summary>
    /// Exactly one of vaultItem and phoneAttachment is set, depending on which constructor was
    /// used. The other field stays null.
    /// </summary>
    public class AttachmentsPageListViewItem
    {
        public TPVaultItem vaultItem;
        public PhoneAttachment phoneAttachment;
        public bool IsVaultItem;

        /// <summary>
        /// FileName reads vaultItem when IsVaultItem is true and phoneAttachment otherwise.
        /// </summary>
        public string FileName { get { return IsVaultItem ? vaultItem.Name : phoneAttachment.Name; } }

        public AttachmentsPageListViewItem(TPVaultItem tpvi)
        {
            vaultItem = tpvi;
            IsVaultItem = true;
        }

        /// <summary>
        /// IsVaultItem keeps its default of false here, so FileName reads phoneAttachment.
        /// </summary>
        public AttachmentsPageListViewItem(PhoneAttachment pa)
        {
            phoneAttachment = pa;
        }
    }
}
