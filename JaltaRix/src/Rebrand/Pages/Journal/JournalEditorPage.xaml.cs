/*
 * Runs a page for writing a new journal entry or editing an existing one, along with its file,
 * photo, video and vault attachments. The constructor picks the mode through
 * ViewModel.IsCreatingNewEntry and ViewModel.Entry, and InitPage fills the fields from the entry
 * in edit mode. Every text change goes through PerformValidation, which decides whether Save is
 * enabled. Save creates or updates the entry through the journal API, then uploads the files held
 * by the shared attachment service and links the picked vault items. Saved attachments are loaded
 * into ViewModel.Attachments, listed on the page and capped at five together with pending ones,
 * and the parent JournalPage is told to refresh after each change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JaltaRix.Interfaces;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Pages.Vault;
using JaltaRix.Rebrand.ViewModels.Features.Journal;
using JaltaRix.Helpers;
using JaltaRix.Pages;
using Xamarin.Forms;
using JaltaRix.Resx;
using JaltaRix.Rebrand.ViewModels.Features.Journal;
using JaltaRix.Rebrand.ViewModels.Features.Journal;
using JaltaRix.Rebrand.Xaml.Components;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using JaltaRix.Services.Api;
using JaltaRix.Models;
using JaltaRix.Models.Attachments;
using ALRITRA.Core.Models.Journal;
using JaltaRix.Services.Interfaces;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.Models;
using ALRITRA.Core.DTOs.Vault.Requests;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;

namespace JaltaRix.Rebrand.Pages.Journal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JournalEditorPage : BaseSubPage<JournalEditorPageViewModel>
    {
        /// <summary>
        /// Used to load, insert, update and delete entries, and to upload, list, delete and get
        /// download URLs for entry attachments.
        /// </summary>
        private readonly JournalApiService _journalApiService;

        /// <summary>
        /// Used only to link an existing vault item to a journal entry by ID. No file bytes are
        /// sent through it.
        /// </summary>
        private readonly VaultApiService _vaultApiService;

        /// <summary>
        /// The attachment service holds the attachments picked but not yet uploaded
        /// (PendingUploadAttachments, PendingVaultAttachments and DisplayAttachments). It is
        /// connected to the page's attachment bar in InitPage and cleared after each upload pass.
        /// </summary>
        private readonly IAttachmentService _attachmentService;

        /// <summary>
        /// The journal list page that opened this editor. Its UpdateViewModel is called after a
        /// create, update, entry delete or attachment delete so that it reflects the change.
        /// </summary>
        private JournalPage _journalPage;

        /// <summary>
        /// Edit-mode constructor. ViewModel.Entry and IsCreatingNewEntry are set before
        /// InitializeComponent and InitPage, because InitPage branches on IsCreatingNewEntry and
        /// copies Entry's title and message into the controls.
        /// </summary>
        public JournalEditorPage(JournalEntry entry, JournalPage journalPage)
            : base(true, true)
        {
            // Services are resolved from the app's service provider instead of being passed in, so
            // both constructors repeat the same three lookups.
            _journalApiService = Startup.ServiceProvider.GetService<JournalApiService>();
            _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
            _attachmentService = Startup.ServiceProvider.GetService<IAttachmentService>();

            this._journalPage = journalPage;
            this.ViewModel.Entry = entry;
            this.ViewModel.IsCreatingNewEntry = false;

            InitializeComponent();

            // Navigation has to be attached before InitPage, which sets properties and an event on
            // NavHeader through EnableDeleteIcon and UpdateTitleHeader.
            this.AttachNavigation(NavHeader, PageFooter);

            InitPage();
        }

        /// <summary>
        /// Create-mode constructor. ViewModel.Entry is not set here, so it stays as the view model
        /// leaves it until the first successful save assigns it in CreateJournalEntryAsync.
        /// </summary>
        public JournalEditorPage(JournalPage journalPage)
            : base(true, true)
        {
            try
            {
                _journalApiService = Startup.ServiceProvider.GetService<JournalApiService>();
                _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
                _attachmentService = Startup.ServiceProvider.GetService<IAttachmentService>();

                this._journalPage = journalPage;
                this.ViewModel.IsCreatingNewEntry = true;

                InitializeComponent();

                this.AttachNavigation(NavHeader, PageFooter);

                this.InitPage();
            }
            catch (Exception ex)
            {
                // Any exception during setup is reported and swallowed, so the page can still be
                // shown partly initialised.
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override void SetErrorState()
        {
        }

        /// <summary>
        /// Sets up the page once the controls exist. In create mode it only connects the attachment
        /// bar and the Android keyboard setting. In edit mode it also loads the entry into the
        /// fields and starts fetching its attachments.
        /// </summary>
        protected override void InitPage()
        {
            try
            {
                // Links the shared attachment service to this page's AttachmentsBar, so that
                // pending picks show up there and the bar's events reach the handlers at the end
                // of this class.
                _attachmentService.ConnectToAttachmentBar(AttachmentsBar);
                
                // On Android the window is set to resize when the soft keyboard opens, instead of
                // panning, so the editor and the footer stay reachable above the keyboard.
                if (Device.RuntimePlatform == "Android")
                    Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);

                if (this.ViewModel.IsCreatingNewEntry == false)
                {
                    if (this.ViewModel.Entry != null)
                    {
                        // The title font is set to the medium weight here as well, because
                        // assigning Text may not fire TitleEntry_OnTextChanged before the page is
                        // shown.
                        this.JournalEntryEditor.Text = this.ViewModel.Entry.Message;
                        this.TitleEntry.Text = this.ViewModel.Entry.Title;
                        this.TitleEntry.FontFamily = "RobotoMedium";
                        EnableDeleteIcon();
                        UpdateTitleHeader();
                    }
                    else
                    {
                        // An edit-mode page with no entry can't be used, so the user is alerted,
                        // the page is popped without waiting, and the rest of setup is skipped.
                        UserDialogs.Instance.Alert("Error loading journal entry. Please try again.");
                        this.Navigation.PopAsync();
                        return;
                    }

                    // Refreshes the UI through the base page and then asks it to load data, which
                    // leads to the attachment fetch overrides below.
                    this.UpdatePageUIFromState();
                    GetDataFromAPI();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        
        /// <summary>
        /// Called by the base page to create the view model. The constructors rely on it having
        /// run, because they write to this.ViewModel before InitializeComponent.
        /// </summary>
        protected override void InitViewModel()
        {
            this.ViewModel = new JournalEditorPageViewModel();
        }
        
        /// <summary>
        /// Binds the saved-attachments list to ViewModel.Attachments and then updates the list's
        /// visibility, label and the remaining attachment limit.
        /// </summary>
        public override void SetOrUpdatePage_UI(bool isUpdate)
        {
            try
            {
                // This binds to the list instance held right now. FetchAttachmentsAsync later
                // replaces ViewModel.Attachments with a new list, which is why DeleteAttachment
                // assigns ItemsSource again.
                this.UploadedAttachmentsCollection.ItemsSource = this.ViewModel.Attachments;

                UpdateAttachmentsListView();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The initial load, the update and the reset all do the same thing: reload the entry's
        /// attachments. Each returns false if the fetch fails or throws.
        /// </summary>
        public override async Task<bool> GetViewModelDataFromApi_Async()
        {
            try
            {
                return await FetchAttachmentsAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public override async Task<bool> UpdateViewModelDataFromApi_Async()
        {
            try
            {
                return await FetchAttachmentsAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public override async Task<bool> ResetViewModelDataFromApi_Async()
        {
            try
            {
                return await FetchAttachmentsAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        public override async Task ProcessViewModelData_Async(bool isUpdate = false, bool isReset = false)
        {
            try
            {
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Reloads the saved attachments for ViewModel.Entry, which must be non-null because its
        /// ItemID is sent to the server. Returns true on success and false after an alert or an
        /// exception.
        /// </summary>
        async Task<bool> FetchAttachmentsAsync()
        {
            try
            {
                // The list is cleared before the request. If the request fails, the page therefore
                // shows no saved attachments, and UpdateAttachmentsListView sets the limit back to
                // the full five.
                this.ViewModel.Attachments.Clear();

                ApiRequestResult<List<JournalAttachment>> getRequest = await this._journalApiService.GetJournalEntryAttachmentsAsync(this.ViewModel.Entry.ItemID);
                if (getRequest.Success == false)
                {
                    this.UpdateAttachmentsListView();
                    await AlertHelper.DisplayAlertAsync(this, "Server Error", "Unable to fetch attachments. Please try again.", "OK");

                    return false;
                }

                // The server's list replaces the view model's list object rather than filling it.
                // Anything bound to the old object keeps showing the old list until it is bound
                // again.
                ViewModel.Attachments = getRequest.Value;

                return true;


            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return false;
            }
        }

        /// <summary>
        /// The four state methods each show exactly one of LoadingView, ErrorView, DisconnectedView
        /// and FeatureView and hide the other three. The editor controls live inside FeatureView.
        /// </summary>
        protected override void SetLoadingState()
        {
            try
            {
                this.LoadingView.IsVisible = true;
                this.ErrorView.IsVisible = false;
                this.DisconnectedView.IsVisible = false;
                this.FeatureView.IsVisible = false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override void SetLoadedState()
        {
            try
            {
                this.LoadingView.IsVisible = false;
                this.ErrorView.IsVisible = false;
                this.DisconnectedView.IsVisible = false;
                this.FeatureView.IsVisible = true;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        protected override void SetDisconnectedState()
        {
            try
            {
                this.LoadingView.IsVisible = false;
                this.ErrorView.IsVisible = false;
                this.DisconnectedView.IsVisible = true;
                this.FeatureView.IsVisible = false;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Back button from the navigation header. It only pops the page. Pending, unsaved text and
        /// attachments are not saved first.
        /// </summary>
        async void NavigationHeader_BackButtonEvent(object sender, EventArgs e)
        {
            try
            {
                await this.PopPageAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Shows the header's second action icon as a delete button sized 21 by 24 and wires it to
        /// DeleteEntry_OnClickedAsync. It is called in edit mode and after a new entry is first
        /// saved.
        /// </summary>
        void EnableDeleteIcon()
        {
            try
            {
                NavHeader.ActionIconsVisible = true;
                NavHeader.ActionItem2ResourceId = "bc-icons-fa-delete-purple.svg";
                // This subscribes the handler each time it is called, so it is called only once
                // per page.
                NavHeader.ActionIcon2Event += DeleteEntry_OnClickedAsync;
                NavHeader.ActionItem2Height = 24;
                NavHeader.ActionItem2Width = 21;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Changes the header title only once an entry exists. In create mode the header keeps the
        /// title set in XAML.
        /// </summary>
        void UpdateTitleHeader()
        {
            try
            {
                if (this.ViewModel.Entry != null)
                    NavHeader.Title = "Edit journal entry";
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Save is disabled first, so repeated taps can't start a second request while this one
        /// runs. Whether to update or create is decided by whether ViewModel.Entry is set, not by
        /// IsCreatingNewEntry.
        /// </summary>
        async void SaveButton_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                this.SaveButton.IsEnabled = false;

                if (this.ViewModel.Entry != null)
                {
                    // The update and create methods show their own alerts and return normally on
                    // validation, connection or server failures. The button is then enabled again
                    // only when a later text or attachment change runs PerformValidation.
                    await UpdateJournalEntryAsync();
                }
                else
                {
                    // Called without arguments, so showLoading is false and no dialog is shown
                    // while the entry itself is inserted. Only the attachment uploads show one.
                    await CreateJournalEntryAsync();
                    // After the first successful save the page acts as an editor: the delete icon
                    // appears and the title changes.
                    if (this.ViewModel.Entry != null)
                    {
                        EnableDeleteIcon();
                        this.UpdateTitleHeader();
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Asks for confirmation and then deletes the whole entry. The wording warns about
        /// attachments when the saved-attachments list is visible.
        /// </summary>
        async void DeleteEntry_OnClickedAsync(object sender, EventArgs e)
        {
            try
            {
                if (UploadedAttachmentsListLayout.IsVisible == true)
                {
                    bool confirm = await UserDialogs.Instance.ConfirmAsync(
                    "Deleting this entry will also delete its attachments. Are you sure you want to continue?",
                    "Confirm delete",
                     "Delete");

                    if (confirm == false) return;
                }
                else
                {
                    bool confirm = await UserDialogs.Instance.ConfirmAsync(
                    "Are you sure you want to permanently delete this entry?",
                    "Confirm delete",
                    "Delete");

                    if (confirm == false) return;
                }

                // DeleteJournalEntryAsync reports its own failures with an alert and doesn't
                // throw, so the page is popped after either outcome.
                await DeleteJournalEntryAsync(true);
                await this.PopPageAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Gives the body text one colour when it has text and a lighter colour when it is empty,
        /// then checks again whether Save may be enabled.
        /// </summary>
        void JournalEntryEditor_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.NewTextValue))
                {
                    JournalEntryEditor.TextColor = Xamarin.Forms.Color.FromHex("#212226");
                }
                else
                {
                    JournalEntryEditor.TextColor = Xamarin.Forms.Color.FromHex("#7a7b87");
                }

                this.PerformValidation();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// While the body editor has focus, the footer is hidden and the attachments expander is
        /// collapsed to leave room for typing. These UI changes are posted to the main thread.
        /// </summary>
        void JournalEntryEditor_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.PageFooter.IsVisible = false;
                    UploadedAttachmentsExpander.IsExpanded = false;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Only the footer is restored when the editor loses focus. The expander stays collapsed
        /// until the user opens it again.
        /// </summary>
        void JournalEntryEditor_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.PageFooter.IsVisible = true;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// The title field hides the footer and collapses the expander in the same way as the body
        /// editor.
        /// </summary>
        void TitleEntry_Focused(object sender, FocusEventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.PageFooter.IsVisible = false;
                    UploadedAttachmentsExpander.IsExpanded = false;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        void TitleEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.PageFooter.IsVisible = true;
                });
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Switches the title between the medium font with dark text when it has text, and the
        /// regular font with lighter text when it is empty. In edit mode it also shows or hides
        /// TitleErrorLabel. PerformValidation runs last and sets Save's final state.
        /// </summary>
        void TitleEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(e.NewTextValue))
                {
                    this.TitleEntry.FontFamily = "RobotoMedium";
                    this.TitleEntry.TextColor = Xamarin.Forms.Color.FromHex("#212226");

                    if (!ViewModel.IsCreatingNewEntry)
                    {
                        TitleErrorLabel.IsVisible = false;
                    }
                }
                else
                {
                    this.TitleEntry.FontFamily = "Roboto";
                    this.TitleEntry.TextColor = Xamarin.Forms.Color.FromHex("#7a7b87");

                    if (!ViewModel.IsCreatingNewEntry)
                    {
                        TitleErrorLabel.IsVisible = true;

                        // Update requires valid Title field
                        this.SaveButton.IsEnabled = false;
                    }
                }

                this.PerformValidation();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Decides whether Save is enabled. In create mode it needs a non-empty title and a body
        /// that is not only whitespace. In edit mode it needs the title or body to differ from the
        /// saved entry, or at least one displayed attachment. It also shows the character-limit
        /// label.
        /// </summary>
        void PerformValidation()
        {
            try
            {
                if (ViewModel.IsCreatingNewEntry)
                {
                    // The title is checked only for being empty, so a title made only of spaces
                    // passes here. CreateJournalEntryAsync trims it and then shows TitleErrorLabel
                    // instead of saving.
                    if (!string.IsNullOrEmpty(TitleEntry.Text) && !string.IsNullOrWhiteSpace(JournalEntryEditor.Text))
                    {
                        this.SaveButton.IsEnabled = true;
                    }
                    else
                    {
                        this.SaveButton.IsEnabled = false;
                    }
                }
                else
                {
                    if (this.ViewModel.Entry == null)
                    {
                        this.SaveButton.IsEnabled = false;
                        return;
                    }

                    // The text is compared against ViewModel.Entry exactly as typed. For example,
                    // saved title "Trip" and typed "Trip " differ, so Save is enabled, and the
                    // update then stores the trimmed "Trip".
                    if (!string.Equals(TitleEntry.Text, this.ViewModel.Entry.Title) || !string.Equals(JournalEntryEditor.Text, ViewModel.Entry.Message)
                        || _attachmentService.DisplayAttachments != null && _attachmentService.DisplayAttachments.Count > 0)
                    {
                        this.SaveButton.IsEnabled = true;
                    }
                    else
                    {
                        this.SaveButton.IsEnabled = false;
                    }
                }

                // The label appears at 50000 characters or more, such as 50000 but not 49999. It
                // is only a notice, because Save's state is decided above.
                if (this.JournalEntryEditor.Text != null)
                {
                    if (this.JournalEntryEditor.Text.Length >= 50000)
                    {
                        this.CharacterLimitReachedLabel.IsVisible = true;
                    }
                    else
                    {
                        this.CharacterLimitReachedLabel.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Creates the entry on the server, then uploads the pending phone files and links the
        /// pending vault items, and switches the page to edit mode. Failures show an alert and
        /// return. An exception is reported and shown as a generic error.
        /// </summary>
        async Task CreateJournalEntryAsync(bool showLoading = false)
        {
            IProgressDialog dlgLoading = null;

            try
            {
                // Nothing is sent without internet access. The user gets the no-connection alert
                // at the end instead.
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    // TrimSafe is applied before both the empty checks and the insert, so stored
                    // text never has leading or trailing whitespace.
                    string entryEditorText = JournalEntryEditor.Text.TrimSafe();
                    string title = TitleEntry.Text.TrimSafe();

                    if (string.IsNullOrWhiteSpace(title))
                    {
                        TitleErrorLabel.IsVisible = true;
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(entryEditorText))
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Text is required", "Please insert text.", "OK");
                        return;
                    }

                    if (showLoading) dlgLoading = UserDialogs.Instance.Loading("Creating Journal Entry.");

                    var result = await this._journalApiService.InsertJournalEntryAsync(entryEditorText, title);
                    if (result.Success == false)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Error Creating Entry", "There was a problem creating the entry. Please check your data connection and try again.", "OK");
                        return;
                    }

                    var journalEntryId = result.Value;
                    if (journalEntryId == 0 && !result.Success)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Error Creating Entry", "There was a problem creating the entry. Please check your data connection and try again.", "OK");
                        return;
                    }

                    dlgLoading?.Hide();

                    // The local entry is built from the trimmed values and the server's new ID.
                    // Later edit-mode validation compares against it, and the attachment uploads
                    // and deletes use its ItemID.
                    this.ViewModel.Entry = new JournalEntry { ItemID = journalEntryId, Message = entryEditorText, Title = title };

                    // Process file attachments
                    if (_attachmentService != null && _attachmentService.PendingUploadAttachments.Count > 0)
                    {
                        // Saved, pending phone and pending vault attachments together may not
                        // exceed five. For example, 2 + 2 + 2 = 6 shows the alert and returns. By
                        // then the entry text is already saved, so only the attachment step and
                        // the switch to edit mode are skipped.
                        if (ViewModel.Attachments.Count + _attachmentService.PendingUploadAttachments.Count + _attachmentService.PendingVaultAttachments.Count > 5)
                        {
                            await AlertHelper.DisplayAlertAsync(this, "Error", "Attachments cannot exceed the limit (5).", "OK");
                            return;
                        }

                        dlgLoading = UserDialogs.Instance.Loading("Uploading Attachments");

                        // Files are uploaded one at a time. After each one AttachmentCount goes up
                        // by one and the base page's data load is called.
                        foreach (PhoneAttachment att in _attachmentService.PendingUploadAttachments)
                        {
                            await ProcessJournalAttachmentAsync(att, journalEntryId);

                            this.ViewModel.Entry.AttachmentCount++;
                            this.GetDataFromAPI();
                        }

                        // Once the pass ends, the pending and displayed lists are cleared and the
                        // bar is updated, so the same files are not uploaded again on the next
                        // save.
                        _attachmentService.DisplayAttachments.Clear();
                        _attachmentService.PendingUploadAttachments.Clear();
                        _attachmentService.UpdateAttachmentsBar(false);

                        dlgLoading?.Hide();
                    }

                    // Process Vault attachments
                    if (_attachmentService != null && _attachmentService.PendingVaultAttachments.Count > 0)
                    {
                        if (ViewModel.Attachments.Count + _attachmentService.PendingUploadAttachments.Count + _attachmentService.PendingVaultAttachments.Count > 5)
                        {
                            await AlertHelper.DisplayAlertAsync(this, "Error", "Attachments cannot exceed the limit (5).", "OK");
                            return;
                        }

                        dlgLoading = UserDialogs.Instance.Loading("Uploading Attachments");

                        // Vault items are taken from ViewModel.VaultAttachments, which
                        // Page_OnPassAttachments fills, while the check above counts the service's
                        // PendingVaultAttachments.
                        foreach (ALRITRA.Core.Models.Vault.VaultItem att in ViewModel.VaultAttachments)
                        {
                            await ProcessVaultJournalAttachmentAsync(att, journalEntryId);

                            this.ViewModel.Entry.AttachmentCount++;
                            this.GetDataFromAPI();
                        }

                        _attachmentService.DisplayAttachments.Clear();
                        _attachmentService.PendingVaultAttachments.Clear();
                        _attachmentService.UpdateAttachmentsBar(false);

                        dlgLoading?.Hide();
                    }

                    // Turning IsCreatingNewEntry off moves PerformValidation and the title checks
                    // into edit-mode rules for the rest of the page's life.
                    ViewModel.IsCreatingNewEntry = false;
                    _journalPage.UpdateViewModel();

                    this.SaveButton.IsEnabled = false;

                    // The toast is shown for 3000 ms.
                    await JaltaRix.Rebrand.Xaml.Components.ToastBar.ShowAsync("Journal entry saved", 3000, false, true);

                    _eventTrackingService.TrackCreatedJournalEntry();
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
                dlgLoading?.Hide();
            }
        }

        /// <summary>
        /// Saves the changed title and body for the existing entry, then processes pending
        /// attachments the same way CreateJournalEntryAsync does. Its alerts, the five-attachment
        /// limit and error handling match that method.
        /// </summary>
        async Task UpdateJournalEntryAsync(bool showLoading = false)
        {
            IProgressDialog dlgLoading = null;

            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    string entryEditorText = JournalEntryEditor.Text.TrimSafe();
                    string title = TitleEntry.Text.TrimSafe();

                    if (string.IsNullOrWhiteSpace(title))
                    {
                        TitleErrorLabel.IsVisible = true;
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(entryEditorText))
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Text is required", "Please insert text.", "OK");
                        return;
                    }

                    if (showLoading) dlgLoading = UserDialogs.Instance.Loading("Creating Journal Entry.");

                    // The update uses the ItemID of the current entry, so ViewModel.Entry must be
                    // set. SaveButton_OnClickedAsync calls this only when it is.
                    var result = await this._journalApiService.UpdateJournalEntryAsync(this.ViewModel.Entry.ItemID, entryEditorText, title);
                    if (result.Success == false)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Error Saving Entry", "There was a problem saving the changes. Please check your data connection and try again.", "OK");
                        return;
                    }

                    dlgLoading?.Hide();

                    // Entry is replaced with the saved values, keeping its ID and attachment
                    // count. After this, the fields match Entry, so PerformValidation leaves Save
                    // disabled until the next change.
                    this.ViewModel.Entry = new JournalEntry { ItemID = ViewModel.Entry.ItemID, Message = entryEditorText, Title = title, AttachmentCount = ViewModel.Entry.AttachmentCount };

                    // Process file attachments
                    if (_attachmentService != null && _attachmentService.PendingUploadAttachments.Count > 0)
                    {
                        // The same five-attachment limit applies. For example, 4 saved + 1 phone +
                        // 1 vault = 6 stops before uploading, after the text update has already
                        // succeeded.
                        if (ViewModel.Attachments.Count + _attachmentService.PendingUploadAttachments.Count + _attachmentService.PendingVaultAttachments.Count > 5)
                        {
                            await AlertHelper.DisplayAlertAsync(this, "Error", "Attachments cannot exceed the limit (5).", "OK");
                            return;
                        }

                        dlgLoading = UserDialogs.Instance.Loading("Uploading Attachments");

                        foreach (PhoneAttachment att in _attachmentService.PendingUploadAttachments)
                        {
                            await ProcessJournalAttachmentAsync(att, ViewModel.Entry.ItemID);

                            this.ViewModel.Entry.AttachmentCount++;
                            this.GetDataFromAPI();
                        }

                        _attachmentService.DisplayAttachments.Clear();
                        _attachmentService.PendingUploadAttachments.Clear();
                        _attachmentService.UpdateAttachmentsBar(false);

                        dlgLoading?.Hide();
                    }

                    // Process Vault attachments
                    if (_attachmentService != null && _attachmentService.PendingVaultAttachments.Count > 0)
                    {
                        if (ViewModel.Attachments.Count + _attachmentService.PendingUploadAttachments.Count + _attachmentService.PendingVaultAttachments.Count > 5)
                        {
                            await AlertHelper.DisplayAlertAsync(this, "Error", "Attachments cannot exceed the limit (5).", "OK");
                            return;
                        }

                        dlgLoading = UserDialogs.Instance.Loading("Uploading Attachments");

                        foreach (ALRITRA.Core.Models.Vault.VaultItem att in ViewModel.VaultAttachments)
                        {
                            await ProcessVaultJournalAttachmentAsync(att, ViewModel.Entry.ItemID);

                            this.ViewModel.Entry.AttachmentCount++;
                            this.GetDataFromAPI();
                        }

                        _attachmentService.DisplayAttachments.Clear();
                        _attachmentService.PendingVaultAttachments.Clear();
                        _attachmentService.UpdateAttachmentsBar(false);

                        dlgLoading?.Hide();
                    }

                    this.SaveButton.IsEnabled = false;
                    _journalPage.UpdateViewModel();

                    await JaltaRix.Rebrand.Xaml.Components.ToastBar.ShowAsync("Journal entry saved", 3000, false, true);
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
                dlgLoading?.Hide();
            }
        }

        /// <summary>
        /// Deletes the current entry on the server, shows a toast and refreshes the parent list. It
        /// needs ViewModel.Entry to be set, which holds once the delete icon is shown.
        /// </summary>
        async Task DeleteJournalEntryAsync(bool showLoading = false)
        {
            IProgressDialog dlgLoading = null;

            try
            {
                if (DependencyService.Get<IConnectivity>().HasInternetAccess())
                {
                    if (showLoading) dlgLoading = UserDialogs.Instance.Loading("Deleting Journal Entry.");

                    var result = await this._journalApiService.DeleteJournalEntryAsync(this.ViewModel.Entry.ItemID);
                    if (result.Success == false)
                    {
                        dlgLoading?.Hide();
                        await AlertHelper.DisplayAlertAsync(this, "Error Deleting Entry", "There was a problem deleting the entry. Please check your data connection and try again.", "OK");
                        return;
                    }

                    dlgLoading?.Hide();

                    await JaltaRix.Rebrand.Xaml.Components.ToastBar.ShowAsync("Entry deleted!", 3000, false, true);
                    _journalPage.UpdateViewModel();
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
                dlgLoading?.Hide();
            }
        }

        /// <summary>
        /// Copies the phone and vault attachments picked on another page into the view model. Only
        /// the lists that are non-null replace the current ones.
        /// </summary>
        void Page_OnPassAttachments(object sender, EventArgs e)
        {
            try
            {
                if (e != null)
                {
                    JaltaRix.Pages.AttachmentsPickedEventArgs args = e as JaltaRix.Pages.AttachmentsPickedEventArgs;

                    if (args.Attachments != null) this.ViewModel.PhoneAttachments = args.Attachments;

                    if (args.VaultAttachments != null) this.ViewModel.VaultAttachments = args.VaultAttachments;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Reads the whole attachment into memory and uploads its bytes with its name to the given
        /// entry. Failures end in an alert rather than an exception, so the calling loop moves on
        /// and still counts the item.
        /// </summary>
        async Task ProcessJournalAttachmentAsync(PhoneAttachment att, int journalEntryId)
        {
            try
            {
                var fileName = att.Name;
                var stream = att.GetStream();
                // The stream is rewound first, so the copy starts from the beginning even if the
                // stream has already been read.
                stream.Position = 0;

                ApiRequestResult addResult = null;

                using (MemoryStream ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    ms.Position = 0;

                    byte[] attBytes = ms.ToArray();

                    addResult = await this._journalApiService.PostJournalAttachmentAsync(journalEntryId, fileName, attBytes);
                }

                if (addResult.Success == false)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Attachment Error", "Error while uploading attachment to server. Please try again.", "OK");
                }
            }
            catch (FileNotFoundException fnfEx)
            {
                RaygunHelper.SendInBackground(fnfEx);
                await this.DisplayAlert("Attachment Error", "Error retrieving file. Please make sure your device has available storage space.", "OK");
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await this.DisplayAlert("Attachment Upload Error", "Error while processing photo attachment.", "OK");
            }
        }

        /// <summary>
        /// Links an existing vault item to the journal entry by sending both IDs, with a dialog
        /// shown while the request runs. Like the phone upload, it alerts on failure instead of
        /// throwing.
        /// </summary>
        async Task ProcessVaultJournalAttachmentAsync(ALRITRA.Core.Models.Vault.VaultItem att, int journalEntryId)
        {
            IProgressDialog dlgSending = null;

            try
            {
                dlgSending = UserDialogs.Instance.Loading("Sending Attachment");

                VaultJournalAttachmentParam request = new VaultJournalAttachmentParam
                {
                    JournalEntryID = journalEntryId,
                    VaultItemID = att.ItemID
                };

                ApiRequestResult addResult = await this._vaultApiService.PostVaultJournalAttachmentAsync(request);

                dlgSending?.Hide();

                if (addResult.Success == false)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Attachment Error", "Error while uploading attachment to server. Please try again.", "OK");
                    return;
                }
            }
            catch (FileNotFoundException fnfEx)
            {
                RaygunHelper.SendInBackground(fnfEx);
                dlgSending?.Hide();
                await this.DisplayAlert("Attachment Error", "Error retrieving file. Please make sure your device has available storage space.", "OK");
                return;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                dlgSending?.Hide();
                await this.DisplayAlert("Attachment Error", "Error while processing photo attachment.", "OK");
                return;
            }
            finally
            {
                // The finally block makes sure the dialog is hidden on every path, including the
                // early returns after the alerts.
                dlgSending?.Hide();
            }
        }

        /// <summary>
        /// Picking a file is left entirely to the attachment service, which puts the result in its
        /// pending lists and updates the bar.
        /// </summary>
        async void FileAttachmentButton_SVGIconClickedEvent(object sender, EventArgs e)
        {
            try
            {
                await _attachmentService.PickFileAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Offers camera, photo library or video library through an action sheet. Each choice goes
        /// to the matching method of the attachment service.
        /// </summary>
        void MediaLibraryAttachmentButton_SVGIconClickedEvent(object sender, EventArgs e)
        {
            try
            {
                // Each action is an async lambda run as an Action, so any exception it throws is not
                // caught by this try block.
                ActionSheetConfig ac = new ActionSheetConfig()
                                    .SetCancel("Cancel", null, null)
                                    .Add("Use Camera", async () =>
                                    {
                                        await _attachmentService.TakePhotoAsync();

                                    }, null)
                                    .Add("Photos", async () =>
                                    {
                                        await _attachmentService.PickPhotoAsync();

                                    }, null)
                                    .Add("Videos", async () =>
                                    {
                                        await _attachmentService.PickVideoAsync();
                                    }, null);

                UserDialogs.Instance.ActionSheet(ac);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Picking from the vault goes through the attachment service, like the other pick buttons.
        /// </summary>
        async void VaultAttachmentButton_SVGIconClickedEvent(object sender, EventArgs e)
        {
            try
            {
                await _attachmentService.PickVaultAttachmentAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// When saved attachments exist, shows the list with a count label and disables Save. In
        /// every case it sets the remaining limit to five minus the saved count. For example, 3
        /// saved gives a limit of 2.
        /// </summary>
        async void UpdateAttachmentsListView()
        {
            try
            {
                // This only shows the list. Hiding it when the count drops to zero is done by
                // DeleteAttachment.
                if (this.ViewModel.Attachments.Count > 0)
                {
                    UploadedAttachmentsLabel.Text = $"Attachments ({ViewModel.Attachments.Count})";
                    UploadedAttachmentsListLayout.IsVisible = true;
                    UploadedAttachmentsExpander.IsVisible = true;
                    SaveBtnSeparator.IsVisible = false;
                    this.SaveButton.IsEnabled = false;
                }

                _attachmentService.SetAttachmentLimit(5 - ViewModel.Attachments.Count);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

        }

        /// <summary>
        /// Deletes one saved attachment after the user confirms, then reloads the list, refreshes
        /// the parent page and redraws the list section. The limit is recalculated only after a
        /// successful delete.
        /// </summary>
        async void DeleteAttachment(JournalAttachment attachment)
        {
            try
            {
                bool confirm = await UserDialogs.Instance.ConfirmAsync(
                   "Are you sure you want to permanently delete \n\"" + attachment.FileName + "\"?",
                   "Delete attachment",
                   "Delete");

                if (confirm == false) return;

                // Both the attachment ID and its entry ID are sent to the server.
                ApiRequestResult request = await this._journalApiService.GetJournalAttachmentDeleteAsync(attachment.ItemID, attachment.JournalEntryID);
                if (request.Success == false)
                {
                    await UserDialogs.Instance.AlertAsync("Error", "Unable to remove attachment. Please try again.", "OK");
                    return;
                }
                else
                {
                    // Get Attachments, if attachment count = 0 => hide attachment list and save separator will be visible
                    await this.FetchAttachmentsAsync();
                    _journalPage.UpdateViewModel();

                    // ItemsSource is bound to a new collection because FetchAttachmentsAsync
                    // replaced ViewModel.Attachments with a new list object.
                    ObservableCollection<JournalAttachment> observableAttachments = new ObservableCollection<JournalAttachment>(ViewModel.Attachments);

                    if (observableAttachments.Count == 0)
                    {
                        UploadedAttachmentsListLayout.IsVisible = false;
                        UploadedAttachmentsExpander.IsVisible = false;
                        SaveBtnSeparator.IsVisible = true;
                    }
                    else
                    {
                        // For example, deleting one of three attachments leaves two. The label
                        // then reads "Attachments (2)" and the limit becomes 3.
                        this.UploadedAttachmentsLabel.Text = $"Attachments ({this.ViewModel.Attachments.Count})";

                        this.UploadedAttachmentsCollection.ItemsSource = observableAttachments;
                        this.UploadedAttachmentsListLayout.IsVisible = true;
                        this.UploadedAttachmentsExpander.IsVisible = true;
                        this.SaveBtnSeparator.IsVisible = false;

                        // Save stays enabled only if picks are still waiting to be uploaded. The
                        // delete itself has already been saved on the server.
                        if (_attachmentService.PendingUploadAttachments.Count > 0 || _attachmentService.PendingVaultAttachments.Count > 0)
                            SaveButton.IsEnabled = true;
                        else
                            SaveButton.IsEnabled = false;

                    }
                }

                _attachmentService.SetAttachmentLimit(5 - ViewModel.Attachments.Count);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Opens a tapped saved attachment. Images are shown in a popup viewer through a
        /// server-issued URL. Other files get an action sheet with a Download choice.
        /// </summary>
        private async void AttachmentsListView_OnItemTappedNew(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The handler is detached first, because clearing SelectedItem below raises
                // SelectionChanged again and would re-enter this method. It is attached again on
                // every exit path: the failed URL request, the normal end and the catch block.
                this.UploadedAttachmentsCollection.SelectionChanged -= this.AttachmentsListView_OnItemTappedNew;

                JournalAttachment attachment = e.CurrentSelection[0] as JournalAttachment;
                this.UploadedAttachmentsCollection.SelectedItem = null;

                bool isImageFormat = AttachmentHelper.IsImageFormat(attachment.FileExtension);

                ApiRequestResult<object> request = await this._journalApiService.GetJournalAttachmentSasUrlAsync(attachment.ItemID);
                if (request.Success == false)
                {
                    await UserDialogs.Instance.AlertAsync("Error", "Unable to retrieve attachment url from server. Please try again.", "OK");
                    this.UploadedAttachmentsCollection.SelectionChanged += this.AttachmentsListView_OnItemTappedNew;
                    return;
                }

                if (isImageFormat)
                {
                    var attachmentUrl = request.Value.ToString();

                    await this.ShowPopupPageAsync(new JaltaRix.Pages.Communication.Messaging.AttachmentViewerPage(attachment, attachmentUrl));
                }
                else
                {
                    // The Download action asks the server for a new URL when tapped instead of
                    // reusing the one fetched above.
                    ActionSheetConfig ac = new ActionSheetConfig().SetCancel("Cancel", null, null);
                    ac.Add("Download", async () =>
                    {
                        ApiRequestResult<object> result = await this._journalApiService.GetJournalAttachmentSasUrlAsync(attachment.ItemID);
                        if (result.Success == false)
                        {
                            await UserDialogs.Instance.AlertAsync("Error", "Unable to retrieve attachment url from server. Please try again.", "OK");
                            return;
                        }

                        var url = result.Value.ToString();

                        await this.AttemptDownloadAsync(url, attachment.FileName);
                    }, null);

                    UserDialogs.Instance.ActionSheet(ac);
                }

                this.UploadedAttachmentsCollection.SelectionChanged += this.AttachmentsListView_OnItemTappedNew;
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                this.UploadedAttachmentsCollection.SelectionChanged += this.AttachmentsListView_OnItemTappedNew;
                await UserDialogs.Instance.AlertAsync("Attachment Download Error", "Unexpected error. Our support team has been notified.", "OK");
            }
        }

        /// <summary>
        /// Starts the download through DownloadHelper with a progress message that includes the
        /// file name. Only url and fileName are used. The other parameters are optional and ignored
        /// here.
        /// </summary>
        private async Task AttemptDownloadAsync(string url, string fileName, int? itemID = null, int? threadID = null, bool? isFromLibrary = null)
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
        /// Each row's delete icon has that row's JournalAttachment as its BindingContext, which is
        /// how the tapped attachment is found.
        /// </summary>
        private void SVGIconButton_SVGIconClickedEvent(object sender, EventArgs e)
        {
            try
            {
                SVGIconButton btn = sender as SVGIconButton;
                JournalAttachment att = (JournalAttachment)btn.BindingContext;

                DeleteAttachment(att);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Pending attachments count toward edit-mode validation, so any change in the bar checks
        /// Save again.
        /// </summary>
        private void AttachmentsBar_AttachmentsChanged()
        {
            PerformValidation();
        }
        /// <summary>
        /// On iOS, when the editor with text changes size, the text is set to a longer value and
        /// then restored. TextChanged is detached during both assignments so they don't change the
        /// colour or run validation.
        /// </summary>
        private void JournalEntryEditor_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                if (String.IsNullOrEmpty(JournalEntryEditor.Text))
                {
                    return;
                }

                if ((Device.RuntimePlatform == Device.iOS))
                {
                    JournalEntryEditor.TextChanged -= JournalEntryEditor_TextChanged;
                    string currentText = JournalEntryEditor.Text;

                    JournalEntryEditor.Text = JournalEntryEditor.Text + Environment.NewLine + " " + Environment.NewLine;
                    JournalEntryEditor.Text = currentText;

                    JournalEntryEditor.TextChanged += JournalEntryEditor_TextChanged;
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        /// <summary>
        /// Removing an attachment from the bar removes it from the service's displayed attachments,
        /// which the service owns.
        /// </summary>
        private void AttachmentsBar_OnAttachmentDeleted(AttachmentsCollectionViewModel attachment)
        {
            _attachmentService.RemoveDisplayedAttachment(attachment);
        }

        /// <summary>
        /// Turns the three attachment-pick buttons back on at full opacity when the bar allows more
        /// attachments. The changes are posted to the main thread.
        /// </summary>
        private void AttachmentsBar_OnEnabled()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                FileAttachmentButton.IsEnabled = true;
                MediaLibraryAttachmentButton.IsEnabled = true;
                VaultAttachmentButton.IsEnabled = true;
                FileAttachmentButton.Opacity = 1;
                MediaLibraryAttachmentButton.Opacity = 1;
                VaultAttachmentButton.Opacity = 1;
            });

        }

        /// <summary>
        /// Turns the three pick buttons off and dims them to half opacity when the bar disables
        /// adding more. The changes are posted to the main thread.
        /// </summary>
        private void AttachmentsBar_OnDisabled()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                FileAttachmentButton.IsEnabled = false;
                MediaLibraryAttachmentButton.IsEnabled = false;
                VaultAttachmentButton.IsEnabled = false;
                FileAttachmentButton.Opacity = .5;
                MediaLibraryAttachmentButton.Opacity = .5;
                VaultAttachmentButton.Opacity = .5;
            });
        }
    }
}
