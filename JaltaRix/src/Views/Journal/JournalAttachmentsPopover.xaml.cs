/*
 * Shows a journal entry's attachments in a popup and lets the user view, delete and add them. When
 * the page appears it fetches the list from the server once, unless the entry reports zero
 * attachments. The list is stored in _attachments, and UpdateAttachmentsListView rebinds it and
 * toggles visibility. Photos, videos and files are copied to a GUID-named local path, checked
 * against a 50 MB limit and uploaded by ProcessJournalAttachmentAsync, while a vault pick is
 * handed off by message. Each successful upload or delete calls FetchAttachmentsAsync again, and
 * most handlers report exceptions through RaygunHelper instead of letting them escape.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Plugin.FilePicker;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using PrideTor;
using PrideTor.SelmeVan;
using Permissions = Plugin.Permissions.CrossPermissions;
using Plugin.Permissions.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using RestSharp;
using JaltaRix.Data;
using JaltaRix.Models.Attachments;

namespace JaltaRix.Views.Journal
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JournalAttachmentsPopover : Rg.Plugins.Popup.Pages.PopupPage
	{
		/// <summary>
		/// Keeps the entry, whose ItemID is the key for every server call on this page and whose
		/// AttachmentCount decides whether OnAppearing fetches at all.
		/// </summary>
		public JournalAttachmentsPopover(TPJournalEntry entry)
		{
            try
            {
                InitializeComponent();
                _entry = entry;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// An entry with an AttachmentCount of 0 skips the network and goes straight to the empty
        /// state: the list is hidden and the add button is shown. Otherwise the fetch happens only
        /// on the first appearance. Later refreshes come only from explicit FetchAttachmentsAsync
        /// calls after an upload or delete.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                if (_entry.AttachmentCount == 0)
                {
                    UpdateAttachmentsListView();
                }
                else if (!_hasFetchedAttachments)
                {
                    // The flag is set before the await, so if the page appears again while the
                    // first fetch is still running, a second fetch is not started.
                    _hasFetchedAttachments = true;
                    await FetchAttachmentsAsync();
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// With 0 attachments the list is hidden. At 5 or more the add button is hidden, so this
        /// page offers no way to add a sixth. For example, 4 attachments show both the list and the
        /// button, while 5 show only the list.
        /// </summary>
        private void UpdateAttachmentsListView()
        {
            try
            {
                if (_attachments.Count == 0)
                    AttachmentsListView.IsVisible = false;
                else
                    AttachmentsListView.IsVisible = true;

                if (_attachments.Count >= 5)
                    AddAttachmentsButton.IsVisible = false;
                else
                    AddAttachmentsButton.IsVisible = true;

                // A new ObservableCollection is built on each call and assigned to ItemsSource, so
                // the ListView rebinds to the current contents of the plain List field.
                var source = new ObservableCollection<TPJournalAttachment>(_attachments);
                AttachmentsListView.ItemsSource = source;
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Tapping a row opens an action sheet with view and delete options. ActionSheet is not
        /// awaited, so this try/catch covers only building and showing the sheet. The chosen option
        /// runs later, as its own async lambda.
        /// </summary>
        private async void AttachmentsListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // The as-cast gives null when the tapped item is not a TPJournalAttachment.
                var entry = e.Item as TPJournalAttachment;

                var config = new ActionSheetConfig()
                    .SetCancel("Cancel")
                    .Add("View Attachment", async () =>
                    {
                        // The attachment is fetched through a SAS URL requested from the server.
                        // The request succeeds only if the transport completes and the server
                        // returns HTTP 200; any other outcome shows a retry alert.
                        var attSasResponse = await RestHelper.GetJournalAttachmentSasUrl(AppSettings.AuthToken, entry.ItemID);
                        if (attSasResponse.ResponseStatus != ResponseStatus.Completed ||
                            attSasResponse.StatusCode != HttpStatusCode.OK)
                        {
                            await UserDialogs.Instance.AlertAsync("Error",
                                "Unable to retrieve attachment url from server. Please try again.", "OK");
                            return;
                        }

                        var attachmentUrl = attSasResponse.Data;

                        // The download itself is left to the platform's IAttachmentDownloader,
                        // resolved through DependencyService at tap time.
                        var attachmentDownloader = DependencyService.Get<IAttachmentDownloader>();
                        await attachmentDownloader.DownloadFileFromUrl(attachmentUrl);
                    })
                    .Add("Delete Attachment", async () =>
                    {
                        if (!await UserDialogs.Instance.ConfirmAsync("Are you sure you want to delete this attachment?", "Confirm Delete", "Delete"))
                        {
                            return;
                        }

                        // The delete call sends both the attachment ID and its journal entry ID.
                        // The list is fetched again only after the server confirms, so the list
                        // shown tracks the server rather than being edited locally.
                        var attDeleteResponse = await RestHelper.GetJournalAttachmentDelete(AppSettings.AuthToken, entry.ItemID, entry.JournalEntryID);
                        if (attDeleteResponse.ResponseStatus != ResponseStatus.Completed ||
                            attDeleteResponse.StatusCode != HttpStatusCode.OK)
                        {
                            await UserDialogs.Instance.AlertAsync("Error",
                                "Unable to remove attachment. Please try again.", "OK");
                            return;
                        }

                        await FetchAttachmentsAsync();
                    });

                UserDialogs.Instance.ActionSheet(config);
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                await UserDialogs.Instance.AlertAsync("Attachment Download Error", "Unexpected error. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Context-menu delete. It acts only when the sender is a MenuItem whose BindingContext is
        /// a TPJournalAttachment, and it does nothing otherwise. From there it follows the same
        /// confirm, delete and refetch steps as the tap sheet's delete option.
        /// </summary>
        private async void AttachmentsListView_OnItemDeleteAsync(object sender, EventArgs e)
        {
            try
            {
                if (sender is MenuItem menuItem)
                {
                    var bindingContext = menuItem.BindingContext;
                    if (bindingContext is TPJournalAttachment attachment)
                    {
                        if (!await UserDialogs.Instance.ConfirmAsync("Are you sure you want to delete this attachment?", "Confirm Delete", "Delete"))
                        {
                            return;
                        }

                        var attDeleteResponse = await RestHelper.GetJournalAttachmentDelete(AppSettings.AuthToken, attachment.ItemID, attachment.JournalEntryID);
                        if (attDeleteResponse.ResponseStatus != ResponseStatus.Completed ||
                            attDeleteResponse.StatusCode != HttpStatusCode.OK)
                        {
                            await UserDialogs.Instance.AlertAsync("Error",
                                "Unable to remove attachment. Please try again.", "OK");
                            return;
                        }

                        await FetchAttachmentsAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Pops the topmost popup, which closes this page when it is on top.
        /// </summary>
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
        /// The camera and storage permission check runs before the sheet opens, even for the Files
        /// and Vault options. A refusal returns silently here because the check has already shown
        /// its own alert.
        /// </summary>
        private async void BtnAddAttachments_OnClicked(object sender, EventArgs e)
        {
            try
            {
                var permissionsOK = await CheckForMediaPermissionsAsync();
                if (!permissionsOK)
                    return;


                var config = new ActionSheetConfig()
                    .SetCancel("Cancel")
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

                UserDialogs.Instance.ActionSheet(config);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The response is checked in a fixed order: a 403 first, then an incomplete transport,
        /// then any status other than 200. In each failure branch the list is redrawn from whatever
        /// _attachments already held, then the user sees a sign-out prompt, a connection alert or a
        /// server alert.
        /// </summary>
        private async Task FetchAttachmentsAsync()
		{
			try
			{
                var response = await RestHelper.GetJournalEntryAttachments(_entry.ItemID);
                if (response.StatusCode == HttpStatusCode.Forbidden)
                {
                    UpdateAttachmentsListView();
                    AppCommonHelper.SignOutPrompt();
                }
                else if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    UpdateAttachmentsListView();
                    await AlertHelper.DisplayConnectionErrorAlert(this);
                }
                else if (response.StatusCode != HttpStatusCode.OK)
                {
                    UpdateAttachmentsListView();
                    await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to fetch attachments. Please try again.", "OK");
				}
                else
                {
                    // The fetched list replaces the old one outright; no merge is done.
                    _attachments = response.Data;

                    // Keep the entry's AttachmentCount in sync with the fetched attachments.
                    if (_attachments.Count != _entry.AttachmentCount)
                    {
                        // Only the new count is broadcast, on Application.Current under the key
                        // "UpdateAttachmentCount"; _entry.AttachmentCount is not changed here. For
                        // example, if the entry says 2 and the server returns 3, the value 3 is
                        // sent.
                        MessagingCenter.Send(Application.Current, "UpdateAttachmentCount", _attachments.Count);
                    }
                    
                    UpdateAttachmentsListView();                    
                }
			}
			catch (Exception e)
			{
                RaygunHelper.SendInBackground(e);
			}
		}

        /// <summary>
        /// Checks the camera permission and requests it if needed, then does the same for storage.
        /// The storage step runs only after camera access is granted. Each denial shows an alert
        /// and returns false. If the request result lacks the permission key, the status stays at
        /// the checked value and is treated as denied.
        /// </summary>
        private async Task<bool> CheckForMediaPermissionsAsync()
        {
            var cameraStatus = await Permissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Camera);

            // Check that we have permissions... Otherwise, bail.
            if (cameraStatus != PermissionStatus.Granted)
            {
                var statuses = await Permissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Camera);
                //Best practice to always check that the key exists
                if (statuses.ContainsKey(Plugin.Permissions.Abstractions.Permission.Camera))
                    cameraStatus = statuses[Plugin.Permissions.Abstractions.Permission.Camera];

                if (cameraStatus != PermissionStatus.Granted)
                {
                    await DisplayAlert("Missing Camera Permission", "Please make sure the DraneVel app has been given Camera permission in your device's settings and try again.", "OK");
                    return false;
                }
            }

            var storageStatus = await Permissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);

            if (storageStatus != PermissionStatus.Granted)
            {
                var statuses = await Permissions.Current.RequestPermissionsAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                //Best practice to always check that the key exists
                if (statuses.ContainsKey(Plugin.Permissions.Abstractions.Permission.Storage))
                    storageStatus = statuses[Plugin.Permissions.Abstractions.Permission.Storage];
                if (storageStatus != PermissionStatus.Granted)
                {
                    await DisplayAlert("Missing Storage Permission", "Please make sure the DraneVel app has been given Storage permission in your device's settings and try again.", "OK");
                    return false;
                }
            }

            // Any path that reaches this line has both statuses Granted, so it returns true.
            return cameraStatus == PermissionStatus.Granted && storageStatus == PermissionStatus.Granted;
        }

        /// <summary>
        /// Lets the user pick a photo with compression quality 50. A cancelled pick returns null
        /// and ends the method quietly. Nothing is copied or uploaded if a file already exists at
        /// the generated GUID path.
        /// </summary>
        private async Task DoPickPhotoAsync()
        {
            try
            {
                var pickPhotoOptions = new PickMediaOptions {CompressionQuality = 50};
                MediaFile photo = await CrossMedia.Current.PickPhotoAsync(pickPhotoOptions);

                if (photo == null)
                    return;

                //generate guid
                var guid = Guid.NewGuid().ToString();

                // Get temp path to file
                var attachmentFilePath = AttachmentFilePickerHelper.CreateLocalAttachmentPath(guid);


                // Check if file exists before opening/creating
                if (!File.Exists(attachmentFilePath))
                {
                    // Copy photo to new location
                    var writeStream = File.OpenWrite(attachmentFilePath);
                    // The photo is copied into the new file, and the length of the written stream
                    // becomes the byte size used both for the limit check and for the attachment
                    // record.
                    await photo.GetStream().CopyToAsync(writeStream);
                    // 52428800 is 50 × 1024 × 1024, matching the 50MB in the alert. A file of
                    // exactly that many bytes passes, and one byte more is rejected.
                    var fileByteSize = writeStream.Length;

                    // Check if file exceeds size limit. Do not process file if so...
                    if (fileByteSize > 52428800L)
                    {
                        await DisplayAlert(
                            "Attachment Exceeds Size Limit",
                            "Attachments must be no larger than 50MB in size.",
                            "OK");
                        return;
                    }

                    writeStream.Close();

                    // The media picker's temp folder is cleared only after the copy has been
                    // measured and closed, and before the upload begins.
                    AttachmentFilePickerHelper.CleanMediaPickerTempFolder();

                    // Send file attachment to server...
                    var attachment = new PhoneAttachment(photo.Path, guid, fileByteSize, null, true);
                    // The attachment is built from the picker's path, the GUID, the measured size,
                    // null and true. The video branch passes the same shape, while the file branch
                    // passes the picked file name and false.
                    await ProcessJournalAttachmentAsync(attachment);
                }

                // Clean runs whether or not the copy branch was taken, but not after the early
                // returns for a cancelled pick or an oversize file.
                AttachmentFilePickerHelper.Clean();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Works only where video picking is supported; otherwise it shows an alert. Unlike the
        /// photo branch, an existing GUID path ends the method at once. An oversize copy is also
        /// closed and deleted before the alert.
        /// </summary>
        private async Task DoPickVideoAsync()
        {
            try
            {
                if (CrossMedia.Current.IsPickVideoSupported)
                {
                    MediaFile video = await CrossMedia.Current.PickVideoAsync();
                    if (video == null)
                        return;

                    //generate guid
                    var guid = Guid.NewGuid().ToString();

                    // Get temp path to file
                    var videoFilepath = AttachmentFilePickerHelper.CreateLocalAttachmentPath(guid);

                    // Check if file exists before opening/creating
                    if (File.Exists(videoFilepath))
                        return;

                    // Copy video to new location
                    var writeStream = File.OpenWrite(videoFilepath);
                    await video.GetStream().CopyToAsync(writeStream);
                    var fileByteSize = writeStream.Length;

                    // Check if file exceeds size limit. Do not process file if so...
                    if (writeStream.Length > 52428800L)
                    {
                        writeStream.Close();
                        // Deletes the rejected copy, so a file over the limit does not stay at the
                        // GUID path.
                        File.Delete(videoFilepath);
                        await DisplayAlert(
                            "Attachment Exceeds Size Limit",
                            "Attachments must be no larger than 50MB in size.",
                            "OK");
                        return;
                    }

                    writeStream.Close();

                    AttachmentFilePickerHelper.CleanMediaPickerTempFolder();

                    var attachment = new PhoneAttachment(video.Path, guid, fileByteSize, null, true);

                    await ProcessJournalAttachmentAsync(attachment);

                    // Here Clean runs only after an upload attempt; each early return skips it.
                    AttachmentFilePickerHelper.Clean();
                }
                else
                {
                    await DisplayAlert("Videos Unavailable", "Please make sure DraneVel has permission.", "OK");
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }

        /// <summary>
        /// Lets the user pick any file through the file picker. The attachment takes the picked
        /// file's FileName rather than a path and passes false as its last argument. Unlike the
        /// photo and video branches, an exception here is also shown to the user.
        /// </summary>
        private async Task DoPickFileAsync()
        {
            try
            {
                var fileData = await CrossFilePicker.Current.PickFile();
                if (fileData == null)
                    return; // user canceled file picking

                var guid = Guid.NewGuid().ToString();

                // Get temp path to file
                var attachmentFilePath = AttachmentFilePickerHelper.CreateLocalAttachmentPath(guid);

                // Check if file exists before opening/creating
                if (!File.Exists(attachmentFilePath))
                {
                    // Copy file to new location
                    var writeStream = File.OpenWrite(attachmentFilePath);
                    await fileData.GetStream().CopyToAsync(writeStream);
                    var fileByteSize = writeStream.Length;

                    // Check if file exceeds size limit. Do not process file if so...
                    if (writeStream.Length > 52428800L)
                    {
                        writeStream.Close();
                        File.Delete(attachmentFilePath);
                        await DisplayAlert(
                            "Attachment Exceeds Size Limit",
                            "Attachments must be no larger than 50MB in size.",
                            "OK");
                        return;
                    }

                    writeStream.Close();

                    var attachment = new PhoneAttachment(fileData.FileName, guid, fileByteSize, null, false);

                    await ProcessJournalAttachmentAsync(attachment);
                }

                AttachmentFilePickerHelper.Clean();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                await DisplayAlert("Attachment Error", "Error while attaching file. Please try again.", "OK");
            }
        }

        /// <summary>
        /// Picks nothing itself. It broadcasts "DoPickVaultFileAsync" with the entry's ItemID and
        /// then closes every popup, leaving the vault selection to whoever subscribes to that
        /// message.
        /// </summary>
        private async Task DoPickVaultFileAsync()
        {
            try
            {
                MessagingCenter.Send(Application.Current, "DoPickVaultFileAsync", _entry.ItemID);
                await PopupNavigation.Instance.PopAllAsync();
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                await DisplayAlert("Attachment Error", "Error while attaching file. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Shows a loading dialog, reads the whole attachment into a byte array, and posts it with
        /// the entry ID and the attachment's name. The response is then checked in the same order
        /// as the fetch: incomplete transport, non-200 status, or success followed by a refetch.
        /// </summary>
        private async Task ProcessJournalAttachmentAsync(PhoneAttachment att)
        {
            IProgressDialog dlgSending = null;

            try
            {
                dlgSending = UserDialogs.Instance.Loading("Uploading Attachment");

                var authToken = AppSettings.AuthToken;
                var name = att.Name;

                Stream stream = att.GetStream();
                // The stream is rewound to the start so the copy gets the whole file, even if
                // something read from it earlier.
                stream.Position = 0;

                IRestResponse response = null;

                using (var ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    ms.Position = 0;

                    // The whole file is held in memory as one array. The pick methods keep this at
                    // or under 50 MB for files picked on this page.
                    var byteArray = ms.ToArray();
                    response = await RestHelper.PostJournalAttachmentAsync(authToken, _entry.ItemID, name, byteArray);
                }

                // The dialog is hidden before any alert so it does not sit over the message. Hide
                // is also called in each catch and in finally, so every exit path reaches a Hide
                // call.
                dlgSending?.Hide();

                if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    await AlertHelper.DisplayAlertAsync(
                        this,
                        "Attachment Error",
                        "Error while uploading attachment to server. Please try again.",
                        "OK");
                }
                else if (response.StatusCode != HttpStatusCode.OK)
                {
                    await AlertHelper.DisplayAlertAsync(
                        this,
                        "Attachment Error",
                        "Server was unable to process the attachment.",
                        "OK");
                }
                else
                {
                    await FetchAttachmentsAsync();
                }
            }
            catch (FileNotFoundException e)
            {
                RaygunHelper.SendInBackground(e);
                dlgSending?.Hide();
                await DisplayAlert("Attachment Error", "Error retrieving file. Please make sure your device has available storage space.", "OK");
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                dlgSending?.Hide();
                await DisplayAlert("Attachment Error", "Error while processing photo attachment.", "OK");
            }
            finally
            {
                dlgSending?.Hide();
            }
        }

        /// <summary>
        /// Sends no file bytes. It posts a parameter that links the chosen vault item's ID to this
        /// entry's ID, then handles the response and exceptions the same way as the local upload.
        /// </summary>
        private async Task ProcessVaultJournalAttachmentAsync(TPVaultItem att)
        {
            IProgressDialog dlgSending = null;

            try
            {
                dlgSending = UserDialogs.Instance.Loading("Sending Attachment");

                var param = new VaultJournalAttachmentParam()
                {
                    JournalEntryID = _entry.ItemID,
                    VaultItemID = att.ItemID
                };

                var response = await RestHelper.PostVaultJournalAttachmentAsync(param);
                dlgSending?.Hide();

                if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    await AlertHelper.DisplayAlertAsync(
                        this,
                        "Attachment Error",
                        "Error while uploading attachment to server. Please try again.",
                        "OK");
                }
                else if (response.StatusCode != HttpStatusCode.OK)
                {
                    await AlertHelper.DisplayAlertAsync(
                            this,
                            "Attachment Error",
                            "Server was unable to process the attachment.",
                            "OK");
                }
                else
                {
                    await FetchAttachmentsAsync();
                }
            }
            catch (FileNotFoundException e)
            {
                RaygunHelper.SendInBackground(e);
                dlgSending?.Hide();
                await DisplayAlert("Attachment Error", "Error retrieving file. Please make sure your device has available storage space.", "OK");
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                dlgSending?.Hide();
                await DisplayAlert("Attachment Error", "Error while processing photo attachment.", "OK");
            }
            finally
            {
                dlgSending?.Hide();
            }
        }

        /// <summary>
        /// Handles a vault selection event by casting the arguments to VaultItemPickedEventArgs. It
        /// sends the selected item when there is one, and it pops a modal page from Navigation
        /// whether or not anything was selected. Null arguments make it do nothing.
        /// </summary>
        async void VaultItemSelector_OnPassAttachments(object sender, EventArgs e)
        {
            if (e != null)
            {
                var args = e as VaultItemPickedEventArgs;
                if (args.SelectedVaultAttachment != null)
                {
                    await ProcessVaultJournalAttachmentAsync(args.SelectedVaultAttachment);
                }
                await Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// The entry passed to the constructor; its ItemID scopes the fetch, upload, vault and
        /// message calls.
        /// </summary>
        private TPJournalEntry _entry;
        /// <summary>
        /// Guards the one-time fetch in OnAppearing; nothing on this page resets it.
        /// </summary>
        private bool _hasFetchedAttachments;
        /// <summary>
        /// Starts empty, so UpdateAttachmentsListView can draw the empty state before any fetch.
        /// Each successful fetch replaces it with the server's list.
        /// </summary>
        private List<TPJournalAttachment> _attachments = new List<TPJournalAttachment>();
	}
}
