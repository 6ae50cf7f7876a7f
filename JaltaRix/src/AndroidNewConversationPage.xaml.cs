/*
 * Builds a modal page for composing a new conversation with a subject, a message and optional
 * phone and vault attachments, and posts it to the server. The paperclip toolbar item opens an
 * AttachmentsPage whose OnPassAttachments event replaces this page's two attachment lists and
 * refreshes the badge. The create handler checks connectivity and input, posts the conversation,
 * parses the returned thread ID, uploads each attachment in turn under that ID, then hands a
 * TPThread to the owning page and closes. Cancel with text entered offers to store the subject and
 * message as a JSON draft in AppSettings, which the first appearance offers to load again.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using RestSharp;
using JaltaRix.Interfaces;
using PrideTor;
using PrideTor.SelmeVan;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using JaltaRix.Data;
using JaltaRix.Models.Attachments;
using JaltaRix.Models.Messaging;

namespace JaltaRix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AndroidNewConversationPage : ContentPage
    {
	    /// <summary>
	    /// Owning conversations page; it receives the created thread through its NewThread property
	    /// just before this modal closes.
	    /// </summary>
	    private ConversationsPage _owner;
	    /// <summary>
	    /// Phone files chosen on the attachments page; the whole list is replaced each time that
	    /// page passes attachments back.
	    /// </summary>
	    private List<PhoneAttachment> _phoneAttachments;
	    /// <summary>
	    /// Vault items chosen on the attachments page, sent to the server by item ID rather than as
	    /// file data.
	    /// </summary>
	    private List<TPVaultItem> _vaultAttachments;
	    /// <summary>
	    /// Set on the first OnAppearing so the draft prompt appears only once per page instance.
	    /// </summary>
	    private bool _draftChecked;

        public AndroidNewConversationPage (ConversationsPage owner)
        {
            _owner = owner;

            // Initialize view
            InitializeComponent();
            // Has effect only on iOS, where it keeps the content clear of the notch and home
            // indicator areas.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);

	        // Both lists start empty rather than null, so the Count sums and loops below never
	        // need a null check.
	        _phoneAttachments = new List<PhoneAttachment>();
	        _vaultAttachments = new List<TPVaultItem>();

	        // An empty back title makes any page pushed on top of this one show only the back
	        // arrow.
	        NavigationPage.SetBackButtonTitle(this, "");

	        var CancelButton = new ToolbarItem { Text = "Cancel" };
	        var AttachmentButton = new ToolbarItem {Icon = (FileImageSource)ImageSource.FromFile("paperclip.png"), Priority = 0}; 

	        AttachmentButton.Clicked += BtnPaperClip_Clicked;
	        CancelButton.Clicked += BtnCancel_Clicked;

	        ToolbarItems.Add(AttachmentButton);
	        ToolbarItems.Add(CancelButton);

	        // Pressing return in the subject entry moves focus on to the message editor.
	        Subject.Completed += Subject_Completed;
		}

	    protected override async void OnAppearing()
	    {
            base.OnAppearing();
            // Focus is set on every appearance, including the return from the attachments modal.
            Subject.Focus();
            // Runs only on the first appearance, so returning from the modal attachments
            // page does not offer a saved draft again.
            if (_draftChecked)
                return;
            _draftChecked = true;
            await this.CheckForDraftAsync();
	    }

	    /// <summary>
	    /// Handles the event raised by AttachmentsPage; a null argument means nothing was passed
	    /// back and the current lists are kept.
	    /// </summary>
	    private void Page_OnPassAttachments(object sender, EventArgs e)
	    {
	        if (e == null)
	            return;

	        var args = e as AttachmentsPickedEventArgs;
	        // Each list is replaced only when the page returned a non-null one, so a null list
	        // leaves the earlier selection in place. The badge shows the sum, e.g. 2 phone files
	        // and 1 vault item show 3.
	        if (args.Attachments != null)
	        {
                _phoneAttachments = args.Attachments;
                this.SetAttachmentBadgeCount(_phoneAttachments.Count + _vaultAttachments.Count);
	        }
	        if (args.VaultAttachments != null)
	        {
	            _vaultAttachments = args.VaultAttachments;
                this.SetAttachmentBadgeCount(_phoneAttachments.Count + _vaultAttachments.Count);
	        }
	    }

		private void Subject_Completed(object sender, EventArgs e)
	    {
	       Message?.Focus();
	    }

		/// <summary>
		/// A new AttachmentsPage is built on each click from the current lists, so earlier picks
		/// are shown again. The push is not awaited; errors thrown while building the page are
		/// reported in the background.
		/// </summary>
		private void BtnPaperClip_Clicked(object sender, EventArgs e)
	    {
	        try
	        {
	            var attPage = new AttachmentsPage(_phoneAttachments, _vaultAttachments);
	            attPage.OnPassAttachments += Page_OnPassAttachments;

                this.Navigation.PushModalAsync(new NavigationPage(attPage));
	        }
	        catch (Exception ex)
	        {
	            RaygunHelper.SendInBackground(ex);
	        }
	    }

        /// <summary>
        /// Blank subject and message close the page at once; otherwise an action sheet offers
        /// Delete Draft, Save Draft or Cancel, and only the first two close the page.
        /// </summary>
        private async void BtnCancel_Clicked(object sender, EventArgs e)
		{
		    if (!this.HasDraft())
		    {
		        // No Draft, exit now.
		        await this.Navigation.PopModalAsync();
		    }
		    else
		    {
		        var config = new ActionSheetConfig()
		            .SetCancel("Cancel")
		            .SetDestructive("Delete Draft", () => { this.DeleteDraft(); })
		            .Add("Save Draft", () => { this.SaveDraft(); });

                UserDialogs.Instance.ActionSheet(config);
		    }
		}

		/// <summary>
		/// Nothing happens when no draft text is stored. Loading fills both fields and keeps the
		/// stored draft, which stays until deleted or overwritten by a save; declining clears it.
		/// </summary>
		private async Task CheckForDraftAsync()
		{
		    try
		    {
		        var jsonDraft = AppSettings.NewConversationDraft;
		        if (string.IsNullOrWhiteSpace(jsonDraft))
		            return;

		        // We found a draft! Ask if they would like to load the draft.
		        var shouldLoad = await UserDialogs.Instance.ConfirmAsync("Would you like to load the saved draft?",
		            "Saved Draft", "Yes, Use Saved Draft", "No, Delete Draft");

		        if (shouldLoad)
		        {
		            // A stored value that is not valid JSON for NewConversationDraft throws here
		            // and ends in the catch below, which reports it and shows the draft error
		            // alert.
		            var draft = JsonConvert.DeserializeObject<NewConversationDraft>(jsonDraft);
		            Subject.Text = draft.Subject;
		            Message.Text = draft.Message;
		        }
		        else
		        {
		            AppSettings.NewConversationDraft = null;
		        }
            }
		    catch (Exception ex)
		    {
		        RaygunHelper.SendInBackground(ex);
		        await AlertHelper.DisplayAlertAsync(this, "Draft Error", "Error while loading draft.", "OK");
            }
		}

		/// <summary>
		/// Each failed check shows its own alert and returns early, and the finally block hides the
		/// loading dialog on every path, including those early returns.
		/// </summary>
		private async void CreateConversationButton_OnClickedAsync(object sender, EventArgs e)
		{
		    IProgressDialog dlgLoading = null;
		    try
		    {
		        var checkConnectivity = DependencyService.Get<IConnectivity>();
                if (checkConnectivity.HasInternetAccess())
                {
                    var sSubject = Subject.Text.TrimSafe();
                    var sMessage = Message.Text.TrimSafe();

                    if (string.IsNullOrEmpty(sSubject))
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Subject Required", "Please enter a Subject.", "OK");
                        return;
                    }

                    if (string.IsNullOrEmpty(sMessage))
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Message Required", "Please enter a Message.", "OK");
                        return;
                    }

                    // The loading dialog is opened only after validation, so the early returns
                    // above have no dialog to hide.
                    dlgLoading = UserDialogs.Instance.Loading("");
                    IRestResponse newMessageResponse = await RestHelper.GetNewConvesationResponseAsync(AppSettings.AuthToken, sSubject, sMessage);

                    // ResponseStatus covers transport failure such as no reply; the HTTP status
                    // codes are checked only after a completed round trip.
                    if (newMessageResponse.ResponseStatus != ResponseStatus.Completed)
                    {
                        await AlertHelper.DisplayConnectionErrorAlert(this);
                        return;
                    }

                    if (newMessageResponse.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Session Expired", "Your session has expired. Please re-login to renew your session.", "OK");
                        return;
                    }

                    // Client Is Throttled
                    if (newMessageResponse.StatusCode == HttpStatusCode.TooManyRequests)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Too Many New Threads", "Please wait 30 seconds before creating a new thread.", "OK");
                        return;
                    }

                    if (newMessageResponse.StatusCode != HttpStatusCode.OK)
                    {
                        await AlertHelper.DisplayAlertAsync(this, "Error Posting Conversation",
                            "There was a problem posting the new conversation. Please check your data connection and try again.", "OK");
                        return;
                    }


                    // The response body must be the bare thread ID, e.g. "1234" gives thread 1234;
                    // any other body throws and ends in the generic error alert.
                    int newThreadID = int.Parse(newMessageResponse.Content);
                    // Hidden before uploading because each attachment upload opens its own
                    // "Sending Attachment" dialog.
                    dlgLoading?.Hide();

                    // Uploads run one at a time in list order. Each call shows its own alert on
                    // failure and never throws, so a failed upload does not stop the rest or keep
                    // the thread from being created.
                    if (_phoneAttachments.Count > 0)
                    {
                        foreach (var att in _phoneAttachments)
                        {
                            // Upload the attachments because we're done here.
                            await ProcessPhoneAttachmentAsync(newThreadID, att);
                        }

                        // Cleanup Attachments
                        _phoneAttachments.Clear();
                        AttachmentFilePickerHelper.Clean();
                        // After the phone list is cleared, the badge shows only the vault items
                        // still waiting, e.g. 0 + 1 = 1.
                        this.SetAttachmentBadgeCount(_phoneAttachments.Count + _vaultAttachments.Count);

                    }
                    if (_vaultAttachments.Count > 0)
                    {
                        foreach (var att in _vaultAttachments)
                        {
                            // Upload the attachments because we're done here.
                            await ProcessVaultAttachmentAsync(newThreadID, att);
                        }

                        // Cleanup Attachments
                        _vaultAttachments.Clear();
                        // Both lists are now empty, so the count is 0 and the badge and
                        // attachments button are hidden.
                        this.SetAttachmentBadgeCount(_phoneAttachments.Count + _vaultAttachments.Count);
                    }

                    // Setup new thread
                    TPThread newThread = new TPThread()
                    {
                        ThreadID = newThreadID,
                        Subject = sSubject,
                        LastReplyDate = DateTime.UtcNow,
                        IsNew = false
                    };

                    // The owner gets the new thread before the modal is popped, with LastReplyDate
                    // set to the current UTC time.
                    _owner.NewThread = newThread;

                    await this.Navigation.PopModalAsync();
                }
                else
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                    return;
                }
            }
            catch (Exception exception)
            {
                RaygunHelper.SendInBackground(exception);
                await AlertHelper.DisplayAlertAsync(this, "Error", "Unknown error while creating conversation. Our support team has been notified.", "OK");
                return;
            }
            finally
            {
                dlgLoading?.Hide();
            }
        }

        /// <summary>
        /// Counts as a draft when either trimmed field has any characters; any exception while
        /// reading the fields is treated as no draft.
        /// </summary>
        private bool HasDraft()
        {
            try
            {
                var sSubject = Subject.Text.TrimSafe();
                var sMessage = Message.Text.TrimSafe();

                if (sSubject.Length > 0 || sMessage.Length > 0)
                    return true;

                return false;
            }
            catch (Exception)
            {
                // Unknown
                return false;
            }
        }

		/// <summary>
		/// Clears the stored draft and closes the page; the close is started without awaiting it.
		/// </summary>
		private void DeleteDraft()
        {
            AppSettings.NewConversationDraft = null;
            this.Navigation.PopModalAsync();
        }

		/// <summary>
		/// Stores the trimmed subject and message as JSON, replacing any earlier draft, then shows
		/// a toast and closes the page. A failure keeps the page open and shows an alert instead.
		/// </summary>
		private void SaveDraft()
        {
            try
            {
                var sSubject = Subject.Text.TrimSafe();
                var sMessage = Message.Text.TrimSafe();
                var draftObj = new NewConversationDraft() { Subject = sSubject, Message = sMessage };

                AppSettings.NewConversationDraft = JsonConvert.SerializeObject(draftObj);

                UserDialogs.Instance.Toast("Draft Saved.");
                this.Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                this.DisplayAlert("Save Draft Error", "Error while saving draft. Device storage may be full or unavailable.", "OK");
            }
        }

		/// <summary>
		/// Uploads one phone attachment to the new thread under folder 0, sending the whole file as
		/// a byte array.
		/// </summary>
		private async Task ProcessPhoneAttachmentAsync(int nThreadID, PhoneAttachment att)
		{
		    IProgressDialog dlgSending = null;
		    try
		    {
		        dlgSending = UserDialogs.Instance.Loading("Sending Attachment");

		        IRestResponse uploadResponse = null;

                // Load attachment then upload
                string filename = att.Name;

                // For new messages only Folder 0 makes sense.
                var stream = att.GetStream();
		        // Rewinds the stream so the copy starts at the first byte even if it was read
		        // before.
		        stream.Position = 0;

                using (var ms = new System.IO.MemoryStream())
		        {
		            stream.CopyTo(ms);
		            ms.Position = 0;

		            var data = ms.ToArray();
                    // The upload is awaited inside the using block so the memory stream is still
                    // open while its bytes are in use.
                    uploadResponse = await RestHelper.PostAttachmentAsync(nThreadID, 0, filename, data);
		        }

                // Hide Sending Progress Bar
                dlgSending?.Hide();

                // Guard Incase of ERROR
                if (uploadResponse.ResponseStatus != ResponseStatus.Completed)
                {
                    // Failures here are shown to the user but not thrown, so the caller goes on
                    // with the next attachment.
                    await AlertHelper.DisplayAlertAsync(this, "Attachment Error", "Error while uploading attachment to server. Please try again.", "OK");
                    return;
                }

                if (uploadResponse.StatusCode != HttpStatusCode.OK)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Attachment Error", "Server was unable to process the attachment.", "OK");
                    return;
                }
		    }
            catch (System.IO.FileNotFoundException exFile)
		    {
		        RaygunHelper.SendInBackground(exFile);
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
                // Guard Incase of ERROR
                dlgSending?.Hide();
            }
        }

		/// <summary>
		/// Asks the server to attach an existing vault item to the thread by its ItemID; no file
		/// data is read or sent on the device.
		/// </summary>
		private async Task ProcessVaultAttachmentAsync(int nThreadID, TPVaultItem att)
        {
		    IProgressDialog dlgSending = null;
		    try
		    {
		        dlgSending = UserDialogs.Instance.Loading("Sending Attachment");

		        IRestResponse uploadResponse = null;
		         
                uploadResponse = await RestHelper.PostVaultAttachmentAsync(new VaultAttachmentParam()
		        {
		            ThreadID = nThreadID,
		            VaultItemID = att.ItemID
		        });

                // Hide Sending Progress Bar
                dlgSending?.Hide();


                // Guard Incase of ERROR
                if (uploadResponse.ResponseStatus != ResponseStatus.Completed)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Attachment Error", "Error while uploading attachment to server. Please try again.", "OK");
                    return;
                }

                if (uploadResponse.StatusCode != HttpStatusCode.OK)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Attachment Error", "Server was unable to process the attachment.", "OK");
                    return;
                }
            }
            catch (System.IO.FileNotFoundException exFile)
            {
                RaygunHelper.SendInBackground(exFile);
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
                // Guard Incase of ERROR
                dlgSending?.Hide();
            }
        }

		/// <summary>
		/// Badge and attachments button are visible for any non-zero count. The badge text changes
		/// only for counts from 1 to 5, e.g. 3 shows "3" while 7 leaves the text it had before.
		/// </summary>
		private void SetAttachmentBadgeCount(int count)
        {
            try
            {
                AttachmentsBadge.IsVisible = count != 0;
                btnAttachments.IsVisible = AttachmentsBadge.IsVisible;

                if (count > 0 && count <= 5)
                {
                    AttachmentsBadge.BadgeText = count.ToString();
                }

            }
            catch (Exception e)
            {
                RaygunHelper.SendInBackground(e);
            }
        }
    }
}
