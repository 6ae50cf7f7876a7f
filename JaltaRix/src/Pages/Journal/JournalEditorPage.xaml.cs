/*
 * Drives a page for writing a journal entry, in two modes. The parameterless constructor starts a
 * new entry, and the other constructor edits an existing one. As the title and text change, the
 * toolbar shows a single item: Done while creating, which inserts the entry through the journal
 * API service, or Save while editing, which updates it. While creating, attachments picked on the
 * device or from the vault are only kept in two lists. They are sent after the insert returns the
 * new entry's ID. For a saved entry, attachments go through a popover, and vault picks are linked
 * to the entry at once. MessagingCenter subscriptions made in OnAppearing and removed in
 * OnDisappearing tie the page to other screens, and "UpdateJournalListView" is broadcast after
 * each change.
 */
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Vault.Requests;
using ALRITRA.Core.Models.Journal;
using ALRITRA.Core.Models.Vault;
using JaltaRix.Classes.Navigation;
using JaltaRix.Interfaces;
using JaltaRix.Models;
using JaltaRix.Models.Attachments;
using JaltaRix.Pages.Vault;
using JaltaRix.Services.Api;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Pages.Journal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JournalEditorPage
    {
        #region Private Properties

        /// <summary>
        /// True only when the parameterless constructor built the page, and only until
        /// CreateJournalEntryAsync succeeds. Almost every handler branches on it to choose between
        /// create behaviour and edit behaviour.
        /// </summary>
        private bool _isCreatingNewEntry;
        /// <summary>
        /// Holds the last saved state of the entry. While creating it stays null until the insert
        /// returns an ID. After each create or update it is replaced with a new object built from
        /// the trimmed values, so the text-changed handlers compare against what was saved.
        /// </summary>
        private JournalEntry _entry;
        /// <summary>
        /// Ensures the editor and title are filled from _entry only on the first appearance. Later
        /// appearances, such as returning from a modal or popover, would otherwise overwrite text
        /// the user has not saved.
        /// </summary>
        private bool _entryLoaded;
        /// <summary>
        /// Device files chosen while creating. Page_OnPassAttachments replaces this list wholesale,
        /// and CreateJournalEntryAsync uploads its items once the entry has an ID.
        /// </summary>
        private List<PhoneAttachment> _phoneAttachments = new List<PhoneAttachment>();
        /// <summary>
        /// Vault items chosen while creating. They are linked to the entry after the insert, and
        /// the list is then cleared.
        /// </summary>
        private List<VaultItem> _vaultAttachments = new List<VaultItem>();
        private readonly JournalApiService _journalApiService;
        private readonly VaultApiService _vaultApiService;

        #endregion

        #region Constructor

        /// <summary>
        /// Opens the page to edit an existing entry. The entry's text and title are loaded in
        /// OnAppearing, not here, so the controls are filled the first time the page appears.
        /// </summary>
        public JournalEditorPage(JournalEntry entry) : base(true, false)
        {
            try
            {
                // Both API services are resolved from the app-wide service provider before
                // InitializeComponent runs, so they are available to any handler raised while the
                // XAML is built.
                _journalApiService = Startup.ServiceProvider.GetService<JournalApiService>();
                _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
                InitializeComponent();

                if (entry == null)
                {
                    UserDialogs.Instance.Alert("Error loading journal entry. Please try again.");
                    Navigation.PopAsync();
                }

                _entry = entry;
                // Picks the dark or light clip icon from the passed entry's AttachmentCount,
                // because _isCreatingNewEntry is still false in this constructor.
                UpdateAttachmentHoverButton();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Opens the page to create a new entry. No toolbar item exists yet; one appears only once
        /// both the title and the text hold content.
        /// </summary>
        public JournalEditorPage() : base(true, false)
        {
            try
            {
                _journalApiService = Startup.ServiceProvider.GetService<JournalApiService>();
                _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
                InitializeComponent();
                _isCreatingNewEntry = true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        #endregion

        #region Page Events

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Both subscriptions use Application.Current as the subscriber, and the matching
                // Unsubscribe calls in OnDisappearing use the same key. The two calls must stay
                // paired, or each appearance adds another callback and a message runs its handler
                // more than once.
                MessagingCenter.Subscribe<Application, int>(Application.Current, "UpdateAttachmentCount", (sender, count) =>
                {
                    UpdateAttachmentCount(count);
                });

                // The int payload of this message is ignored; the message only triggers the vault
                // picker.
                MessagingCenter.Subscribe<Application, int>(Application.Current, "DoPickVaultFileAsync", async (sender, param) =>
                {
                    await DoPickVaultFileAsync();
                });

                if (_entry != null && !_entryLoaded)
                {
                    _entryLoaded = true;
                    JournalEntryEditor.Text = _entry.Message;
                    TitleEntry.Text = _entry.Title;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();

                MessagingCenter.Unsubscribe<Application, int>(Application.Current, "DoPickVaultFileAsync");
                MessagingCenter.Unsubscribe<Application, int>(Application.Current, "UpdateAttachmentCount");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Replaces every toolbar item with one Done button that inserts the entry. Clearing first
        /// keeps repeated calls from each keystroke from stacking up buttons.
        /// </summary>
        private void AddDoneTBI()
        {
            ToolbarItems.Clear();

            ToolbarItem TBI_Done = new ToolbarItem
            {
                Text = "Done"
            };
            TBI_Done.Clicked += DoneButton_OnClickedAsync;
            ToolbarItems.Add(TBI_Done);
        }

        /// <summary>
        /// Same pattern as AddDoneTBI, but the single button is Save, which updates the existing
        /// entry.
        /// </summary>
        private void AddSaveTBI()
        {
            ToolbarItems.Clear();

            ToolbarItem TBI_Save = new ToolbarItem
            {
                Text = "Save"
            };
            TBI_Save.Clicked += SaveButton_OnClickedAsync;
            ToolbarItems.Add(TBI_Save);
        }

        /// <summary>
        /// A dark icon means the entry has at least one attachment. While creating, the count comes
        /// from the two local lists. For a saved entry it comes from _entry.AttachmentCount, which
        /// UpdateAttachmentCount and the vault picker keep current.
        /// </summary>
        private void UpdateAttachmentHoverButton()
        {
            if (_isCreatingNewEntry)
            {
                if (_phoneAttachments.Count > 0 || _vaultAttachments.Count > 0)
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
        #endregion

        #region Events

        /// <summary>
        /// This is an async void event handler, so an exception escaping it would not reach any
        /// caller. It is therefore caught and reported here.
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
        /// A new entry has no ID for the server yet. So the modal AttachmentsPage receives the
        /// current lists and hands back its picks through OnPassAttachments. A saved entry instead
        /// opens the popover, which works on the entry itself.
        /// </summary>
        private async void AddAttachmentsButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                if (_isCreatingNewEntry)
                {
                    var page = new JaltaRix.Pages.AttachmentsPage(_phoneAttachments, _vaultAttachments);
                    page.OnPassAttachments += Page_OnPassAttachments;

                    await NavigationHelper.PushModalAsync(Navigation, page);
                }
                else
                {
                    await ShowPopupPageAsync(new JournalAttachmentsPopover(_entry));
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The confirmation wording depends on whether the entry has attachments. Cancelling either
        /// dialog returns before any API call is made.
        /// </summary>
        private async void DeleteEntry_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                if (_entry.AttachmentCount > 0)
                {
                    var confirmed = await UserDialogs.Instance.ConfirmAsync(
                        "Deleting this entry will also delete all of the entry's uploaded attachments. Are you sure you want to continue?",
                        "Confirm Delete",
                        "Delete Entry");

                    if (!confirmed)
                    {
                        return;
                    }
                }
                else
                {
                    var confirmed = await UserDialogs.Instance.ConfirmAsync(
                        "Are you sure you want to delete this entry?",
                        "Confirm Delete",
                        "Delete");

                    if (!confirmed)
                    {
                        return;
                    }
                }

                // DeleteJournalEntryAsync handles its own failures with alerts and returns
                // normally, so the page is popped after it finishes in every case.
                await DeleteJournalEntryAsync(true);
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Create mode shows Done only when the new text is non-empty and the title is not
        /// whitespace. Edit mode compares the trimmed text with the saved Message. For example, if
        /// the saved text is "Hi" and the editor holds "Hi  ", the trimmed value is "Hi", the two
        /// are equal, and the toolbar is cleared.
        /// </summary>
        private void JournalEntryEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (_isCreatingNewEntry)
                {
                    if (!string.IsNullOrEmpty(e.NewTextValue) && !string.IsNullOrWhiteSpace(TitleEntry.Text))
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
                    var entryEditorText = e.NewTextValue?.Trim();

                    if (!string.Equals(entryEditorText, _entry.Message) && !string.IsNullOrWhiteSpace(TitleEntry.Text))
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

        private void JournalEntryEditor_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    //This is an ios bug in xamarin:
                    //https://github.com/xamarin/Xamarin.Forms/issues/3117 
                    var currentText = JournalEntryEditor.Text;
                    // Each of these two assignments raises JournalEntryEditor_TextChanged. The
                    // last one carries the original text, so the toolbar ends in the same state it
                    // had before focus.
                    JournalEntryEditor.Text = string.Empty;
                    JournalEntryEditor.Text = currentText;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Mirrors JournalEntryEditor_TextChanged with the roles swapped: the title is compared
        /// with _entry.Title, and the editor text must not be whitespace.
        /// </summary>
        private void TitleEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (_isCreatingNewEntry)
                {
                    if (!string.IsNullOrEmpty(e.NewTextValue) && !string.IsNullOrWhiteSpace(JournalEntryEditor.Text))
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
                    var entryTitle = e.NewTextValue?.Trim();

                    if (!string.Equals(entryTitle, _entry.Title) && !string.IsNullOrWhiteSpace(JournalEntryEditor.Text))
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

        #endregion

        #region Async Methods

        /// <summary>
        /// Called with no argument from the Done button, so showLoading is false and the insert
        /// shows no progress dialog; only the upload phases show one. The steps run in order: check
        /// connectivity, trim and validate the title and then the text, insert, build the local
        /// _entry, upload phone attachments, link vault attachments, switch to edit mode, and
        /// broadcast the list refresh.
        /// </summary>
        private async Task CreateJournalEntryAsync(bool showLoading = false)
        {
            IProgressDialog dlgLoading = null;

            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    // The trimmed values are what gets validated, sent and stored, so a title or
                    // text made only of whitespace is rejected.
                    var entryEditorText = JournalEntryEditor.Text.TrimSafe();
                    var entryTitle = TitleEntry.Text.TrimSafe();

                    if (string.IsNullOrWhiteSpace(entryTitle))
                    {
                        await AlertHelper.DisplayAlertAsync(this, "A title is required", "Please add a title.", "OK");
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(entryEditorText))
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Text is required", "Please insert text.", "OK");
                        return;
                    }

                    if (showLoading)
                    {
                        dlgLoading = UserDialogs.Instance.Loading("Creating Journal Entry.");
                    }

                    var apiRequestResult = await _journalApiService.InsertJournalEntryAsync(entryEditorText, entryTitle);

                    if (!apiRequestResult.Success)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Error Creating Entry", "There was a problem creating the entry. Please check your data connection and try again.", "OK");
                        return;
                    }
                    else
                    {
                        // Tracking is recorded only after the insert reports success.
                        _eventTrackingService.TrackCreatedJournalEntry();
                    }

                    // Value is the new entry's ID. It is used for every attachment call below and
                    // stored as ItemID.
                    var journalEntryId = apiRequestResult.Value;

                    if (journalEntryId == 0 && !apiRequestResult.Success)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Error Creating Entry", "There was a problem creating the entry. Please check your data connection and try again.", "OK");
                        return;
                    }

                    dlgLoading?.Hide();

                    // Built from the trimmed values so later comparisons in the text-changed
                    // handlers match what was sent. AttachmentCount starts at the default and
                    // grows in the loops below.
                    _entry = new JournalEntry()
                    {
                        ItemID = journalEntryId,
                        Message = entryEditorText,
                        Title = entryTitle
                    };

                    if (_phoneAttachments.Count > 0)
                    {
                        dlgLoading = UserDialogs.Instance.Loading("Uploading Attachments");

                        // Each upload is awaited one after another. ProcessJournalAttachmentAsync
                        // shows its own alert on failure and returns normally, so the loop moves
                        // on, and AttachmentCount is incremented after each call.
                        foreach (var att in _phoneAttachments)
                        {
                            await ProcessJournalAttachmentAsync(att, journalEntryId);
                            _entry.AttachmentCount++;
                        }

                        AttachmentFilePickerHelper.Clean();
                        dlgLoading?.Hide();
                    }

                    if (_vaultAttachments.Count > 0)
                    {
                        dlgLoading = UserDialogs.Instance.Loading("Uploading Attachments");

                        // Each vault item is linked by ID rather than uploaded as bytes. Each call
                        // shows its own "Sending Attachment" dialog while the outer loading dialog
                        // is open.
                        foreach (var att in _vaultAttachments)
                        {
                            await ProcessVaultJournalAttachmentAsync(att, journalEntryId);
                            _entry.AttachmentCount++;
                        }

                        _vaultAttachments.Clear();
                        dlgLoading?.Hide();
                    }

                    // From here on the page behaves as an editor. Later text changes compare
                    // against _entry and show Save instead of Done, and the clip icon reads
                    // _entry.AttachmentCount.
                    _isCreatingNewEntry = false;

                    ToolbarItems.Clear();

                    // Every send of this message in the page uses 0 as the payload; the message
                    // only signals that the list should refresh.
                    MessagingCenter.Send(Application.Current, "UpdateJournalListView", 0);
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await AlertHelper.DisplayAlertAsync(this, "Error", "Unknown error while creating journal entry. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Uses the same connectivity check and validation as CreateJournalEntryAsync, then sends
        /// the update with the existing ItemID. The Save button calls it without arguments, so no
        /// progress dialog is shown during the request.
        /// </summary>
        private async Task UpdateJournalEntryAsync(bool showLoading = false)
        {
            IProgressDialog dlgLoading = null;

            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    var entryEditorText = JournalEntryEditor.Text.TrimSafe();
                    var entryTitle = TitleEntry.Text.TrimSafe();

                    if (string.IsNullOrWhiteSpace(entryTitle))
                    {
                        await AlertHelper.DisplayAlertAsync(this, "A title is required", "Please add a title.", "OK");
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(entryEditorText))
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Text is required", "Please insert text.", "OK");
                        return;
                    }

                    if (showLoading)
                    {
                        dlgLoading = UserDialogs.Instance.Loading("Creating Journal Entry.");
                    }

                    var apiRequestResult = await _journalApiService.UpdateJournalEntryAsync(_entry.ItemID, entryEditorText, entryTitle);
                    
                    if (!apiRequestResult.Success)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Error Saving Entry", "There was a problem saving the changes. Please check your data connection and try again.", "OK");
                        return;
                    }

                    dlgLoading?.Hide();

                    // A fresh entry carries over ItemID and AttachmentCount and takes the saved
                    // trimmed title and text. This way the next TextChanged comparison runs
                    // against what the server accepted.
                    _entry = new ALRITRA.Core.Models.Journal.JournalEntry
                    {
                        ItemID = _entry.ItemID,
                        Message = entryEditorText,
                        Title = entryTitle,
                        AttachmentCount = _entry.AttachmentCount,
                    };

                    MessagingCenter.Send(Application.Current, "UpdateJournalListView", 0);

                    ToolbarItems.Clear();

                    // A green toast with a check icon confirms the save for one second at the
                    // bottom of the screen.
                    var toastConfig = new ToastConfig("Journal entry changes saved");
                    toastConfig.Position = ToastPosition.Bottom;
                    toastConfig.Duration = TimeSpan.FromSeconds(1);
                    toastConfig.MessageTextColor = System.Drawing.Color.Black;
                    toastConfig.BackgroundColor = System.Drawing.Color.LightGreen;
                    toastConfig.Icon = "check.png";

                    UserDialogs.Instance.Toast(toastConfig);

                    entryEditorText = null;
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await AlertHelper.DisplayAlertAsync(this, "Error", "Unknown error while creating journal entry. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Only DeleteEntry_OnClickedAsync calls this method, and it passes true, so a progress
        /// dialog covers the request. A failure, a lost connection or an exception ends in an alert
        /// rather than a thrown exception.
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
                        dlgLoading = UserDialogs.Instance.Loading("Deleting Journal Entry.");
                    }

                    var apiRequestResult = await _journalApiService.DeleteJournalEntryAsync(_entry.ItemID);

                    if (!apiRequestResult.Success)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Error Deleting Entry", "There was a problem deleting the entry. Please check your data connection and try again.", "OK");
                        return;
                    }

                    dlgLoading?.Hide();

                    MessagingCenter.Send(Application.Current, "UpdateJournalListView", 0);

                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await AlertHelper.DisplayAlertAsync(this, "Error", "Unknown error while creating journal entry. Our support team has been notified.", "OK");
            }
        }
        #endregion

        #region Messaging Center
        /// <summary>
        /// Handles the "UpdateAttachmentCount" message. While creating, the count is ignored and
        /// the icon is recomputed from the local lists. For a saved entry the count is stored, the
        /// icon is refreshed and the list view is told to reload. For example, after
        /// VaultItemSelector_OnPassAttachments raises the count from 2 to 3 and sends 3, this
        /// handler stores that same 3.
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
                    if (_entry != null)
                    {
                        _entry.AttachmentCount = newCount;
                    }

                    UpdateAttachmentHoverButton();

                    MessagingCenter.Send(Application.Current, "UpdateJournalListView", 0);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Runs when the "DoPickVaultFileAsync" message arrives. It pushes VaultItemSelectPage, and
        /// the item chosen there comes back through VaultItemSelector_OnPassAttachments.
        /// </summary>
        private async Task DoPickVaultFileAsync()
        {
            try
            {
                var page = new VaultItemSelectPage();
                page.OnPassAttachments += VaultItemSelector_OnPassAttachments;

                await PushNavigationPage(page, false, false);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Attachment Error", "Error while attaching file. Our support team has been notified.", "OK");
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Lists returned from AttachmentsPage replace the page's lists instead of being merged
        /// into them. A null list leaves the previous selection in place, and the icon is refreshed
        /// afterward.
        /// </summary>
        private void Page_OnPassAttachments(object sender, EventArgs e)
        {
            try
            {
                if (e != null)
                {
                    var args = e as JaltaRix.Pages.AttachmentsPickedEventArgs;

                    if (args.Attachments != null)
                    {
                        _phoneAttachments = args.Attachments;
                    }

                    if (args.VaultAttachments != null)
                    {
                        _vaultAttachments = args.VaultAttachments;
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
        /// Used for a saved entry. The chosen vault item is linked to _entry.ItemID immediately.
        /// The count is then raised by one and broadcast, so UpdateAttachmentCount can refresh the
        /// icon and the journal list while its subscription is active. Finally the popover opens
        /// again to show the updated attachments.
        /// </summary>
        private async void VaultItemSelector_OnPassAttachments(object sender, EventArgs e)
        {
            try
            {
                if (e != null)
                {
                    var args = e as JaltaRix.Pages.VaultItemPickedEventArgs;

                    if (args.SelectedVaultAttachment != null)
                    {
                        await ProcessVaultJournalAttachmentAsync(args.SelectedVaultAttachment, _entry.ItemID);
                    }

                    _entry.AttachmentCount += 1;
                    MessagingCenter.Send(Application.Current, "UpdateAttachmentCount", _entry.AttachmentCount);

                    await ShowPopupPageAsync(new JournalAttachmentsPopover(_entry));
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        #endregion

        #region Attachments
        /// <summary>
        /// Copies the attachment's stream into a byte array and posts it with the file name to the
        /// given entry. Every outcome, whether a server failure, a missing file or any other
        /// exception, ends in an alert and a normal return, so the caller's loop keeps going.
        /// </summary>
        private async Task ProcessJournalAttachmentAsync(PhoneAttachment att, int journalEntryId)
        {
            try
            {
                var fileName = att.Name;
                var stream = att.GetStream();
                // Rewinds so the whole stream is copied even if it was read before. Setting
                // Position requires a seekable stream; a non-seekable one throws and ends in the
                // generic alert.
                stream.Position = 0;

                ApiRequestResult apiRequestResult = null;

                using (var ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    ms.Position = 0;
                    byte[] bytes = ms.ToArray();

                    apiRequestResult = await _journalApiService.PostJournalAttachmentAsync(journalEntryId, fileName, bytes);
                }

                if (!apiRequestResult.Success)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Attachment Error", "Error while uploading attachment to server. Please try again.", "OK");
                }
            }
            catch (FileNotFoundException ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Attachment Error", "Error retrieving file. Please make sure your device has available storage space.", "OK");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await DisplayAlert("Attachment Upload Error", $"Error while processing photo attachment.", "OK");
            }
        }

        /// <summary>
        /// Links an existing vault item to a journal entry by sending the two IDs; no file content
        /// is read or sent. Errors are reported with alerts and never rethrown.
        /// </summary>
        private async Task ProcessVaultJournalAttachmentAsync(VaultItem att, int journalEntryId)
        {
            IProgressDialog dlgSending = null;

            try
            {
                dlgSending = UserDialogs.Instance.Loading("Sending Attachment");

                var vaultJournalAttachmentParam = new VaultJournalAttachmentParam
                {
                    JournalEntryID = journalEntryId,
                    VaultItemID = att.ItemID,
                };

                var apiRequestResult = await _vaultApiService.PostVaultJournalAttachmentAsync(vaultJournalAttachmentParam);

                dlgSending?.Hide();

                if (!apiRequestResult.Success)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Attachment Error", "Error while uploading attachment to server. Please try again.", "OK");
                    return;
                }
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
                await DisplayAlert("Attachment Error", $"Error while processing photo attachment.", "OK");
                return;
            }
            finally
            {
                // Runs on every exit, including the early returns, so the "Sending Attachment"
                // dialog is hidden whichever path was taken.
                dlgSending?.Hide();
            }
        }
        #endregion
    }
}
