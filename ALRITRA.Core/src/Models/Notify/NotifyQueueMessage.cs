/*
 * Wraps a queued notification: its event type, the id of the user who triggered it, and a string
 * payload whose shape depends on the event type. GetDataObject picks the parser from EventType.
 * The two user payment events give a JSON tuple or a plain integer, most other events give a plain
 * integer, the report event gives a JSON report job, and any type not listed throws. The generic
 * overload only casts that result, so callers must ask for the type their event actually yields.
 */
using System;
using Newtonsoft.Json;
using ALRITRA.Core.Models.Records;

namespace ALRITRA.Core.Models.Notify
{
    public class NotifyQueueMessage
    {
        public NotifyEventType EventType { get; set; }
        public int TriggeredBy { get; set; }
        public string Data { get; set; }

        /// <summary>
        /// Casts the boxed result, so a mismatched T throws InvalidCastException; for example, int
        /// on a ReportPageCountComplete event fails, and so does long on a boxed int.
        /// </summary>
        public T GetDataObject<T>()
        {
            return (T)GetDataObject();
        }

        /// <summary>
        /// Returns a boxed int, a boxed (int, long) tuple or a ReportJobUnified, depending on
        /// EventType.
        /// </summary>
        public object GetDataObject()
        {
            switch (EventType)
            {
                case NotifyEventType.MoneyTransferUserSentPayment:
                case NotifyEventType.MoneyTransferUserReceivedPayment:
                    // These two events may carry either a tuple or a bare integer, so the tuple is
                    // tried first and any exception falls back to int.Parse; callers therefore
                    // have to handle both result types.
                    try
                    {
                        // Newtonsoft reads a value tuple through its Item1 and Item2 fields, so
                        // the text {"Item1":5,"Item2":9} yields (5, 9L).
                        return JsonConvert.DeserializeObject<(int, long)>(this.Data);
                    }
                    catch (Exception)
                    {
                        // Text that is neither a tuple nor an integer, such as "abc", makes this
                        // throw FormatException, and a null Data makes it throw
                        // ArgumentNullException.
                        return int.Parse(this.Data);
                    }

                // Each of these events carries one integer as text; for example, "17" returns a
                // boxed 17, while non-numeric or out-of-range text makes int.Parse throw.
                case NotifyEventType.CalendarEventCreated:
                case NotifyEventType.CalendarEventDeleted:
                case NotifyEventType.CalendarEventEdited:
                case NotifyEventType.CalendarEventOccurenceCanceled:
                case NotifyEventType.CalendarEventOccurenceEdited:
                case NotifyEventType.InfoLibraryCardShared:
                case NotifyEventType.InfoLibrarySharedCardUpdated:
                case NotifyEventType.MoneyTransferCoParentNotVerified:
                case NotifyEventType.MoneyTransferRequestReminder:
                case NotifyEventType.MoneyTransferCustomerVerified:
                case NotifyEventType.MoneyTransferCustomerSuspended:
                case NotifyEventType.MoneyTransferCustomerDocumentNeeded:
                case NotifyEventType.MoneyTransferCustomerDocumentUploaded:
                case NotifyEventType.MoneyTransferCustomerDocumentApproved:
                case NotifyEventType.MoneyTransferCustomerDocumentRejected:
                case NotifyEventType.MoneyTransferFundingSourceAdded:
                case NotifyEventType.MoneyTransferFundingSourceRemoved:
                case NotifyEventType.MoneyTransferPaymentSentSender:
                case NotifyEventType.MoneyTransferPaymentSentRecipient:
                case NotifyEventType.MoneyTransferPaymentCompleteSender:
                case NotifyEventType.MoneyTransferPaymentCompleteRecipient:
                case NotifyEventType.MoneyTransferPaymentFailedSender:
                case NotifyEventType.MoneyTransferPaymentFailedRecipient:
                case NotifyEventType.MoneyTransferPaymentCanceledSender:
                case NotifyEventType.MoneyTransferPaymentCanceledRecipient:
                case NotifyEventType.MoneyTransferPaymentRequestSender:
                case NotifyEventType.MoneyTransferPaymentRequestRecipient:
                case NotifyEventType.MoneyTransferPaymentRequestDeclinedSender:
                case NotifyEventType.MoneyTransferPaymentRequestDeclinedRecipient:
                case NotifyEventType.MoneyTransferPaymentRequestCanceledSender:
                case NotifyEventType.MoneyTransferPaymentRequestCanceledRecipient:
                case NotifyEventType.MoneyTransferNegativeBalanceRecipient:
                case NotifyEventType.MoneyTransferMicroDepositAdded:
                case NotifyEventType.MoneyTransferMicroDepositCompleted:
                case NotifyEventType.MoneyTransferMicroDepositFailed:
                case NotifyEventType.MoneyTransferFundingSourceVerified:
                case NotifyEventType.MoneyTransferFundingSourceUnverified:
                case NotifyEventType.MoneyTransferNegativeBalanceSender:
                case NotifyEventType.MoneyTransferScheduledPaymentCreated:
                case NotifyEventType.MoneyTransferScheduledPaymentCanceled:
                case NotifyEventType.MoneyTransferScheduledPaymentSystemCanceled:
                case NotifyEventType.MoneyTransferCustomerAwaitingInternalVerification:
                case NotifyEventType.MoneyTransferCustomerInternalVerificationFailed:
                case NotifyEventType.MoneyTransferCustomerInternalVerificationSuccess:
                case NotifyEventType.MoneyTransferFundingSourceReverifiedForNextDayACH:
                    return int.Parse(this.Data);
                case NotifyEventType.ReportPageCountComplete:
                    // The payload is JSON for a ReportJobUnified; the JSON literal null yields
                    // null.
                    return JsonConvert.DeserializeObject<ReportJobUnified>(this.Data);
                case NotifyEventType.MoneyTransferClawbackInitiated:
                    // Parsed like the integer group above, including the same exceptions.
                    return int.Parse(this.Data);
                default:
                    // Any EventType value not listed above throws NotSupportedException.
                    throw new NotSupportedException("EventType not supported.");
            }
        }
    }
}
