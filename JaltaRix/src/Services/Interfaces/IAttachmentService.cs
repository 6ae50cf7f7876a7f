/*
 * Declares attachment handling around a HorizontalAttachmentsBar, which ConnectToAttachmentBar
 * links with an optional limit that SetAttachmentLimit can also set. Pick methods cover files,
 * camera photos, library photos and videos, and vault items. Chosen items sit in three settable
 * collections: display view models, pending PhoneAttachment uploads and pending VaultItem entries.
 * Remove methods drop entries by object or by name, with a guid for uploads. UploadAttachmentAsync
 * sends one PhoneAttachment to a named container and returns a success flag together with the
 * resulting MobileAttachment.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using JaltaRix.Models.Attachments;
using JaltaRix.Rebrand.Xaml.Components;
using ALRITRA.Core.Models.Messaging;
using ALRITRA.Core.Models.Vault;

namespace JaltaRix.Services.Interfaces
{
    public interface IAttachmentService
    {
        void ConnectToAttachmentBar(HorizontalAttachmentsBar attachmentsBar, int? attachmentLimit = null);

        ObservableCollection<AttachmentsCollectionViewModel> DisplayAttachments { get; set; }
        List<PhoneAttachment> PendingUploadAttachments { get; set; }
        List<VaultItem> PendingVaultAttachments { get; set; }

        Task PickFileAsync();
        Task TakePhotoAsync();
        Task PickPhotoAsync();
        Task PickVideoAsync();
        Task PickVaultFileAsync();
        Task PickVaultAttachmentAsync();
        void RemoveDisplayedAttachment(AttachmentsCollectionViewModel attachment);
        void RemoveUploadAttachment(string fileName, string guid);
        void RemoveUploadAttachment(PhoneAttachment attachment);
        void RemoveVaultAttachment(string fileName);
        void RemoveVaultAttachment(VaultItem vaultItem);
        void UpdateAttachmentsBar(bool deleteAction = false);
        Task<bool> ValidateFileNameAsync(string fileName);
        Task<bool> ValidateAttachmentAsync(PhoneAttachment phoneAttachment);
        Task<(bool succeeded, MobileAttachment mobileAttachment)> UploadAttachmentAsync(PhoneAttachment phoneAttachment, string containerName);
        void Clear();
        void SetAttachmentLimit(int value);
    }
}
