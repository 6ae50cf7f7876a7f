/*
 * Collects attachments for a message or entry before it is sent, from the file picker, the photo
 * and video pickers, the camera or the vault selectors. Each device pick is checked for name,
 * extension and size, then copied to a local path keyed by a new GUID. It is then recorded twice:
 * as a PhoneAttachment in PendingUploadAttachments and as a view model in DisplayAttachments.
 * Vault picks reach PendingVaultAttachments through an event that the selector raises. A connected
 * HorizontalAttachmentsBar is redrawn after each change, and the combined count of both pending
 * lists is compared with a limit that blocks further picks.
 */
using Acr.UserDialogs;
using Azure;
using Microsoft.Extensions.Hosting;
using NativeMedia;
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using JaltaRix.Classes.Navigation;
using JaltaRix.Data;
using JaltaRix.Interfaces;
using JaltaRix.Managers;
using JaltaRix.Models;
using JaltaRix.Models.Attachments;
using JaltaRix.Pages;
using JaltaRix.Pages.Vault;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Services.Interfaces;
using Xamarin.Essentials;
using ALRITRA.Core.Models;
using ALRITRA.Core.Models.Messaging;
using ALRITRA.Core.Models.Vault;
using Xamarin.Forms;
using JaltaRix.Rebrand.Pages.Vault;
using ALRITRA.Core.Services;

namespace JaltaRix.Services {
    public class AttachmentService : IAttachmentService {
        private readonly StorageManager _storageManager;
        private readonly IMainNavigationService _mainNavigationService;
        /// <summary>
        /// Bar that receives the display list and the limit state; it is null while no page is
        /// connected, and then every bar update is skipped.
        /// </summary>
        private HorizontalAttachmentsBar _attachmentsBar = null;
        /// <summary>
        /// Set together with _attachmentsBar in ConnectToAttachmentBar and cleared with it in
        /// DisconnectAttachmentBar; every bar call checks both.
        /// </summary>
        private bool _connectedToAttachmentsBar = false;
        /// <summary>
        /// Maximum number of pending uploads plus vault items; it is 5 unless the connecting page
        /// passes another value, and it goes back to 5 on reset or disconnect.
        /// </summary>
        private int _attachmentsLimit = 5;

        /// <summary>
        /// Backs the bar's items and holds one entry per pending attachment from either list;
        /// RemoveDisplayedAttachment uses an entry to decide which pending list to update.
        /// </summary>
        public ObservableCollection<AttachmentsCollectionViewModel> DisplayAttachments { get; set; } = new ObservableCollection<AttachmentsCollectionViewModel>();

        public List<PhoneAttachment> PendingUploadAttachments { get; set; } = new List<PhoneAttachment>();

        public List<VaultItem> PendingVaultAttachments { get; set; } = new List<VaultItem>();

        public AttachmentService(
            StorageManager storageManager,
            IMainNavigationService mainNavigationService) {
            _storageManager = storageManager;
            _mainNavigationService = mainNavigationService;

            // Runs the helper's clean-up once when the service is created, before any pick has
            // copied a file; Clear runs it again.
            AttachmentFilePickerHelper.Clean();
        }

        /// <summary>
        /// Passing a limit calls SetAttachmentLimit, which also redraws the bar at once; passing
        /// null only restores the limit of 5 and leaves the redraw to the next update.
        /// </summary>
        public void ConnectToAttachmentBar(HorizontalAttachmentsBar attachmentsBar, int? attachmentLimit = null) {
            _attachmentsBar = attachmentsBar;
            _connectedToAttachmentsBar = true;
            if (attachmentLimit != null)
                SetAttachmentLimit((int)attachmentLimit);
            else
                ResetAttachmentLimit();
        }

