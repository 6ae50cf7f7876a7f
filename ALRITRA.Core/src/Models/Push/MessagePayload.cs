/*
 * Builds the JSON bodies for push notifications. PushPayloadBase holds the push type, alert text
 * and sound, and each subclass adds the fields for one kind of event, fixing its PushMessageType
 * tag and alert text in its constructor. A finished payload is wrapped in ApplePushPayload, which
 * nests it under "aps", or AndroidPushPayload, which nests it under "data" and adds the idle and
 * priority settings. The JsonProperty strings set the wire keys, so renaming a C# property leaves
 * the JSON unchanged, but editing a JsonProperty string changes what clients receive.
 */
using Newtonsoft.Json;

namespace ALRITRA.Core.Models.Push
{
    public class PushPayloadBase
    {
        [JsonProperty("push-type")]
        public string PushType { get; set; }

        [JsonProperty("alert")]
        public string PushText { get; set; }

        /// <summary>
        /// PushSound starts as "default" unless a caller sets it, so a new payload always carries a
        /// sound key.
        /// </summary>
        [JsonProperty("sound")]
        public string PushSound { get; set; } = "default";

        /// <summary>
        /// The one-argument constructor leaves PushText null, which Newtonsoft writes as "alert":
        /// null under default settings.
        /// </summary>
        public PushPayloadBase(string pushType) { PushType = pushType; }
        public PushPayloadBase(string pushType, string pushText) { PushType = pushType; PushText = pushText; }
    }

    public class ApplePushPayload
    {
        [JsonProperty("aps")]
        public PushPayloadBase Payload { get; set; }

        public ApplePushPayload(PushPayloadBase payload) { Payload = payload; }
    }

    public class AndroidPushPayload
    {
        [JsonProperty("data")]
        public PushPayloadBase Payload { get; set; }

        /* Android requires the doze/idle mode alert delay attribute to be set to true/false as desired */
        [JsonProperty("delay_while_idle")]
        public bool DelayWhileIdle = true;

        [JsonProperty("priority")]
        public string Priority = "high";
        public AndroidPushPayload(PushPayloadBase payload) { Payload = payload; }
    }

    public class MessagesNewMessagePushPayload : PushPayloadBase
    {
        [JsonProperty("threadid")]
        public int? ThreadId { get; set; }

        [JsonProperty("messagingThreadItemId")]
        public long? MessagingThreadItemId { get; set; }

        [JsonProperty("badge")]
        public int? Badge { get; set; }

        /// <summary>
        /// Message is a getter-only mirror of PushText, so the same alert text is written under
        /// both "alert" and "message".
        /// </summary>
        [JsonProperty("message")]
        public string Message { get { return base.PushText; } }

        /// <summary>
        /// Item1 of the tuple becomes ThreadId and Item2 becomes MessagingThreadItemId. For
        /// example, (12, 3400L) with badge 5 writes threadid 12, messagingThreadItemId 3400 and
        /// badge 5, with the alert "New Message!".
        /// </summary>
        public MessagesNewMessagePushPayload((int, long) payload, int? badge) : base(PushMessageType.NewMessage, "New Message!")
        {
            ThreadId = payload.Item1;
            MessagingThreadItemId = payload.Item2;
            Badge = badge;
        }

        /// <summary>
        /// This overload sets no thread item, so messagingThreadItemId is written as null.
        /// </summary>
        public MessagesNewMessagePushPayload(int threadId, int? badge) : base(PushMessageType.NewMessage, "New Message!")
        {
            ThreadId = threadId;
            Badge = badge;
        }
    }


    public class CalendarPushPayloadBase : PushPayloadBase
    {
        [JsonProperty("itemid")]
        public int? ItemID { get; set; }

        [JsonProperty("cal-badge")]
        public int? CalendarBadge { get; set; }

        /// <summary>
        /// Getter-only mirror of PushText, giving calendar alerts the same second "message" key as
        /// new-message pushes.
        /// </summary>
        [JsonProperty("message")]
        public string Message { get { return base.PushText; } }

        [JsonProperty("event-type")]
        public string EventType { get; set; }

