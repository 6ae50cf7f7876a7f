/*
 * Collects email template names as string constants, plus a separate static class of record-type
 * labels. Every field is static readonly rather than const, so referencing assemblies read the
 * value at run time instead of copying it when they compile. Most values equal their field names;
 * LinktoPdfRecord and every MoneyTransfer field differ, so the value, not the field name, is what
 * callers actually receive.
 */
namespace ALRITRA.Core.Models.Mail
{
    /// <summary>
    /// Every member is static, so creating an instance through the public constructor gives access
    /// to nothing extra.
    /// </summary>
    public class MailTemplateNames
    {
        public MailTemplateNames() { }

        /// <summary>
        /// The field name and the stored value differ here; search for "RecordUrlTest" as well as
        /// the field name when tracing its use.
        /// </summary>
        public static readonly string LinktoPdfRecord = "RecordUrlTest";

        public static readonly string AccountActivated = "AccountActivated";

        /// <summary>
        /// Changing any of these strings changes what every caller receives, since callers read the
        /// field at run time.
        /// </summary>
        public static readonly string AccountDelete90DayNotice = "AccountDelete90DayNotice";

        public static readonly string AccountDeleted = "AccountDeleted";

        public static readonly string AccountDeletedByUser = "AccountDeletedByUser";

        public static readonly string BasicReceipt = "BasicReceipt";

        public static readonly string CourtesyRecordGeneric = "CourtesyRecordGeneric";

        public static readonly string EmailGenericReport = "EmailGenericReport";

        public static readonly string EmailReport = "EmailReport";

        public static readonly string EmailChangeNotice = "EmailChangeNotice";

        public static readonly string InfoLibraryNewCardShared = "InfoLibraryNewCardShared";

        public static readonly string InfoLibrarySharedCardUpdated = "InfoLibrarySharedCardUpdated";

        public static readonly string NewCalendarEvent = "NewCalendarEvent";

        public static readonly string NewCalendarEventEdit = "NewCalendarEventEdit";

        public static readonly string NewCommunication = "NewCommunication";

        /// <summary>
        /// The Off and On variants are separate names with no shared value, so each must be chosen
        /// explicitly.
        /// </summary>
        public static readonly string NewEmailMessagesOff = "NewEmailMessagesOff";

        public static readonly string NewEmailMessagesOn = "NewEmailMessagesOn";

        public static readonly string ParentInvite = "ParentInvite";

        public static readonly string PasswordReset = "PasswordReset";

        public static readonly string SubscriptionCanceled = "SubscriptionCanceled";

        public static readonly string PurchasePrintedGeneric = "PurchasePrintedGeneric";

        /// <summary>
        /// The premium and standard free-trial names differ only in their first word, so swapping
        /// the fields selects the other template.
        /// </summary>
        public static readonly string PremiumSignupFreeTrial = "PremiumSignupFreeTrial";

        public static readonly string StandardSignupFreeTrial = "StandardSignupFreeTrial";

        /// <summary>
        /// The three subpoena names share one prefix and differ by stage: received, payment
        /// received and payment confirmation.
        /// </summary>
        public static readonly string SubpoenaRecordRequestReceived = "SubpoenaRecordRequestReceived";

        public static readonly string SubpoenaRecordRequestPaymentReceived = "SubpoenaRecordRequestPaymentReceived";

        public static readonly string SubpoenaRecordRequestPaymentConfirmation = "SubpoenaRecordRequestPaymentConfirmation";

        public static readonly string TrackingNumber = "TrackingNumber";

        public static readonly string UserEmailChange = "UserEmailChange";

        public static readonly string UserPasswordChange = "UserPasswordChange";

        public static readonly string VaultShareEmail = "VaultShareEmail";

        public static readonly string VerifyEmailV2 = "VerifyEmailV2";

        public static readonly string VerifyEmailChange = "VerifyEmailChange";

        /// <summary>
        /// Calling invites come in video, phone and combined variants, each its own name.
        /// </summary>
        public static readonly string VideoCallingInvite = "VideoCallingInvite";
        public static readonly string PhoneCallingInvite = "PhoneCallingInvite";
        public static readonly string PhoneAndVideoCallingInvite = "PhoneAndVideoCallingInvite";

        public static readonly string PasswordLockout = "PasswordLockout";

        /// <summary>
        /// From here on each field starts with MoneyTransfer while its value starts with AP and
        /// uses different wording, e.g. MoneyTransferCoParentNotVerified holds
        /// "APSetUpNotificationRecipient"; match by value when tracing a name found elsewhere.
        /// </summary>
        public static readonly string MoneyTransferCoParentNotVerified = "APSetUpNotificationRecipient";

        public static readonly string MoneyTransferRequestReminder = "APPaymentRequestReminderRecipient";

        public static readonly string MoneyTransferCustomerVerified = "APDwollaAccountCreated";

        public static readonly string MoneyTransferCustomerSuspended = "APDwollaAccountSuspended";

        public static readonly string MoneyTransferCustomerDocumentNeeded = "APDocumentProcess";