        public void UpdateAttachmentsBar(bool deleteAction = false) {
            if (_connectedToAttachmentsBar && _attachmentsBar != null) {
                // Example: with the limit at 5, three uploads and two vault items give 5 >= 5, so
                // the bar is told the maximum is reached and the error label is shown.
                var limitReached = ValidateAttachmentLimitReached();
                _attachmentsBar.SetMaxAttachmentsReached(limitReached);
                // Only the collection and the error label are set on the main thread;
                // SetMaxAttachmentsReached runs on whichever thread called in.
                Device.BeginInvokeOnMainThread(() => {
                    // deleteAction is passed through unchanged; RemoveDisplayedAttachment is the
                    // only caller here that passes true.
                    _attachmentsBar.SetAttachmentsCollection(DisplayAttachments, deleteAction);
                    _attachmentsBar.SetErrorLabelVisible(limitReached);
                });
            }
        }

        public void SetAttachmentsBarDisabled(bool value) {
            if (_connectedToAttachmentsBar && _attachmentsBar != null) {
                _attachmentsBar.SetDisabled(value);
            }
        }

        public void DisconnectAttachmentBar() {
            _attachmentsBar = null;
            _connectedToAttachmentsBar = false;
            ResetAttachmentLimit();
        }

        /// <summary>
        /// Takes effect at the next ValidateAttachmentLimitReached check; attachments already
        /// pending are kept even if they exceed the new value.
        /// </summary>
        public void SetAttachmentLimit(int value) {
            _attachmentsLimit = value;
            UpdateAttachmentsBar(false);
        }

        public void ResetAttachmentLimit() {
            _attachmentsLimit = 5;
        }

        public async Task PickFileAsync() {
            try {
                // Returns without an alert when the limit is already reached; the bar already
                // shows the error label from its last update.
                if (ValidateAttachmentLimitReached()) return;
                // Disables the bar while the picker is open so that a second pick cannot start;
                // the success path re-enables it before redrawing.
                SetAttachmentsBarDisabled(true);

                var pickedFile = await FilePicker.PickAsync();
                // A null result means the user cancelled the picker.
                if (pickedFile == null) {
                    UpdateAttachmentsBar();
                    return;
                }

                // Fails on a forbidden name or extension, on a file over 50MB, or when a file
                // already exists at the new GUID path; each of these shows its own alert, so
                // nothing more is shown here.
                var validatedStreamLength = await ValidateFileAndCopyLocalAsync(pickedFile);
                if (!validatedStreamLength.succeeded) {
                    UpdateAttachmentsBar(false);
                    return;
                }

                // The final false marks this as a plain file, while the photo, video and camera
                // paths pass true.
                PhoneAttachment phoneAttachment = new PhoneAttachment(
                    pickedFile.FileName,
                    validatedStreamLength.guid,
                    (long)validatedStreamLength.fileSize,
                    pickedFile.ContentType,
                    false
                );
                // Both lists get the same name and GUID, which RemoveUploadAttachment later uses
                // to match the two.
                PendingUploadAttachments.Add(phoneAttachment);

                DisplayAttachments.Add(new AttachmentsCollectionViewModel(phoneAttachment.Name, phoneAttachment.FileGuid));

                SetAttachmentsBarDisabled(false);
                UpdateAttachmentsBar(false);
            } catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
                // Unexpected exceptions are reported and an alert is shown; the photo and video
                // paths report them without an alert.
                await App.AlertAsync(new AlertConfig {
                    Title = "Attachment Error",
                    Message = "Error while attaching file."
                });
            }
        }

