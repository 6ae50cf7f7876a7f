/*
 * A page for composing a new conversation: it takes a subject and a message, collects attachments
 * from the phone or the vault through AttachmentsPage, and keeps a single draft as JSON in
 * AppSettings. Each time the page appears it offers to restore that draft. When the user creates
 * the conversation, the thread is posted first, and its returned ID is used to upload each
 * attachment one at a time. The new TPThread is then given to the owning ConversationsPage and
 * this modal page is closed. Cancelling with text entered opens a sheet that lets the user save or
 * delete the draft.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Newtonsoft.Json;
using RestSharp;
using JaltaRix.Interfaces;
using PrideTor;
using PrideTor.SelmeVan;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Plugin.Media.Abstractions;
using Plugin.FilePicker.Abstractions;
using FFImageLoading.Forms;
using JaltaRix.Data;
using JaltaRix.Models.Attachments;
using JaltaRix.Models.Messaging;

namespace JaltaRix
{     
    [XamlCompilation( XamlCompilationOptions.Compile )]
    public partial class NewConversationPage : ContentPage
    {
        /// <summary>
        /// Page that opened this one; on success its NewThread is set before this page pops itself.
        /// </summary>
        private ConversationsPage       _owner;
        /// <summary>
        /// Both attachment lists are handed to AttachmentsPage so it opens with the current picks,
        /// and are replaced whole by the lists it passes back.
        /// </summary>
        private List<PhoneAttachment>   _phoneAttachments;
        private List<TPVaultItem>       _vaultAttachments;

        public NewConversationPage( ConversationsPage owner )
        {
            _owner = owner;

            this.InitializeComponent();
            On<iOS>().SetUseSafeArea( true );

            _phoneAttachments = new List<PhoneAttachment>();
            _vaultAttachments = new List<TPVaultItem>();

            // An empty title keeps the previous page's name off the back button of pages pushed
            // from here.
            Xamarin.Forms.NavigationPage.SetBackButtonTitle( this, "" );

            ToolbarItem btnCancel = new ToolbarItem() { Text = "Cancel" };
            ToolbarItem btnPaperClip = new ToolbarItem()
            {
                Icon = (FileImageSource)FileImageSource.FromFile( "paperclip.png" ),
                Priority = 0
            };

            btnPaperClip.Clicked += BtnPaperClip_Clicked;
            btnCancel.Clicked += BtnCancel_Clicked;
            
            this.ToolbarItems.Add( btnPaperClip );
            this.ToolbarItems.Add( btnCancel );

            // Pressing return in Subject moves the cursor into Message.
            Subject.Completed += Subject_Completed;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            
            // This runs on every appearance, including a return from the attachments modal. Each
            // answer to the draft prompt clears the stored draft, so later checks find it empty
            // and return at once.
            await CheckForDraftAsync();
        }

        /// <summary>
        /// Handles AttachmentsPage.OnPassAttachments. A non-null list replaces the stored one, and
        /// a null list keeps the current selection. The badge always shows the total, so 2 phone
        /// files and 1 vault item show 3.
        /// </summary>
        void Page_OnPassAttachments( object sender, EventArgs e )
        {
            if( e != null )
            {
                AttachmentsPickedEventArgs itemsEventArgs = e as AttachmentsPickedEventArgs;

                if( itemsEventArgs.Attachments != null )
                {
                    _phoneAttachments = itemsEventArgs.Attachments;
                    SetAttachmentBadgeCount( _phoneAttachments.Count + _vaultAttachments.Count );
                }

                if( itemsEventArgs.VaultAttachments != null )
                {
                    _vaultAttachments = itemsEventArgs.VaultAttachments;
                    SetAttachmentBadgeCount( _phoneAttachments.Count + _vaultAttachments.Count );
                }    
            }
        }

        void Subject_Completed( object sender, EventArgs e ) => Message?.Focus();

        /// <summary>
        /// Opens AttachmentsPage in its own navigation page and subscribes before pushing, so
        /// returned picks reach Page_OnPassAttachments.
        /// </summary>
        void BtnPaperClip_Clicked( object sender, EventArgs e )
        {
            try
            {
                AttachmentsPage page = new AttachmentsPage( _phoneAttachments, _vaultAttachments );
                page.OnPassAttachments += Page_OnPassAttachments;

                Navigation.PushModalAsync( new Xamarin.Forms.NavigationPage( page ) );
            }
            catch( Exception ex )
            {
                RaygunHelper.SendInBackground( ex );
            }
        }

        /// <summary>
        /// With both fields blank the page closes at once. Otherwise the sheet offers Delete Draft
        /// or Save Draft, and each closes the page. Its Cancel button leaves the page open with the
        /// text untouched.
        /// </summary>
        async void BtnCancel_Clicked( object sender, EventArgs e )
        {
            if( !HasDraft() )
            {
                await Navigation.PopModalAsync();
            }
            else
            {
                ActionSheetConfig actionSheet = new ActionSheetConfig()
                                                .SetCancel( "Cancel", null, null )
                                                .SetDestructive( "Delete Draft", 
                                                                () => { DeleteDraft(); }
                                                )
                                                .Add( "Save Draft",
                                                     () => { SaveDraft(); }
                                                );
        
                UserDialogs.Instance.ActionSheet( actionSheet );
            }
        }

        /// <summary>
        /// Returns without prompting when no draft is stored. Any failure, including JSON that
        /// can't be deserialized, is reported and then shown as an alert, and the page keeps
        /// whatever is in the fields.
        /// </summary>
        private async Task CheckForDraftAsync()
        {
            try
            {
                string jsonDraft = AppSettings.NewConversationDraft;

                if( string.IsNullOrWhiteSpace( jsonDraft ) )
                {
                    return;
                }

                bool hasDraft = await UserDialogs.Instance.ConfirmAsync( "Would you like to load the saved draft?",
                                                                         "Saved Draft",
                                                                         "Yes, Use Saved Draft",
                                                                         "No, Delete Draft"
                );

                // Loading a draft fills the fields and clears the stored setting, as does the
                // "No" choice.
                if( hasDraft )
                {
                    NewConversationDraft draft = JsonConvert.DeserializeObject<NewConversationDraft>( jsonDraft );

                    Subject.Text = draft.Subject;
                    Message.Text = draft.Message;
                    AppSettings.NewConversationDraft = null;
                }
                else
                {
                    AppSettings.NewConversationDraft = null;
                }
            }
            catch( Exception ex )
            {
                RaygunHelper.SendInBackground( ex );
                await AlertHelper.DisplayAlertAsync( this, "Draft Error", "Error while loading draft.", "OK" );
            }
        }

        /// <summary>
        /// Validation and connection failures return early, leaving the fields and attachments in
        /// place so the user can retry.
        /// </summary>
        private async void CreateConversationButton_OnClickedAsync( object sender, EventArgs e )
        {
            IProgressDialog dlgLoading = null;

            try
            {
                IConnectivity connectivity = DependencyService.Get<IConnectivity>();
                // Checked before the loading dialog appears, so an offline device gets a plain
                // alert and sends nothing.
                if( !connectivity.HasInternetAccess() )
                {
                    await AlertHelper.DisplayAlertAsync( this, "No Internet Connection", "Please connect to the internet and try again.", "OK" );
                    return;
                }

                // Both values are trimmed, so text made only of spaces counts as empty and fails
                // the checks below.
                string sSubject = Subject.Text.TrimSafe();
                string sMessage = Message.Text.TrimSafe();

                if( string.IsNullOrEmpty( sSubject ) )
                {
                    await AlertHelper.DisplayAlertAsync( this, "Subject Required", "Please enter a Subject.", "OK" );
                    return;
                }

                if( string.IsNullOrEmpty( sMessage ) )
                {
                    await AlertHelper.DisplayAlertAsync( this, "Message Required", "Please enter a Message.", "OK" );
                    return;
                }

                dlgLoading = UserDialogs.Instance.Loading();

                IRestResponse threadResponse = await RestHelper.GetNewConvesationResponseAsync( AppSettings.AuthToken,
                                                                                                sSubject, 
                                                                                                sMessage );

                // The response is checked in order: first transport failure, then 401, then 429,
                // then any other non-200 status. Only a 200 creates the thread locally.
                if( threadResponse.ResponseStatus != ResponseStatus.Completed )
                {
                    await AlertHelper.DisplayConnectionErrorAlert( this );
                }
                else if( threadResponse.StatusCode == System.Net.HttpStatusCode.Unauthorized )
                {
                    await AlertHelper.DisplayAlertAsync( this, "Session Expired",
                                                         "Your session has expired. Please re-login to renew your session.",
                                                         "OK" );
                }
                else if( threadResponse.StatusCode == (System.Net.HttpStatusCode)429 )
                {
                    await AlertHelper.DisplayAlertAsync( this, "Too Many New Threads", 
                                                         "Please wait 30 seconds before creating a new thread.",
                                                         "OK" );
                }
                else if( threadResponse.StatusCode != System.Net.HttpStatusCode.OK )
                {
                    await AlertHelper.DisplayAlertAsync( this, "Error Posting Conversation",
                                                         "There was a problem posting the new conversation. Please check your data connection and try again.",
                                                         "OK" );
                }
                else
                {
                    // A 200 body must be the bare thread ID as an integer. Any other body throws,
                    // and the general catch below reports it.
                    int newThreadID = int.Parse( threadResponse.Content );

                    // The dialog is hidden here because each attachment upload shows its own
                    // "Sending Attachment" dialog.
                    dlgLoading?.Hide();

                    // Uploads run one after another against the new thread. Each upload method
                    // catches its own errors and shows an alert, so one failed file doesn't stop
                    // the rest.
                    if( _phoneAttachments.Count > 0 )
                    {
                        foreach( PhoneAttachment att in _phoneAttachments )
                        {
                            await ProcessPhoneAttachmentAsync( newThreadID, att );    
                        }
                    
                        // The list is cleared whether or not each upload succeeded. The picker
                        // helper's Clean call comes after every phone stream has been read.
                        _phoneAttachments.Clear();
                        AttachmentFilePickerHelper.Clean();

                        SetAttachmentBadgeCount( _phoneAttachments.Count + _vaultAttachments.Count );
                    }

                    if( _vaultAttachments.Count > 0 )
                    {
                        foreach( TPVaultItem att in _vaultAttachments )
                        {
                            await ProcessVaultAttachmentAsync( newThreadID, att );
                        }
                    
                        _vaultAttachments.Clear();

                        SetAttachmentBadgeCount( _phoneAttachments.Count + _vaultAttachments.Count );
                    }

                    // Built locally from the values just sent. LastReplyDate uses UTC now and
                    // IsNew is false, because the user just created this thread.
                    TPThread newThread = new TPThread
                    {
                        ThreadID = newThreadID,
                        Subject = sSubject,
                        LastReplyDate = DateTime.UtcNow,
                        IsNew = false
                    };

                    _owner.NewThread = newThread;

                    await Navigation.PopModalAsync();
                }

            }
            catch( Exception ex )
            {
                RaygunHelper.SendInBackground( ex );
                await AlertHelper.DisplayAlertAsync( this, "Error", "Unknown error while creating conversation. Our support team has been notified.", "OK" );
            }
            finally
            {
                // Also covers the early returns and exceptions that happen after the dialog was
                // created.
                dlgLoading?.Hide();
            }
        }

        /// <summary>
        /// Returns true if either field holds text after trimming. If reading the fields throws,
        /// this returns false, so Cancel just closes the page.
        /// </summary>
        private bool HasDraft()
        {
            try
            {
                string sSubject = Subject.Text.TrimSafe();
                string sMessage = Message.Text.TrimSafe();

                if( sSubject.Length > 0 || sMessage.Length > 0 )
                {
                    return true;
                }

                return false;
            }
            catch( Exception )
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes any stored draft and closes the page without waiting for the pop to finish.
        /// </summary>
        private void DeleteDraft()
        {
            AppSettings.NewConversationDraft = null;
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Stores the trimmed subject and message as JSON in AppSettings, replacing any earlier
        /// draft. CheckForDraftAsync offers it the next time this page appears. If saving fails, an
        /// alert is shown and the page stays open.
        /// </summary>
        private void SaveDraft() 
        {
            try 
            {
                string sSubject = Subject.Text.TrimSafe();
                string sMessage = Message.Text.TrimSafe();

                NewConversationDraft draft = new NewConversationDraft { Subject = sSubject, Message = sMessage };

                AppSettings.NewConversationDraft = JsonConvert.SerializeObject( draft );
                 
                UserDialogs.Instance.Toast( "Draft Saved." );
                Navigation.PopModalAsync();
            } 
            catch( Exception ex )
            {
                RaygunHelper.SendInBackground( ex );
                DisplayAlert( "Save Draft Error", "Error while saving draft. Device storage may be full or unavailable.", "OK" );
            }
        }

        /// <summary>
        /// Uploads one phone attachment to the given thread and reports failures by alert instead
        /// of throwing.
        /// </summary>
        private async Task ProcessPhoneAttachmentAsync( int nThreadID, PhoneAttachment att )
        {
            IProgressDialog dlgSending = null;

            try
            {
                dlgSending = UserDialogs.Instance.Loading( "Sending Attachment" );

                IRestResponse attResponse = null;
                string sName = att.Name;

                Stream stream = att.GetStream();
                // The stream is rewound before copying, so a stream already read elsewhere is
                // still sent from its first byte. This needs a seekable stream, or the general
                // catch handles the exception.
                stream.Position = 0;
                using( MemoryStream ms = new MemoryStream() )
                {
                    stream.CopyTo( ms );
                    ms.Position = 0;
                    // The whole file is buffered as one byte array and passed to
                    // PostAttachmentAsync with the attachment's name.
                    byte [] arr = ms.ToArray();

                    attResponse = await RestHelper.PostAttachmentAsync( nThreadID,
                                                                        0,
                                                                        sName,
                                                                        arr );
                }

                // Hidden before any alert so the dialog doesn't cover it. The finally block hides
                // it again on every path.
                dlgSending?.Hide();

                if( attResponse.ResponseStatus != ResponseStatus.Completed )
                {
                    await AlertHelper.DisplayAlertAsync( this, "Attachment Error", "Error while uploading attachment to server. Please try again.", "OK" );
                }
                else if( attResponse.StatusCode != System.Net.HttpStatusCode.OK )
                {
                    await AlertHelper.DisplayAlertAsync( this, "Attachment Error", "Server was unable to process the attachment.", "OK" );
                }

            }
            catch( FileNotFoundException ex )
            {
                RaygunHelper.SendInBackground( ex );
                dlgSending?.Hide();
                await DisplayAlert( "Attachment Error", "Error retrieving file. Please make sure your device has available storage space.", "OK" );
            }
            catch( Exception ex )
            {
                RaygunHelper.SendInBackground( ex );
                dlgSending?.Hide();
                await DisplayAlert( "Attachment Error", "Error while processing photo attachment.", "OK" );
            }
            finally
            {
                dlgSending?.Hide();
            }
        }

        /// <summary>
        /// Attaches an existing vault item by sending only the thread ID and the item's ItemID,
        /// with no file content. Server and transport errors are reported the same way as for phone
        /// attachments.
        /// </summary>
        private async Task ProcessVaultAttachmentAsync( int nThreadID, TPVaultItem att )
        {
            IProgressDialog dlgSending = null;

            try
            {
                dlgSending = UserDialogs.Instance.Loading( "Sending Attachment" );

                IRestResponse attResponse = await RestHelper.PostVaultAttachmentAsync( new VaultAttachmentParam { ThreadID = nThreadID, VaultItemID = att.ItemID } );

                dlgSending?.Hide();

                if( attResponse.ResponseStatus != ResponseStatus.Completed )
                {
                    await AlertHelper.DisplayAlertAsync( this, "Attachment Error", "Error while uploading attachment to server. Please try again.", "OK" );
                }
                else if( attResponse.StatusCode != System.Net.HttpStatusCode.OK )
                {
                    await AlertHelper.DisplayAlertAsync( this, "Attachment Error", "Server was unable to process the attachment.", "OK" );
                }

            }
            catch( FileNotFoundException ex )
            {
                RaygunHelper.SendInBackground( ex );
                dlgSending?.Hide();
                await DisplayAlert( "Attachment Error", "Error retrieving file. Please make sure your device has available storage space.", "OK" );
            }
            catch( Exception ex )
            {
                RaygunHelper.SendInBackground( ex );
                dlgSending?.Hide();
                await DisplayAlert( "Attachment Error", "Error while processing photo attachment.", "OK" );
            }
            finally
            {
                dlgSending?.Hide();
            }
        }

        /// <summary>
        /// The badge and btnAttachments are both visible exactly when count is non-zero. The text
        /// is set only for counts from 1 to 5, so a count of 7 shows the badge with its previous
        /// text, and 0 hides both. Errors are only reported.
        /// </summary>
        private void SetAttachmentBadgeCount( int count )
        {
            try
            {
                AttachmentsBadge.IsVisible = ( count != 0 );
                btnAttachments.IsVisible = AttachmentsBadge.IsVisible;

                if( count > 0 && count <= 5 )
                {
                    AttachmentsBadge.BadgeText = count.ToString();
                }
            }
            catch( Exception ex )
            {
                RaygunHelper.SendInBackground( ex );
            }
        }
    }
}
