/*
 * Records one video-calling action for the TPVideoCallingActionLog table: who acted, on which
 * item, the call type, the action, the time and the caller's IP, plus optional JSON data. Three
 * constructors fill it. Two of them serialize any object into Data with Json.NET, and the last of
 * those leaves UserID null for actions that have no user.
 */
using Newtonsoft.Json;
using SqlKata;
using System;
using ALRITRA.Core.Models.Calling;
using ALRITRA.Core.Models.Messaging;

namespace ALRITRA.Core.Models.VideoCalling
{
    public class VideoCallingActionLog
    {
        public const string TableName = "TPVideoCallingActionLog";

        /// <summary>
        /// With [Ignore], SqlKata leaves ItemID out when it builds insert or update columns from
        /// this object, so the database assigns it.
        /// </summary>
        [Ignore]
        public int ItemID { get; set; }

        public int? UserID { get; set; }

        public int ActionItemID { get; set; }

        public CallType CallType { get; set; }

        public VideoCallAction Action { get; set; }

        public DateTimeOffset LoggedWhen { get; set; }

        private string _data;
        public string Data { get => _data; set => _data = value; }

        public string IPAddress { get; set; }

        public VideoCallingActionLog()
        {
        }

        public VideoCallingActionLog(int userID, int itemID, CallType callType, VideoCallAction action, DateTimeOffset loggedWhen, string ipAddress)
        {
            UserID = userID;
            ActionItemID = itemID;
            CallType = callType;
            Action = action;
            LoggedWhen = loggedWhen;
            IPAddress = ipAddress;
        }

        public VideoCallingActionLog(int userID, int itemID, CallType callType, VideoCallAction action, DateTimeOffset loggedWhen, object data, string ipAddress)
        {
            UserID = userID;
            ActionItemID = itemID;
            CallType = callType;
            Action = action;
            LoggedWhen = loggedWhen;

            // Data holds the JSON text of whatever object is passed, and Json.NET turns a null
            // object into the text "null", not a null string.
            Data = JsonConvert.SerializeObject(data);
            IPAddress = ipAddress;
        }

        public VideoCallingActionLog(int itemID, CallType callType, VideoCallAction action, DateTimeOffset loggedWhen, object data, string ipAddress)
        {
            ActionItemID = itemID;
            CallType = callType;
            Action = action;
            LoggedWhen = loggedWhen;

            Data = JsonConvert.SerializeObject(data);
            IPAddress = ipAddress;
        }
    }
}
