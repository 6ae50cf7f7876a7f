using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;
using JaltaRix.Managers;
using JaltaRix.Models;
using JaltaRix.Models.Attachments;
using JaltaRix.Models.Messaging;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ALRITRA.Core.DTOs.Messaging.Requests;
using ALRITRA.Core.DTOs.Messaging.Results;
using ALRITRA.Core.Models;
using ALRITRA.Core.Models.Messaging;
using ALRITRA.Core.Models.Storage;
using ALRITRA.Core.Models.Vault;
using MessagingApiService = JaltaRix.Services.Api.MessagingApiService;
using MyAttachmentApiService = JaltaRix.Services.Api.MyAttachmentApiService;
using Newtonsoft.Json;
using StorageManager = JaltaRix.Managers.StorageManager;
using JaltaRix.Data;
using JaltaRix.Services.Interfaces;
using JaltaRix.Services.Api;
using ALRITRA.Core.Services;

namespace JaltaRix.Pages.Communication.Messaging
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewMessagePage : KeyboardContentPage
    {
        private readonly int? _callLogItemId;
        private readonly int? _videoCallItemId;
        private readonly int? _videoVoicemailItemId;

        readonly MessagingApiService _messagingApiService;
        readonly MyAttachmentApiService _myAttachmentApiService;
        readonly VaultApiService _vaultApiService;
        readonly StorageManager _storageManager;
        readonly IEventTrackingService _eventTrackingService;

        private List<PhoneAttachment> _phoneAttachments = new List<PhoneAttachment>();
        private List<VaultItem> _vaultAttachments = new List<VaultItem>();

        public NewMessagePage(int? phoneCallItemId = null, int? videoCallItemId = null, int? videoVoicemailItemId = null, bool useDraft = false)
        {
            InitializeComponent();

            _eventTrackingService = Startup.ServiceProvider.GetService<IEventTrackingService>();
            _messagingApiService = Startup.ServiceProvider.GetService<MessagingApiService>();
            _myAttachmentApiService = Startup.ServiceProvider.GetService<MyAttachmentApiService>();
            _vaultApiService = Startup.ServiceProvider.GetService<VaultApiService>();
            _storageManager = Startup.ServiceProvider.GetService<StorageManager>();

            _callLogItemId = phoneCallItemId;
            _videoCallItemId = videoCallItemId;
            _videoVoicemailItemId = videoVoicemailItemId;

            var cancelItem = new ToolbarItem {Text = "Cancel"};
            var paperClipItem = new ToolbarItem
            {
                IconImageSource =
#if __IOS__
                    "paperclip.png",
#else
                    "paperclip.png",
#endif
                Priority = 0
            };
            paperClipItem.Clicked += BtnPaperClip_Clicked;
            cancelItem.Clicked += BtnCancel_Clicked;

            ToolbarItems.Add(paperClipItem);
            ToolbarItems.Add(cancelItem);


            Subject.Completed += Subject_Completed;

            if (useDraft == true)
            {
                var draft = JsonConvert.DeserializeObject<NewConversationDraft>(AppSettings.NewConversationDraft);
                Subject.Text = draft.Subject;
                Message.Text = draft.Message;
                AppSettings.NewConversationDraft = String.Empty;
            }


        }

        private void Page_OnPassAttachments(object sender, EventArgs e)
        {
            try
            {
                if (e == null)
                {
                    return;
                }

                var args = e as JaltaRix.Pages.AttachmentsPickedEventArgs;

                if (args.Attachments != null)
                {
                    _phoneAttachments = args.Attachments;
                    SetAttachmentBadgeCount(_phoneAttachments.Count + _vaultAttachments.Count);
                }

                if (args.VaultAttachments != null)
                {
                    _vaultAttachments = args.VaultAttachments;
                    SetAttachmentBadgeCount(_phoneAttachments.Count + _vaultAttachments.Count);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void Subject_Completed(object sender, EventArgs e)
        {
            try
            {
                Message?.Focus();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void BtnPaperClip_Clicked(object sender, EventArgs e)
        {
            try
            {
                var attachmentsPage = new JaltaRix.Pages.AttachmentsPage(_phoneAttachments, _vaultAttachments);
                attachmentsPage.OnPassAttachments += Page_OnPassAttachments;
                Navigation.PushModalAsync(NavigationPageHelper.Create(attachmentsPage));
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void BtnCancel_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!HasDraft())
                {
                    await Navigation.PopModalAsync();
                    return;
                }

                var config = new ActionSheetConfig()
                    .SetCancel(
                        "Cancel",
                        null)
                    .SetDestructive(
                        "Delete Draft",
                        DeleteDraft)
                    .Add(
                        "Save Draft",
                        SaveDraft);

                UserDialogs.Instance.ActionSheet(config);
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async void CreateConversationButton_OnClickedAsync(object sender, EventArgs e)
        {
            IProgressDialog progressDialog = null;

            try
            {
                if (!App.HasConnectivity())
                {
                    await AlertHelper.DisplayAlertAsync(this, "No Internet Connection", "Please connect to the internet and try again.", "OK");
                    return;
                }

                var threadSubject = Subject.Text.TrimSafe();
                var message = Message.Text.TrimSafe();

                if (string.IsNullOrEmpty(threadSubject))
                {
                    await AlertHelper.DisplayAlertAsync(this, "Subject Required", "Please enter a Subject.", "OK");
                    return;
                }

                if (string.IsNullOrEmpty(message))
                {
                    await AlertHelper.DisplayAlertAsync(this, "Message Required", "Please enter a Message.", "OK");
                    return;
                }

                if (message.Length > 50000)
                {
                    await AlertHelper.DisplayAlertAsync(this, "Message Length", "You have exceeded the character limit.", "OK");
                    return;
                }

                progressDialog = UserDialogs.Instance.Loading("");

                //Create new conversation
                var newThreadParam = new NewThreadParam
                {
                    Subject = threadSubject,
                    Message = message,
                    CallLogItemID = _callLogItemId,
                    VideoCallItemID = _videoCallItemId,
                    VideoVoicemailItemID = _videoVoicemailItemId
                };

                //Upload Attachments
                if (_phoneAttachments.Count > 0)
                {
                    var files = new List<MobileAttachment>();

                    foreach (var att in _phoneAttachments)
                    {
                        //check if file extension is valid
                        var validAttachment = await ValidateAttachment(att);

                        if (!validAttachment)
                        {
                            return;
                        }

                        //upload the file
                        var (uploaded, attachment) = await UploadAttachment(att);

                        if (!uploaded)
                        {
                            if (attachment != null)
                            {
                                await AlertHelper.DisplayAlertAsync(this, "Attachment Error", "Error while uploading attachment to server. Please try again.", "OK");
                            }
                            return;
                        }
                        files.Add(attachment);
                    }

                    newThreadParam.Files = files;
                }

                if (_vaultAttachments.Count > 0)
                {
                    var vaultIds = new List<int>();
                    foreach (var attachment in _vaultAttachments)
                    {
                        vaultIds.Add(attachment.ItemID);
                    }
                    newThreadParam.VaultFiles = vaultIds;
                }

                var newMessage =
                    await _messagingApiService.CreateNewMessagingThreadAsync(newThreadParam);

                if (!newMessage.Success)
                {
                    if (newMessage.ErrorCode == GetNewConversationResultError.ExceededMinutelyRateLimit)
                    {
                        await DisplayAlert("", "Please wait at least 30 seconds before creating a new message.", "OK");
                        return;
                    }
                    await DisplayAlert("Error Posting Conversation", "There was a problem posting the new conversation. Please try again.", "OK");
                    return;
                }
                _eventTrackingService.TrackCreatedConversation();

                var newThreadId = newMessage.ThreadID;
                _phoneAttachments.Clear();
                AttachmentFilePickerHelper.Clean();
                _vaultAttachments.Clear();
                SetAttachmentBadgeCount(_phoneAttachments.Count + _vaultAttachments.Count);

                progressDialog?.Hide();

                var thread = new MessagingThread
                {
                    ThreadID = newThreadId,
                    Subject = threadSubject,
                    LastReplyDate = DateTime.UtcNow,
                    IsNew = false,
                };

                App.MainNavigationService.Flyout_NavToMessages(null, thread);
                await Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                await AlertHelper.DisplayAlertAsync(this,
                    "Error",
                    "Unknown error while creating conversation. Our support team has been notified.",
                    "OK");
            }
            finally
            {
                progressDialog?.Hide();
            }
        }

        private bool HasDraft()
        {
            try
            {
                var subjectText = Subject.Text.TrimSafe();
                var messageText = Message.Text.TrimSafe();

                return subjectText.Length > 0 || messageText.Length > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void DeleteDraft()
        {
            try
            {
                AppSettings.NewConversationDraft = null;
                Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private void SaveDraft()
        {
            try
            {
                var subject = Subject.Text.TrimSafe();
                var message = Message.Text.TrimSafe();

                var draft = new NewConversationDraft
                {
                    Subject = subject,
                    Message = message
                };

                //We are going to serialize this into JSON for storage in app settings.
                AppSettings.NewConversationDraft = JsonConvert.SerializeObject(draft);
                UserDialogs.Instance.Toast("Draft Saved.");
                Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                DisplayAlert("Save Draft Error",
                    "Error while saving draft. Device storage may be full or unavailable.",
                    "OK");
            }
        }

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
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }

        private async Task<bool> ValidateAttachment(PhoneAttachment phoneAttachment)
        {
            //check if filename has forbidden characters
            var isValidFilename = await AttachmentHelper.IsFilenameValid(phoneAttachment.Name);
            if (!isValidFilename)
            {
                var forbiddenCharsStr = String.Join(" ",
                    AzureAppConfigData.FilenameForbiddenCharacters.ToCharArray());
                await DisplayAlert("Attachment Contains Forbidden Characters", "Attachment file names may not contain the following characters: " + forbiddenCharsStr, "OK");
                return false;
            }

            //check if file extension is valid
            var isAccepted = await AttachmentHelper.IsExtensionValid(phoneAttachment.Name);

            if (!isAccepted)
            {
                await DisplayAlert("Error: Unaccepted file type.",
                    "Please save your document as a different file type and try again.", "OK");
                return false;
            }

            return true;
        }

        private async Task<(bool, MobileAttachment)> UploadAttachment(PhoneAttachment phoneAttachment)
        {
            try
            {
                var fileName = phoneAttachment.Name;
                var fileExt = Path.GetExtension(fileName);
                var blobName = ShortGuid.NewGuid().Value + "." + fileExt;
                var uploaded = false;
                var fileSize = 0;

                await using (var ms = phoneAttachment.GetStream())
                {
                    uploaded = await _storageManager.UploadFromStreamAsync(ms, ContainerNames.UserAttachments, blobName,
                        phoneAttachment.ContentType);
                    fileSize = (int)ms.Length;
                }

                return (uploaded, new MobileAttachment(fileName, blobName, fileSize));
            }
            catch (FileNotFoundException)
            {
                await DisplayAlert("Attachment Error",
                    "Error retrieving file. Please make sure your device has available storage space.", "OK");
                return (false, null);
            }
            catch (Exception)
            {
                await DisplayAlert("Attachment Error",
                    "Error while processing attachment.", "OK");
                return (false, null);
            }
        }
    }
}
