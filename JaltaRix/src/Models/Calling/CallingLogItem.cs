/*
 * Turns a call-log record, whose base fields come from CallingPageCollectionViewModel, into
 * display text for a list row. FillItemValues must run after Direction, CallType, Status,
 * ThreadID, the start and end times and CreatedWhen are filled. From these it derives caller
 * initials, a status phrase such as "Missed call", a missed flag, a spelled-out duration, a thread
 * flag and a display date. Most helpers return an empty string instead of throwing, and
 * FillItemValues reports any exception to RaygunHelper, so a bad record leaves blank text rather
 * than stopping the list.
 */
using System;
using System.Text;

using JaltaRix.Data;
using JaltaRix.Rebrand.Helpers;
using JaltaRix.Rebrand.ViewModels.Features.Communication.VideoCalling;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.VideoCalling;

namespace JaltaRix.Models.Calling
{
    public class CallingLogItem : CallingPageCollectionViewModel
    {
        public string CallerName { get; set; }
        public bool IsOutgoing { get; set; }
        public string CallStatus { get; set; }
        public bool MissedCall { get; set; }
        public string CallLength { get; set; }
        public bool HasMessageThread { get; set; }
        public string DisplayDate { get; set; }
        public string VMDisplayDate { get; set; }

        public void FillItemValues()
        {
            try
            {
                CallerName = GetCallerName();
                CallStatus = SetCallStatus();
                IsOutgoing = Direction == CallDirection.Outgoing;
                MissedCall = IsMissedCall;
                CallLength = GetCallLength();
                HasMessageThread = SetHasMessageThread();
                DisplayDate = GetDisplayDate();
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }
        }
        private string GetDisplayDate()
        {
            try
            {
                if (CreatedWhen.HasValue)
                {
                    // Uses the clock value of CreatedWhen without its offset when passing it to
                    // the UTC conversion helper; a null CreatedWhen yields an empty string.
                    return DateTimeHelper.UtcDateTimeToConversationDateTime(CreatedWhen.Value.DateTime);
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

            return string.Empty;
        }
        private string SetCallStatus()
        {
            try
            {
                string callStatus = string.Empty;
                // A call that is not missed uses the direction's enum name, so an outgoing
                // answered call reads "Outgoing call".
                callStatus = IsMissedCall ? SetMissedCallType() : $"{Direction}";

                return $"{callStatus} call";
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
                return string.Empty;
            }
        }

        private string SetMissedCallType()
        {
            string missedCallType = string.Empty;
            // Voice and video calls have their own wording; any other call type reads
            // "Unanswered".
            switch (CallType)
            {
                case CallType.Voice:
                    missedCallType = SetMissedPhoneCallType();
                    break;
                case CallType.Video:
                    missedCallType = SetMissedVideoCallType();
                    break;
                default:
                    missedCallType = "Unanswered";
                    break;
            }

            return missedCallType;
        }

        public bool SetHasMessageThread()
        {
            return ThreadID.HasValue;
        }

        private string SetMissedPhoneCallType()
        {
            // A missed voice call the user placed is "Unanswered", and one the user received is
            // "Missed".
            return Direction == CallDirection.Outgoing ? "Unanswered" : "Missed";
        }
        private string SetMissedVideoCallType()
        {
            // Status holds the VideoCallStatus number as text. Non-numeric text, and numbers
            // matching no named case, both give "Unanswered".
            if (int.TryParse(Status, out int categoryInt))
            {
                switch ((VideoCallStatus)categoryInt)
                {
                    case VideoCallStatus.Declined:
                        return "Declined";
                    case VideoCallStatus.Failed:
                        return "Failed";
                    // Completed and Ended share the wording "Disconnected".
                    case VideoCallStatus.Completed or VideoCallStatus.Ended:
                        return "Disconnected";
                    case VideoCallStatus.Abandoned:
                        return "Dropped";
                    case VideoCallStatus.Initiated or VideoCallStatus.Connecting or VideoCallStatus.Ringing or VideoCallStatus.Awaiting or VideoCallStatus.Unknown:
                    default:
                        return "Unanswered";
                }
            }

            return "Unanswered";
        }

        public string GetCallerName()
        {
            // Incoming calls show the co-parent's initials and outgoing calls the user's own; any
            // other direction shows nothing.
            return Direction switch
            {
                CallDirection.Incoming => UserData.CoparentInitials,
                CallDirection.Outgoing => UserData.Initials,
                _ => string.Empty,
            };
        }

        public string GetCallLength()
        {
            try
            {
                if (EndTime.HasValue && StartTime.HasValue)
                {
                    // Both times are converted to UTC before subtracting, so differing offsets do
                    // not skew the length. For 3725 seconds: hours = floor(1.03) = 1, minutes =
                    // floor(125 / 60) = 2, seconds = 5, giving "1 hour, 2 minutes, 5 seconds".
                    double totalSeconds = (EndTime.Value.UtcDateTime - StartTime.Value.UtcDateTime).TotalSeconds;
                    double? hours = Math.Floor(totalSeconds / 3600);
                    double? minutes = Math.Floor((totalSeconds % 3600) / 60);
                    double? seconds = Math.Round(totalSeconds % 60);

                    // Parts below one are left out and commas appear only between parts that are
                    // present, so 3605 seconds gives "1 hour, 5 seconds". A length that rounds to
                    // zero seconds gives an empty string.
                    bool gotHours = hours >= 1;
                    bool gotMins = minutes >= 1;
                    bool gotSec = seconds >= 1;

                    StringBuilder sb = new StringBuilder();
                    sb.Append(gotHours ? string.Format("{0} hour{1}", hours, hours > 1 ? "s" : "") : "");
                    sb.Append(gotHours && gotMins ? ", " : "");
                    sb.Append(gotMins ? string.Format("{0} minute{1}", minutes, minutes > 1 ? "s" : "") : "");
                    sb.Append(((gotHours || gotMins) && gotSec) ? ", " : "");
                    sb.Append(gotSec ? string.Format("{0} second{1}", seconds, seconds > 1 ? "s" : "") : "");

                    return sb.ToString();
                }
            }
            catch (Exception ex)
            {
                RaygunHelper.SendInBackground(ex);
            }

            return string.Empty;
        }
    }
}
