/*
 * One conversation row in the history list, built from plain auto-properties. IsNew is the only
 * member set through SetProperty, so it is the only value whose change can be seen while the row
 * is already bound.
 */
using System;

namespace JaltaRix.Rebrand.ViewModels.Features.Communication.Messaging
{
    public class MessagingHistoryCollectionViewModel : BaseViewModel
    {
        private bool _isNew;
        public string Subject { get; set; }

        public string DisplayDate { get; set; }

        public string DisplayPreview { get; set; }

        public int ThreadID { get; set; }

        public DateTime LastReplyDate { get; set; }

        public bool HasCall { get; set; }

        /// <summary>
        /// Using SetProperty lets the new marker on a row already on screen be cleared or set
        /// without rebuilding the collection.
        /// </summary>
        public bool IsNew
        {
            get => _isNew;
            set => SetProperty(ref _isNew, value);
        }

        public int UserID { get; set; }
        public string TimeZoneIdentifier { get; set; }
        public string LastReplyName { get; set; }
        public DateTime CreateDate { get; set; }
        public string CreatedBy { get; set; }
        public int FromReplyID { get; set; }
        public int LastReplyUserID { get; set; }
        public int OwnerUserID { get; set; }
        public string LastReplyPreview { get; set; }
    }
}
