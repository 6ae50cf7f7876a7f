using System;
using ALRITRA.Core.Models.VideoCalling;

namespace ALRITRA.Core.Models.Calling
{
    /// <summary>
    /// One row of the call history, phone, video or voicemail alike. The missed and unseen flags
    /// stay unset until SetMissedFlags or SetVoicemailIsUnseen runs for the viewing user.
    /// </summary>
    public class GenericCall
    {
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

        /// <summary>
        /// Phone calls hold the provider's status text ("completed", ...); video calls hold the
        /// number of a VideoCallStatus value.
        /// </summary>
        public string Status { get; set; }
        public bool IsMissedCall { get; set; }
        public bool IsUnseen { get; set; }

        /// <summary>
        /// Only phone, video and voicemail types set a flag; any other call type leaves both flags
        /// untouched.
        /// </summary>
        public void SetMissedFlags(int userID)
        {
            switch (CallType)
            {
                case CallType.Phone:
                    // No status counts as missed; only "completed" clears the flag.
                    if (string.IsNullOrEmpty(Status))
                        IsMissedCall = true;
                    else if (Status.Equals("completed"))
                        IsMissedCall = false;
                    break;
                case CallType.Video:
                    // The app's rule (CallingPageCollectionViewModel): these ends count as missed.
                    switch ((VideoCallStatus)int.Parse(Status))
                    {
                        case VideoCallStatus.No_Answer:
                        case VideoCallStatus.Busy:
                        case VideoCallStatus.Rejected:
                        case VideoCallStatus.Error:
                            IsMissedCall = true;
                            break;
                    }
                    break;
                case CallType.Voicemail:
                    SetVoicemailIsUnseen(userID);
                    break;
            }
        }

        /// <summary>
        /// Only the recipient's own voicemail can be unseen.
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