        /// <summary>
        /// Every calendar subclass below calls this with push-type Calendar; they differ only in
        /// the CalendarEventType value and the alert text they pass.
        /// </summary>
        public CalendarPushPayloadBase(string pushType, string eventType, int? itemID, int? calendarBadge, string pushText) : base(pushType, pushText)
        {
            ItemID = itemID;
            CalendarBadge = calendarBadge;
            EventType = eventType;
        }
    }

    public class CalendarEventCreatedPush : CalendarPushPayloadBase
    {
        /// <summary>
        /// bageCount is stored as CalendarBadge and written under cal-badge; itemId goes under
        /// itemid.
        /// </summary>
        public CalendarEventCreatedPush(int itemId, int bageCount) : base(PushMessageType.Calendar, CalendarEventType.New, itemId, bageCount, "New Calendar Event!") { }
    }

    public class CalendarEventEditedPush : CalendarPushPayloadBase
    {
        public CalendarEventEditedPush(int itemId, int bageCount) : base(PushMessageType.Calendar, CalendarEventType.Edit, itemId, bageCount, "Calendar Event Edited!") { }
    }
    public class CalendarEventDeletedPush : CalendarPushPayloadBase
    {
        public CalendarEventDeletedPush(int itemId, int bageCount) : base(PushMessageType.Calendar, CalendarEventType.Delete, itemId, bageCount, "Calendar Event Deleted!") { }

    }
    public class CalendarEventCanceledPush : CalendarPushPayloadBase
    {
        public CalendarEventCanceledPush(int itemId, int bageCount) : base(PushMessageType.Calendar, CalendarEventType.Cancel, itemId, bageCount, "Repeating Calendar Event Canceled!") { }
    }

    /// <summary>
    /// Adds no fields to PushPayloadBase; it only gives the money transfer payloads a common base
    /// type.
    /// </summary>
    public class MoneyTransferPushPayloadBase : PushPayloadBase
    {
        public MoneyTransferPushPayloadBase(string pushType) : base(pushType)
        {
        }

        public MoneyTransferPushPayloadBase(string pushType, string pushText) : base(pushType, pushText)
        {
        }
    }

    public class MoneyTransferRequestCreatedPush : MoneyTransferPushPayloadBase
    {
        /// <summary>
        /// The three request payloads put their ID under transfer-request-id, while the pending and
        /// complete payloads use transfer-id.
        /// </summary>
        [JsonProperty("transfer-request-id")]
        public int MoneyTransferRequestId { get; set; }

        public MoneyTransferRequestCreatedPush(int itemId) : base(PushMessageType.MoneyTransferRequestCreated, "You Have a New Payment Request")
        {
            MoneyTransferRequestId = itemId;
        }
    }

    public class MoneyTransferRequestDeclinedPush : MoneyTransferPushPayloadBase
    {
        [JsonProperty("transfer-request-id")]
        public int MoneyTransferRequestId { get; set; }
        public MoneyTransferRequestDeclinedPush(int itemId) : base(PushMessageType.MoneyTransferRequestDeclined, "A Payment Request has been Declined")
        {
            MoneyTransferRequestId = itemId;
        }
    }
    public class MoneyTransferRequestCanceledPush : MoneyTransferPushPayloadBase
    {
        [JsonProperty("transfer-request-id")]
        public int MoneyTransferRequestId { get; set; }
        public MoneyTransferRequestCanceledPush(int itemId) : base(PushMessageType.MoneyTransferRequestCanceled, "Your Co-Parent Canceled a Payment Request")
        {
            MoneyTransferRequestId = itemId;
        }
    }
    public class MoneyTransferPendingPush : MoneyTransferPushPayloadBase
    {
        /// <summary>
        /// This ID names a transfer rather than a request, so it goes under transfer-id.
        /// </summary>
        [JsonProperty("transfer-id")]
        public int MoneyTransferId { get; set; }
        public MoneyTransferPendingPush(int itemId) : base(PushMessageType.MoneyTransferPendingPush, "New Payment Pending")
        {
            MoneyTransferId = itemId;
        }
    }
    public class MoneyTransferCompletePush : MoneyTransferPushPayloadBase
    {
        [JsonProperty("transfer-id")]
        public int MoneyTransferId { get; set; }
        public MoneyTransferCompletePush(int itemId) : base(PushMessageType.MoneyTransferCompletePush, "Payment Complete")
        {
            MoneyTransferId = itemId;
        }
    }
}
