namespace JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging
{
    using System;
    using System.Linq;

    using JaltaRix.Services;

    using ALRITRA.Core.Models.Messaging;

    using Xamarin.Forms;

    /// <summary>
    /// View model for the messages collection view.
    /// </summary>
    public class MessagingSearchCollectionViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for IsNew, the only property in this class that raises change
        /// notification. Every other property is a plain auto-property, so the view shows its value
        /// only as it was when the item was bound.
        /// </summary>
        private bool _isNew;

        /// <summary>
        /// Gets or sets the type of this search result.
        /// </summary>
        public SearchResultTypeEnum Type { get; set; }

        /// <summary>
        /// Gets or sets conversation ID this search result is from.
        /// </summary>
        public int ConversationID { get; set; }

        /// <summary>
        /// Gets or sets message ID this search result is from.
        /// </summary>
        public int? MessageID { get; set; }

        /// <summary>
        /// Gets or sets the main message subject or body.
        /// </summary>
        public HighlightedTextPreview Subject { get; set; }

        /// <summary>
        /// Gets or sets the search score.
        /// </summary>
        public double? SearchScore { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the message is new.
        /// </summary>
        public bool IsNew
        {
            get => this._isNew;
            // SetProperty raises PropertyChanged only when the value actually changes, so the
            // "new" marker on a result can be cleared in place without rebuilding the list item.
            set => SetProperty(ref this._isNew, value);
        }

        /// <summary>
        /// Gets or sets the DateTime that the conversation was last updated.
        /// </summary>
        public DateTimeOffset ConversationLastMessageDate { get; set; }

        /// <summary>
        /// Gets or sets the DateTime that the message was created.
        /// </summary>
        public DateTimeOffset MessageDate { get; set; }

        /// <summary>
        /// Gets or sets the message creator ID.
        /// </summary>
        public int MessageCreatorID { get; set; }

        /// <summary>
        /// Gets or sets the conversation creator ID.
        /// </summary>
        public int ConversationCreatorID { get; set; }

        /// <summary>
        /// Gets or sets the message preview.
        /// </summary>
        public HighlightedTextPreview Preview { get; set; }

        /// <summary>
        /// Gets or sets display subject.
        /// </summary>
        public FormattedString DisplaySubject { get; set; }

        /// <summary>
        /// Gets or sets display subject date time.
        /// </summary>
        public string DisplaySubjectDateTime { get; set; }

        /// <summary>
        /// Gets or sets display preview.
        /// </summary>
        public FormattedString DisplayPreview { get; set; }

        /// <summary>
        /// Gets or sets display preview date time.
        /// </summary>
        public string DisplayPreviewDateTime { get; set; }
    }
}
