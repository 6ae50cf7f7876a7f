/*
 * Keeps a vault page's folder and file lists in step with local item changes, and starts uploads
 * from the device. UpdateLocalVaultItem and MoveLocalVaultItem patch ViewModel.Folders or
 * ViewModel.Files for one item, set RefreshParent, and then call
 * UpdateVaultNavigationPageListView. UpdateListViewSortingAsync reorders the visible lists through
 * SortListByGVI. The file-picker and camera paths check the name and extension, record a
 * TPTempVaultUpload under a new GUID, copy the bytes to TPLocalVaultFileHelper.GetOutputPath, and
 * then call App.VaultUploadManager.ResumeQueue. A child VaultPage that is pushed for the trash
 * view reloads this page when it disappears with RefreshParent set.
 */
using Acr.UserDialogs;
using NativeMedia;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Data;
using JaltaRix.Helpers;
using JaltaRix.Models.Vault;
using JaltaRix.Models.Vault.Helpers;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Pages.IntroPopups;
using JaltaRix.Rebrand.Pages.Vault;
using JaltaRix.Rebrand.ViewModels.Features.Vault;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Resx;
using ALRITRA.Core.Models.Vault;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FileResult = Xamarin.Essentials.FileResult;

namespace JaltaRix.Rebrand.Pages.Vault
{
    public partial class VaultPage : BasePage<VaultPageViewModel>
    {
        /// <summary>
        /// Applies one changed item to this page. If the item's parent is this page's folder and
        /// this is not the trash view, the item is removed when trashed, or else inserted or
        /// replaced by ItemID. If the item is this page's own folder, only the header details are
        /// updated. In the trash view, a deleted item is dropped from Files. Any other item leaves
        /// the lists alone, but the list view update still runs.
        /// </summary>
        public void UpdateLocalVaultItem(object sender, VaultItem vaultItem)
        {
            try
            {
                // Set before any checks, so VaultTrashView_Disappearing on a parent page reloads
                // even when nothing in these lists changed.
                RefreshParent = true;

                if (vaultItem.ParentItemID == ViewModel.VaultItemsPageParam.ParentItemID
                    && !ViewModel.IsTrashView)
                {
                    // A trashed item leaves the normal view, so it is filtered out by ItemID from
                    // whichever list matches IsFolder, and a new list is assigned.
                    if (vaultItem.IsTrashed)
                    {
                        if (vaultItem.IsFolder)
                        {
                            ViewModel.Folders = ViewModel.Folders.Where(x => x.ItemID != vaultItem.ItemID).ToList();
                        }
                        else
                        {
                            ViewModel.Files = ViewModel.Files.Where(x => x.ItemID != vaultItem.ItemID).ToList();
                        }
                    }
                    else if (vaultItem.IsFolder)
                    {
                        // SingleOrDefault throws if two folders share this ItemID. The catch below
                        // then reports the error, and the folder list stays unchanged.
                        var existingVaultItem = ViewModel.Folders.Where(x => x.ItemID == vaultItem.ItemID).SingleOrDefault();

                        if (existingVaultItem == null)
                        {
                            // An unseen folder is appended to the existing list in place. It is
                            // not placed by the current sort order.
                            ViewModel.Folders.Add(vaultItem);
                        }
                        else
                        {
                            // Replacing at the same index keeps the folder in its current position
                            // in the list.
                            ViewModel.Folders[ViewModel.Folders.IndexOf(existingVaultItem)] = vaultItem;
                        }

                        // If the edited folder is the one this page is showing, the page's
                        // CurrentFolder and its folder view are refreshed too.
                        if (vaultItem.ItemID == ViewModel.CurrentFolder?.ItemID)
                        {
                            ViewModel.CurrentFolder = vaultItem;
                            ShowFolderView(vaultItem);
                        }
                    }
                    else
                    {
                        var existingVaultItem = ViewModel.Files.Where(x => x.ItemID == vaultItem.ItemID).SingleOrDefault();

                        if (existingVaultItem == null)
                        {
                            ViewModel.Files.Add(vaultItem);
                        }
                        else
                        {
                            ViewModel.Files[ViewModel.Files.IndexOf(existingVaultItem)] = vaultItem;
                        }
                    }
                }
                else
                {
                    // The item is the folder that this page lists, seen from its own parent, so
                    // only its details in the header change.
                    if (vaultItem.ItemID == ViewModel.VaultItemsPageParam.ParentItemID)
                    {
                        UpdateFolderViewDetails(vaultItem);
                    }
                    else if (ViewModel.IsTrashView && vaultItem.IsDeleted)
                    {
                        // In the trash view, all trash entries are in Files, so a permanently
                        // deleted item is removed from there only.
                        ViewModel.Files = ViewModel.Files.Where(x => x.ItemID != vaultItem.ItemID).ToList();
                    }
                }

                UpdateVaultNavigationPageListView();
            }
            catch (Exception ex)
            {
                // Errors are reported in the background and swallowed. A failure leaves the lists
                // as they were after the last step that succeeded.
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Re-sorts the lists on screen after the sort settings change. It runs synchronously.
        /// Search and starred views sort their own lists, the trash view sorts Files, and every
        /// other case sorts both Folders and Files. For example, a normal folder view sorts both
        /// lists whether CanLoadMore is true or false.
        /// </summary>
        public void UpdateListViewSortingAsync(object sender, int param)
        {
            try
            {
                if (ViewModel.IsSearchView || ViewModel.IsStarView || ViewModel.IsTrashView || !ViewModel.CanLoadMore)
                {
                    if (ViewModel.IsSearchView)
                    {
                        ViewModel.SearchResults = SortListByGVI(ViewModel.SearchResults);
                    }
                    else if (ViewModel.IsStarView)
                    {
                        ViewModel.Starred = SortListByGVI(ViewModel.Starred);
                    }
                    else if (ViewModel.IsTrashView)
                    {
                        ViewModel.Files = SortListByGVI(ViewModel.Files);
                    }
                    else
                    {
                        ViewModel.Folders = SortListByGVI(ViewModel.Folders);
                        ViewModel.Files = SortListByGVI(ViewModel.Files);
                    }
                }
                else if(ViewModel.CanLoadMore)
                {
                    ViewModel.Folders = SortListByGVI(ViewModel.Folders);
                    ViewModel.Files = SortListByGVI(ViewModel.Files);
                }

                UpdateVaultNavigationPageListView();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Returns a new list ordered by VaultItemsPageParam.SortColumn and SortDirection, with
        /// folders first. If no column and direction pair matches, the same list instance is
        /// returned unsorted. Only one of the three blocks can match, because the column holds a
        /// single value.
        /// </summary>
        public List<VaultItem> SortListByGVI(List<VaultItem> listToSort)
        {
            if (ViewModel.VaultItemsPageParam.SortColumn == SortColumnEnum.Name && ViewModel.VaultItemsPageParam.SortDirection == SortDirectionEnum.ASC)
            {
                // LINQ OrderBy is stable, so the second key, IsFolder descending, becomes the
                // primary order and the name order is kept inside each group. For example, files
                // "b" and "a" and folder "c" become a, b, c after the name sort, and then c, a, b.
                listToSort = new List<VaultItem>(listToSort.OrderBy(x => x.Name).OrderByDescending(x => x.IsFolder));
            }

            else if (ViewModel.VaultItemsPageParam.SortColumn == SortColumnEnum.Name && ViewModel.VaultItemsPageParam.SortDirection == SortDirectionEnum.DESC)
            {
                listToSort = new List<VaultItem>(listToSort.OrderByDescending(x => x.Name).OrderByDescending(x => x.IsFolder));
            }

            if (ViewModel.VaultItemsPageParam.SortColumn == SortColumnEnum.CreatedDate && ViewModel.VaultItemsPageParam.SortDirection == SortDirectionEnum.ASC)
            {
                // Same pattern as the name sort, keyed on CreatedDate, with folders still ahead of
                // files.
                listToSort = new List<VaultItem>(listToSort.OrderBy(x => x.CreatedDate).OrderByDescending(x => x.IsFolder));
            }

            else if (ViewModel.VaultItemsPageParam.SortColumn == SortColumnEnum.CreatedDate && ViewModel.VaultItemsPageParam.SortDirection == SortDirectionEnum.DESC)
            {
                listToSort = new List<VaultItem>(listToSort.OrderByDescending(x => x.CreatedDate).OrderByDescending(x => x.IsFolder));
            }

            if (ViewModel.VaultItemsPageParam.SortColumn == SortColumnEnum.FileSize && ViewModel.VaultItemsPageParam.SortDirection == SortDirectionEnum.ASC)
            {
                // Same pattern, keyed on FileSize. Folders are grouped first, whatever their
                // FileSize values are.
                listToSort = new List<VaultItem>(listToSort.OrderBy(x => x.FileSize).OrderByDescending(x => x.IsFolder));
            }

            else if (ViewModel.VaultItemsPageParam.SortColumn == SortColumnEnum.FileSize && ViewModel.VaultItemsPageParam.SortDirection == SortDirectionEnum.DESC)
            {
                listToSort = new List<VaultItem>(listToSort.OrderByDescending(x => x.FileSize).OrderByDescending(x => x.IsFolder));
            }

            return listToSort;
        }

        /// <summary>
        /// Removes an item that was moved away from this page. In the trash view it is simply
        /// dropped from Files. Otherwise, an item whose new parent differs from this page's folder
        /// is queued on the parent page's VaultItemsToAdd, if there is a parent page. The item is
        /// then removed from the list that matches IsFolder.
        /// </summary>
        public void MoveLocalVaultItem(object sender, VaultItem vaultItem)
        {
            try
            {
                RefreshParent = true;

                if (ViewModel.IsTrashView == true)
                {
                    ViewModel.Files = ViewModel.Files.Where(x => x.ItemID != vaultItem.ItemID).ToList();
                    UpdateVaultNavigationPageListView();
                }
                else
                {
                    if (vaultItem.ParentItemID != ViewModel.VaultItemsPageParam.ParentItemID && (ViewModel.ParentPage != null))
                    {
                        ViewModel.ParentPage.ViewModel.VaultItemsToAdd.Add(vaultItem);
                    }

                    if (vaultItem.IsFolder)
                    {
                        ViewModel.Folders = ViewModel.Folders.Where(x => x.ItemID != vaultItem.ItemID).ToList();
                    }
                    else
                    {
                        ViewModel.Files = ViewModel.Files.Where(x => x.ItemID != vaultItem.ItemID).ToList();
                    }

                    UpdateVaultNavigationPageListView();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Pushes a new VaultPage built from this page with the flag true. It listens for that
        /// page's Disappearing event so this page can reload once the child goes away.
        /// </summary>
        public async Task OpenTrashViewRootPageAsync(object sender, int param)
        {
            try
            {
                var trashViewRootPage = new VaultPage(this, true);
                trashViewRootPage.Disappearing += VaultTrashView_Disappearing;
                await Navigation.PushAsync(trashViewRootPage);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void VaultTrashView_Disappearing(object sender, EventArgs e)
        {
            // Only VaultPage instances subscribe this handler, so the cast holds. The child's
            // RefreshParent is set by its UpdateLocalVaultItem or MoveLocalVaultItem.
            if ((sender as VaultPage).RefreshParent)
            {
                RefreshPageListView();
            }
        }

        public async Task OpenStoragePageAsync(object sender, int param)
        {
            try
            {
                // Pushes a VaultPage made with the parameterless constructor. No Disappearing
                // handler is attached, so this page is not reloaded when it closes.
                await Navigation.PushAsync(new VaultPage());
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void FeatureWelcomeView_OnGetStartedClicked()
        {
            // Records that the welcome was viewed before the first data load from the API.
            AppSettings.HasViewedVaultWelcome = true;
            GetDataFromAPI();
        }

        private void DisconnectedView_RefreshEvent(object sender, EventArgs e)
        {
            RefreshPage();
        }

        private async void NavHeader_InfoIconEvent(object sender, EventArgs e)
        {
            await ShowPopupPageAsync(new VaultInfoPopup());
        }

        /// <summary>
        /// Shows an action sheet with two choices: a file upload, or a second sheet for camera and
        /// media sources.
        /// </summary>
        private async void btnUpload_Clicked(object sender, EventArgs e)
        {
            var config = new ActionSheetConfig();
            config.SetCancel(AppResources.CommonCancelText);

            config.Add(AppResources.VaultUploadFileText, async () =>
            {
                try
                {
                    // DoFileUpload has no try block of its own, so its exceptions, including those
                    // from stream copying, are caught and reported here.
                    await DoFileUpload();
                }
                catch (Exception ex)
                {
                    RaygunHelper.SendInBackground(ex);
                }
            });

            config.Add(AppResources.VaultUploadFromCameraRoll, () =>
            {
                ChooseMediaType();
            });
            UserDialogs.Instance.ActionSheet(config);
        }

        /// <summary>
        /// Second-level sheet. Each option awaits a method that catches and reports its own errors.
        /// </summary>
        private void ChooseMediaType()
        {
            try
            {
                var config = new ActionSheetConfig();
                config.SetCancel(AppResources.CommonCancelText);

                config.Add(AppResources.VaultUploadUseCamera, async () =>
                {
                    await TakePhotoAsync();
                });

                config.Add(AppResources.VaultUploadPhotos, async () =>
                {
                    await PickCameraRollAsync();
                });

                config.Add(AppResources.VaultUploadVideos, async () =>
                {
                    await PickVideosAsync();
                });
                UserDialogs.Instance.ActionSheet(config);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task PickCameraRollAsync()
        {
            try
            {
                // The picker is given the current ParentItemID, so the picked items are stored
                // against this folder. The upload manager then reloads its temp files and resumes
                // on the main thread.
                await _vaultMediaPicker.PickPhotosAsync(ViewModel.ParentItemID);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    App.VaultUploadManager.UpdateTempLocalFiles();
                    await App.VaultUploadManager.ResumeQueue();
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task PickVideosAsync()
        {
            try
            {
                // Same flow as the photo picker, but for videos.
                await _vaultMediaPicker.PickVideosAsync(ViewModel.ParentItemID);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    App.VaultUploadManager.UpdateTempLocalFiles();
                    await App.VaultUploadManager.ResumeQueue();
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Captures one photo and queues it. If camera permission is refused, it returns without
        /// queueing anything. Android uses Xamarin.Essentials MediaPicker and iOS uses
        /// MediaGallery. Each result goes to the UploadPhotoAsync overload that matches its type.
        /// On any other platform nothing is captured, but the queue is still resumed.
        /// </summary>
        private async Task TakePhotoAsync()
        {
            try
            {
                var photoCameraPermission = await Permissions.RequestAsync<Permissions.Camera>();
                if (photoCameraPermission != PermissionStatus.Granted)
                {
                    return;
                }

                if (ViewModel.ParentItemID.HasValue)
                {
                    // Set only when a folder ID is known, and set before capture on every
                    // platform. The root folder leaves the previous value in place.
                    App.VaultUploadManager.AndroidUploadParentItemID = (ViewModel.ParentItemID);
                }

                if (Device.RuntimePlatform == "Android")
                {
                    FileResult photo = await MediaPicker.CapturePhotoAsync();

                    await UploadPhotoAsync(photo);

                }
                else if (Device.RuntimePlatform == "iOS")
                {
                    IMediaFile photo = await MediaGallery.CapturePhotoAsync();
                    await UploadPhotoAsync(photo);
                }

                Device.BeginInvokeOnMainThread(async () =>
                {
                    App.VaultUploadManager.UpdateTempLocalFiles();
                    await App.VaultUploadManager.ResumeQueue();
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Checks the name and extension, and stops after an alert if either fails. It then
        /// registers a temp upload record under a new GUID, writes the photo to that GUID's output
        /// path, and refreshes the page. If the output path already exists, nothing is registered
        /// or written.
        /// </summary>
        private async Task UploadPhotoAsync(FileResult photo)
        {
            if (photo == null)
                return;

            if (!await AttachmentHelper.IsFilenameValid(photo.FileName))
            {
                // The forbidden characters from configuration are shown separated by spaces. For
                // example, "<>" is displayed as "< >".
                char[] ForbiddenChars = AzureAppConfigData.FilenameForbiddenCharacters.ToCharArray();
                string ChosenChars = String.Join(" ", ForbiddenChars);
                await DisplayAlert("Attachment Contains Forbidden Characters", $"Attachment file names may not contain the following characters: {ChosenChars}", "OK");
                return;
            }
            if (!await AttachmentHelper.IsExtensionValid(photo.FileName))
            {
                await DisplayAlert("Error: Unaccepted file type.", "Please save your document as a different file type and try again.", "OK");
                return;
            }

            var newVaultItemGuid = System.Guid.NewGuid().ToString();

            var outputPath = TPLocalVaultFileHelper.GetOutputPath(newVaultItemGuid);
            if (!System.IO.File.Exists(outputPath))
            {
                TPTempVaultUpload filesUpload = new TPTempVaultUpload()
                {
                    Guid = newVaultItemGuid,
                    FileName = photo.FileName,
                    ParentItemID = ViewModel.ParentItemID.HasValue ? ViewModel.ParentItemID.Value.ToString() : string.Empty,
                };
                // The record is added before the bytes are copied, so the upload list knows about
                // the GUID while the file is still being written.
                TPTempVaultUploadHelper.AddTempLocalFile(filesUpload);
                FileStream outputStream = System.IO.File.OpenWrite(outputPath);
                var sourceStream = await photo.OpenReadAsync();
                await sourceStream.CopyToAsync(outputStream);
                outputStream.Close();
                RefreshPage();
            }
        }

        /// <summary>
        /// iOS counterpart of the FileResult overload. The file name is rebuilt from its parts:
        /// "IMG_1" and "jpg" give "IMG_1.jpg". The checks, the temp record, the copy and the
        /// refresh match the FileResult overload.
        /// </summary>
        private async Task UploadPhotoAsync(IMediaFile photo)
        {
            if (photo == null)
                return;

            var photoName = photo.NameWithoutExtension + "." + photo.Extension;

            if (!await AttachmentHelper.IsFilenameValid(photoName))
            {
                char[] ForbiddenChars = AzureAppConfigData.FilenameForbiddenCharacters.ToCharArray();
                string ChosenChars = String.Join(" ", ForbiddenChars);
                await DisplayAlert("Attachment Contains Forbidden Characters", $"Attachment file names may not contain the following characters: {ChosenChars}", "OK");
                return;
            }
            if (!await AttachmentHelper.IsExtensionValid(photoName))
            {
                await DisplayAlert("Error: Unaccepted file type.", "Please save your document as a different file type and try again.", "OK");
                return;
            }

            var newVaultItemGuid = System.Guid.NewGuid().ToString();

            var outputPath = TPLocalVaultFileHelper.GetOutputPath(newVaultItemGuid);
            if (!System.IO.File.Exists(outputPath))
            {
                TPTempVaultUpload filesUpload = new TPTempVaultUpload()
                {
                    Guid = newVaultItemGuid,
                    FileName = photoName,
                    ParentItemID = ViewModel.ParentItemID.HasValue ? ViewModel.ParentItemID.Value.ToString() : string.Empty,
                };
                TPTempVaultUploadHelper.AddTempLocalFile(filesUpload);
                FileStream outputStream = System.IO.File.OpenWrite(outputPath);
                var sourceStream = await photo.OpenReadAsync();
                await sourceStream.CopyToAsync(outputStream);
                outputStream.Close();
                RefreshPage();
            }
        }

        private async void CreateNewFolder_Clicked(object sender, EventArgs e)
        {
            await CreateNewFolder();
        }

        /// <summary>
        /// Subscribes before showing the popover, so a NavigateToNewFolder message that carries the
        /// new folder's ID opens it. The popover gets the current folder as the parent of the new
        /// folder.
        /// </summary>
        private async Task CreateNewFolder()
        {
            MessagingCenter.Subscribe<Application, int>(Application.Current, "NavigateToNewFolder", async (sender, param) =>
            {
                await NavigateToNewFolderAsync(sender, param);
            });
            var popup = new CreateNewFolderPopover(ViewModel.VaultItemsPageParam.ParentItemID);
            await ShowPopupPageAsync(popup);
        }

        /// <summary>
        /// Waits one second and then looks for the folder in ViewModel.Folders. A zero ID, or a
        /// folder not yet in the list, skips navigation. The subscription is removed afterwards
        /// either way, unless an exception is thrown first.
        /// </summary>
        private async Task NavigateToNewFolderAsync(object sender, int parameter)
        {
            try
            {
                await Task.Delay(1000);
                if (parameter != default)
                {
                    var folderToTrigger = ViewModel.Folders.FirstOrDefault(x => x.ItemID == parameter);
                    if (folderToTrigger != null)
                    {
                        await NavigateToVaultFolder(folderToTrigger);
                    }
                }
                MessagingCenter.Unsubscribe<Application, int>(Application.Current, "NavigateToNewFolder");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// File-picker upload. The picked file is kept on ViewModel.SelectedFile. It goes through
        /// the same name checks and the same temp record and copy as the photo paths. Unlike those
        /// paths, it does not call RefreshPage, and it resumes the queue directly, even when the
        /// output path already existed. Exceptions reach the caller.
        /// </summary>
        private async Task DoFileUpload()
        {
            ViewModel.SelectedFile = await FilePicker.PickAsync();
            // Cancelling the picker yields null and ends the upload quietly.
            if (ViewModel.SelectedFile == null)
            {
                return;
            }

            if (!await AttachmentHelper.IsFilenameValid(ViewModel.SelectedFile.FileName))
            {
                char[] ForbiddenChars = AzureAppConfigData.FilenameForbiddenCharacters.ToCharArray();
                string ChosenChars = String.Join(" ", ForbiddenChars);
                await DisplayAlert("Error uploading file", $"File names may not contain the following characters: {ChosenChars}", "OK");
                return;
            }
            if (!await AttachmentHelper.IsExtensionValid(ViewModel.SelectedFile.FileName))
            {
                await DisplayAlert("Error: Unaccepted file type.", "Please save your document as a different file type and try again.", "OK");
                return;
            }

            var newVaultItemGuid = System.Guid.NewGuid().ToString();

            var outputPath = TPLocalVaultFileHelper.GetOutputPath(newVaultItemGuid);
            if (!System.IO.File.Exists(outputPath))
            {
                TPTempVaultUpload filesUpload = new TPTempVaultUpload()
                {
                    Guid = newVaultItemGuid,
                    FileName = ViewModel.SelectedFile.FileName,
                    ParentItemID = ViewModel.ParentItemID.HasValue ? ViewModel.ParentItemID.Value.ToString() : string.Empty,
                };
                TPTempVaultUploadHelper.AddTempLocalFile(filesUpload);
                FileStream outputStream = System.IO.File.OpenWrite(outputPath);
                var sourceStream = await ViewModel.SelectedFile.OpenReadAsync();
                await sourceStream.CopyToAsync(outputStream);
                outputStream.Close();
            }
            // Runs on the caller's context, not through Device.BeginInvokeOnMainThread, and it
            // does not call UpdateTempLocalFiles first.
            await App.VaultUploadManager.ResumeQueue();
        }

        private void NavHeader_BackButtonEvent(object sender, EventArgs e)
        {
            // The header's back button removes this page through RemovePage.
            RemovePage();
        }

        private async void NavHeaderEditFolder_Clicked(object sender, EventArgs e)
        {
            // The edit popover opens only when a current folder is set. On the root view, or when
            // no folder is loaded, the tap does nothing.
            if (ViewModel.CurrentFolder != null)
            {
                var popup = new EditVaultItemPopover(ViewModel.CurrentFolder);
                await ShowPopupPageAsync(popup);
            }
        }

        private void VaultItemUploadListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clears the selection straight after it is made, so a row in the upload list never
            // stays selected.
            VaultItemUploadListView.SelectedItem = null;
        }
    }
}
