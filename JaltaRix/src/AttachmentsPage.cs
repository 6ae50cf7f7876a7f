/*
 * Lets the user build a set of up to five message attachments from phone photos, videos and files,
 * and from vault items, and hands that set back when the page disappears. Phone and vault entries
 * are kept in two typed lists, with a third combined list of row wrappers that drives the count,
 * the limit and the display. Each add or remove changes the typed list and the combined list
 * together, then calls ShowOrHideListView, ShowOrHideRemoveAll and SetCancelDoneText to bring the
 * list view, the "Remove All" button and the toolbar label in line. Phone files are copied to a
 * local path named by a new GUID before they are listed, while vault items come back through an
 * event from a pushed selector page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FFImageLoading.Forms;
using Plugin.FilePicker;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using JaltaRix.Views.Vault;
using PrideTor;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Models.Attachments;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentsPage : ContentPage
    {
        /// <summary>
        /// Toolbar button built in code rather than XAML, so SetCancelDoneText can change its
        /// label; both labels close the page the same way.
        /// </summary>
        ToolbarItem btnCancelDone;

        /// <summary>
        /// Raised from OnDisappearing with an AttachmentsPickedEventArgs that carries the phone and
        /// vault lists.
        /// </summary>
        public event EventHandler OnPassAttachments;

        List<PhoneAttachment> _phoneAttachments = new List<PhoneAttachment>();
        List<TPVaultItem> _vaultItems = new List<TPVaultItem>();
        /// <summary>
        /// Row wrappers for both kinds of attachment. Its Count is what the five-item limit, the "n
        /// of 5" label and the visibility checks read, so it must stay in step with the two typed
        /// lists.
        /// </summary>
        List<AttachmentsPageListViewItem> _combinedList = new List<AttachmentsPageListViewItem>();
        /// <summary>
        /// Rebuilt from _combinedList on every ShowOrHideListView call. Edits to _combinedList
        /// reach the list view only through that rebuild.
        /// </summary>
        ObservableCollection<AttachmentsPageListViewItem> _listViewSource = new ObservableCollection<AttachmentsPageListViewItem>();

        /// <summary>
        /// Both lists are optional. A list that is passed in is stored as the same reference, so
        /// later adds and removes change the caller's list as well.
        /// </summary>
        public AttachmentsPage(List<PhoneAttachment> phoneAttachments = null, List<TPVaultItem> vaultItems = null)
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

            if (phoneAttachments != null)
            {
                _phoneAttachments = phoneAttachments;

                foreach (var phoneAttachment in phoneAttachments)
                {
                    AttachmentsPageListViewItem item = new AttachmentsPageListViewItem(phoneAttachment);
                    _combinedList.Add(item);
                }
            }
            else
            {
                // The helper's Clean runs only when no phone list is supplied, so opening the page
                // with existing phone attachments skips it.
                AttachmentFilePickerHelper.Clean();
            }

            if (vaultItems != null)
            {
                _vaultItems = vaultItems;

                foreach (var vaultItem in vaultItems)
                {
                    AttachmentsPageListViewItem item = new AttachmentsPageListViewItem(vaultItem);
                    _combinedList.Add(item);
                }
            }

            // Phone items come first in the combined order, then vault items, in the order of each
            // input list.
            _listViewSource = new ObservableCollection<AttachmentsPageListViewItem>(_combinedList);

            btnCancelDone = new ToolbarItem { Text = "Cancel" };
            btnCancelDone.Clicked += BtnCancelDone_Clicked;

            ToolbarItems.Add(btnCancelDone);

            lvAttachments.ItemsSource = _listViewSource;
            lvAttachments.ItemTapped += LvAttachments_ItemTapped;

            // ShowOrHideRemoveAll is not called here; OnAppearing calls it before the page shows.
            ShowOrHideListView();
            SetCancelDoneText();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            ShowOrHideListView();
            ShowOrHideRemoveAll();
        }

        /// <summary>
        /// Fires each time the page disappears, including when the vault selector is pushed on top.
        /// The receiver therefore gets the current lists more than once, not only when the user
        /// taps Cancel or Done.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            OnPassAttachments?.Invoke(this, new AttachmentsPickedEventArgs(_phoneAttachments, _vaultItems));
        }

        /// <summary>
        /// Handler for a menu item whose CommandParameter is the row. It removes the entry from its
        /// typed list and from the combined list, then refreshes. Any exception, such as a cast
        /// failure or a null item, is passed to RaygunHelper.SendInBackground instead of being
        /// thrown.
        /// </summary>
        public void OnDelete(object sender, EventArgs e)
        {
            try
            {
                var item = ((MenuItem)sender).CommandParameter as AttachmentsPageListViewItem;

                if (item.IsVaultItem)
                {
                    _vaultItems.Remove(item.vaultItem);
                }
                else
                {
                    _phoneAttachments.Remove(item.phoneAttachment);
                }

                _combinedList.Remove(item);

                ShowOrHideListView();
                ShowOrHideRemoveAll();
                SetCancelDoneText();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Tapping a row asks for confirmation before removing it. For a phone attachment it also
        /// deletes the local copy whose name comes from the attachment's FileGuid.
        /// </summary>
        async void LvAttachments_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item != null)
            {
                var selectedAttachment = e.Item as AttachmentsPageListViewItem;

                var confirmDelete = await UserDialogs.Instance.ConfirmAsync("Remove " + selectedAttachment.FileName + "?", "Remove Attachment", "Remove", "Cancel");

                if (confirmDelete)
                {
                    if (selectedAttachment.IsVaultItem)
                    {
                        _vaultItems.Remove(selectedAttachment.vaultItem);
                    }
                    else
                    {
                        _phoneAttachments.Remove(selectedAttachment.phoneAttachment);
                        AttachmentFilePickerHelper.DeleteLocalAttachment(selectedAttachment.phoneAttachment.FileGuid);
                    }

                    _combinedList.Remove(selectedAttachment);

                    ShowOrHideListView();
                    ShowOrHideRemoveAll();
                    SetCancelDoneText();
                }
            }

            // Runs whether or not the removal was confirmed, which clears the selection highlight
            // on the tapped row.
            lvAttachments.SelectedItem = null;
        }

        /// <summary>
        /// PopModalAsync is not awaited. The chosen attachments go back through OnDisappearing, not
        /// from this handler.
        /// </summary>
        void BtnCancelDone_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        async void OnSelectClicked(System.Object sender, System.EventArgs e)
        {
            // The check counts existing entries, so a fifth pick is still allowed. With 4 items, 4
            // > 4 is false and picking goes on; with 5, the alert shows.
            if (_combinedList.Count > 4)
            {
                await DisplayAlert("Attachment Limit Reached", "You can only add a maximum of five attachments per message.", "OK");
                return;
            }

            // Camera and storage permission must both be granted before any option is offered,
            // including "Files".
            bool hasPermissions = await CheckForMediaPermissionsAsync();

            if (hasPermissions)
            {
                var pickerPrompt = new ActionSheetConfig()
                                   .SetCancel("Cancel")
                                   .Add("Photos", async () => await DoPickPhotoAsync())
                                   .Add("Videos", async () => await DoPickVideoAsync())
                                   .Add("Files", async () => await DoPickFileAsync());

                // Each option runs its async picker from the action sheet callback. Errors inside
                // a picker are caught and reported by that picker method itself.
                UserDialogs.Instance.ActionSheet(pickerPrompt);
            }
        }

        async void OnSelectVaultClicked(System.Object sender, System.EventArgs e)
        {
            // Same limit check as OnSelectClicked, done before the vault selector opens, because
            // VaultItemSelector_OnPassAttachments adds without checking the count again.
            if (_combinedList.Count > 4)
            {
                await DisplayAlert("Attachment Limit Reached", "You can only add a maximum of five attachments per message.", "OK");
                return;
            }

            await DoPickVaultFileAsync();
        }

        /// <summary>
        /// Clears all three lists. Local copies of phone attachments are not deleted here.
        /// </summary>
        async void OnRemoveAllClicked(object sender, EventArgs e)
        {
            var confirmDelete = await UserDialogs.Instance.ConfirmAsync("Remove all attachments?", "Remove All", "Remove All", "Cancel");

            if (confirmDelete)
            {
                _phoneAttachments.Clear();
                _vaultItems.Clear();
                _combinedList.Clear();

                ShowOrHideListView();
                ShowOrHideRemoveAll();
                SetCancelDoneText();
            }
        }

        /// <summary>
        /// Copies the picked photo to a local file named by a fresh GUID and records its byte
        /// length. It then adds it to both lists and refreshes. A cancelled picker returns null,
        /// and nothing changes.
        /// </summary>
        async Task DoPickPhotoAsync()
        {
            try
            {
                // CompressionQuality 50 is passed to the media plugin when the photo is picked.
                PickMediaOptions pickOptions = new PickMediaOptions() { CompressionQuality = 50 };
                var photo = await CrossMedia.Current.PickPhotoAsync(pickOptions);

                if (photo != null)
                {
                    var guid = Guid.NewGuid().ToString();
                    var path = AttachmentFilePickerHelper.CreateLocalAttachmentPath(guid);

                    // The copy is made only if the GUID path is free. The refresh calls below run
                    // in either case.
                    if (!System.IO.File.Exists(path))
                    {
                        var fileStream = System.IO.File.OpenWrite(path);

                        await photo.GetStream().CopyToAsync(fileStream);

                        // Length is read after the copy, so it is the number of bytes written to
                        // the local file.
                        long fileLength = fileStream.Length;

                        // 52428800 bytes is 50 × 1,048,576, matching the 50MB in the alert. A file
                        // above this is not added to either list.
                        if (fileLength > 52428800)
                        {
                            await DisplayAlert("Attachment Exceeds Size Limit", "Attachments must be no larger than 50MB in size.", "OK");
                            return;
                        }

                        fileStream.Close();

                        // Runs after the local copy is closed, once the picker's own file is no
                        // longer read.
                        AttachmentFilePickerHelper.CleanMediaPickerTempFolder();

                        // Keeps the picker's path, the GUID that names the local copy, and the
                        // length. The last argument is true for photo and video picks and false
                        // for the file picker.
                        PhoneAttachment newPhoneAttachment = new PhoneAttachment(photo.Path, guid, fileLength, null, true);
                        _phoneAttachments.Add(newPhoneAttachment);
                        _combinedList.Add(new AttachmentsPageListViewItem(newPhoneAttachment));
                    }

                    ShowOrHideListView();
                    ShowOrHideRemoveAll();
                    SetCancelDoneText();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Same copy, size check and add steps as DoPickPhotoAsync, but for video. It is guarded by
        /// IsPickVideoSupported; when that is false, an alert asks for permission.
        /// </summary>
        async Task DoPickVideoAsync()
        {
            try
            {
                if (CrossMedia.Current.IsPickVideoSupported)
                {
                    MediaFile video = await CrossMedia.Current.PickVideoAsync();

                    if (video != null)
                    {
                        var guid = Guid.NewGuid().ToString();
                        var path = AttachmentFilePickerHelper.CreateLocalAttachmentPath(guid);

                        if (!System.IO.File.Exists(path))
                        {
                            var fileStream = System.IO.File.OpenWrite(path);

                            await video.GetStream().CopyToAsync(fileStream);

                            long fileLength = fileStream.Length;

                            if (fileLength > 52428800)
                            {
                                await DisplayAlert("Attachment Exceeds Size Limit", "Attachments must be no larger than 50MB in size.", "OK");
                                return;
                            }

                            fileStream.Close();

                            AttachmentFilePickerHelper.CleanMediaPickerTempFolder();

                            PhoneAttachment newPhoneAttachment = new PhoneAttachment(video.Path, guid, fileLength, null, true);
                            _phoneAttachments.Add(newPhoneAttachment);
                            _combinedList.Add(new AttachmentsPageListViewItem(newPhoneAttachment));
                        }

                        ShowOrHideListView();
                        ShowOrHideRemoveAll();
                        SetCancelDoneText();
                    }
                }
                else {
                    await DisplayAlert("Videos Unavailable", "Please make sure DraneVel has permission.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
         }

        /// <summary>
        /// Same copy and size steps for any file from the file picker. The attachment keeps the
        /// picked FileName instead of a path and is created with false as its last argument. No
        /// media temp folder is cleaned.
        /// </summary>
        async Task DoPickFileAsync()
        {
            try
            {
                var fileData = await CrossFilePicker.Current.PickFile();

                if (fileData != null)
                {
                    var guid = Guid.NewGuid().ToString();
                    var path = AttachmentFilePickerHelper.CreateLocalAttachmentPath(guid);

                    if (!System.IO.File.Exists(path))
                    {
                        var fileStream = System.IO.File.OpenWrite(path);

                        await fileData.GetStream().CopyToAsync(fileStream);

                        long fileLength = fileStream.Length;

                        if (fileLength > 52428800)
                        {
                            await DisplayAlert("Attachment Exceeds Size Limit", "Attachments must be no larger than 50MB in size.", "OK");
                            return;
                        }

                        fileStream.Close();

                        PhoneAttachment newPhoneAttachment = new PhoneAttachment(fileData.FileName, guid, fileLength, null, false);
                        _phoneAttachments.Add(newPhoneAttachment);
                        _combinedList.Add(new AttachmentsPageListViewItem(newPhoneAttachment));
                    }

                    ShowOrHideListView();
                    ShowOrHideRemoveAll();
                    SetCancelDoneText();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Attachment Error", "Error while attaching file. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Pushes the selector onto the navigation stack instead of showing it as a modal. The
        /// chosen item arrives later through VaultItemSelector_OnPassAttachments, not through this
        /// method's return.
        /// </summary>
        async Task DoPickVaultFileAsync()
        {
            try
            {
                VaultItemSelectPage vaultItemSelector = new VaultItemSelectPage(false);

                vaultItemSelector.OnPassAttachments += VaultItemSelector_OnPassAttachments;

                await Navigation.PushAsync(vaultItemSelector);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Attachment Error", "Error while attaching file. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Swaps in a new ItemsSource built from _combinedList. This is how every add and remove
        /// becomes visible, and a change to _combinedList without this call leaves the view out of
        /// date. It also writes the counter label, for example "3 of 5".
        /// </summary>
        void ShowOrHideListView()
        {
            _listViewSource = new ObservableCollection<AttachmentsPageListViewItem>(_combinedList);
            lvAttachments.ItemsSource = _listViewSource;

            // With no entries, the title row and the list are hidden, though the label text is
            // still set ("0 of 5").
            if (_combinedList.Count == 0)
            {
                AttachmentsTitleLayout.IsVisible = false;
                AttachmentCountLabel.Text = String.Format("{0} of 5", _combinedList.Count);
                lvAttachments.IsVisible = false;
            }
            else
            {
                AttachmentsTitleLayout.IsVisible = true;
                AttachmentCountLabel.Text = String.Format("{0} of 5", _combinedList.Count);
                lvAttachments.IsVisible = true;
            }
        }

        void ShowOrHideRemoveAll()
        {
            if (_combinedList.Count > 0)
                btnRemoveAll.IsVisible = true;
            else
                btnRemoveAll.IsVisible = false;
        }

        /// <summary>
        /// Reads "Done" once at least one attachment exists, otherwise "Cancel".
        /// </summary>
        void SetCancelDoneText()
        {
            if (_combinedList.Count > 0)
                btnCancelDone.Text = "Done";
            else
                btnCancelDone.Text = "Cancel";
        }

        /// <summary>
        /// Checks camera, then storage. Each is requested only if it is not already granted, and
        /// the method returns false at the first one that stays ungranted. If a request result has
        /// no entry for the permission, the earlier non-granted status is kept, so the method
        /// returns false.
        /// </summary>
        async Task<bool> CheckForMediaPermissionsAsync()
        {
            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);

            if (cameraStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera });

                if (results.ContainsKey(Permission.Camera))
                {
                    cameraStatus = results[Permission.Camera];
                }

                if (cameraStatus != PermissionStatus.Granted)
                {
                    await DisplayAlert("Missing Camera Permission", "Please make sure the DraneVel app has been given Camera permission in your device's settings and try again.", "OK");
                    return false;
                }
            }

            var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);

            if (storageStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Storage });

                if (results.ContainsKey(Permission.Storage))
                {
                    storageStatus = results[Permission.Storage];
                }

                if (storageStatus != PermissionStatus.Granted)
                {
                    await DisplayAlert("Missing Storage Permission", "Please make sure the DraneVel app has been given Storage permission in your device's settings and try again.", "OK");
                    return false;
                }
            }

            // True only when both statuses are Granted.
            if (cameraStatus == PermissionStatus.Granted && storageStatus == PermissionStatus.Granted)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Receives the vault selector's pick. e is cast with "as" to VaultItemPickedEventArgs. A
        /// null selected item adds nothing, and an added item goes to both the vault list and the
        /// combined list before the refresh.
        /// </summary>
        void VaultItemSelector_OnPassAttachments(object sender, EventArgs e) {

            if (e != null) {
                var args = e as VaultItemPickedEventArgs;

                if (args.SelectedVaultAttachment != null) {
                    _vaultItems.Add(args.SelectedVaultAttachment);
                    _combinedList.Add(new AttachmentsPageListViewItem(args.SelectedVaultAttachment));

                    ShowOrHideListView();
                    ShowOrHideRemoveAll();
                    SetCancelDoneText();
                }
            }
        }
    }
}
