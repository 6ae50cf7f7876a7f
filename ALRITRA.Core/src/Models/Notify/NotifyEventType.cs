/*
 * Kinds of event that can raise a user notification, grouped by feature into blocks of numbers:
 * messages in the 10s, calendar in the 20s, info library in the 90s, money transfer from 100 up,
 * plus one report event. Every value is explicit, so reordering members keeps their numbers, and a
 * new member needs a number no other member already uses.
 */
namespace ALRITRA.Core.Models.Notify
{
    public enum NotifyEventType
    {
        /// <summary>
        /// Messaging: a new conversation (10) and a new message (11).
        /// </summary>
        MessagesNewConversation = 10,
        MessagesNewMessage = 11,
        
        /// <summary>
        /// Calendar events 20 to 24; 20 to 22 concern the event itself, 23 and 24 a single
        /// occurrence of it.
        /// </summary>
        CalendarEventCreated = 20,
        CalendarEventEdited = 21,
        CalendarEventDeleted = 22,
        CalendarEventOccurenceEdited = 23,
        CalendarEventOccurenceCanceled = 24,

        /// <summary>
        /// A card being shared (90) and a shared card being updated (91).
        /// </summary>
        InfoLibraryCardShared = 90,
        InfoLibrarySharedCardUpdated = 91,

        /// <summary>
        /// Money transfer events run from 100 to 143 except 138; several come in Sender and
        /// Recipient pairs, so each side of a payment gets its own event value.
        /// </summary>
        MoneyTransferCoParentNotVerified = 100,
        MoneyTransferRequestReminder = 101,
        MoneyTransferCustomerVerified = 102,
        MoneyTransferCustomerSuspended = 103,
        MoneyTransferCustomerDocumentNeeded = 104,
        MoneyTransferCustomerDocumentUploaded = 105,
        MoneyTransferCustomerDocumentApproved = 106,
        MoneyTransferCustomerDocumentRejected = 107,
        MoneyTransferFundingSourceAdded = 108,
        MoneyTransferFundingSourceRemoved = 109,
        MoneyTransferPaymentSentSender = 110,
        MoneyTransferPaymentSentRecipient = 111,
        MoneyTransferPaymentCompleteSender = 112,
        MoneyTransferPaymentCompleteRecipient = 113,
        MoneyTransferPaymentFailedSender = 114,
        MoneyTransferPaymentFailedRecipient = 115,
        MoneyTransferPaymentCanceledSender = 116,
        MoneyTransferPaymentCanceledRecipient = 117,
        MoneyTransferPaymentRequestSender = 118,
        MoneyTransferPaymentRequestRecipient = 119,
        MoneyTransferPaymentRequestDeclinedSender = 120,
        MoneyTransferPaymentRequestDeclinedRecipient = 121,
        MoneyTransferPaymentRequestCanceledSender = 122,
        MoneyTransferPaymentRequestCanceledRecipient = 123,
        MoneyTransferNegativeBalanceRecipient = 124,
        MoneyTransferFundingSourceUnverified = 125,
        MoneyTransferMicroDepositAdded = 126,
        MoneyTransferMicroDepositCompleted = 127,
        MoneyTransferMicroDepositFailed = 128,
        MoneyTransferFundingSourceVerified = 129,
        MoneyTransferNegativeBalanceSender = 130,
        MoneyTransferScheduledPaymentCreated = 131,
        MoneyTransferScheduledPaymentCanceled = 132,
        MoneyTransferScheduledPaymentSystemCanceled = 133,
        MoneyTransferCustomerAwaitingInternalVerification = 134,
        MoneyTransferCustomerInternalVerificationFailed = 135,
        MoneyTransferCustomerInternalVerificationSuccess = 136,
        MoneyTransferFundingSourceReverifiedForNextDayACH = 137,
        /// <summary>
        /// Takes 139, skipping 138, which ReportPageCountComplete holds; a new member must not
        /// reuse 138.
        /// </summary>
        MoneyTransferClawbackInitiated = 139,
        MoneyTransferUserSentPayment = 140,
        MoneyTransferUserReceivedPayment = 141,
        MoneyTransferCreateScheduledPaymentSuccess = 142,
        MoneyTransferCreateScheduledPaymentFailure = 143,

        /// <summary>
        /// Listed after the money transfer block but numbered 138, inside that block's range.
        /// </summary>
        ReportPageCountComplete = 138
    }
}
