/*
 * Shows a popup listing one journal entry's attachments and lets the user view, download, delete
 * or add them. On first appearance with a nonzero count it fetches the list from the journal API.
 * After every successful upload, vault link or delete it calls FetchAttachmentsAsync again, so
 * _attachments and the list view are always rebuilt from the server. Adding a file goes through
 * permission checks, a source menu, file-name and extension validation, a size check and a local
 * copy named by a new GUID; then the bytes are posted. Each async void handler catches and reports
 * its own exceptions so UI events do not throw.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Markup;
using Microsoft.Extensions.DependencyInjection;
using NativeMedia;
using Xamarin.Essentials;
using Acr.UserDialogs;
using JaltaRix.Pages;
using JaltaRix.Data;
using JaltaRix.Interfaces;
using JaltaRix.Models.Attachments;
using JaltaRix.Services.Api;
using JaltaRix.Pages.Communication.Messaging;
using JaltaRix.Controls.Pages;
using JaltaRix.Managers;
using JaltaRix.Rebrand.Xaml;
using ALRITRA.Core.Models.Journal;
using ALRITRA.Core.Models.Vault;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Journal.Requests;
using ALRITRA.Core.DTOs.Vault.Requests;

namespace JaltaRix.Rebrand.Pages.Journal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JournalAttachmentsPopover : BasePopupPage
    {
        /// <summary>
        /// The entry whose attachments are shown; its ItemID keys every journal API call, and its
        /// AttachmentCount decides whether OnAppearing fetches at all.
        /// </summary>
        private readonly JournalEntry _entry;
        /// <summary>
        /// Makes the fetch in OnAppearing run only once per page instance; later appearances keep
        /// the list already held.
        /// </summary>
        private bool _hasFetchedAttachments;
        /// <summary>
        /// Starts empty so UpdateAttachmentsListView can render before any fetch; each successful
        /// fetch replaces it wholesale instead of editing it in place.
        /// </summary>
        private List<JournalAttachment> _attachments = new();

        /// <summary>
        /// Resolved from Startup.ServiceProvider in the constructor; used here only to link an
        /// existing vault item to this entry.
        /// </summary>
        private readonly VaultApiService _vaultApiService;
        /// <summary>
        /// Handles listing, uploading and deleting attachments and fetching their SAS URLs.
        /// </summary>
        private readonly JournalApiService _journalApiService;
        private readonly AzureAppConfigManager _azureAppConfigManager;

		/// <summary>
		/// Services are resolved before InitializeComponent; any exception is reported and
		/// swallowed instead of being thrown to the code that creates the popup.
		/// </summary>
		public JournalAttachmentsPopover(JournalEntry entry)
		{
		    try
		    {
		        _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
		        _journalApiService = Startup.ServiceProvider.GetService<JournalApiService>();
		        _azureAppConfigManager = Startup.ServiceProvider.GetService<AzureAppConfigManager>();
                
                // Builds the XAML controls, including AttachmentsListView and
                // AddAttachmentsButton, that the other methods read and change.
                InitializeComponent();

                _entry = entry;
            }
		    catch (Exception ex)
		    {
		        RaygunHelper.SendInBackground(ex);
		    }
        }

        /// <summary>
        /// Must stay async void because it overrides a void method; the catch keeps a failed fetch
        /// from escaping into the UI thread.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                    
                // A zero count skips the request entirely, and the empty _attachments list renders
                // as a hidden list with a visible add button.
                if (_entry.AttachmentCount != 0)
                {
                    if(_hasFetchedAttachments)
                        return;

                    // The flag is set before the await, so a second OnAppearing during the fetch
                    // returns early instead of starting another request.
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

        /// <summary>
        /// Derives all visibility from _attachments.Count: with 0 items the list is hidden and the
        /// add button shown; with 5 the list is shown and the button hidden, so no sixth add can
        /// start here.
        /// </summary>
        private void UpdateAttachmentsListView()
        {
            try
            {
                AttachmentsListView.IsVisible = _attachments.Count > 0;

                // only allow up to 5 attachments per journal entry
                AddAttachmentsButton.IsVisible = _attachments.Count < 5;

                // A new collection is built on every call, so the ListView always binds to a fresh
                // source matching the list that was just replaced.
                var data = new ObservableCollection<JournalAttachment>(_attachments);
                AttachmentsListView.ItemsSource = data;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Builds an action sheet for the tapped row; the attachment captured here is used by every
        /// option's lambda.
        /// </summary>
        private async void AttachmentsListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var attachment = e.Item as JournalAttachment;

                // Only image formats get a View option; Download and Delete are offered for every
                // file type.
                var allowViewing = AttachmentHelper.IsImageFormat(attachment.FileExtension);

                var actionConfig = (new ActionSheetConfig())
                    .SetCancel("Cancel");

                if (allowViewing)
                {
                    // The SAS URL is requested each time the option is chosen and is never cached,
                    // so every view uses a newly issued URL.
                    actionConfig.Add("View Attachment", async () =>
                    {
                        var urlResult =
                            await _journalApiService.GetJournalAttachmentSasUrlAsync(attachment.ItemID);

                        if (!urlResult.Success)
                        {
                            await UserDialogs.Instance.AlertAsync("Error", "Unable to retrieve attachment url from server. Please try again.", "OK");
                            return;
                        }

                        // The URL result's Value is turned into a string and handed, together with
                        // the attachment, to the viewer popup.
                        var fileUrl = urlResult.Value.ToString();

                        var viewerPage = new AttachmentViewerPage(attachment, fileUrl);
                        
                        await ShowPopupPageAsync(viewerPage);
                    });
                }

                // Download also fetches a fresh URL, then hands off to AttemptDownloadAsync, which
                // closes this popup once a download has started.
                actionConfig.Add("Download", async () =>
                {
                    var urlResult =
                        await _journalApiService.GetJournalAttachmentSasUrlAsync(attachment.ItemID);

                    if (!urlResult.Success)
                    {
                        await UserDialogs.Instance.AlertAsync("Error", "Unable to retrieve attachment url from server. Please try again.", "OK");
                        return;
                    }

                    var fileUrl = urlResult.Value.ToString();

                    await AttemptDownloadAsync(fileUrl, attachment.FileName);
                });

                // Same flow as the context-menu delete: confirm, delete by attachment and entry
                // ID, then refetch so the list and the count message follow the server.
                actionConfig.Add("Delete Attachment", async () =>
                {
                    var confirmed = await UserDialogs.Instance.ConfirmAsync("Are you sure you want to delete this attachment?", "Confirm Delete", "Delete");

                    if (!confirmed)
                        return;

                    var isSuccessful = await _journalApiService.GetJournalAttachmentDeleteAsync(attachment.ItemID, attachment.JournalEntryID);

                    if (!isSuccessful.Success)
                    {
                        await UserDialogs.Instance.AlertAsync("Error", "Unable to remove attachment. Please try again.", "OK");
                        return;
                    }

                    await FetchAttachmentsAsync();
                });

                // Showing the sheet does not wait for a choice; the chosen option's lambda runs
                // later, so the catch below covers only building and showing the sheet.
                UserDialogs.Instance.ActionSheet(actionConfig);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);

                await UserDialogs.Instance.AlertAsync("Attachment Download Error", "Unexpected error. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Context-menu delete: the MenuItem's BindingContext is the row's JournalAttachment, and
        /// any other sender or context exits without a prompt.
        /// </summary>
        private async void AttachmentsListView_OnItemDeleteAsync(object sender, EventArgs e)
        {
            try
            {
                var button = sender as MenuItem;

                if (button == null)
                    return;

                var bindingContext = button.BindingContext;
                var attachment = bindingContext as JournalAttachment;

                if (attachment == null) 
                    return;

                var confirmed = await UserDialogs.Instance.ConfirmAsync("Are you sure you want to delete this attachment?", "Confirm Delete", "Delete");

                if (!confirmed)
                    return;

                var isSuccessful =
                    await _journalApiService.GetJournalAttachmentDeleteAsync(attachment.ItemID, attachment.JournalEntryID);

                if (!isSuccessful.Success)
                {
                    await UserDialogs.Instance.AlertAsync("Error", "Unable to remove attachment. Please try again.", "OK");
                    return;
                }

                // The refetch rebuilds the list and sends UpdateAttachmentCount when the new count
                // differs from the entry's count.
                await FetchAttachmentsAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        
        /// <summary>
        /// Pops the top popup with animation, which is this page when it is the one shown.
        /// </summary>
        private async void CloseGestureRecognizer_TappedAsync(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void BtnAddAttachments_OnClicked(object sender, EventArgs e)
        {
            try
            {
                // Camera and storage-read permission must both be granted before any source is
                // offered, including Files and Vault.
                var hasEssentialsPermission = await CheckForMediaPermissionsAsync();

                // bug with camera permissions not showing up first time in Essentials
                if (!hasEssentialsPermission)
                    hasEssentialsPermission = await CheckForMediaPermissionsAsync();
                            
                // When both tries fail, CheckForMediaPermissionsAsync has already shown an alert,
                // so this just returns.
                if (!hasEssentialsPermission)
                    return;

                // Each option delegates to a Do... method that handles its own errors and cleanup.
                var actionConfig = (new ActionSheetConfig())
                    .SetCancel("Cancel")
                    .Add("Use Camera", async () =>
                    {
                        await DoTakePhotoAsync();
                    })
                    .Add("Photos", async () =>
                    {
                        await DoPickPhotoAsync();
                    })
                    .Add("Videos", async () =>
                    {
                        await DoPickVideoAsync();
                    })
                    .Add("Files", async () =>
                    {
                        await DoPickFileAsync();
                    })
                    .Add("Vault", async () =>
                    {
                        await DoPickVaultFileAsync();
                    });

                UserDialogs.Instance.ActionSheet(actionConfig);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Receives the vault selector's result; the modal is popped whether or not an item was
        /// selected.
        /// </summary>
        private async void VaultItemSelector_OnPassAttachments(object sender, EventArgs e)
        {
            try
            {
                if (e == null)
                    return;

                var selectedVaultAttachments = e as JaltaRix.Pages.VaultItemPickedEventArgs;

                if (selectedVaultAttachments.SelectedVaultAttachment != null)
                {
                    // Links the chosen vault item on the server by ID; no file bytes are read on
                    // the device for this path.
                    await ProcessVaultJournalAttachmentAsync(selectedVaultAttachments.SelectedVaultAttachment);
                }

                // Pops the modal navigation stack, which is separate from the popup stack used
                // elsewhere on this page.
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The single refresh path, used by OnAppearing and after each upload, vault link and
        /// delete.
        /// </summary>
        private async Task FetchAttachmentsAsync()
        {
            try
            {
                var result = await _journalApiService.GetJournalEntryAttachmentsAsync(_entry.ItemID);

                if (!result.Success)
                {
                    // On failure the list is re-rendered from the previously held _attachments
                    // before the alert, so the UI keeps the last known state.
                    UpdateAttachmentsListView();
                    await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to fetch attachments. Please try again.", "OK");
                    return;
                }

                // Example: the entry reports 2 attachments but the server returns 3, so the
                // message below is sent with 3 to Application.Current subscribers.
                _attachments = result.Value;

                // update attachment count in UI if we're getting a different count
                if (_attachments.Count != _entry.AttachmentCount)
                    MessagingCenter.Send(Xamarin.Forms.Application.Current, "UpdateAttachmentCount", _attachments.Count);

                UpdateAttachmentsListView();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Checks camera and then storage-read permission, requesting each one that is not granted;
        /// the first denial shows an alert and returns false, and an exception also returns false.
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
                        await DisplayAlert("Missing Camera Permission", "Please make sure the DraneVel app has been given Camera permission in your device's settings and try again.", "OK");
                        return false;
                    }
                }

                var storageStatus = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                if (storageStatus != PermissionStatus.Granted)
                {
                    if (await Permissions.RequestAsync<Permissions.StorageRead>() != PermissionStatus.Granted)
                    {
                        await DisplayAlert("Missing Storage Permission", "Please make sure the DraneVel app has been given Storage permission in your device's settings and try again.", "OK");
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// iOS captures through NativeMedia and gets an IMediaFile; Android uses Essentials
        /// MediaPicker and gets a FileResult; each goes to the matching UploadPhotoAsync overload.
        /// Other platforms only run the cleanup.
        /// </summary>
        private async Task DoTakePhotoAsync()
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    IMediaFile response = await NativeMedia.MediaGallery.CapturePhotoAsync();
                    await UploadPhotoAsync(response);
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    var filePicked = await MediaPicker.CapturePhotoAsync();

                    await UploadPhotoAsync(filePicked);
                }

                // The upload overloads only clear the media picker temp folder, so this broader
                // cleanup runs here after the capture and upload finish.
                AttachmentFilePickerHelper.Clean();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// A cancelled pick returns null and exits; the finally block clears both temp areas on
        /// every path, whether the pick was cancelled, validated, failed or uploaded.
        /// </summary>
        private async Task DoPickPhotoAsync()
        {
            try
            {
                var filePicked = await MediaPicker.PickPhotoAsync();

                if (filePicked == null)
                    return;

                var (canProcessAttachment, guid, fileSize) = await ValidateFileAndCopyLocal(filePicked);
                if (!canProcessAttachment)
                    return;

                var photoName = filePicked.FileName;
                var fileContentType = filePicked.ContentType;

                // Built from the picked name, the GUID of the local copy and the original stream
                // length; the last argument is true for gallery and camera media and false for the
                // file picker.
                var attachment = new PhoneAttachment(photoName, guid, fileSize.Value, fileContentType, true);

                await ProcessJournalAttachmentAsync(attachment);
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
        /// Same flow as DoPickPhotoAsync, so videos face the same name, extension and 50 MB checks.
        /// </summary>
        private async Task DoPickVideoAsync()
        {
            try
            {
                var filePicked = await MediaPicker.PickVideoAsync();

                if (filePicked == null)
                    return;

                var (canProcessAttachment, guid, fileSize) = await ValidateFileAndCopyLocal(filePicked);
                if (!canProcessAttachment)
                    return;

                var photoName = filePicked.FileName;
                var fileContentType = filePicked.ContentType;

                var attachment = new PhoneAttachment(photoName, guid, fileSize.Value, fileContentType, true);

                await ProcessJournalAttachmentAsync(attachment);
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
        /// Has no catch; exceptions go up to DoTakePhotoAsync, while the finally block still clears
        /// the media picker temp folder.
        /// </summary>
        private async Task UploadPhotoAsync(FileResult photo)
        {
            try
            {
                if (photo == null)
                    return;

                var (canProcessAttachment, guid, fileSize) = await ValidateFileAndCopyLocal(photo);
                if (!canProcessAttachment)
                    return;

                var photoName = photo.FileName;
                var fileContentType = photo.ContentType;

                var attachment = new PhoneAttachment(photoName, guid, fileSize.Value, fileContentType, true);

                await ProcessJournalAttachmentAsync(attachment);
            }
            finally
            {
                AttachmentFilePickerHelper.CleanMediaPickerTempFolder();
            }
        }

        /// <summary>
        /// The name is built from its parts, so NameWithoutExtension "img" and Extension "jpg" give
        /// "img.jpg". The IMediaFile overload of ValidateFileAndCopyLocal rebuilds the same name
        /// for validation.
        /// </summary>
        private async Task UploadPhotoAsync(IMediaFile photo)
        {
            try
            {
                if (photo == null)
                    return;

                var photoName = photo.NameWithoutExtension + "." + photo.Extension;

                var (canProcessAttachment, guid, fileSize) = await ValidateFileAndCopyLocal(photo);
                if (!canProcessAttachment)
                    return;

                var fileContentType = photo.ContentType;

                var attachment = new PhoneAttachment(photoName, guid, fileSize.Value, fileContentType, true);

                await ProcessJournalAttachmentAsync(attachment);
            }
            finally
            {
                AttachmentFilePickerHelper.CleanMediaPickerTempFolder();
            }
        }

        /// <summary>
        /// Unlike the photo and video paths, an exception here also shows an alert; the finally
        /// block runs Clean only, not the media picker cleanup.
        /// </summary>
        private async Task DoPickFileAsync()
        {
            try
            {
                var fileData = await FilePicker.PickAsync();

                if (fileData == null)
                    return;

                var (canProcessAttachment, guid, fileSize) = await ValidateFileAndCopyLocal(fileData);
                if (!canProcessAttachment)
                    return;

                var fileName = fileData.FileName;
                var fileContentType = fileData.ContentType;

                var attachment = new PhoneAttachment(fileName, guid, fileSize.Value, fileContentType, false);

                await ProcessJournalAttachmentAsync(attachment);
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
        /// Picks nothing itself: it broadcasts the entry ID under "DoPickVaultFileAsync" and closes
        /// every popup, including this one, leaving the selection to any subscriber of that
        /// message.
        /// </summary>
        private async Task DoPickVaultFileAsync()
        {
            try
            {
                MessagingCenter.Send(Xamarin.Forms.Application.Current, "DoPickVaultFileAsync", _entry.ItemID);
                await PopupNavigation.Instance.PopAllAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Attachment Error", "Error while attaching file. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Reads the attachment's stream fully into a byte array, posts it under the entry ID and
        /// name, then refetches; the loading dialog is hidden on every exit path, again in the
        /// finally block.
        /// </summary>
        private async Task ProcessJournalAttachmentAsync(PhoneAttachment att)
        {
            IProgressDialog dlgSending = null;

            try
            {
                dlgSending = UserDialogs.Instance.Loading("Uploading Attachment");

                var attBytes = AppSettings.AuthToken;

                string fileName = att.Name;
                ApiRequestResult response = null;
                
                // Rewinding to 0 needs a seekable stream; the whole file is then held in memory,
                // bounded by the 50 MB check done before the copy.
                await using (var stream = att.GetStream())
                {
                    stream.Position = 0;

                    using (var ms = new MemoryStream())
                    {
                        stream.CopyTo(ms);
                        ms.Position = 0;

                        var file = ms.ToArray();
                        
                        response = 
                            await _journalApiService.PostJournalAttachmentAsync(_entry.ItemID, fileName, file);
                    }
                }

                // Hidden before any result alert is shown, so the alert does not appear under the
                // loading overlay.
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
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                dlgSending?.Hide();
                await DisplayAlert("Attachment Error", "Error while processing photo attachment.", "OK");
            }
            finally
            {
                dlgSending?.Hide();
            }
        }

        /// <summary>
        /// Posts only the entry ID and the vault item ID, then refetches on success; the error
        /// handling mirrors ProcessJournalAttachmentAsync.
        /// </summary>
        private async Task ProcessVaultJournalAttachmentAsync(VaultItem att)
        {
            IProgressDialog dlgSending = null;
            try
            {
                dlgSending = UserDialogs.Instance.Loading("Sending Attachment");

                var param = new VaultJournalAttachmentParam
                {
                    JournalEntryID = _entry.ItemID,
                    VaultItemID = att.ItemID
                };

                var response = await _vaultApiService.PostVaultJournalAttachmentAsync(param);

                dlgSending?.Hide();

                if (!response.Success)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Attachment Error", "Server was unable to process the attachment.", "OK");
                    return;
                }
            
                // add to UI
                await FetchAttachmentsAsync();
            }
            catch (FileNotFoundException ex)
            {
                RaygunHelper.SendInBackground(ex);
                dlgSending?.Hide();
                await DisplayAlert("Attachment Error", "Error retrieving file. Please make sure your device has available storage space.", "OK");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                dlgSending?.Hide();
                await DisplayAlert("Attachment Error", "Error while processing photo attachment.", "OK");
            }
            finally
            {
                dlgSending?.Hide();
            }
        }

        /// <summary>
        /// iOS starts the download synchronously and Android asynchronously; false means another
        /// download is still running. On any other platform the flag stays false and the same wait
        /// message appears.
        /// </summary>
        private async Task AttemptDownloadAsync(string url, string fileName)
        {
            try
            {
                var isReadyForDownload = false;

                switch (Device.RuntimePlatform)
                {
                    case "iOS":
                        isReadyForDownload = DependencyService.Get<IBackgroundDownloadService>()
                            .StartDownloadFileFromUrl(url, fileName);
                        break;
                    case "Android":
                        isReadyForDownload = await DependencyService.Get<IBackgroundDownloadService>()
                            .StartDownloadFileFromUrlAsync(url, fileName);
                        break;
                }

                if (!isReadyForDownload)
                {
                    await UserDialogs.Instance.AlertAsync("Please wait for the current download to complete.");
                    return;
                }

                var toastConfig = new ToastConfig($"Downloading \"{fileName}\".");
                // Each hex string is parsed in base 16 and split into channels: shift right by 16
                // for red, mask 65280 then shift 8 for green, mask 255 for blue.
                toastConfig.BackgroundColor = System.Drawing.Color.FromArgb(
                    System.Convert.ToInt32("D1EDE3", 16) >> 16,
                    (System.Convert.ToInt32("D1EDE3", 16) & 65280) >> 8,
                    System.Convert.ToInt32("D1EDE3", 16) & 255
                );
                toastConfig.MessageTextColor = System.Drawing.Color.FromArgb(
                    System.Convert.ToInt32("1E1E1E", 16) >> 16,
                    (System.Convert.ToInt32("1E1E1E", 16) & 65280) >> 8,
                    System.Convert.ToInt32("1E1E1E", 16) & 255
                );
                toastConfig.Position = ToastPosition.Bottom;
                toastConfig.Duration = TimeSpan.FromSeconds(3);

                // Closes the top popup before the toast, so the toast is shown over the page
                // beneath it.
                await PopupNavigation.Instance.PopAsync();
                UserDialogs.Instance.Toast(toastConfig);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Validates the rebuilt name first; only then is a read stream opened, passed to the
        /// Stream overload for the size check and copy, and disposed afterwards.
        /// </summary>
        private async Task<(bool CanProcessAttachment, string guid, long? fileSize)> ValidateFileAndCopyLocal(NativeMedia.IMediaFile file)
        {
            var fileName = file.NameWithoutExtension + "." + file.Extension;
            var isValidFileName = await ValidateFileName(fileName);

            if (!isValidFileName)
            {
                return (false, null, null);
            }

            var stream = await file.OpenReadAsync();

            await using (stream)
            {
                var (canProcessAttachment, guid, fileSize) = await ValidateFileAndCopyLocal(stream);
                return (canProcessAttachment, guid, fileSize);
            }
        }

        /// <summary>
        /// Same as the IMediaFile overload but uses FileResult.FileName directly; a rejected name
        /// returns before any stream is opened.
        /// </summary>
        private async Task<(bool CanProcessAttachment, string guid, long? fileSize)> ValidateFileAndCopyLocal(Xamarin.Essentials.FileResult file)
        {
            var isValidFileName = await ValidateFileName(file.FileName);

            if (!isValidFileName)
            {
                return (false, null, null);
            }

            var stream = await file.OpenReadAsync();

            await using (stream)
            {
                var (canProcessAttachment, guid, fileSize) = await ValidateFileAndCopyLocal(stream);
                return (canProcessAttachment, guid, fileSize);
            }
        }

        /// <summary>
        /// Forbidden characters are checked before the extension, and each failed check shows its
        /// own alert. The forbidden list is joined by spaces, so the characters "&lt;&gt;" appear
        /// as "&lt; &gt;".
        /// </summary>
        private async Task<bool> ValidateFileName(string fileName)
        {
            var isValidFilename = await AttachmentHelper.IsFilenameValid(fileName);

            if (!isValidFilename)
            {
                var badCharacters = AzureAppConfigData.FilenameForbiddenCharacters.ToCharArray();
                var charactersString = string.Join(" ", badCharacters);

                await DisplayAlert("Attachment Contains Forbidden Characters",
                    $"Attachment file names may not contain the following characters: {charactersString}", "OK");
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

        private async Task<(bool CanProcessAttachment, string guid, long? fileSize)> ValidateFileAndCopyLocal(Stream fileStream)
        {
            // Relies on Stream.Length, so the stream must report its length.
            long fileSize = fileStream.Length;
            const double maxSize = 50;

            // check file size
            if (fileSize > (1048576 * maxSize))
            {
                await DisplayAlert("Attachment Exceeds Size Limit", $"Attachments must be no larger than {maxSize}MB in size.", "OK");
                return (false, null, null);
            }

            // create temporary copy of file for attachment
            var guid = Guid.NewGuid().ToString();
            // A new GUID names the local copy, and the same GUID is returned so PhoneAttachment
            // can find the copy later.
            var attachmentPath = AttachmentFilePickerHelper.CreateLocalAttachmentPath(guid);

            // File.OpenWrite opens an existing file without truncating it, so an existing path is
            // treated as an error instead of being partly overwritten.
            if (!File.Exists(attachmentPath))
            {
                await using (var localPathStream = File.OpenWrite(attachmentPath))
                {
                    await fileStream.CopyToAsync(localPathStream);
                }
            }
            else
            {
                await DisplayAlert("Attachment Error", "Error while attaching file. Please try again.", "OK");
                return (false, null, null);
            }

            // Returns the original stream length, not the size of the copy, along with the GUID
            // that names the copy.
            return (true, guid, fileSize);
        }
    }
}
