/*
 * Carries picked phone attachments and vault items in event arguments, and wraps either kind in
 * one list item exposing a single file name. Only the vault constructor sets the wrapper's flag,
 * which picks the source of that name.
 */
using System;
using System.Collections.Generic;
using ALRITRA.Core.Models.Vault;
using JaltaRix.Models.Attachments;

namespace JaltaRix.Pages {
 public class AttachmentsPickedEventArgs : EventArgs {
  public List<PhoneAttachment> Attachments { get; set; }
  public List<VaultItem> VaultAttachments { get; set; }
  public AttachmentsPickedEventArgs(List<PhoneAttachment> attachments, List<VaultItem> vaultAttachments) {
   Attachments = attachments;
   VaultAttachments = vaultAttachments;
  }
 }
 public class VaultItemPickedEventArgs : EventArgs {
  public VaultItem SelectedVaultAttachment { get; set; }
  public VaultItemPickedEventArgs(VaultItem vaultAttachment) {
   SelectedVaultAttachment = vaultAttachment;
  }
 }
 public class AttachmentsPageListViewItem {
  public VaultItem vaultItem;
  public PhoneAttachment phoneAttachment;
  public bool IsVaultItem = false;
  /// <summary>
  /// Only the field matching IsVaultItem is assigned; the other stays null and is not read here.
  /// </summary>
  public string FileName => IsVaultItem ? vaultItem.Name : phoneAttachment.Name;
  public AttachmentsPageListViewItem(VaultItem tpvi) {
   vaultItem = tpvi;
   IsVaultItem = true;
  }
  /// <summary>
  /// IsVaultItem stays false, so FileName reads the phone attachment.
  /// </summary>
  public AttachmentsPageListViewItem(PhoneAttachment pa) {
   phoneAttachment = pa;
  }
 }
}