        public async Task PickPhotoAsync() {
            try {
                if (ValidateAttachmentLimitReached()) return;
                SetAttachmentsBarDisabled(true);

                var filePicked = await MediaPicker.PickPhotoAsync();

                if (filePicked == null) {
                    UpdateAttachmentsBar(false);
                    return;
                }

                var validatedStreamLength = await ValidateFileAndCopyLocalAsync(filePicked);
                if (!validatedStreamLength.succeeded) {
                    UpdateAttachmentsBar(false);
                    return;
                }

                PhoneAttachment phoneAttachment = new PhoneAttachment(
                    filePicked.FileName,
                    validatedStreamLength.guid,
                    (long)validatedStreamLength.fileSize,
                    filePicked.ContentType,
                    true
                );
                PendingUploadAttachments.Add(phoneAttachment);

                DisplayAttachments.Add(new AttachmentsCollectionViewModel(phoneAttachment.Name, phoneAttachment.FileGuid));

                SetAttachmentsBarDisabled(false);
                UpdateAttachmentsBar(false);
            } catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
            } finally {
                // Runs on every exit from the try block, including the early return when the limit
                // is reached, so temporary copies from the media picker are cleaned up each time.
                AttachmentFilePickerHelper.CleanMediaPickerTempFolder();
            }
        }

        public async Task PickVideoAsync() {
            try {
                if (ValidateAttachmentLimitReached()) return;
                SetAttachmentsBarDisabled(true);

                var filePicked = await MediaPicker.PickVideoAsync();

                if (filePicked == null) {
                    // Cancelling the video picker only re-enables the bar, with no redraw.
                    SetAttachmentsBarDisabled(false);
                    return;
                }

                var validatedStreamLength = await ValidateFileAndCopyLocalAsync(filePicked);
                if (!validatedStreamLength.succeeded) {
                    UpdateAttachmentsBar(false);
                    return;
                }

                PhoneAttachment phoneAttachment = new PhoneAttachment(
                    filePicked.FileName,
                    validatedStreamLength.guid,
                    (long)validatedStreamLength.fileSize,
                    filePicked.ContentType,
                    true
                );
                PendingUploadAttachments.Add(phoneAttachment);

                DisplayAttachments.Add(new AttachmentsCollectionViewModel(phoneAttachment.Name, phoneAttachment.FileGuid));

                SetAttachmentsBarDisabled(false);
                UpdateAttachmentsBar(false);
            } catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
            } finally {
                AttachmentFilePickerHelper.CleanMediaPickerTempFolder();
            }
        }

        /// <summary>
        /// Pushes a modal page through the main navigation service; the chosen item arrives later
        /// through VaultItemSelector_OnPassAttachments and is not this method's result.
        /// </summary>
        public async Task PickVaultFileAsync() {
            try {
                if (ValidateAttachmentLimitReached()) return;

                var vaultItemSelector = new VaultItemSelectPage();
                vaultItemSelector.OnPassAttachments += VaultItemSelector_OnPassAttachments;
                await _mainNavigationService.DetailPage_PushModalAsync(vaultItemSelector);
            } catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
                await App.AlertAsync(new AlertConfig {
                    Title = "Attachment Error",
                    Message = "Error while attaching file."
                });
            }
        }

        /// <summary>
        /// Same flow as PickVaultFileAsync, but it opens a popup instead of a modal page; both
        /// selectors raise the same handler.
        /// </summary>
        public async Task PickVaultAttachmentAsync() {
            try
            {
                if (ValidateAttachmentLimitReached()) return;

                var vaultItemSelector = new VaultAttachmentsPopover();
                vaultItemSelector.OnPassAttachments += VaultItemSelector_OnPassAttachments;
                await NavigationHelper.PushPopupAsync(vaultItemSelector, false, false, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await App.AlertAsync(new AlertConfig
                {
                    Title = "Attachment Error",
                    Message = "Error while attaching file."
                });
            }
        }

        /// <summary>
        /// Adds one selected vault item to PendingVaultAttachments and to the display list, using
        /// the item's ItemID as the display GUID, then redraws the bar; an event with no selected
        /// item changes nothing.
        /// </summary>
        private void VaultItemSelector_OnPassAttachments(object sender, EventArgs e) {
            if (e != null) {
                var selectedAttachments = e as JaltaRix.Pages.VaultItemPickedEventArgs;
                if (selectedAttachments.SelectedVaultAttachment != null) {
                    PendingVaultAttachments.Add(selectedAttachments.SelectedVaultAttachment);
                    DisplayAttachments.Add(new AttachmentsCollectionViewModel(selectedAttachments.SelectedVaultAttachment.Name, selectedAttachments.SelectedVaultAttachment.ItemID));
                    UpdateAttachmentsBar();
                }
            }
        }

        public async Task TakePhotoAsync() {
            try {
                if (ValidateAttachmentLimitReached()) return;

                // On iOS the photo is captured through MediaGallery, which returns a disposable
                // IMediaFile; Android uses MediaPicker's FileResult; on any other platform nothing
                // is captured.
                if (Device.RuntimePlatform == Device.iOS) {
                    IMediaFile file = null;
                    try {
                        file = await MediaGallery.CapturePhotoAsync();
                        await UploadPhotoAsync(file);
                    } finally {
                        // Disposed in finally so that the capture is released even when validation
                        // or copying throws.
                        file?.Dispose();
                    }
                } else if (Device.RuntimePlatform == Device.Android) {
                    var file = await MediaPicker.CapturePhotoAsync();
                    await UploadPhotoAsync(file);
                }
            }
            catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Unlike the pick methods, the camera path never disables the bar, so only a redraw
        /// follows; a null photo from a cancelled capture returns with nothing added.
        /// </summary>
        private async Task UploadPhotoAsync(IMediaFile photo) {
            try {
                if (photo == null) return;

                // Built the same way as in the IMediaFile overload of
                // ValidateFileAndCopyLocalAsync, so the stored name matches the name that was
                // validated.
                var fileName = $"{photo.NameWithoutExtension}.{photo.Extension}";
                var validatedStreamLength = await ValidateFileAndCopyLocalAsync(photo);

                if(!validatedStreamLength.succeeded) {
                    UpdateAttachmentsBar(false);
                    return;
                }

                PhoneAttachment phoneAttachment = new PhoneAttachment(
                    fileName,
                    validatedStreamLength.guid,
                    (long)validatedStreamLength.fileSize,
                    photo.ContentType,
                    true
                );
                PendingUploadAttachments.Add(phoneAttachment);

                DisplayAttachments.Add(new AttachmentsCollectionViewModel(phoneAttachment.Name, phoneAttachment.FileGuid));

                UpdateAttachmentsBar(false);
            } finally {
                AttachmentFilePickerHelper.CleanMediaPickerTempFolder();
            }
        }

        /// <summary>
        /// Android counterpart of the overload above; it takes the name directly from FileResult.
        /// </summary>
        private async Task UploadPhotoAsync(FileResult photo) {
            try {
                if (photo == null) return;

                var validatedStreamLength = await ValidateFileAndCopyLocalAsync(photo);
                if (!validatedStreamLength.succeeded) {
                    UpdateAttachmentsBar(false);
                    return;
                }

                PhoneAttachment phoneAttachment = new PhoneAttachment(
                    photo.FileName,
                    validatedStreamLength.guid,
                    (long)validatedStreamLength.fileSize,
                    photo.ContentType,
                    true
                );
                PendingUploadAttachments.Add(phoneAttachment);

                DisplayAttachments.Add(new AttachmentsCollectionViewModel(phoneAttachment.Name, phoneAttachment.FileGuid));

                UpdateAttachmentsBar(false);
            } finally {
                AttachmentFilePickerHelper.CleanMediaPickerTempFolder();
            }
        }

        /// <summary>
        /// IsVaultAttachment chooses which pending list to search; the display entry is then
        /// removed and the bar is redrawn with deleteAction set to true.
        /// </summary>
        public void RemoveDisplayedAttachment(AttachmentsCollectionViewModel attachment) {
            if(attachment.IsVaultAttachment)
                RemoveVaultAttachment(attachment.FileName);
            else
                RemoveUploadAttachment(attachment.FileName, attachment.Guid);
            DisplayAttachments.Remove(attachment);
            UpdateAttachmentsBar(true);
        }

        public void RemoveUploadAttachment(string fileName, string guid) {
            // Matches on both name and GUID, so two uploads of files with the same name are told
            // apart by their GUIDs; if nothing matches, FirstOrDefault gives null and the Remove
            // below changes nothing.
            var attachToRemove = PendingUploadAttachments.Where(x => x.Name == fileName && x.FileGuid == guid).FirstOrDefault();
            PendingUploadAttachments.Remove(attachToRemove);
        }

        public void RemoveUploadAttachment(PhoneAttachment attachment) {
            PendingUploadAttachments.Remove(attachment);
        }

        public void RemoveVaultAttachment(string fileName) {
            // Matches on name only, so when two vault items share a name, the first one in the
            // list is removed.
            var attachToRemove = PendingVaultAttachments.Where(x => x.Name == fileName).FirstOrDefault();
            PendingVaultAttachments.Remove(attachToRemove);
        }

        public void RemoveVaultAttachment(VaultItem vaultItem) {
            PendingVaultAttachments.Remove(vaultItem);
        }

        /// <summary>
        /// Returns the storage result together with a MobileAttachment built from the original file
        /// name, the new blob name and the byte count; the attachment is built even when the
        /// storage call returns false, so callers must check succeeded.
        /// </summary>
        public async Task<(bool succeeded, MobileAttachment mobileAttachment)> UploadAttachmentAsync(PhoneAttachment phoneAttachment, string containerName) {
            try {
                var fileName = phoneAttachment.Name;
                var fileExtension = Path.GetExtension(fileName);
                // A new ShortGuid per call gives each upload its own blob name, separate from the
                // local GUID used while the attachment was pending.
                var blobName = $"{ShortGuid.NewGuid().Value}.{fileExtension}";

                bool uploaded = false;
                int fileSize = 0;
                // await using disposes the stream when the method exits, after both the upload and
                // the length read below.
                await using var stream = phoneAttachment.GetStream();
                uploaded = await _storageManager.UploadFromStreamAsync(stream, containerName, blobName, phoneAttachment.ContentType);
                // Length is read after the upload and narrowed to int; files over 50MB were
                // already rejected during validation.
                fileSize = (int)stream.Length;

                var attachment = new MobileAttachment(fileName, blobName, fileSize);

                return (uploaded, attachment);
            } catch (FileNotFoundException ex) {
                // A missing local copy gets a storage-space hint, while any other failure gets a
                // generic alert; both paths return (false, null).
                await App.AlertAsync(new AlertConfig {
                    Title = "Attachment Error",
                    Message = "Error retrieving file. Please make sure your device has available storage space."
                });
                return (false, null);
            } catch (Exception ex) {
                await App.AlertAsync(new AlertConfig {
                    Title = "Attachment Error",
                    Message = "Error while processing attachment."
                });
                return (false, null);
            }
        }

        private async Task<(bool succeeded, string guid, long? fileSize)> ValidateFileAndCopyLocalAsync(IMediaFile file) {
            var filename = $"{file.NameWithoutExtension}.{file.Extension}";
            // The name is checked before the stream is opened, so a rejected name never opens the
            // file.
            if (!(await ValidateFileNameAsync(filename))) {
                return (false, null, null);
            }

            // The source stream stays open until the awaited copy finishes and is disposed on
            // return.
            await using Stream fileStream = await file.OpenReadAsync();
            return await ValidateFileAndCopyLocalAsync(fileStream);
        }

        private async Task<(bool succeeded, string guid, long? fileSize)> ValidateFileAndCopyLocalAsync(FileResult file) {
            if (!(await ValidateFileNameAsync(file.FileName))) {
                return (false, null, null);
            }

            await using Stream fileStream = await file.OpenReadAsync();
            return await ValidateFileAndCopyLocalAsync(fileStream);
        }

        /// <summary>
        /// Returns the new GUID and the byte count on success; every failure path returns (false,
        /// null, null), and unexpected exceptions are reported without an alert.
        /// </summary>
        private async Task<(bool succeeded, string guid, long? fileSize)> ValidateFileAndCopyLocalAsync(Stream fileStream) {
            try {
                //Validate size
                Int64 fileSize = fileStream.Length;
                // 52428800 is 50 × 1024 × 1024 bytes, the 50MB in the message; a file of exactly
                // that size passes.
                if (fileSize > 52428800L) {
                    await App.AlertAsync(new AlertConfig {
                        Title = "Attachment Exceeds Size Limit",
                        Message = "Attachments must be no larger than 50MB in size."
                    });
                    return (false, null, null);
                }

                //Copy file data to local path
                var guid = Guid.NewGuid().ToString();
                // A new GUID per copy keeps each local copy separate, even when the same file is
                // picked twice.
                var localPath = AttachmentFilePickerHelper.CreateLocalAttachmentPath(guid);

                // An existing file at the new path is treated as an error and is not overwritten.
                if (!File.Exists(localPath)) {
                    await using (var localPathStream = File.OpenWrite(localPath)) {
                        await fileStream.CopyToAsync(localPathStream);
                    }
                } else {
                    await App.AlertAsync(new AlertConfig {
                        Title = "Attachment Error",
                        Message = "Error while attaching file. Please try again."
                    });
                    return (false, null, null);
                }

                return (true, guid, fileSize);
            } catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
                return (false, null, null);
            }
        }

        /// <summary>
        /// Checks forbidden characters first and then the extension, alerting and returning false
        /// at the first failure; both checks are delegated to AttachmentHelper.
        /// </summary>
        public async Task<bool> ValidateFileNameAsync(string fileName) {
            //Check filename for unacceptable chars
            if (!(await AttachmentHelper.IsFilenameValid(fileName))) {
                // The alert lists each configured forbidden character separated by a space.
                var chars = AzureAppConfigData.FilenameForbiddenCharacters.ToCharArray();
                string invalidChars = String.Join(" ", chars);

                await App.AlertAsync(new AlertConfig {
                    Title = "Attachment Contains Forbidden Characters",
                    Message = $"Attachment file names may not contain the following characters: {invalidChars}"
                });

                return false;
            }

            // Check file extenstion
            if (!(await AttachmentHelper.IsExtensionValid(fileName))) {
                //The file extension was not on the approved list
                await App.AlertAsync(new AlertConfig {
                    Title = "Error: Unaccepted file type.",
                    Message = "Please save your document as a different file type and try again."
                });

                return false;
            }

            return true;
        }

        public async Task<bool> ValidateAttachmentAsync(PhoneAttachment phoneAttachment) {
            // Only the name is checked here; the size and local copy steps are not repeated.
            return await ValidateFileNameAsync(phoneAttachment.Name);
        }

        public bool ValidateAttachmentLimitReached() {
            // Counts both pending lists but not DisplayAttachments; example: with limit 5, four
            // uploads and no vault items give 4 >= 5, which is false, so one more pick is allowed.
            return PendingUploadAttachments.Count + PendingVaultAttachments.Count >= _attachmentsLimit;
        }

        public void Clear() {
            try {
                // Both pending lists are cleared here, so nothing still counts toward the limit.
                PendingUploadAttachments.Clear();
                PendingVaultAttachments.Clear();
                DisplayAttachments.Clear();

                AttachmentFilePickerHelper.Clean();

                // Redraws a connected bar with the now empty list, so it shows no items and hides
                // its error label.
                UpdateAttachmentsBar();
            } catch (Exception ex) {
                RaygunHelper.SendInBackground(ex);
            }
        }

        public enum AttachmentSourceEnum {
            Messaging,
            Journal,
        }
    }
}