        public static readonly string MoneyTransferCustomerDocumentUploaded = "APDocumentUploaded";

        public static readonly string MoneyTransferCustomerDocumentApproved = "APDocumentApproved";

        public static readonly string MoneyTransferCustomerDocumentRejected = "APDocumentRejected";

        /// <summary>
        /// Funding source fields map to bank-account wording in their values, such as
        /// MoneyTransferFundingSourceAdded to "APNewBankAccount".
        /// </summary>
        public static readonly string MoneyTransferFundingSourceAdded = "APNewBankAccount";

        public static readonly string MoneyTransferFundingSourceRemoved = "APRemoveBankAccount";

        public static readonly string MoneyTransferFundingSourceVerified = "APVerifiedFundingSource";

        public static readonly string MoneyTransferFundingSourceReverified = "APBankAccountReverified";

        /// <summary>
        /// Micro-deposit fields map to SmallDeposit values: pending, posted and reversed.
        /// </summary>
        public static readonly string MoneyTransferMicroDepositPending = "APSmallDepositPending";

        public static readonly string MoneyTransferMicroDepositPosted = "APSmallDepositPosted";

        public static readonly string MoneyTransferMicroDepositReversed = "APSmallDepositReversed";

        /// <summary>
        /// Through MoneyTransferNegativeBalanceRecipient, events come as Sender and Recipient pairs
        /// whose values end in the matching word, so each side of a payment gets its own template
        /// name.
        /// </summary>
        public static readonly string MoneyTransferPaymentSentSender = "APPaymentSentSender";

        public static readonly string MoneyTransferPaymentSentRecipient = "APPaymentSentRecipient";

        public static readonly string MoneyTransferPaymentCompleteSender = "APPaymentCompleteSender";

        public static readonly string MoneyTransferPaymentCompleteRecipient = "APPaymentCompleteRecipient";

        public static readonly string MoneyTransferPaymentFailedSender = "APPaymentFailedSender";

        public static readonly string MoneyTransferPaymentFailedRecipient = "APPaymentFailedRecipient";

        public static readonly string MoneyTransferPaymentCanceledSender = "APPaymentCanceledSender";

        public static readonly string MoneyTransferPaymentCanceledRecipient = "APPaymentCanceledRecipient";

        public static readonly string MoneyTransferPaymentRequestSender = "APPaymentRequestSender";

        public static readonly string MoneyTransferPaymentRequestRecipient = "APPaymentRequestRecipient";

        public static readonly string MoneyTransferPaymentRequestDeclinedSender = "APPaymentRequestDeclinedSender";

        public static readonly string MoneyTransferPaymentRequestDeclinedRecipient = "APPaymentRequestDeclinedRecipient";

        public static readonly string MoneyTransferPaymentRequestCanceledSender = "APPaymentRequestCanceledSender";

        public static readonly string MoneyTransferPaymentRequestCanceledRecipient = "APPaymentRequestCanceledRecipient";

        public static readonly string MoneyTransferNegativeBalanceSender = "APNegativeBalanceSender";

        public static readonly string MoneyTransferNegativeBalanceRecipient = "APNegativeBalanceRecipient";

        /// <summary>
        /// This name stands alone, with no Sender or Recipient variant.
        /// </summary>
        public static readonly string MoneyTransferUnverifiedBankAccount = "APUnverifiedBankAccount";

        public static readonly string MoneyTransferScheduledPaymentCreated = "APScheduledPaymentCreated";

        public static readonly string MoneyTransferScheduledPaymentCanceled = "APScheduledPaymentCanceled";

        /// <summary>
        /// Its value ends in SystemCancelSender, unlike the other scheduled-payment names, and it
        /// has no recipient counterpart.
        /// </summary>
        public static readonly string MoneyTransferScheduledPaymentSystemCanceled = "APSystemCancelSender";

        /// <summary>
        /// The internal verification values are short; "APApproved" and "APFailed" carry none of
        /// their field's wording.
        /// </summary>
        public static readonly string MoneyTransferPendingInternalVerification = "APPendingFinalApproval";

        public static readonly string MoneyTransferInternalVerificationApproved = "APApproved";

        public static readonly string MoneyTransferInternalVerificationFailed = "APFailed";

        public static readonly string MoneyTransferNegativeBalancePayment = "APNegativeBalancePayment";

    }

    /// <summary>
    /// Being a static class, it cannot be instantiated, unlike MailTemplateNames. Its values
    /// contain spaces and differ from the field names, so comparisons must use the full text, e.g.
    /// IP holds "IP Record".
    /// </summary>
    public static class TemplateReplacementNames
    {
        public static readonly string Messaging = "Messaging Record";
        public static readonly string Calendar = "Calendar Record";
        public static readonly string Calling = "Calling Record";
        public static readonly string InfoLibrary = "Info Library Record";
        public static readonly string Journal = "Journal Record";
        public static readonly string Payments = "Payments Record";
        public static readonly string IP = "IP Record";
    }
}
