/*
 * Shows a popup that lists a journal entry's attachments and lets the user view, download, delete
 * or add them. The first appearance loads the list from the journal API, unless the entry reports
 * no attachments, in which case only the empty state is drawn. Every successful upload, vault link
 * or delete re-fetches through FetchAttachmentsAsync, which redraws the list and broadcasts the
 * count when it differs from the entry's. New files from the camera, the photo or video picker or
 * the file picker have their name and size checked, are copied to a local file named by a new
 * GUID, are wrapped in a PhoneAttachment and have their bytes uploaded. Handlers catch exceptions
 * and report them in the background instead of letting them escape async void methods.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Acr.UserDialogs;
using NativeMedia;
using Rg.Plugins.Popup.Services;
using JaltaRix.Controls.Pages;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Managers;
using JaltaRix.Models.Attachments;
using JaltaRix.Pages.Communication.Messaging;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Vault.Requests;
using ALRITRA.Core.Models.Journal;
using ALRITRA.Core.Models.Vault;

namespace JaltaRix.Pages.Journal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JournalAttachmentsPopover : BasePopupPage
    {
        /// <summary>
        /// The entry being shown. Its ItemID keys every API call, and its AttachmentCount decides
        /// whether a first fetch is needed.
        /// </summary>
        private readonly JournalEntry _entry;
        /// <summary>
        /// The last list returned by the server. It starts empty so the view can render before any
        /// fetch, and each successful fetch replaces it wholesale.
        /// </summary>
        private List<JournalAttachment> _attachments = new();
        /// <summary>
        /// Limits the initial fetch to the first appearance. It is set before the await so that an
        /// appearance during the fetch does not start a second one.
        /// </summary>
        private bool _hasFetchedAttachments;

        private readonly VaultApiService _vaultApiService;
        private readonly JournalApiService _journalApiService;
        private readonly AzureAppConfigManager _azureAppConfigManager;

        /// <summary>
        /// Services are resolved from the app's service provider. If anything here throws, the
        /// exception is reported and the page is left partly initialized, with _entry possibly
        /// unset.
        /// </summary>
        public JournalAttachmentsPopover(JournalEntry entry)
        {
            try
            {
                _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
                _journalApiService = Startup.ServiceProvider.GetService<JournalApiService>();
                _azureAppConfigManager = Startup.ServiceProvider.GetService<AzureAppConfigManager>();

                InitializeComponent();

                _entry = entry;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // An entry reporting zero attachments skips the network call. Drawing the empty
                // list hides the list view and shows the add button.
                if (_entry.AttachmentCount != 0)
                {
                    if (_hasFetchedAttachments) return;
                    _hasFetchedAttachments = true;

                    await FetchAttachmentsAsync();
                }
                else
                {
                    UpdateAttachmentsListView();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #region Method

        private void UpdateAttachmentsListView()
        {
            try
            {
                // Visibility follows the count. The list shows only when non-empty, and the add
                // button hides at five or more: 4 attachments shows both, 5 shows only the list.
                AttachmentsListView.IsVisible = _attachments.Count > 0;
                AddAttachmentsButton.IsVisible = _attachments.Count < 5;

                // A new collection is built on every refresh, so the view is rebound rather than
                // mutated in place.
                var observableResult = new ObservableCollection<JournalAttachment>(_attachments);
                AttachmentsListView.ItemsSource = observableResult;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Builds an action sheet for the tapped row. "View Attachment" is offered only for image
        /// extensions; Download and Delete are always offered. Each action asks the journal API for
        /// the attachment's URL at the moment it is chosen, not when the sheet opens.
        /// </summary>
        private async void AttachmentsListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // If the tapped item is not a JournalAttachment, this is null and the next line
                // throws into the catch, which shows the generic error alert.
                var attachment = e.Item as JournalAttachment;
                var isImage = AttachmentHelper.IsImageFormat(attachment.FileExtension);

                var actionsList = new ActionSheetConfig();
                actionsList.SetCancel("Cancel");
                if (isImage)
                {
                    actionsList.Add("View Attachment", async () =>
                    {
                        var sasUrlRequest = await _journalApiService.GetJournalAttachmentSasUrlAsync(attachment.ItemID);
                        if (!sasUrlRequest.Success)
                        {
                            await UserDialogs.Instance.AlertAsync("Error", "Unable to retrieve attachment url from server. Please try again.", "OK");
                            return;
                        }

                        var attachmentUrl = sasUrlRequest.Value.ToString();
                        // The viewer popup receives both the attachment and the URL just fetched
                        // for it.
                        await ShowPopupPageAsync(new AttachmentViewerPage(attachment, attachmentUrl), true);
                    });
                }

                actionsList.Add("Download", async () =>
                {
                    var sasUrlRequest = await _journalApiService.GetJournalAttachmentSasUrlAsync(attachment.ItemID);
                    if (!sasUrlRequest.Success)
                    {
                        await UserDialogs.Instance.AlertAsync("Error", "Unable to retrieve attachment url from server. Please try again.", "OK");
                        return;
                    }

                    var attachmentUrl = sasUrlRequest.Value.ToString();
                    await AttemptDownloadAsync(attachmentUrl, attachment.FileName);
                });

                actionsList.Add("Delete Attachment", async () =>
                {
                    var confirmResult = await UserDialogs.Instance.ConfirmAsync("Are you sure you want to delete this attachment?", "Confirm Delete", "Delete");
                    if (!confirmResult)
                        return;

                    // After a confirmed and successful delete, the list is re-fetched from the
                    // server rather than trimmed locally, so the count broadcast in
                    // FetchAttachmentsAsync can also fire.
                    var deleteResult = await _journalApiService.GetJournalAttachmentDeleteAsync(attachment.ItemID, attachment.JournalEntryID);
                    if (!deleteResult.Success)
                    {
                        await UserDialogs.Instance.AlertAsync("Error", "Unable to remove attachment. Please try again.", "OK");
                        return;
                    }

                    await FetchAttachmentsAsync();
                });

                // The sheet is not awaited. Its actions run later as separate async lambdas,
                // outside this method's try, so their exceptions are not caught here.
                UserDialogs.Instance.ActionSheet(actionsList);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await UserDialogs.Instance.AlertAsync("Attachment Download Error", "Unexpected error. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Context-menu delete: the MenuItem's binding context carries the row's attachment, and
        /// any other sender or context makes this a no-op. It uses the same confirm, delete and
        /// re-fetch flow as the sheet's Delete action.
        /// </summary>
        private async void AttachmentsListView_OnItemDeleteAsync(object sender, EventArgs e)
        {
            try
            {
                if (sender is MenuItem selectedItem == false)
                    return;

                var bindingContext = selectedItem.BindingContext;
                if (bindingContext is JournalAttachment attachment == false)
                    return;

                var confirmResult = await UserDialogs.Instance.ConfirmAsync("Are you sure you want to delete this attachment?", "Confirm Delete", "Delete");
                if (!confirmResult)
                    return;

                var deleteResult = await _journalApiService.GetJournalAttachmentDeleteAsync(attachment.ItemID, attachment.JournalEntryID);
                if (!deleteResult.Success)
                {
                    await UserDialogs.Instance.AlertAsync("Error", "Unable to remove attachment. Please try again.", "OK");
                    return;
                }

                await FetchAttachmentsAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void CloseGestureRecognizer_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Permissions are checked before any source is offered. If the first check returns false
        /// it runs once more, and the sheet appears only when that second run returns true. Both
        /// branches build the same five options.
        /// </summary>
        private async void BtnAddAttachments_OnClicked(object sender, EventArgs e)
        {
            try
            {
                if (!await CheckForMediaPermissionsAsync())
                {
                    if (!await CheckForMediaPermissionsAsync())
                        return;

                    var actionsList = new ActionSheetConfig();
                    actionsList.SetCancel("Cancel");
                    actionsList.Add("Use Camera", async () => await DoTakePhotoAsync());
                    actionsList.Add("Photos", async () => await DoPickPhotoAsync());
                    actionsList.Add("Videos", async () => await DoPickVideoAsync());
                    actionsList.Add("Files", async () => await DoPickFileAsync());
                    actionsList.Add("Vault", async () => await DoPickVaultFileAsync());
                    UserDialogs.Instance.ActionSheet(actionsList);
                }
                else
                {
                    var actionsList = new ActionSheetConfig();
                    actionsList.SetCancel("Cancel");
                    actionsList.Add("Use Camera", async () => await DoTakePhotoAsync());
                    actionsList.Add("Photos", async () => await DoPickPhotoAsync());
                    actionsList.Add("Videos", async () => await DoPickVideoAsync());
                    actionsList.Add("Files", async () => await DoPickFileAsync());
                    actionsList.Add("Vault", async () => await DoPickVaultFileAsync());
                    UserDialogs.Instance.ActionSheet(actionsList);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Links the vault item chosen in the vault selector, if one was chosen, then always closes
        /// the modal selector, even when nothing was picked.
        /// </summary>
        private async void VaultItemSelector_OnPassAttachments(object sender, EventArgs e)
        {
            try
            {
                if (e == null)
                    return;

                // EventArgs of another type make args null, and the property access then throws
                // into the catch, leaving the modal open.
                var args = e as JaltaRix.Pages.VaultItemPickedEventArgs;
                if (args.SelectedVaultAttachment != null)
                {
                    await ProcessVaultJournalAttachmentAsync(args.SelectedVaultAttachment);
                }

                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The single refresh path used after the first load, upload, vault link and delete. On
        /// failure the view is redrawn from the previous list before the alert, so the old items
        /// stay visible.
        /// </summary>
        private async Task FetchAttachmentsAsync()
        {
            try
            {
                var attachmentsListResult = await _journalApiService.GetJournalEntryAttachmentsAsync(_entry.ItemID);
                if (!attachmentsListResult.Success)
                {
                    UpdateAttachmentsListView();
                    await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to fetch attachments. Please try again.", "OK");
                    return;
                }

                _attachments = attachmentsListResult.Value;

                if (_attachments.Count != _entry.AttachmentCount)
                {
                    // Broadcasts the new count app-wide for other screens. The comparison is
                    // against _entry.AttachmentCount, which nothing in this class updates.
                    MessagingCenter.Send(Application.Current, "UpdateAttachmentCount", _attachments.Count);
                }

                UpdateAttachmentsListView();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Checks the camera permission and requests it if missing. Storage read is handled the
        /// same way, except on Android 13 and later, where it is skipped. Any denied request shows
        /// an alert and returns false.
        /// </summary>
        private async Task<bool> CheckForMediaPermissionsAsync()
        {
            try
            {
                var cameraStatus = await Permissions.CheckStatusAsync<Permissions.Camera>();
                if (cameraStatus != PermissionStatus.Granted)
                {
                    if (await Permissions.RequestAsync<Permissions.Camera>() != PermissionStatus.Granted)
                    {
                        await DisplayAlert("Missing Camera Permission", "Please make sure the DraneVel app has" +
                                                                        " been given Camera permission in your device's settings and try again.", "OK");
                        return false;
                    }
                }

                if (Device.RuntimePlatform != Device.Android || DeviceInfo.Version.Major < 13)
                {
                    var readStorageStatus = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                    if (readStorageStatus != PermissionStatus.Granted)
                    {
                        readStorageStatus = await Permissions.RequestAsync<Permissions.StorageRead>();
                        if (readStorageStatus != PermissionStatus.Granted)
                        {
                            await DisplayAlert("Missing Storage Permission", "Please make sure the DraneVel app has" +
                                                                             " been given Storage permission in your device's settings and try again.", "OK");
                            return false;
                        }
                    }
                }

                // Compares the camera status read at the start. When the camera was only granted
                // by the request above, this returns false, and a second call then finds it
                // granted and returns true. Storage does not affect the result.
                return cameraStatus == PermissionStatus.Granted;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// Capture differs by platform. iOS uses the media gallery capture, which yields an
        /// IMediaFile; Android uses the essentials picker, which yields a FileResult. Each result
        /// goes to the matching UploadPhotoAsync overload, which ignores null. Other platforms
        /// capture nothing.
        /// </summary>
        private async Task DoTakePhotoAsync()
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    var mediaFile = await MediaGallery.CapturePhotoAsync();
                    await UploadPhotoAsync(mediaFile);
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    var photoResult = await MediaPicker.CapturePhotoAsync();
                    await UploadPhotoAsync(photoResult);
                }

                // Runs only when capture and upload finish without throwing; an exception skips
                // it.
                AttachmentFilePickerHelper.Clean();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Picks a photo from the gallery, checks it, copies it locally and uploads it. The finally
        /// clears the picker's temporary folder and the helper's files whether the pick succeeded,
        /// was cancelled or failed.
        /// </summary>
        private async Task DoPickPhotoAsync()
        {
            try
            {
                var filePicked = await MediaPicker.PickPhotoAsync();
                if (filePicked == null)
                    return;

                var validateResult = await ValidateFileAndCopyLocal(filePicked);
                if (!validateResult.isValid)
                    return;

                // fileSize is non-null whenever isValid is true, so reading .Value does not throw.
                // The last argument is true here, whereas DoPickFileAsync passes false.
                var phoneAttachment = new PhoneAttachment(filePicked.FileName, validateResult.fileGuid, validateResult.fileSize.Value, filePicked.ContentType, true);
                await ProcessJournalAttachmentAsync(phoneAttachment);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                AttachmentFilePickerHelper.CleanMediaPickerTempFolder();
                AttachmentFilePickerHelper.Clean();
            }
        }

        /// <summary>
        /// Follows the same flow and cleanup as DoPickPhotoAsync, for videos.
        /// </summary>
        private async Task DoPickVideoAsync()
        {
            try
            {
                var filePicked = await MediaPicker.PickVideoAsync();
                if (filePicked == null)
                    return;

                var validateResult = await ValidateFileAndCopyLocal(filePicked);
                if (!validateResult.isValid)
                    return;

                var phoneAttachment = new PhoneAttachment(filePicked.FileName, validateResult.fileGuid, validateResult.fileSize.Value, filePicked.ContentType, true);
                await ProcessJournalAttachmentAsync(phoneAttachment);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                AttachmentFilePickerHelper.CleanMediaPickerTempFolder();
                AttachmentFilePickerHelper.Clean();
            }
        }

        /// <summary>
        /// Has no catch: exceptions go up to DoTakePhotoAsync, which reports them, while the
        /// finally still clears the temporary folder.
        /// </summary>
        private async Task UploadPhotoAsync(FileResult photo)
        {
            try
            {
                if (photo == null)
                    return;

                var validateResult = await ValidateFileAndCopyLocal(photo);
                if (!validateResult.isValid)
                    return;

                var phoneAttachment = new PhoneAttachment(photo.FileName, validateResult.fileGuid, validateResult.fileSize.Value, photo.ContentType, true);
                await ProcessJournalAttachmentAsync(phoneAttachment);
            }
            finally
            {
                AttachmentFilePickerHelper.CleanMediaPickerTempFolder();
            }
        }

        private async Task UploadPhotoAsync(IMediaFile photo)
        {
            try
            {
                if (photo == null)
                    return;

                // IMediaFile gives the name and extension separately, so the upload name is
                // rebuilt: "IMG_1" and "jpg" give "IMG_1.jpg".
                var photoName = photo.NameWithoutExtension + "." + photo.Extension;

                var validateResult = await ValidateFileAndCopyLocal(photo);
                if (!validateResult.isValid)
                    return;

                var phoneAttachment = new PhoneAttachment(photoName, validateResult.fileGuid, validateResult.fileSize.Value, photo.ContentType, true);
                await ProcessJournalAttachmentAsync(phoneAttachment);
            }
            finally
            {
                AttachmentFilePickerHelper.CleanMediaPickerTempFolder();
            }
        }

        /// <summary>
        /// Picks a document through the system file picker. Unlike the photo paths, a failure shows
        /// an alert, and only the helper's files are cleaned afterwards.
        /// </summary>
        private async Task DoPickFileAsync()
        {
            try
            {
                var fileData = await FilePicker.PickAsync();
                if (fileData == null)
                    return;

                var validateResult = await ValidateFileAndCopyLocal(fileData);
                if (!validateResult.isValid)
                    return;

                var phoneAttachment = new PhoneAttachment(fileData.FileName, validateResult.fileGuid, validateResult.fileSize.Value, fileData.ContentType, false);
                await ProcessJournalAttachmentAsync(phoneAttachment);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Attachment Error", "Error while attaching file. Please try again.", "OK");
            }
            finally
            {
                AttachmentFilePickerHelper.Clean();
            }
        }

        /// <summary>
        /// Vault files are not picked here. A message carrying the entry id goes to a listener
        /// elsewhere, and every popup is closed so that the listener's page can take over.
        /// </summary>
        private async Task DoPickVaultFileAsync()
        {
            try
            {
                MessagingCenter.Send(Application.Current, "DoPickVaultFileAsync", _entry.ItemID);
                await PopupNavigation.Instance.PopAllAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Attachment Error", "Error while attaching file. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Shows a loading dialog, reads the attachment's whole stream into a byte array, posts it
        /// with the name to the journal API, then re-fetches on success.
        /// </summary>
        private async Task ProcessJournalAttachmentAsync(PhoneAttachment att)
        {
            IProgressDialog dlgSending = null;

            try
            {
                dlgSending = UserDialogs.Instance.Loading("Uploading Attachment", null, null, true);

                _ = AppSettings.AuthToken;
                var fileName = att.Name;
                ApiRequestResult response = null;

                await using (var stream = att.GetStream())
                {
                    // Rewinds before copying, which needs a seekable stream; a stream that cannot
                    // seek throws into the generic catch.
                    stream.Position = 0;

                    using (var ms = new MemoryStream())
                    {
                        stream.CopyTo(ms);
                        ms.Position = 0;

                        // The whole file is held in memory as one array. With the size limit
                        // enforced earlier, it can be up to 52,428,800 bytes.
                        var bytes = ms.ToArray();
                        response = await _journalApiService.PostJournalAttachmentAsync(_entry.ItemID, fileName, bytes);
                    }
                }

                // Hidden before any alert so the dialog does not cover it; the finally hides it
                // again.
                dlgSending?.Hide();

                if (!response.Success)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Attachment Error", "Error while uploading attachment to server. Please try again.", "OK");
                    return;
                }

                await FetchAttachmentsAsync();
            }
            catch (FileNotFoundException ex)
            {
                RaygunHelper.SendInBackground(ex);
                dlgSending?.Hide();
                await DisplayAlert("Attachment Error", "Error retrieving file. Please make sure your device has available storage space.", "OK");
                return;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                dlgSending?.Hide();
                await DisplayAlert("Attachment Error", "Error while processing photo attachment.", "OK");
                return;
            }
            finally
            {
                dlgSending?.Hide();
            }
        }

        /// <summary>
        /// Links an existing vault item to this entry by id alone, with no file bytes sent. It uses
        /// the same dialog, alert and re-fetch pattern as ProcessJournalAttachmentAsync.
        /// </summary>
        private async Task ProcessVaultJournalAttachmentAsync(VaultItem att)
        {
            IProgressDialog dlgSending = null;

            try
            {
                dlgSending = UserDialogs.Instance.Loading("Sending Attachment", null, null, true);

                var request = new VaultJournalAttachmentParam { JournalEntryID = _entry.ItemID, VaultItemID = att.ItemID };
                var response = await _vaultApiService.PostVaultJournalAttachmentAsync(request);

                dlgSending?.Hide();

                if (!response.Success)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Attachment Error", "Server was unable to process the attachment.", "OK");
                    return;
                }

                await FetchAttachmentsAsync();
            }
            catch (FileNotFoundException ex)
            {
                RaygunHelper.SendInBackground(ex);
                dlgSending?.Hide();
                await DisplayAlert("Attachment Error", "Error retrieving file. Please make sure your device has available storage space.", "OK");
                return;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                dlgSending?.Hide();
                await DisplayAlert("Attachment Error", "Error while processing photo attachment.", "OK");
                return;
            }
            finally
            {
                dlgSending?.Hide();
            }
        }

        /// <summary>
        /// Passes DownloadHelper a progress title that contains the name, such as Downloading
        /// "report.pdf". Failures are reported and otherwise swallowed.
        /// </summary>
        private async Task AttemptDownloadAsync(string url, string fileName)
        {
            try
            {
                await DownloadHelper.AttemptFileDownloadAsync($"Downloading \"{fileName}\".", url, fileName);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Checks the name first, so a rejected name never opens the file. The stream is disposed
        /// when this returns, after the Stream overload has copied it.
        /// </summary>
        private async Task<(bool isValid, string fileGuid, long? fileSize)> ValidateFileAndCopyLocal(IMediaFile file)
        {
            var fileName = file.NameWithoutExtension + "." + file.Extension;
            var isValidName = await ValidateFileName(fileName);
            if (!isValidName)
                return (false, null, null);

            await using var fileStream = await file.OpenReadAsync();
            return await ValidateFileAndCopyLocal(fileStream);
        }

        /// <summary>
        /// Works like the IMediaFile overload but uses the FileResult's own file name.
        /// </summary>
        private async Task<(bool isValid, string fileGuid, long? fileSize)> ValidateFileAndCopyLocal(FileResult file)
        {
            var isValidName = await ValidateFileName(file.FileName);
            if (!isValidName)
                return (false, null, null);

            await using var fileStream = await file.OpenReadAsync();
            return await ValidateFileAndCopyLocal(fileStream);
        }

        /// <summary>
        /// Only the first failing check shows an alert. A character failure lists the configured
        /// forbidden characters separated by spaces, so a configured "&lt;&gt;:" shows "&lt; &gt;
        /// :". The extension is checked only when the name's characters pass.
        /// </summary>
        private async Task<bool> ValidateFileName(string fileName)
        {
            var isValidFilename = await AttachmentHelper.IsFilenameValid(fileName);
            if (!isValidFilename)
            {
                var forbiddenChars = AzureAppConfigData.FilenameForbiddenCharacters.ToCharArray();
                string joinedForbiddenChars = string.Join(" ", forbiddenChars);
                await DisplayAlert("Attachment Contains Forbidden Characters", $"Attachment file names may not contain the following characters: {joinedForbiddenChars}", "OK");
                return false;
            }

            var isValidExtension = await AttachmentHelper.IsExtensionValid(fileName);
            if (!isValidExtension)
            {
                await DisplayAlert("Error: Unaccepted file type.", "Please save your document as a different file type and try again.", "OK");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the size, then copies the data locally. The limit is 50 × 1024 × 1024 =
        /// 52,428,800 bytes: a file of exactly that size passes, and one byte more is rejected. The
        /// stream must be able to report its Length.
        /// </summary>
        private async Task<(bool isValid, string fileGuid, long? fileSize)> ValidateFileAndCopyLocal(Stream fileStream)
        {
            var fileSize = fileStream.Length;
            var maximumAllowedSize = 52428800L;
            if (fileSize > maximumAllowedSize)
            {
                await DisplayAlert("Attachment Exceeds Size Limit", "Attachments must be no larger than 50MB in size.", "OK");
                return (false, null, null);
            }

            // A new GUID names the local copy and is returned with the size for the
            // PhoneAttachment built by the caller.
            var guid = Guid.NewGuid().ToString();
            var localPath = AttachmentFilePickerHelper.CreateLocalAttachmentPath(guid);
            // A file already present at the new path is treated as an error, not overwritten.
            var fileExists = File.Exists(localPath);
            if (!fileExists)
            {
                // The copy starts at the stream's current position, which for a stream just opened
                // for reading is its start.
                await using var localPathStream = File.OpenWrite(localPath);
                await fileStream.CopyToAsync(localPathStream);
            }
            else
            {
                await DisplayAlert("Attachment Error", "Error while attaching file. Please try again.", "OK");
                return (false, null, null);
            }

            return (true, guid, fileSize);
        }

        #endregion
    }
}
