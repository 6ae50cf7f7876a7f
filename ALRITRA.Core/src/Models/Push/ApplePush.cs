/*
 * Defines two groups of string constants used as type tags: calendar event actions and push
 * message kinds. They are static readonly fields rather than const, so they can't serve as switch
 * case labels or attribute arguments. The queue bodies and push payloads in this document pass
 * them to their constructors.
 */
using Newtonsoft.Json;


namespace ALRITRA.Core.Models.Push
{
    public class CalendarEventType
    {
        public static readonly string New = "New";
        public static readonly string Edit = "Edit";
        public static readonly string Delete = "Delete";
        public static readonly string Cancel = "Cancel";
    }
    public class PushMessageType
    {
        public static readonly string NewMessage = "NewMessage";
        public static readonly string Calendar = "Calendar";
        public static readonly string CalendarReminder = "CalendarReminder";
        public static readonly string NewViewEvent = "NewViewEvent";
        public static readonly string BasicMessage = "BasicMessage";
        /// <summary>
        /// The money transfer fields hold values that use the word Payment, not their field names;
        /// the string value is what the payloads write under push-type.
        /// </summary>
        public static readonly string MoneyTransferRequestCreated = "NewPaymentRequest";
        public static readonly string MoneyTransferRequestDeclined = "DeclinedPaymentRequest";
        public static readonly string MoneyTransferRequestCanceled = "CanceledPaymentRequest";
        public static readonly string MoneyTransferPendingPush = "PaymentPending";
        public static readonly string MoneyTransferCompletePush = "PaymentComplete";

    }
}
