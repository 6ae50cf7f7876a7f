/*
 * Lets the user add content under the vault item held in _parentItemID: create a folder, pick a
 * file, pick photos or videos, or take a photo. A new folder goes straight to VaultApiService and
 * then to the caller's callback. A picked file or captured photo has its name and extension
 * checked. It is then copied to a local file named by a new GUID and recorded through
 * TPTempVaultUploadHelper. On the main thread, App.VaultUploadManager reloads its temp files, the
 * popup closes, and the upload queue resumes. Exceptions are sent to RaygunHelper and not
 * rethrown, so a failure can leave the popup open.
 */
using Acr.UserDialogs;
using NativeMedia;
using System;
using System.IO;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Managers;
using JaltaRix.Models.Vault;
using JaltaRix.Models.Vault.Helpers;
using JaltaRix.Services.Api;
using ALRITRA.Core.DTOs.Vault.Requests;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Vault
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateNewPopover : Controls.Pages.BasePopupPage
    {
        /// <summary>
        /// Both services are resolved from Startup.ServiceProvider in the constructor rather than
        /// passed in by the caller.
        /// </summary>
        readonly VaultApiService _vaultApiService;
        readonly AzureAppConfigManager _azureAppConfigManager;

        /// <summary>
        /// Saved on each temp upload record as text: null becomes an empty string, and 42 becomes
        /// "42".
        /// </summary>
        private int? _parentItemID;
        private Xamarin.Essentials.FileResult _selectedFile;
        private IVaultMultiMediaPickerService _vaultMediaPicker;
        /// <summary>
        /// Awaited after a folder is created and before the popup closes, so the caller can refresh
        /// while the popup is still showing.
        /// </summary>
        private Func<Task> _onCreateNewFolder;

        public CreateNewPopover(int? parentItemID, Func<Task> OnCreateNewFolder)
        {
            _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
            _azureAppConfigManager = Startup.ServiceProvider.GetService<AzureAppConfigManager>();

            InitializeComponent();

            _onCreateNewFolder = OnCreateNewFolder;
            _parentItemID = parentItemID;

            _vaultMediaPicker = DependencyService.Get<IVaultMultiMediaPickerService>();
        }

        async void CreateFolderTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // MaxLength caps the typed name at 50 characters before it ever reaches the API.
                PromptConfig promptConfig = new PromptConfig
                {
                    InputType = InputType.Name,
                    CancelText = "Cancel",
                    OkText = "Create",
                    IsCancellable = true,
                    Title = "New Folder",
                    Placeholder = "Enter a Name",
                    MaxLength = 50
                };

                PromptResult result = await UserDialogs.Instance.PromptAsync(promptConfig);
                // Cancelling skips creation but still reaches PopAsync below, so the popup closes
                // on both OK and Cancel.
                if (result.Ok)
                {
                    NewFolderParam folderData = new NewFolderParam();

                    // A name of only spaces, such as "   ", is rejected here; the early return
                    // skips PopAsync, so the popup stays open.
                    if (!string.IsNullOrWhiteSpace(result.Text))
                    {
                        folderData.Name = result.Text;
                    }
                    else
                    {
                        UserDialogs.Instance.Alert("Folder name must not be empty.");
                        return;
                    }

                    folderData.ParentItemID = _parentItemID;

                    var newFolderResult = await _vaultApiService.CreateNewFolderAsync(folderData);
                    var newFolder = newFolderResult.Value;
                    // If the API call or this callback throws, control jumps to the catch and
                    // PopAsync is not reached.
                    await _onCreateNewFolder();
                }

                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// An async void event handler cannot hand exceptions to its caller, so it catches and
        /// reports them itself.
        /// </summary>
        async void ChooseFileTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                await DoFileUpload();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async Task DoFileUpload()
        {
            try
            {
                // Awaited first so that AzureAppConfig is checked before AcceptedMIME_Android is
                // read below.
                await _azureAppConfigManager.GetAcceptedMIME_AndroidEmptyCheck();

                string fileTypes;
                if (Device.RuntimePlatform == Device.Android)
                    fileTypes = _azureAppConfigManager.AzureAppConfig.AcceptedMIME_Android;
                else if (Device.RuntimePlatform == Device.iOS)
                    fileTypes = "public.item";
                else
                    fileTypes = string.Empty;

                // Only Android and iOS have entries; the whole configured Android string is passed
                // as a single element. "public.item" is the iOS type identifier that covers any
                // item.
                FilePickerFileType customFileType = new FilePickerFileType(
                    new System.Collections.Generic.Dictionary<DevicePlatform, System.Collections.Generic.IEnumerable<string>>
                    {
                        { DevicePlatform.Android, new[] { fileTypes } }
                        ,{ DevicePlatform.iOS, new[] { "public.item" } }
                    });

                PickOptions options = new PickOptions
                {
                    PickerTitle = "Please Choose File to Upload",
                    FileTypes = customFileType
                };

                // Returns null when the user dismisses the picker; the return below leaves the
                // popup open.
                _selectedFile = await FilePicker.PickAsync(options);

                // canceled
                if (_selectedFile == null)
                    return;

                string fileName = _selectedFile.FileName;

                // The name is checked before the extension, so a file failing both shows only the
                // forbidden-characters alert.
                if (!await AttachmentHelper.IsFilenameValid(_selectedFile.FileName))
                {
                    var charArray = AzureAppConfigData.FilenameForbiddenCharacters.ToCharArray();
                    // Puts a space between every forbidden character for the alert; for example,
                    // "ab" becomes "a b".
                    var forbiddenCharacters = string.Join(" ", charArray);
                    await DisplayAlert("Attachment Contains Forbidden Characters", "Attachment file names may not contain the following characters: " + forbiddenCharacters, "OK");
                    return;
                }

                if (!await AttachmentHelper.IsExtensionValid(_selectedFile.FileName))
                {
                    await DisplayAlert("Error: Unaccepted file type.", "Please save your document as a different file type and try again.", "OK");
                    return;
                }

                // A fresh GUID names the local copy. If a file already exists at that path, both
                // the record and the copy are skipped, but the queue is still refreshed below.
                string outputGuid = Guid.NewGuid().ToString();
                string outputPath = TPLocalVaultFileHelper.GetOutputPath(outputGuid);
                if (!File.Exists(outputPath))
                {
                    // The record is added before any bytes are written, so it exists while the
                    // copy is still in progress.
                    TPTempVaultUploadHelper.AddTempLocalFile(new TPTempVaultUpload
                    {
                        Guid = outputGuid,
                        FileName = _selectedFile.FileName,
                        ParentItemID = _parentItemID == null ? string.Empty : ((int)_parentItemID).ToString()
                    });

                    // OpenWrite opens the file for writing; the stream is closed only after the
                    // copy has finished.
                    FileStream stream = File.OpenWrite(outputPath);
                    Stream photoContents = await _selectedFile.OpenReadAsync();
                    await photoContents.CopyToAsync(stream);
                    stream.Close();
                }

                // Queued on the main thread and not awaited, so DoFileUpload returns first. The
                // order matters: temp files are reloaded so the queue sees the new record, the
                // popup closes, and then the queue resumes.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    App.VaultUploadManager.UpdateTempLocalFiles();

                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();

                    await App.VaultUploadManager.ResumeQueue();
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// ActionSheet only shows the menu; each option's lambda runs later, and its target method
        /// catches its own exceptions.
        /// </summary>
        void ChooseMediaTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                var menu = new ActionSheetConfig().SetCancel("Cancel");
                menu.Add("Use Camera", async () => await TakePhotoAsync());
                menu.Add("Photos", async () => await PickCameraRollAsync());
                menu.Add("Videos", async () => await PickVideosAsync());

                UserDialogs.Instance.ActionSheet(menu);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async Task PickCameraRollAsync()
        {
            try
            {
                // The parent ID is passed to the platform picker service; this method does no
                // validation or copying itself. Whatever the service does, the refresh, close and
                // resume below follow once it completes.
                await _vaultMediaPicker.PickPhotosAsync(_parentItemID);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    App.VaultUploadManager.UpdateTempLocalFiles();

                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();

                    await App.VaultUploadManager.ResumeQueue();
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        async Task PickVideosAsync()
        {
            try
            {
                await _vaultMediaPicker.PickVideosAsync(_parentItemID);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    App.VaultUploadManager.UpdateTempLocalFiles();

                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();

                    await App.VaultUploadManager.ResumeQueue();
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Unlike DoFileUpload, the refresh and close run even when the capture is cancelled or
        /// fails validation, because UploadPhotoAsync only returns early and control falls through.
        /// </summary>
        async Task TakePhotoAsync()
        {
            try
            {
                //check it's permission
                var status = await Permissions.RequestAsync<Permissions.Camera>();

                // A denied permission returns silently, before the main-thread block, so the popup
                // stays open.
                if (status != PermissionStatus.Granted)
                {
                    return;
                }

                // must be set before taking picture
                if (_parentItemID != null)
                    App.VaultUploadManager.AndroidUploadParentItemID = _parentItemID;

                // Android uses Xamarin.Essentials and gets a FileResult; iOS uses NativeMedia and
                // gets an IMediaFile. Each type picks the matching UploadPhotoAsync overload.
                // Other platforms capture nothing but still reach the refresh below.
                if (Device.RuntimePlatform == Device.Android)
                {
                    var photo = await MediaPicker.CapturePhotoAsync();
                    await UploadPhotoAsync(photo);
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    var photo = await NativeMedia.MediaGallery.CapturePhotoAsync();
                    await UploadPhotoAsync(photo);
                }

                Device.BeginInvokeOnMainThread(async () =>
                {
                    App.VaultUploadManager.UpdateTempLocalFiles();

                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();

                    await App.VaultUploadManager.ResumeQueue();
                });

            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Does the same checks and local copy as DoFileUpload but leaves the queue refresh to its
        /// caller. Exceptions propagate to TakePhotoAsync's catch.
        /// </summary>
        async Task UploadPhotoAsync(FileResult photo)
        {
            // canceled
            if (photo == null)
            {
                return;
            }

            if (!await AttachmentHelper.IsFilenameValid(photo.FileName))
            {
                var charArray = AzureAppConfigData.FilenameForbiddenCharacters.ToCharArray();
                var forbiddenCharacters = string.Join(" ", charArray);
                await DisplayAlert("Attachment Contains Forbidden Characters", "Attachment file names may not contain the following characters: " + forbiddenCharacters, "OK");
                return;
            }

            if (!await AttachmentHelper.IsExtensionValid(photo.FileName))
            {
                await DisplayAlert("Error: Unaccepted file type.", "Please save your document as a different file type and try again.", "OK");
                return;
            }

            string outputGuid = Guid.NewGuid().ToString();

            string outputPath = TPLocalVaultFileHelper.GetOutputPath(outputGuid);
            if (!File.Exists(outputPath))
            {
                TPTempVaultUploadHelper.AddTempLocalFile(new TPTempVaultUpload
                {
                    Guid = outputGuid,
                    FileName = photo.FileName,
                    ParentItemID = _parentItemID == null ? string.Empty : ((int)_parentItemID).ToString()
                });

                FileStream stream = File.OpenWrite(outputPath);
                Stream photoContents = await photo.OpenReadAsync();
                await photoContents.CopyToAsync(stream);

                stream.Close();
            }
        }

        /// <summary>
        /// Copies an IMediaFile in the same way as the FileResult overload. This type supplies the
        /// name and extension separately, so the full file name is built first.
        /// </summary>
        async Task UploadPhotoAsync(IMediaFile photo)
        {
            // canceled
            if (photo == null)
            {
                return;
            }
            // For example, NameWithoutExtension "a" and Extension "jpg" give "a.jpg", and that
            // string is used for both checks and for the record.
            var photoName = photo.NameWithoutExtension + "." + photo.Extension;

            if (!await AttachmentHelper.IsFilenameValid(photoName))
            {
                var charArray = AzureAppConfigData.FilenameForbiddenCharacters.ToCharArray();
                var forbiddenCharacters = string.Join(" ", charArray);
                await DisplayAlert("Attachment Contains Forbidden Characters", "Attachment file names may not contain the following characters: " + forbiddenCharacters, "OK");
                return;
            }

            if (!await AttachmentHelper.IsExtensionValid(photoName))
            {
                await DisplayAlert("Error: Unaccepted file type.", "Please save your document as a different file type and try again.", "OK");
                return;
            }

            string outputGuid = Guid.NewGuid().ToString();

            string outputPath = TPLocalVaultFileHelper.GetOutputPath(outputGuid);
            if (!File.Exists(outputPath))
            {
                // The record's FileName is the joined name from above, because this type exposes
                // no single file-name property.
                TPTempVaultUploadHelper.AddTempLocalFile(new TPTempVaultUpload
                {
                    Guid = outputGuid,
                    FileName = photoName,
                    ParentItemID = _parentItemID == null ? string.Empty : ((int)_parentItemID).ToString()
                });

                FileStream stream = File.OpenWrite(outputPath);
                Stream photoContents = await photo.OpenReadAsync();
                await photoContents.CopyToAsync(stream);

                stream.Close();
            }
        }
    }
}
