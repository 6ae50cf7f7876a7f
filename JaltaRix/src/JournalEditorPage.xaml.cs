/*
 * Edits a single journal entry against the server through RestHelper, either composing a new entry
 * or changing an existing one. The editor's trimmed text drives the toolbar: a Done item while
 * composing, or a Save item once an existing entry's text differs from its stored message. For a
 * new entry, picked phone files and vault items wait in two lists and are sent only after the
 * server returns the new entry's id. For an existing entry, attachments go through a popover, and
 * vault picks are linked at once. While visible, the page listens on MessagingCenter for
 * attachment-count and vault-pick messages, and after each successful change it sends
 * "UpdateJournalListView"; _isCreatingNewEntry and _entry together decide which branch every
 * handler takes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using System.Net;
using Rg.Plugins.Popup.Services;
using JaltaRix.Renderers;
using Acr.UserDialogs;
using JaltaRix.Interfaces;
using RestSharp;
using PrideTor;
using PrideTor.SelmeVan;
using JaltaRix.Views.Journal;
using JaltaRix.Views.Vault;
using JaltaRix.Data;
using JaltaRix.Models.Attachments;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JournalEditorPage : KeyboardContentPage
    {
        /// <summary>
        /// Phone files picked while composing. The list from AttachmentsPage replaces this one
        /// whole, and CreateJournalEntryAsync uploads each file once the entry id is known.
        /// </summary>
        private List<PhoneAttachment> _phoneAttachments = new List<PhoneAttachment>();
        /// <summary>
        /// Vault items picked while composing. After creation they are linked to the new entry by
        /// id, and then the list is emptied.
        /// </summary>
        private List<TPVaultItem> _vaultAttachments = new List<TPVaultItem>();

        /// <summary>
        /// Set only by the parameterless constructor and cleared after a successful create. It
        /// selects the create or edit branch in the toolbar, hover button, attachment and count
        /// handlers.
        /// </summary>
        private bool _isCreatingNewEntry;

        /// <summary>
        /// Entry being edited. It stays null while composing and is replaced by a new
        /// TPJournalEntry after each successful create or save, so TextChanged always compares
        /// against the last saved Message.
        /// </summary>
        private TPJournalEntry _entry;
        /// <summary>
        /// Ensures the entry's text is copied into the editor on the first appearance only.
        /// </summary>
        private bool _entryLoaded;
        
        /// <summary>
        /// Opens an existing entry for editing. The hover button icon is chosen from the entry's
        /// AttachmentCount.
        /// </summary>
        public JournalEditorPage(TPJournalEntry entry)
        {
            try
            {
                InitializeComponent();

                if (null == entry)
                {
                    UserDialogs.Instance.Alert("Error loading journal entry. Please try again.");
                    Navigation.PopAsync();
                }
                _entry = entry;

                UpdateAttachmentHoverButton();
            }
            catch (Exception ex)
            {
                // Setup exceptions are reported to Raygun in the background instead of propagating
                // out of the constructor.
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Opens a blank editor in create mode. _entry stays null until a create succeeds.
        /// </summary>
        public JournalEditorPage()
        {
            try
            {
                InitializeComponent();

                _isCreatingNewEntry = true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Both subscriptions are added each time the page appears and removed on
                // disappearing.
                MessagingCenter.Subscribe<Application, int>(Application.Current, "UpdateAttachmentCount", (sender, count) =>
                {
                    UpdateAttachmentCount(count);
                });
                
                MessagingCenter.Subscribe<Application, int>(Application.Current, "DoPickVaultFileAsync", async (sender, param) =>
                {
                    await DoPickVaultFileAsync();
                });

                // Text is set here rather than in the constructor, on the first appearance only,
                // so coming back from the vault picker keeps unsaved edits.
                if (null != _entry && !_entryLoaded)
                {
                    _entryLoaded = true;
                    JournalEntryEditor.Text = _entry.Message;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// These keys match the two subscribed in OnAppearing, so neither message reaches this page
        /// while it is hidden.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MessagingCenter.Unsubscribe<Application, int>(Application.Current, "DoPickVaultFileAsync");
            MessagingCenter.Unsubscribe<Application, int>(Application.Current, "UpdateAttachmentCount");
        }

        /// <summary>
        /// Replaces the whole toolbar with one Done item wired to create. Clearing first means the
        /// call on every keystroke still leaves a single item.
        /// </summary>
        private void AddDoneTBI()
        {
            ToolbarItems.Clear();
            var tbi = new ToolbarItem()
            {
                Text = "Done"
            };
            tbi.Clicked += DoneButton_OnClickedAsync;
            ToolbarItems.Add(tbi);
        }

        /// <summary>
        /// Same as AddDoneTBI, but with a Save item wired to update.
        /// </summary>
        private void AddSaveTBI()
        {
            ToolbarItems.Clear();
            var tbi = new ToolbarItem()
            {
                Text = "Save"
            };
            tbi.Clicked += SaveButton_OnClickedAsync;
            ToolbarItems.Add(tbi);
        }

        /// <summary>
        /// The dark icon marks an entry that has attachments. In create mode it looks only at the
        /// pending phone list; in edit mode it uses _entry.AttachmentCount, which
        /// UpdateAttachmentCount keeps current.
        /// </summary>
        private void UpdateAttachmentHoverButton()
        {
            if (_isCreatingNewEntry)
            {
                if (_phoneAttachments.Count > 0)
                {
                    AttachmentHoverButton.Source = "j_clipcircle_dark.png";
                }
                else
                {
                    AttachmentHoverButton.Source = "j_clipcircle_light.png";
                }
            }
            else
            {
                if (_entry.AttachmentCount > 0)
                {
                    AttachmentHoverButton.Source = "j_clipcircle_dark.png";
                }
                else
                {
                    AttachmentHoverButton.Source = "j_clipcircle_light.png";
                }
            }
        }

        /// <summary>
        /// Toolbar handlers are async void, so nothing awaits them; any exception is caught and
        /// reported here.
        /// </summary>
        private async void DoneButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                await CreateJournalEntryAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void SaveButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                await UpdateJournalEntryAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// In create mode the modal picker receives both pending lists and hands results back
        /// through OnPassAttachments. The ModalStack check skips the push when a modal is already
        /// showing. In edit mode the popover works directly on _entry.
        /// </summary>
        private async void AddAttachmentsButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                if (_isCreatingNewEntry)
                {
                    var attachmentsPage = new AttachmentsPage(_phoneAttachments, _vaultAttachments);
                    attachmentsPage.OnPassAttachments += Page_OnPassAttachments;
                    if (Navigation.ModalStack?.Count >= 1) return;
                    await Navigation.PushModalAsync(new NavigationPage(attachmentsPage));
                }
                else
                {
                    await PopupNavigation.Instance.PushAsync(
                        new JournalAttachmentsPopover(_entry), true);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The confirmation wording depends on whether the entry has uploaded attachments. Only
        /// after the user confirms is the entry deleted with a loading dialog and the page popped.
        /// </summary>
        private async void DeleteEntry_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                if (_entry.AttachmentCount > 0)
                {
                    var confirmDelete = await UserDialogs.Instance.ConfirmAsync("Deleting this entry will also delete all of the entry's uploaded attachments. Are you sure you want to continue?", "Confirm Delete", "Delete Entry");
                    if (!confirmDelete) return;
                }
                else
                {
                    var confirmDelete = await UserDialogs.Instance.ConfirmAsync("Are you sure you want to delete this entry?", "Confirm Delete", "Delete");
                    if (!confirmDelete) return;
                }

                await DeleteJournalEntryAsync(true);
                // DeleteJournalEntryAsync shows its own error alerts and returns normally, so this
                // pop runs whether or not the server deleted the entry.
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Compares trimmed text. In create mode, an editor holding only whitespace clears the
        /// toolbar. In edit mode, if Message is "Hi" and the editor holds "Hi  ", the text trims to
        /// "Hi" and no Save item appears.
        /// </summary>
        private void JournalEntryEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string text = e.NewTextValue.TrimSafe();
                if (_isCreatingNewEntry)
                {
                    if (!string.IsNullOrEmpty(text))
                    {
                        AddDoneTBI();
                    }
                    else
                    {
                        ToolbarItems.Clear();
                    }
                }
                else
                {
                    if (text != _entry.Message)
                    {
                        AddSaveTBI();
                    }
                    else
                    {
                        ToolbarItems.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Checks connectivity and requires non-empty trimmed text. It then inserts the entry and
        /// checks the response in order: transport failure, 401, then any other non-200 status. The
        /// Done handler uses the default showLoading, so no dialog is shown during the insert
        /// itself.
        /// </summary>
        private async Task CreateJournalEntryAsync(bool showLoading = false)
        {
            IProgressDialog dlgLoading = null;

            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var entryEditorText = JournalEntryEditor.Text.TrimSafe();

                    if (string.IsNullOrEmpty(entryEditorText))
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Text is required", "Please insert text.", "OK");
                        return;
                    }

                    if (showLoading)
                    {
                        dlgLoading = UserDialogs.Instance.Loading("Creating Journal Entry.");
                    }


                    var response = await RestHelper.InsertJournalEntryAsync(entryEditorText);

                    // ResponseStatus is checked first because a network failure produces no
                    // meaningful HTTP status code.
                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        return;
                    }

                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Session Expired", "Your session has expired. Please re-login to renew your session.", "OK");
                        return;
                    }

                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Error Creating Entry", "There was a problem creating the entry. Please check your data connection and try again.", "OK");
                        return;
                    }

                    // The response body is expected to be the new entry's id as a plain integer.
                    // int.Parse throws on anything else, which lands in the catch below and shows
                    // the generic alert.
                    var journalEntryId = int.Parse(response.Content);
                    
                    if (journalEntryId == 0 && response.StatusCode != HttpStatusCode.OK)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Error Creating Entry", "There was a problem creating the entry. Please check your data connection and try again.", "OK");
                        return;
                    }

                    dlgLoading?.Hide();

                    // Process attachments only if entry is created successfully
                    if (_phoneAttachments.Count > 0)
                    {
                        // The same dlgLoading variable is reused for the upload dialog now that
                        // the first dialog is hidden.
                        dlgLoading = UserDialogs.Instance.Loading("Uploading Attachments");

                        // Uploads run one after another, and each failure is alerted inside
                        // ProcessJournalAttachmentAsync, so the loop continues with the next file.
                        foreach (var attachment in _phoneAttachments)
                        {
                            await ProcessJournalAttachmentAsync(attachment, journalEntryId);
                        }

                        // Called after every phone upload has been attempted, then the upload
                        // dialog is hidden.
                        AttachmentFilePickerHelper.Clean();
                        dlgLoading?.Hide();
                    }

                    if (_vaultAttachments.Count > 0)
                    {
                        // Each vault item shows its own "Sending Attachment" dialog inside
                        // ProcessVaultJournalAttachmentAsync.
                        foreach (var vaultItem in _vaultAttachments)
                        {
                            await ProcessVaultJournalAttachmentAsync(vaultItem, journalEntryId);
                        }

                        _vaultAttachments.Clear();
                    }

                    // From here the page acts as the editor of the saved entry. TextChanged
                    // compares against this Message, and the attachment button opens the popover
                    // for this ItemID.
                    _entry = new TPJournalEntry
                    {
                        ItemID = journalEntryId,
                        Message = entryEditorText
                    };
                    _isCreatingNewEntry = false;
                    ToolbarItems.Clear();
                    // Tells subscribers under this key to reload. The same message follows a save,
                    // a delete and an attachment-count change.
                    MessagingCenter.Send<Application, int>(Application.Current, "UpdateJournalListView", 0);
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                await AlertHelper.DisplayAlertAsync(this, "Error", "Unknown error while creating journal entry. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Follows the same connectivity, text and response checks as creation. On success it
        /// rebuilds _entry with the same ItemID and the saved text, so the next TextChanged sees no
        /// difference until the user types again.
        /// </summary>
        private async Task UpdateJournalEntryAsync(bool showLoading = false)
        {
            IProgressDialog dlgLoading = null;

            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var entryEditorText = JournalEntryEditor.Text.TrimSafe();

                    if (string.IsNullOrEmpty(entryEditorText))
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Text is required", "Please insert text.", "OK");
                        return;
                    }

                    if (showLoading)
                    {
                        dlgLoading = UserDialogs.Instance.Loading("Creating Journal Entry.");
                    }

                    var response = await RestHelper.UpdateJournalEntryAsync(_entry.ItemID, entryEditorText);

                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        return;
                    }

                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Session Expired", "Your session has expired. Please re-login to renew your session.", "OK");
                        return;
                    }

                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Error Saving Entry", "There was a problem saving the changes. Please check your data connection and try again.", "OK");
                        return;
                    }

                    dlgLoading?.Hide();
                    _entry = new TPJournalEntry
                    {
                        ItemID = _entry.ItemID,
                        Message = entryEditorText
                    };
                    // Clearing the toolbar after the broadcast removes the Save item, because the
                    // editor text now matches _entry.Message.
                    MessagingCenter.Send<Application, int>(Application.Current, "UpdateJournalListView", 0);
                    ToolbarItems.Clear();
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                await AlertHelper.DisplayAlertAsync(this, "Error", "Unknown error while creating journal entry. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Uses the same connectivity and response checks as create and update. Every failure is
        /// shown as an alert here and the method returns normally instead of throwing.
        /// </summary>
        private async Task DeleteJournalEntryAsync(bool showLoading = false)
        {
            IProgressDialog dlgLoading = null;

            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    if (showLoading)
                    {
                        dlgLoading = UserDialogs.Instance.Loading("Deleteing Journal Entry.");
                    }

                    var response = await RestHelper.DeleteJournalEntryAsync(_entry.ItemID);

                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        return;
                    }

                    if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Session Expired", "Your session has expired. Please re-login to renew your session.", "OK");
                        return;
                    }

                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Error Deleting Entry", "There was a problem deleting the entry. Please check your data connection and try again.", "OK");
                        return;
                    }

                    dlgLoading?.Hide();
                    MessagingCenter.Send<Application, int>(Application.Current, "UpdateJournalListView", 0);
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
                await AlertHelper.DisplayAlertAsync(this, "Error", "Unknown error while creating journal entry. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Runs when the "UpdateAttachmentCount" message arrives. In edit mode it stores the count
        /// on _entry, so the hover icon and the delete confirmation reflect it, and it notifies the
        /// list. In create mode the count argument is not used and the icon follows the phone list.
        /// </summary>
        private void UpdateAttachmentCount(int newCount)
        {
            try
            {
                if (_isCreatingNewEntry)
                {
                    UpdateAttachmentHoverButton();
                }
                else
                {
                    if (null != _entry)
                    {
                        _entry.AttachmentCount = newCount;
                    }
                    UpdateAttachmentHoverButton();
                    MessagingCenter.Send<Application, int>(Application.Current, "UpdateJournalListView", 0);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Runs when the "DoPickVaultFileAsync" message arrives. It opens the vault selector as a
        /// modal, whose pick handler links the chosen item directly to the saved entry. The
        /// ModalStack check prevents pushing a second modal.
        /// </summary>
        private async Task DoPickVaultFileAsync()
        {
            try
            {
                var vaultItemSelectPage = new VaultItemSelectPage(true);
                vaultItemSelectPage.OnPassAttachments += VaultItemSelector_OnPassAttachments;
                if (Navigation.ModalStack?.Count >= 1) return;
                await Navigation.PushModalAsync(new NavigationPage(vaultItemSelectPage));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Attachment Error", "Error while attaching file. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Receives the lists chosen in AttachmentsPage; a null list leaves the current one in
        /// place. If e is not an AttachmentsPickedEventArgs, the as cast yields null and the
        /// property access throws, which is caught and reported.
        /// </summary>
        private void Page_OnPassAttachments(object sender, EventArgs e)
        {
            try
            {
                if (null != e)
                {
                    var attachmentsPicked = e as AttachmentsPickedEventArgs;

                    if (attachmentsPicked.Attachments != null)
                    {
                        _phoneAttachments = attachmentsPicked.Attachments;
                    }

                    if (attachmentsPicked.VaultAttachments != null)
                    {
                        _vaultAttachments = attachmentsPicked.VaultAttachments;
                    }

                    UpdateAttachmentHoverButton();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Links a picked vault item straight to the saved entry by _entry.ItemID, then reopens the
        /// attachments popover for _entry. The popover is reopened even when no item was selected.
        /// </summary>
        private async void VaultItemSelector_OnPassAttachments(object sender, EventArgs e)
        {
            try
            {
                if (null != e)
                {
                    var selectorResult = e as VaultItemPickedEventArgs;

                    if (null != selectorResult.SelectedVaultAttachment)
                    {
                        await ProcessVaultJournalAttachmentAsync(selectorResult.SelectedVaultAttachment, _entry.ItemID);
                    }

                    await PopupNavigation.Instance.PushAsync(
                        new JournalAttachmentsPopover(_entry), true);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Copies the whole attachment stream into memory and posts the bytes, with the auth token,
        /// the entry id and the file name. Failures are shown as alerts and never rethrown, so the
        /// create loop keeps going.
        /// </summary>
        private async Task ProcessJournalAttachmentAsync(PhoneAttachment att, int journalEntryId)
        {
            try
            {
                var attachmentName = att.Name;
                var stream = att.GetStream();
                // Rewinds the stream so a stream already read elsewhere is sent from its start.
                // This requires a seekable stream; otherwise the setter throws into the generic
                // catch.
                stream.Position = 0;
                using (var ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    ms.Position = 0;
                    var content = ms.ToArray();
                    var response = await RestHelper.PostJournalAttachmentAsync(AppSettings.AuthToken, journalEntryId, attachmentName, content);

                    if (response.ResponseStatus != ResponseStatus.Completed)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Attachment Error", "Error while uploading attachment to server. Please try again.", "OK");
                        return;
                    }

                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Attachment Error", "Server was unable to process the attachment.", "OK");
                    }
                }
            }
            catch (FileNotFoundException fnfEx)
            {
                RaygunHelper.SendInBackground(fnfEx);
                await DisplayAlert("Attachment Error", "Error retrieving file. Please make sure your device has available storage space.", "OK");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Attachment Upload Error", "Error while processing photo attachment.", "OK");
            }
        }

        /// <summary>
        /// Sends only the entry and vault item ids, not any file content, so the server makes the
        /// link itself. The dialog is hidden right after the response and again in the catch and
        /// finally blocks, so Hide can run more than once on the same dialog.
        /// </summary>
        private async Task ProcessVaultJournalAttachmentAsync(TPVaultItem att, int journalEntryId)
        {
            IProgressDialog dlgSending = null;

            try
            {
                dlgSending = UserDialogs.Instance.Loading("Sending Attachment");

                var param = new VaultJournalAttachmentParam()
                {
                    JournalEntryID = journalEntryId,
                    VaultItemID = att.ItemID
                };

                var response = await RestHelper.PostVaultJournalAttachmentAsync(param);
                // Hidden before any alert so the error alert is not shown underneath the loading
                // dialog.
                dlgSending?.Hide();

                if (response.ResponseStatus != ResponseStatus.Completed)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Attachment Error", "Error while uploading attachment to server. Please try again.", "OK");
                    return;
                }

                if (response.StatusCode != HttpStatusCode.OK)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Attachment Error", "Server was unable to process the attachment.", "OK");
                    return;
                }
            }
            catch (FileNotFoundException fnfEx)
            {
                RaygunHelper.SendInBackground(fnfEx);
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
    }
}
