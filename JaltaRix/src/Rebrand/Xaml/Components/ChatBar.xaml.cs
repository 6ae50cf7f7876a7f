/*
 * ChatBar is a chat input view that relays actions from its child controls to outside subscribers
 * through plain Action events. Send passes along the editor's current text, and the attachment
 * buttons and the attachment-delete action raise their own events. Most relay handlers wrap the
 * invoke in try/catch and report exceptions with RaygunHelper.SendInBackground rather than
 * rethrowing. The attachments bar's enable and disable handlers switch the three attachment
 * buttons together on the main thread.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using Telerik.XamarinForms.Primitives;

namespace JaltaRix.Rebrand.Xaml.Components {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatBar : ContentView {
        
        /// <summary>
        /// Receives the editor text as it is at click time; nothing here empties the editor
        /// afterwards, so subscribers call Clear once the message is sent.
        /// </summary>
        public event Action<String> OnSendButtonClicked;

        public event Action OnFileAttachmentButton_Tapped;

        public event Action OnMediaLibraryAttachmentButton_Tapped;

        public event Action OnVaultAttachmentButton_Tapped;

        /// <summary>
        /// InitializeComponent creates the XAML-declared children (TextEditor, AttachmentsBar, the
        /// buttons) that every handler below dereferences, so it must run first.
        /// </summary>
        public ChatBar() {
            InitializeComponent();
        }

        void TextEditor_OnTextEditorFocused() {
            try {
                OnTextEditorFocused?.Invoke();
            }catch(Exception exc) {
                RaygunHelper.SendInBackground(exc);
            }
        }

        void TextEditor_OnTextEditorUnfocused() {
            try {
                OnTextEditorUnfocused?.Invoke();
            }catch(Exception exc) {
                RaygunHelper.SendInBackground(exc);
            }
        }

        /// <summary>
        /// An exception thrown by a subscriber is caught and reported in the background, so the
        /// click fails quietly instead of escaping the UI event.
        /// </summary>
        private void SendButton_Clicked(object sender, EventArgs e) {
            try {
                OnSendButtonClicked?.Invoke(TextEditor.TextEditorText);
            }catch(Exception exc) {
                RaygunHelper.SendInBackground(exc);
            }            
        }

        /// <summary>
        /// Resets the input by assigning an empty string to the editor's text property.
        /// </summary>
        public void Clear() {
            try {
                TextEditor.TextEditorText = string.Empty;
            }catch (Exception exc) {
                RaygunHelper.SendInBackground(exc);
            }
        }

        private void VaultAttachmentButton_Tapped(object sender, EventArgs e) {
            try {
                OnVaultAttachmentButton_Tapped?.Invoke();
            }catch (Exception exc) {
                RaygunHelper.SendInBackground(exc);
            }
        }

        private void MediaLibraryAttachmentButton_Tapped(object sender, EventArgs e) {
            try {
                OnMediaLibraryAttachmentButton_Tapped?.Invoke();
            }catch (Exception exc) {
                RaygunHelper.SendInBackground(exc);
            }
        }

        private void FileAttachmentButton_Tapped(object sender, EventArgs e) {
            try {
                OnFileAttachmentButton_Tapped?.Invoke();
            }catch (Exception exc) {
                RaygunHelper.SendInBackground(exc);
            }
        }

        /// <summary>
        /// Forwards the AttachmentsCollectionViewModel raised by the attachments bar unchanged.
        /// </summary>
        public event Action<AttachmentsCollectionViewModel> OnAttachmentDeleted_Tapped;
        
        void AttachmentsBar_OnAttachmentDeleted(AttachmentsCollectionViewModel attachment) {     
            try {
                OnAttachmentDeleted_Tapped?.Invoke(attachment);
            }catch (Exception exc) {
                RaygunHelper.SendInBackground(exc);
            }
        }

        /// <summary>
        /// Gives callers direct access to the inner attachments bar.
        /// </summary>
        public HorizontalAttachmentsBar GetAttachmentsBar() {
            return this.AttachmentsBar;
        }

        /// <summary>
        /// The UI work runs through BeginInvokeOnMainThread, and opacity goes back to 1 alongside
        /// IsEnabled so the enabled state shows; unlike the relays above, this has no try/catch.
        /// </summary>
        private void AttachmentsBar_OnEnabled() {

            Device.BeginInvokeOnMainThread(() => {
                this.FileAttachmentButton.IsEnabled = true;
                this.MediaLibraryAttachmentButton.IsEnabled = true;
                this.VaultAttachmentButton.IsEnabled = true;

                this.FileAttachmentButton.Opacity = 1;
                this.MediaLibraryAttachmentButton.Opacity = 1;
                this.VaultAttachmentButton.Opacity = 1;
            });
        }

        /// <summary>
        /// Disables the same three buttons and dims them to opacity 0.5 on the main thread.
        /// </summary>
        private void AttachmentsBar_OnDisabled() {

            Device.BeginInvokeOnMainThread(() => {
                this.FileAttachmentButton.IsEnabled = false;
                this.MediaLibraryAttachmentButton.IsEnabled = false;
                this.VaultAttachmentButton.IsEnabled = false;

                this.FileAttachmentButton.Opacity = 0.5;
                this.MediaLibraryAttachmentButton.Opacity = 0.5;
                this.VaultAttachmentButton.Opacity = 0.5;
            });
        }

        /// <summary>
        /// Raised through TextEditor_OnTextEditorFocused when the inner editor reports focus.
        /// </summary>
        public event Action OnTextEditorFocused;

        public event Action OnTextEditorUnfocused;
    }
}
