using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using JaltaRix.Data;
using JaltaRix.Models;
using JaltaRix.Models.Attachments;
using JaltaRix.Rebrand.Enums;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Resx;
using JaltaRix.Services.Api;
using JaltaRix.Services.Interfaces;
using ALRITRA.Core.DTOs;
using ALRITRA.Core.DTOs.Messaging.Requests;
using ALRITRA.Core.DTOs.Messaging.Results;
using ALRITRA.Core.Models.Messaging;
using ALRITRA.Core.Models.Storage;
using ALRITRA.Core.Models.Vault;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaltaRix.Rebrand.Pages.Communication.Messaging
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateNewMessagePage
    {
        private readonly MessagingApiService _messagingApiService;
        private readonly IAttachmentService _attachmentService;
        private readonly int? _callLogItemId, _videoCallItemId, _videoVoicemailItemId;

        /// <summary>
        /// Creates a new conversation
        /// </summary>
        public CreateNewMessagePage() : base(true, false)
        {
            _messagingApiService = Startup.ServiceProvider.GetService<MessagingApiService>();
            _attachmentService = Startup.ServiceProvider.GetService<IAttachmentService>();
            
            InitializeComponent();
            // The bar has to be connected after InitializeComponent, because AttachmentsBar is
            // null until then.
            _attachmentService.ConnectToAttachmentBar(AttachmentsBar);

            AttachNavigation(PageHeader, PageFooter);

            PageHeader.CoparentInitials = UserData.CoparentInitials;
        }

        /// <summary>
        /// Creates a new conversation. Allows quick-picking attachments from call log items.
        /// </summary>
        /// <param name="callLogItemId">Id of call log item to attach</param>
        /// <param name="videoCallItemId">Id of video call log item to attach</param>
        /// <param name="videoVoicemailItemId">Id of video voicemail item to attach</param>
        public CreateNewMessagePage(int? callLogItemId = null, int? videoCallItemId = null, int? videoVoicemailItemId = null) : base(true, false)
        {
            _messagingApiService = Startup.ServiceProvider.GetService<MessagingApiService>();
            _attachmentService = Startup.ServiceProvider.GetService<IAttachmentService>();
            // These ids are attached server-side to the new thread when the request is sent. No
            // local attachment is made from them.
            _callLogItemId = callLogItemId;
            _videoCallItemId = videoCallItemId;
            _videoVoicemailItemId = videoVoicemailItemId;

            InitializeComponent();
            _attachmentService.ConnectToAttachmentBar(AttachmentsBar);

            AttachNavigation(PageHeader, PageFooter);

            PageHeader.CoparentInitials = UserData.CoparentInitials;
        }

        /// <summary>
        /// When back button is pressed, navigate back to the messages page.
        /// </summary>
        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            
            await PopPageAsync();
            
        }

        /// <summary>
        /// Hides the footer when the subject entry is focused.
        /// </summary>
        private void SubjectEntry_Focused(object sender, FocusEventArgs e)
        {
            // Focus events may arrive off the UI thread, so footer visibility is changed on the
            // main thread. The footer is hidden while typing and shown again on unfocus.
            Device.BeginInvokeOnMainThread(() =>
            {
                this.PageFooter.IsVisible = false;
            });
        }

        /// <summary>
        /// Hides the footer when the message entry is focused.
        /// </summary>
        private void MessageEditor_Focused(object sender, FocusEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                this.PageFooter.IsVisible = false;
                
            });
        }

        /// <summary>
        /// Shows the footer when the subject entry is unfocused.
        /// </summary>
        private void SubjectEntry_Unfocused(object sender, FocusEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                this.PageFooter.IsVisible = true;
            });
        }

        /// <summary>
        /// Shows the footer when the message editor is unfocused.
        /// </summary>
        private void MessageEditor_Unfocused(object sender, FocusEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                this.PageFooter.IsVisible = true;
            });
        }

        /// <summary>
        /// Posts message to ApiController when Send Button is tapped.
        /// </summary>
        private async void SendButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!App.HasConnectivity())
                {
                    base.ShowErrorAlert("No Internet Connection", "Please connect to the internet and try again.");
                    return;
                }

                string threadSubject = SubjectEntry.Text.TrimSafe();
                string message = MessageEditor.Text.TrimSafe();

                // The checks run on trimmed text, so input that is only whitespace counts as
                // empty. The enabled state of the Send button looks at untrimmed text, so it
                // cannot catch this.
                if (string.IsNullOrEmpty(threadSubject)) { this.ShowErrorAlert("Subject Required", "Please enter a Subject."); return; }
                if (string.IsNullOrEmpty(message)) { this.ShowErrorAlert("Message Required", "Please enter a Message."); return; }
                // The editor's MaxLength is 50000 as well. This check backs it up in case text
                // reaches the editor some other way.
                if (message.Length > 50000) { this.ShowErrorAlert("Message Length", "You have exceeded the character limit."); return; }

                this.ShowPopupLoadingSpinner();

                // The call log, video call and voicemail ids are passed through as given. They
                // stay null when the page was opened with the parameterless constructor.
                NewThreadParam parameter = new NewThreadParam
                { Subject = threadSubject, Message = message, CallLogItemID = _callLogItemId, VideoCallItemID = _videoCallItemId, VideoVoicemailItemID = _videoVoicemailItemId };

                // if we have any uploads, we need to upload to azure first to get a url, so they can call our server - microservices.
                if (_attachmentService != null && _attachmentService.PendingUploadAttachments.Count > 0)
                {
                    List<MobileAttachment> files = new List<MobileAttachment>();

                    foreach (PhoneAttachment attachment in _attachmentService.PendingUploadAttachments)
                    {
                        //ensures we dont have a grossly oversized attachment.
                        if (await _attachmentService.ValidateAttachmentAsync(attachment))
                        {
                            (bool success, MobileAttachment result) upload = await _attachmentService.UploadAttachmentAsync(attachment, ContainerNames.UserAttachments);

                            // An upload stops the whole send when it reports failure. The alert
                            // is shown (a failure with no result has shown the service's own), no
                            // conversation is created, and the pending attachments stay in the
                            // service.
                            if (!upload.success)
                            {
                                if (upload.result != null)
                                    await AlertHelper.DisplayAlertAsync(this, "Attachment Error", "Error while uploading attachment to server. Please try again.", "OK");
                                return;
                            }

                            files.Add(upload.result);
                        }                        
                    }

                    // if anything wasnt removed due to an error, add it to the api request.
                    parameter.Files = files;
                }

                // Vault items are sent only by their ItemID, since they are already stored, so
                // they need no upload step.
                if (_attachmentService != null && _attachmentService.PendingVaultAttachments.Count > 0)
                {
                    List<int> files = new List<int>();

                    foreach (VaultItem attachment in _attachmentService.PendingVaultAttachments)
                    {
                        files.Add(attachment.ItemID);
                    }

                    // if anything wasnt removed due to an error, add it to the api request.
                    parameter.VaultFiles = files;
                }

                // Attachments are already uploaded by this point. If this call fails, those
                // uploads are not undone, and the pending lists are not cleared, so a retry
                // uploads them again.
                NewConversationResultV2 result = await _messagingApiService.CreateNewMessagingThreadAsync(parameter);
                if (!result.Success)
                {
                    // The TooSoon error gets its own message. Any other failure falls through to
                    // the generic alert.
                    if (result.ErrorCode == GetNewConversationResultError.TooSoon) { await this.DisplayAlert("", "Please wait at least 30 seconds before creating a new message.", "OK"); return; }
                    await this.DisplayAlert("Error Posting Conversation", "There was a problem posting the new conversation. Please try again.", "OK"); return;
                }

                _eventTrackingService.TrackCreatedConversation();
                // The attachment service is cleared only after the server confirms the thread. A
                // failed send keeps the attachments so the user can retry.
                _attachmentService.Clear();

                int id = result.ThreadID;
                // This thread is built locally from the returned id so the chat page can open
                // without fetching it first. Its LastReplyDate is the device's UTC now.
                var thread = new MessagingThread { ThreadID = id, Subject = threadSubject, LastReplyDate = DateTime.UtcNow, IsNew = false };
                await _mainNavigationService.NavigateToChatPageAsync(null, thread);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                this.ShowErrorAlert("Error", "Unknown error while creating conversation. Our support team has been notified.");
            }
            finally
            {
                // The spinner is cleared here because the early returns after it was shown skip
                // the normal path. It also runs on the returns before the spinner, which appear to
                // leave nothing to clear.
                this.ClearPopupLoadingSpinner();
            }
        }

        /// <summary>
        /// Handles the attachments button tap. Selects a file.
        /// </summary>
        private async void AttachmentsButtonTapped_Tapped(object sender, EventArgs e)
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
        /// Handles the media button tap. Selects a photo from the users library.
        /// </summary>
        private async void MediaButtonTapped_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Each option's action runs after the sheet closes, outside this try block.
                // Exceptions thrown from the pickers are therefore not caught here.
                ActionSheetConfig config = new ActionSheetConfig()
                .SetCancel("Cancel")
                .Add("Use Camera", async () => await _attachmentService.TakePhotoAsync())
                .Add("Photos", async () => await _attachmentService.PickPhotoAsync())
                .Add("Videos", async () => await _attachmentService.PickVideoAsync());

                UserDialogs.Instance.ActionSheet(config);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        /// <summary>
        /// Handles the vault button tap. Selects an attachment from the vault.
        /// </summary>
        private async void VaultButtonTapped_Tapped(object sender, EventArgs e)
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

        #region VALIDATION
        /// <summary>
        /// Checks for empty entries when SubjectEntry's Text was changed.
        /// </summary>
        private void SubjectEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A non-empty subject switches to the medium font and hides the error. The error
            // appears only when the subject goes from some text to empty, not when the form first
            // loads empty.
            if (e.NewTextValue.Length > 0)
            {
                this.SubjectEntry.FontFamily = "RobotoMedium";
                this.SubjectErrorLabel.IsVisible = false;
            }
            else if (e.OldTextValue.Length > 0)
            {
                this.SubjectErrorLabel.IsVisible = true;
                this.SubjectEntry.FontFamily = "Roboto";
            }
            else { this.SubjectEntry.FontFamily = "Roboto"; }

            ValidateForm();
        }
        /// <summary>
        /// Checks for empty entries when MessageEditor's Text was changed.
        /// </summary>
        private void MessageEditor_TextChanged(object sender, TextChangedEventArgs e) { ValidateForm(); }

        /// <summary>
        /// Checks if both entries have something in them. Triggers state change on Send Button.
        /// </summary>
        private void ValidateForm()
        {
            try
            {
                // Send is enabled only while both fields hold some text. Whitespace passes this
                // check and is caught again when Send is clicked.
                if (!string.IsNullOrEmpty(this.SubjectEntry.Text) && !string.IsNullOrEmpty(this.MessageEditor.Text)) { this.SendButton.IsEnabled = true; }
                else { this.SendButton.IsEnabled = false; }

                if (this.MessageEditor.Text != null)
                {
                    // Reaching exactly 50000 characters already shows the limit label, because it
                    // matches the editor's MaxLength.
                    if (this.MessageEditor.Text.Length >= 50000) { this.CharacterLimitReachedLabel.IsVisible = true; }
                    else { this.CharacterLimitReachedLabel.IsVisible = false; }
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        #endregion

        #region ATTACHMENT HELPER
        /// <summary>
        /// Enables controls
        /// </summary>
        private void AttachmentsBar_OnEnabled()
        {
            // We are enabling the view for controls
            Device.BeginInvokeOnMainThread(() =>
            {
                this.FileAttachmentButton.IsEnabled = true;
                this.MediaLibraryAttachmentButton.IsEnabled = true;
                this.VaultAttachmentButton.IsEnabled = true;

                this.FileAttachmentButton.Opacity = 1;
                this.MediaLibraryAttachmentButton.Opacity = 1;
                this.VaultAttachmentButton.Opacity = 1;
            });
        }

        /// <summary>
        /// Disables controls
        /// </summary>
        private void AttachmentsBar_OnDisabled()
        {
            // We are disabling the view for controls
            Device.BeginInvokeOnMainThread(() =>
            {
                this.FileAttachmentButton.IsEnabled = false;
                this.MediaLibraryAttachmentButton.IsEnabled = false;
                this.VaultAttachmentButton.IsEnabled = false;

                this.FileAttachmentButton.Opacity = 0.5;
                this.MediaLibraryAttachmentButton.Opacity = 0.5;
                this.VaultAttachmentButton.Opacity = 0.5;
            });
        }

        /// <summary>
        /// Removes attachment from the Attachment Service.
        /// </summary>
        /// <param name="attachment">The attachment that was deleted from the bar</param>
        private void AttachmentsBar_OnAttachmentDeleted(AttachmentsCollectionViewModel attachment)
        {
            // Removal goes through the service so the pending upload and vault lists stay in step
            // with what the bar shows.
            _attachmentService.RemoveDisplayedAttachment(attachment);
        }
        #endregion
    }
}
