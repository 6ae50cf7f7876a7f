/*
 * One row in the call list, covering phone, video and voicemail entries. SetMissedFlags reads
 * CallType and then sets IsMissedCall from Status, or IsUnseen from ToUserID and ViewedWhen. The
 * rules only ever set a flag or leave it alone, so a flag already true from an earlier call can
 * stay true.
 */
using System;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.VideoCalling;

namespace JaltaRix.Rebrand.ViewModels.Features.Communication.VideoCalling
{
    public class CallingPageCollectionViewModel : BaseViewModel
    {
        private bool _isUnseen;
        /// <summary>
        /// Status starts as an empty string rather than null, so a phone row that is never given a
        /// status counts as missed.
        /// </summary>
        public CallingPageCollectionViewModel()
        {
            ThreadID = null;
            ThreadSubject = "";
            Status = "";
        }

        public CallType CallType { get; set; }
        public CallDirection Direction { get; set; }
        public int ItemID { get; set; }
        public int CaseID { get; set; }
        public int UserID { get; set; }
        public int ToUserID { get; set; }
        public int? ThreadID { get; set; }
        public string ThreadSubject { get; set; }
        public DateTimeOffset? CreatedWhen { get; set; }
        public DateTimeOffset? StartTime { get; set; }
        public DateTimeOffset? EndTime { get; set; }
        public DateTimeOffset? ViewedWhen { get; set; }
        public string Status { get; set; }
        public bool IsMissedCall { get; set; }

        public bool IsUnseen
        {
            get { return _isUnseen; }
            set => SetProperty(ref _isUnseen, value);
        }

        /// <summary>
        /// Needs CallType and Status already filled in; any other CallType changes nothing.
        /// </summary>
        public void SetMissedFlags(int userID)
        {
            switch (CallType)
            {
                case CallType.Phone:
                    SetPhoneCallIsMissed();
                    break;
                case CallType.Video:
                    SetVideoCallIsMissed();
                    break;
                case CallType.Voicemail:
                    SetVoicemailIsUnseen(userID);
                    break;
            }
        }

        private void SetPhoneCallIsMissed()
        {
            // Both null and empty count as missed; only the exact, case-sensitive value
            // "completed" clears the flag, so "Completed" or any other text leaves it as it was.
            if (string.IsNullOrEmpty(Status))
            {
                IsMissedCall = true;
                return;
            }

            if (Status.Equals("completed"))
            {
                IsMissedCall = false;
            }
        }

        private void SetVideoCallIsMissed()
        {
            // Status must hold an integer string here; the empty default from the constructor
            // would make int.Parse throw. The four listed statuses mark the call missed, and any
            // other value leaves the flag unchanged.
            var status = (VideoCallStatus)int.Parse(Status);
            switch (status)
            {
                case VideoCallStatus.No_Answer:
                case VideoCallStatus.Busy:
                case VideoCallStatus.Rejected:
                case VideoCallStatus.Error:
                    IsMissedCall = true;
                    break;
            }
        }

        /// <summary>
        /// Acts only when the voicemail was sent to userID, and then IsUnseen is true exactly when
        /// ViewedWhen has no value. For any other user the flag stays as it was.
        /// </summary>
        public void SetVoicemailIsUnseen(int userID)
        {
            if (ToUserID == userID)
            {
                IsUnseen = !ViewedWhen.HasValue;
            }
        }
    }
}
