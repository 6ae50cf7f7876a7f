/*
 * Lets the user build a set of up to five message attachments from two sources: files on the phone
 * (camera, photo and video pickers, or the file picker) and items chosen on a vault selection
 * page. Phone files are checked for name, extension and a 50MB size cap, copied to a local path
 * keyed by a new GUID, and recorded as PhoneAttachment objects. Vault picks arrive through an
 * event raised by VaultItemSelectPage. Both kinds are kept in their own source lists and in a
 * combined list of row items, and each change is followed by the same refresh calls, which rebuild
 * the list view and set the count label, the Remove All button and the Cancel/Done text. When the
 * page disappears, the two source lists are handed to the subscriber through OnPassAttachments.
 */
using FFImageLoading.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Models.Attachments;
using JaltaRix.Pages.Vault;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentsPage : ContentPage
    {
        /// <summary>
        /// Raised from OnDisappearing with an AttachmentsPickedEventArgs carrying the phone and
        /// vault lists, so a subscriber receives the selection however the page is closed.
        /// </summary>
        public event System.EventHandler OnPassAttachments;

        private readonly AzureAppConfigManager _azureAppConfigManager;
        /// <summary>
        /// Toolbar button whose click always pops the modal page. Only its text changes: it reads
        /// "Done" while any attachment is listed and "Cancel" otherwise.
        /// </summary>
        private ToolbarItem btnCancelDone;

        /// <summary>
        /// Source lists for each kind of attachment. These are what OnDisappearing passes back,
        /// while _combinedList holds one row item per entry for display.
        /// </summary>
        private List<PhoneAttachment> _phoneAttachments = new List<PhoneAttachment>();
        private List<ALRITRA.Core.Models.Vault.VaultItem> _vaultItems = new List<ALRITRA.Core.Models.Vault.VaultItem>();
        /// <summary>
        /// Plain list that every add and remove works on. It is not observed, so changes reach the
        /// screen only when ShowOrHideListView copies it into a fresh ObservableCollection.
        /// </summary>
        private List<AttachmentsPageListViewItem> _combinedList = new List<AttachmentsPageListViewItem>();
        private ObservableCollection<AttachmentsPageListViewItem> _listViewSource = new ObservableCollection<AttachmentsPageListViewItem>();

        /// <summary>
        /// Both arguments are optional. Lists passed in are kept by reference, so adds and removes
        /// on this page change the caller's list objects directly.
        /// </summary>
        public AttachmentsPage(List<PhoneAttachment> phoneAttachments = null, List<ALRITRA.Core.Models.Vault.VaultItem> vaultItems = null)
        {
            InitializeComponent();

            // Keeps the page content inside the iOS safe area.
            On<iOS>().SetUseSafeArea(true);

            _azureAppConfigManager = Startup.ServiceProvider.GetService<AzureAppConfigManager>();
            // Phone items are added before vault items, so the initial rows show phone attachments
            // first.
            if (phoneAttachments != null)
            {
                _phoneAttachments = phoneAttachments;
                foreach (var phoneAttachment in phoneAttachments)
                {
                    var item = new AttachmentsPageListViewItem(phoneAttachment);
                    _combinedList.Add(item);
                }
            } 
            else
            {
                // AttachmentFilePickerHelper.Clean runs only when no phone attachments are passed
                // in.
                AttachmentFilePickerHelper.Clean();
            }

            if (vaultItems != null)
            {
                _vaultItems = vaultItems;
                foreach (var vaultItem in vaultItems)
                {
                    var item = new AttachmentsPageListViewItem(vaultItem);
                    _combinedList.Add(item);
                }
            }
            _listViewSource = new ObservableCollection<AttachmentsPageListViewItem>(_combinedList);

            btnCancelDone = new ToolbarItem
            {
                Text = "Cancel"
            };
            btnCancelDone.Clicked += BtnCancelDone_Clicked;
            ToolbarItems.Add(btnCancelDone);

            lvAttachments.ItemsSource = _listViewSource;
            lvAttachments.ItemTapped += LvAttachments_ItemTapped;

            // Sets the initial visibility, count label and toolbar text to match the lists passed
            // in. For example, two phone items and one vault item give "3 of 5" and "Done".
            ShowOrHideListView();
            SetCancelDoneText();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Refreshes again on every appearance, which also covers returning from the vault
            // selection page pushed by DoPickVaultFileAsync.
            ShowOrHideListView();
            ShowOrHideRemoveAll();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs on each disappearance. In Xamarin.Forms this also happens when another page,
            // such as the vault selection page, is pushed over this one.
            OnPassAttachments?.Invoke(this, new AttachmentsPickedEventArgs(_phoneAttachments, _vaultItems));
        }

        /// <summary>
        /// Handler for a menu item whose CommandParameter is the row's AttachmentsPageListViewItem.
        /// It removes the entry from its source list by kind and from the combined list, then
        /// refreshes. Any exception is reported through RaygunHelper instead of propagating.
        /// </summary>
        public void OnDelete(System.Object sender, System.EventArgs e)
        {
            try
            {
                var item = (AttachmentsPageListViewItem)((sender as MenuItem).CommandParameter);
                if (item.IsVaultItem)
                {
                    _vaultItems.Remove(item.vaultItem);
                }
                else
                {
                    // remove phone attachment
                    _phoneAttachments.Remove(item.phoneAttachment);
                }
                _combinedList.Remove(item);
                ShowOrHideListView();
                ShowOrHideRemoveAll();
                SetCancelDoneText();
            }
            catch (System.Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Tapping a row asks for confirmation before removing it. For a phone attachment, the
        /// copied local file is also deleted by its FileGuid; a vault item is only dropped from the
        /// lists.
        /// </summary>
        private async void LvAttachments_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item != null)
            {
                var att = (AttachmentsPageListViewItem)e.Item;

                if (await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync("Remove " + att.FileName + "?", "Remove Attachment", "Remove", "Cancel"))
                {
                    if (att.IsVaultItem)
                    {
                        _vaultItems.Remove(att.vaultItem);
                    }
                    else
                    {
                        // delete local phone attachment
                        _phoneAttachments.Remove(att.phoneAttachment);
                        AttachmentFilePickerHelper.DeleteLocalAttachment(att.phoneAttachment.FileGuid);
                    }
                    _combinedList.Remove(att);
                    ShowOrHideListView();
                    ShowOrHideRemoveAll();
                    SetCancelDoneText();
                }
            }
            // Clearing the selection runs whether or not the user confirmed, so the tapped row
            // does not stay highlighted and can be tapped again.
            lvAttachments.SelectedItem = null;
        }

        private void BtnCancelDone_Clicked(object sender, System.EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        private async void OnSelectClicked(object sender, System.EventArgs e)
        {
            // A count above 4 means five are already listed. With four listed, the sheet still
            // opens and a fifth can be added. The cap is checked here, before a source is chosen.
            if (_combinedList.Count > 4)
            {
                await DisplayAlert("Attachment Limit Reached", "You can only add a maximum of five attachments per message.", "OK");
                return;
            }

            var permissionsGranted = await CheckForMediaPermissionsAsync();

            // If the first check fails, permissions are checked a second time, and the sheet opens
            // only if that check passes. CheckForMediaPermissionsAsync returns the camera status
            // read before any request, so a first call that just obtained the permission returns
            // false, and the second call is the one that passes.
            if (!permissionsGranted)
            {
                if (await CheckForMediaPermissionsAsync())
                {
                    // Each of the four actions runs a pick method that adds at most one attachment
                    // and refreshes the page itself.
                    var cancelSheet = new Acr.UserDialogs.ActionSheetConfig()
                    .SetCancel("Cancel")
                    .Add("Use Camera", async () => await DoTakePhotoAsync())
                    .Add("Photos", async () => await DoPickPhotoAsync())
                    .Add("Videos", async () => await DoPickVideoAsync())
                    .Add("Files", async () => await DoPickFileAsync());

                    Acr.UserDialogs.UserDialogs.Instance.ActionSheet(cancelSheet);
                }
            }
            else
            {
                var cancelSheet = new Acr.UserDialogs.ActionSheetConfig()
                    .SetCancel("Cancel")
                    .Add("Use Camera", async () => await DoTakePhotoAsync())
                    .Add("Photos", async () => await DoPickPhotoAsync())
                    .Add("Videos", async () => await DoPickVideoAsync())
                    .Add("Files", async () => await DoPickFileAsync());

                Acr.UserDialogs.UserDialogs.Instance.ActionSheet(cancelSheet);
            }
        }

        private async void OnSelectVaultClicked(object sender, System.EventArgs e)
        {
            // Applies the same five-item cap as the phone sources before the vault selection page
            // opens.
            if (_combinedList.Count > 4)
            {
                await DisplayAlert("Attachment Limit Reached", "You can only add a maximum of five attachments per message.", "OK");
                return;
            }

            await DoPickVaultFileAsync();
        }

        private async void OnRemoveAllClicked(object sender, System.EventArgs e)
        {
            // After confirmation, clears both source lists and the combined list together, so the
            // three stay consistent.
            if (await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync("Remove all attachments?", "Remove All", "Remove All", "Cancel"))
            {
                _phoneAttachments.Clear();
                _vaultItems.Clear();
                _combinedList.Clear();
                ShowOrHideListView();
                ShowOrHideRemoveAll();
                SetCancelDoneText();
            }
        }

        async Task DoTakePhotoAsync()
        {
            try
            {
                // Capture uses NativeMedia's gallery on iOS and Xamarin.Essentials' MediaPicker on
                // Android. On any other platform nothing is captured and only the refresh runs.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    // The captured media file is disposed once UploadPhotoAsync has copied it.
                    using (var cameraFile = await NativeMedia.MediaGallery.CapturePhotoAsync())
                    {
                        await UploadPhotoAsync(cameraFile);
                    }
                }
                else if (Device.RuntimePlatform == Device.Android)
                {
                    // take photo using essentials
                    var cameraFile = await MediaPicker.CapturePhotoAsync();
                    await UploadPhotoAsync(cameraFile);
                }
                ShowOrHideListView();
                ShowOrHideRemoveAll();
                SetCancelDoneText();
            }
            catch (Exception ex)
            {
                // Errors from capture, or from UploadPhotoAsync (which has no catch of its own),
                // end up here and are reported through RaygunHelper without an alert.
                RaygunHelper.SendInBackground(ex);
            }
        }

        async Task DoPickPhotoAsync()
        {
            // Declared before the try so the finally block can reset it.
            FileResult filePicked = null;
            try
            {
                filePicked = await MediaPicker.PickPhotoAsync();
                if (filePicked == null)
                {
                    return;
                }

                // Validation shows its own alert on failure, so an invalid pick simply returns.
                // The finally block still cleans the media picker temp folder.
                var (valid, guid, length) = await ValidateFileAndCopyLocal(filePicked);
                if (!valid)
                {
                    return;
                }

                // length is null only when valid is false, so .Value holds the size here. Camera,
                // photo and video attachments pass true as the last argument; the file picker
                // passes false.
                var phoneAttachment = new PhoneAttachment(filePicked.FileName, guid, length.Value, filePicked.ContentType, true);
                _phoneAttachments.Add(phoneAttachment);
                _combinedList.Add(new AttachmentsPageListViewItem(phoneAttachment));

                // Here the refresh runs only on the success path, whereas the video and file
                // pickers refresh in their finally blocks.
                ShowOrHideListView();
                ShowOrHideRemoveAll();
                SetCancelDoneText();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                filePicked = null;
                AttachmentFilePickerHelper.CleanMediaPickerTempFolder();
            }
        }

        async Task DoPickVideoAsync()
        {
            try
            {
                FileResult filePicked = await MediaPicker.PickVideoAsync();
                if (filePicked == null)
                {
                    return;
                }

                var (valid, guid, length) = await ValidateFileAndCopyLocal(filePicked);
                if (!valid)
                {
                    return;
                }

                var phoneAttachment = new PhoneAttachment(filePicked.FileName, guid, length.Value, filePicked.ContentType, true);
                _phoneAttachments.Add(phoneAttachment);
                _combinedList.Add(new AttachmentsPageListViewItem(phoneAttachment));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
            finally
            {
                // Refreshing in finally updates the page after a success, a cancel, an invalid
                // file or an error alike.
                AttachmentFilePickerHelper.CleanMediaPickerTempFolder();
                ShowOrHideListView();
                ShowOrHideRemoveAll();
                SetCancelDoneText();
            }
        }

        async Task DoPickFileAsync()
        {
            try
            {
                // A null result means the picker returned nothing, so no attachment is added and
                // only the refresh in finally runs.
                var pickedFile = await FilePicker.PickAsync();
                if (pickedFile == null)
                {
                    return;
                }

                var (valid, guid, length) = await ValidateFileAndCopyLocal(pickedFile);
                if (!valid)
                {
                    return;
                }

                // The file picker passes false as the last argument, unlike the media sources.
                var phoneAttachment = new PhoneAttachment(pickedFile.FileName, guid, length.Value, pickedFile.ContentType, false);
                _phoneAttachments.Add(phoneAttachment);
                _combinedList.Add(new AttachmentsPageListViewItem(phoneAttachment));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                // Unlike the media pickers, a file-picking error is also shown to the user.
                await DisplayAlert("Attachment Error", "Error while attaching file. Our support team has been notified.", "OK");
            }
            finally
            {
                ShowOrHideListView();
                ShowOrHideRemoveAll();
                SetCancelDoneText();
            }
        }

        async Task DoPickVaultFileAsync()
        {
            try
            {
                // The page is pushed onto the navigation stack, not shown modally. The picked item
                // comes back through VaultItemSelector_OnPassAttachments, which is subscribed
                // before the push.
                VaultItemSelectPage itemSelector = new VaultItemSelectPage();
                itemSelector.OnPassAttachments += VaultItemSelector_OnPassAttachments;
                await Navigation.PushAsync(itemSelector);

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Attachment Error", "Error while attaching file. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Rebuilds the ObservableCollection from _combinedList and reassigns it as ItemsSource on
        /// each call; this is how changes to the plain list reach the screen. The title layout and
        /// list are hidden when empty, while the count label always reads "n of 5", for example "0
        /// of 5" for an empty list.
        /// </summary>
        private void ShowOrHideListView()
        {
            _listViewSource = new ObservableCollection<AttachmentsPageListViewItem>(_combinedList);
            lvAttachments.ItemsSource = _listViewSource;

            if (_combinedList.Count == 0)
            {
                AttachmentsTitleLayout.IsVisible = false;
                AttachmentCountLabel.Text = $"{_combinedList.Count} of 5";
                lvAttachments.IsVisible = false;
            }
            else
            {
                AttachmentsTitleLayout.IsVisible = true;
                AttachmentCountLabel.Text = $"{_combinedList.Count} of 5";
                lvAttachments.IsVisible = true;
            }
        }

        void ShowOrHideRemoveAll()
        {
            if (_combinedList.Count > 0)
            {
                btnRemoveAll.IsVisible = true;
            }
            else
            {
                btnRemoveAll.IsVisible = false;
            }
        }

        private void SetCancelDoneText()
        {
            if (_combinedList.Count > 0)
            {
                btnCancelDone.Text = "Done";
            }
            else
            {
                btnCancelDone.Text = "Cancel";
            }
        }

        /// <summary>
        /// Camera permission is checked first and requested if needed. Storage read is checked only
        /// off Android, or on Android major versions below 13. A denial shows an alert naming the
        /// missing permission and returns false.
        /// </summary>
        private async Task<bool> CheckForMediaPermissionsAsync()
        {
            var cameraStatus = await Permissions.CheckStatusAsync<Permissions.Camera>();

            if (cameraStatus != PermissionStatus.Granted)
            {
                var status = await Permissions.RequestAsync<Permissions.Camera>();

                if (status != PermissionStatus.Granted)
                {
                    await DisplayAlert("Missing Camera Permission", "Please make sure the DraneVel app has been given Camera permission in your device's settings and try again.", "OK");
                    return false;
                }
            }

            var androidTiramisu = 13;

            if (Device.RuntimePlatform != Device.Android || DeviceInfo.Version.Major < androidTiramisu)
            {
                var storageReadStatus = await Permissions.CheckStatusAsync<Permissions.StorageRead>();

                if (storageReadStatus != PermissionStatus.Granted)
                {
                    var status = await Permissions.RequestAsync<Permissions.StorageRead>();

                    if (status != PermissionStatus.Granted)
                    {
                        await DisplayAlert("Missing Storage Permission", "Please make sure the DraneVel app has been given Storage permission in your device's settings and try again.", "OK");
                        return false;
                    }
                }
            }

            // The result is the camera status read before any request. It is therefore true only
            // when the camera was already granted on entry and storage read, where required, ended
            // up granted.
            return cameraStatus == PermissionStatus.Granted;
        }

        /// <summary>
        /// Overload for the Xamarin.Essentials FileResult from Android capture. Exceptions are not
        /// caught here; they pass to DoTakePhotoAsync after the temp folder is cleaned.
        /// </summary>
        private async Task UploadPhotoAsync(FileResult photo)
        {
            try
            {
                if (photo == null)
                {
                    return;
                }

                var (valid, guid, length) = await ValidateFileAndCopyLocal(photo);
                if (!valid)
                {
                    return;
                }

                var phoneAttachment = new PhoneAttachment(photo.FileName, guid, length.Value, photo.ContentType, true);
                _phoneAttachments.Add(phoneAttachment);
                _combinedList.Add(new AttachmentsPageListViewItem(phoneAttachment));
            }
            finally
            {
                AttachmentFilePickerHelper.CleanMediaPickerTempFolder();
            }
        }

        /// <summary>
        /// Overload for NativeMedia files from iOS capture. The stored name is rebuilt by joining
        /// the name and extension with a dot, matching the name the validation checks.
        /// </summary>
        private async Task UploadPhotoAsync(NativeMedia.IMediaFile photo)
        {
            try
            {
                if (photo == null)
                {
                    return;
                }
                string fileName = $"{photo.NameWithoutExtension}.{photo.Extension}";

                var (valid, guid, length) = await ValidateFileAndCopyLocal(photo);
                if (!valid)
                {
                    return;
                }

                var phoneAttachment = new PhoneAttachment(fileName, guid, length.Value, photo.ContentType, true);
                _phoneAttachments.Add(phoneAttachment);
                _combinedList.Add(new AttachmentsPageListViewItem(phoneAttachment));
            }
            finally
            {
                AttachmentFilePickerHelper.CleanMediaPickerTempFolder();
            }
        }

        /// <summary>
        /// Expects VaultItemPickedEventArgs. A null SelectedVaultAttachment adds nothing and skips
        /// the refresh.
        /// </summary>
        private void VaultItemSelector_OnPassAttachments(object sender, System.EventArgs e)
        {
            if (e != null)
            {
                var vaultItem = e as VaultItemPickedEventArgs;
                if (vaultItem.SelectedVaultAttachment != null)
                {
                    _vaultItems.Add(vaultItem.SelectedVaultAttachment);
                    _combinedList.Add(new AttachmentsPageListViewItem(vaultItem.SelectedVaultAttachment));
                    ShowOrHideListView();
                    ShowOrHideRemoveAll();
                    SetCancelDoneText();
                }
            }
        }

        #region Validation

        // validate file name, size and copy local
        async Task<(bool, string, long?)> ValidateFileAndCopyLocal(NativeMedia.IMediaFile file)
        {
            string fileName = $"{file.NameWithoutExtension}.{file.Extension}";

            // The name and extension are checked before the stream is opened, so a rejected name
            // never copies any data.
            if (!await ValidateFileName(fileName))
            {
                return (false, null, null);
            }

            // The stream is disposed after the Stream overload finishes copying.
            using (var fileStream = await file.OpenReadAsync())
            {
                return await ValidateFileAndCopyLocal(fileStream);
            }
        }

        /// <summary>
        /// Same flow as the NativeMedia overload, using the FileResult's own FileName for the name
        /// checks.
        /// </summary>
        async Task<(bool, string, long?)> ValidateFileAndCopyLocal(FileResult file)
        {
            if (!await ValidateFileName(file.FileName))
            {
                return (false, null, null);
            }

            using (var fileStream = await file.OpenReadAsync())
            {
                return await ValidateFileAndCopyLocal(fileStream);
            }
        }

        async Task<bool> ValidateFileName(string fileName)
        {
            // Returns false after showing an alert for the first check that fails: forbidden
            // characters are checked before the extension. The characters come from
            // AzureAppConfigData.FilenameForbiddenCharacters and are listed separated by spaces,
            // so "<>" would show as "< >".
            if (!await AttachmentHelper.IsFilenameValid(fileName))
            {
                var charArray = AzureAppConfigData.FilenameForbiddenCharacters.ToCharArray();
                var chars = string.Join(" ", charArray);
                await DisplayAlert("Attachment Contains Forbidden Characters", $"Attachment file names may not contain the following characters: {chars}", "OK");
                return false;
            }

            if (!await AttachmentHelper.IsExtensionValid(fileName))
            {
                await DisplayAlert("Error: Unaccepted file type.", "Please save your document as a different file type and try again.", "OK");
                return false;
            }
            return true;
        }

        // validate file size and copy to local
        async Task<(bool, string, long?)> ValidateFileAndCopyLocal(System.IO.Stream fileStream)
        {
            // The size comes from the stream's Length, so the stream passed in must report its
            // length.
            long fileSize = fileStream.Length;
            // 52428800 bytes is 50 × 1024 × 1024, the 50MB named in the alert. A file of exactly
            // that size passes.
            if (fileSize > 52428800)
            {
                await DisplayAlert("Attachment Exceeds Size Limit", "Attachments must be no larger than 50MB in size.", "OK");
                return (false, null, null);
            }

            // get a guid for local naming
            var newGuid = System.Guid.NewGuid().ToString();

            // copy to local path for future upload 
            string localPath = AttachmentFilePickerHelper.CreateLocalAttachmentPath(newGuid);

            // If a file already exists at the GUID-based path, the pick fails with an alert rather
            // than overwriting that file.
            if (!File.Exists(localPath))
            {
                using (var localPathStream = File.OpenWrite(localPath))
                {
                    await fileStream.CopyToAsync(localPathStream);
                }
            }
            else
            {
                await DisplayAlert("Attachment Error", "Error while attaching file. Please try again.", "OK");
                return (false, null, null);
            }

            // Returns the GUID used in the local file name, together with the size. Callers store
            // both in the new PhoneAttachment.
            return (true, newGuid, fileSize);
        }
        #endregion
    }
}
