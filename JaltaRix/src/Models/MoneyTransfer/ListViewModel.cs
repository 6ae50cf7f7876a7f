/*
 * Builds one row of a money-transfer list from transfer, request and scheduled-payment response
 * objects, and derives the text that row displays. Each constructor sets Type, stores the objects
 * it was given and picks SortDate. Most rows use the last update time and fall back to the
 * creation time. The constructors never touch the source flags, user names, initials or funding
 * sources, so these stay false or null until a caller assigns them. The title and status
 * properties read those flags to choose between "you" and the other user's name, and between "to"
 * and "from".
 */
using System;
using ALRITRA.Core.DTOs.MoneyTransfer.Response;
using ALRITRA.Core.Models.MoneyTransfer;

namespace JaltaRix.Models.MoneyTransfer
{
    /// <summary>
    /// One list row. Which of Transfer, Request and ScheduledPayment are set depends on the
    /// constructor used, and Type records which.
    /// </summary>
    public class ListViewModel
    {
        /// <summary>
        /// Every constructor assigns this, including each branch of the scheduled-payment
        /// constructor, so it is never left at the enum's default value after construction.
        /// </summary>
        public MoneyTransferType Type { get; set; }

        public GetMoneyTransferResponse Transfer { get; set; }
        public GetMoneyTransferScheduledPaymentResponse ScheduledPayment { get; set; }
        /// <summary>
        /// No constructor sets this, so it stays false unless a caller assigns it.
        /// </summary>
        public bool HasMultipleUpcomingPayments { get; set; }
        /// <summary>
        /// Amount plus fee, for example 50.00 + 1.50 = 51.50. This is 0 when there is no transfer.
        /// </summary>
        public decimal TransferTotal => Transfer == null ? 0 : Transfer.Amount + Transfer.Fee;

        /// <summary>
        /// Both funding sources stay null until assigned, because no constructor fills them.
        /// </summary>
        public GetMoneyTransferFundingSourceResponse TransferFundingSource { get; set; }
        public GetMoneyTransferFundingSourceResponse ScheduledPaymentFundingSource { get; set; }
        /// <summary>
        /// Works like TransferTotal, so an Amount of 100.00 and a Fee of 2.00 give 102.00.
        /// </summary>
        public decimal ScheduledPaymentTotal => ScheduledPayment == null ? 0 : ScheduledPayment.Amount + ScheduledPayment.Fee;

        public GetMoneyTransferRequestResponse Request { get; set; }

        /// <summary>
        /// Every constructor sets SortDate. TransferDate and RequestDate are set only by
        /// constructors that receive a transfer or a request. Any other constructor leaves them at
        /// default(DateTimeOffset), as the scheduled-payment-only constructor does with all four
        /// dates below.
        /// </summary>
        public DateTimeOffset SortDate { get; set; }
        public DateTimeOffset TransferDate { get; set; }
        public DateTimeOffset RequestDate { get; set; }
        public DateTimeOffset TransferCreatedDate { get; set; }
        public DateTimeOffset RequestCreatedDate { get; set; }

        /// <summary>
        /// These flags decide the wording of every title below. They default to false, so a row
        /// whose flags were never set reads as if the other user started each item.
        /// </summary>
        public bool IsRequestSource { get; set; }
        public bool IsTransferSource { get; set; }
        public bool IsScheduledPaymentSource { get; set; }
        /// <summary>
        /// The user names are placed directly into titles. A null name is interpolated as nothing,
        /// so "Canceled by " is followed by no name.
        /// </summary>
        public string RequestUserName { get; set; }
        public string RequestInitials { get; set; }
        public string RequestUpdateInitials { get; set; }

        public string TransferInitials { get; set; }
        public string TransferUserName { get; set; }

        public string ScheduledPaymentInitials { get; set; }
        public string ScheduledPaymentUserName { get; set; }
        /// <summary>
        /// The flag inverts between the two failure groups. With IsScheduledPaymentSource true,
        /// FailedSenderBank gives "Canceled due to an issue with your co-parent's bank account" and
        /// FailedRecipientBank gives "...with your bank account". A CanceledByUser status, or any
        /// status not listed, yields an empty string.
        /// </summary>
        public string ScheduledPaymentCancellationReasonDisplay {
            get
            {
                if (ScheduledPayment == null)
                {
                    return string.Empty;
                }

                // The IsScheduledPaymentSource flag makes "your" refer to the current user.
                // Recipient failures name the co-parent when the user did not make the scheduled
                // payment, and sender failures name the co-parent when the user did.
                return ScheduledPayment.Status switch
                {
                    MoneyTransferScheduledPaymentStatus.CanceledByAchReturn => $"Canceled due to an issue with your {(IsScheduledPaymentSource ? "" : "co-parent's ")}bank account",
                    MoneyTransferScheduledPaymentStatus.FailedRecipientAccount => $"Canceled due to an issue with your {(IsScheduledPaymentSource ? "" : "co-parent's ")}account",
                    MoneyTransferScheduledPaymentStatus.FailedRecipientBank => $"Canceled due to an issue with your {(IsScheduledPaymentSource ? "" : "co-parent's ")}bank account",
                    MoneyTransferScheduledPaymentStatus.FailedSenderDebitCardBin => $"Canceled due to an issue with your {(IsScheduledPaymentSource ? "co-parent's " : "")}account",
                    MoneyTransferScheduledPaymentStatus.FailedSenderBank => $"Canceled due to an issue with your {(IsScheduledPaymentSource ? "co-parent's " : "")}bank account",
                    MoneyTransferScheduledPaymentStatus.CanceledFailedPaymentTransfer => "Canceled due to a previous failed payment",
                    _ => string.Empty,
                };
            }
        }
        /// <summary>
        /// CanceledByUser with IsScheduledPaymentSource false gives "Canceled by " plus
        /// ScheduledPaymentUserName. Any status outside the listed ones, such as an active payment,
        /// gives an empty string.
        /// </summary>
        public string CanceledScheduledPaymentTitle
        {
            get
            {
                if (ScheduledPayment == null)
                {
                    return string.Empty;
                }

                // Every system-driven cancellation shares one title; the wording of each reason is
                // in ScheduledPaymentCancellationReasonDisplay.
                return ScheduledPayment.Status switch
                {
                    MoneyTransferScheduledPaymentStatus.CanceledByUser => $"Canceled by {(IsScheduledPaymentSource ? "you" : ScheduledPaymentUserName)}",
                    MoneyTransferScheduledPaymentStatus.CanceledByAchReturn
                        or MoneyTransferScheduledPaymentStatus.FailedRecipientAccount
                        or MoneyTransferScheduledPaymentStatus.FailedRecipientBank
                        or MoneyTransferScheduledPaymentStatus.FailedSenderDebitCardBin
                        or MoneyTransferScheduledPaymentStatus.FailedSenderBank
                        or MoneyTransferScheduledPaymentStatus.CanceledFailedPaymentTransfer => "System canceled",
                    _ => string.Empty,
                };
            }
        }
        /// <summary>
        /// Returns an empty string for a missing request or for any status other than Pending,
        /// Declined or Canceled.
        /// </summary>
        public string RequestStatusTitle {
            get
            {
                if (Request == null)
                {
                    return string.Empty;
                }

                // Declined reverses the flag. When the current user is the request source, the
                // other user did the declining, so RequestUserName is named; otherwise the title
                // reads "Declined by you".
                return Request.Status switch
                {
                    MoneyTransferRequestStatus.Pending => $"Requested by {(IsRequestSource ? "you" : RequestUserName)}",
                    MoneyTransferRequestStatus.Declined => $"Declined by {(IsRequestSource ? RequestUserName : "you")}",
                    MoneyTransferRequestStatus.Canceled => $"Canceled by {(IsRequestSource ? "you" : RequestUserName)}",
                    _ => string.Empty,
                };
            }
        }

        /// <summary>
        /// This is false for the receiving side of a failed transfer, because IsTransferSource must
        /// also be true.
        /// </summary>
        public bool ShowTransferFailedDisplay => Transfer != null && Transfer.Status == MoneyTransferStatus.Failed && IsTransferSource;
        /// <summary>
        /// This throws when ScheduledPayment is null. Use it only on rows built with a scheduled
        /// payment. A repeating one reads "Recurring monthly to Name", otherwise "Pending to Name".
        /// </summary>
        public string ScheduledTransferTitle => $"{(ScheduledPayment.Repeat ? "Recurring" : "Pending") + (ScheduledPayment.Repeat ? " monthly" : "")} {(IsScheduledPaymentSource ? "to" : "from")} {ScheduledPaymentUserName}";
        /// <summary>
        /// Differs from ScheduledTransferTitle only in using "Scheduled" for a one-off payment, so
        /// a non-repeating payment with the flag false reads "Scheduled from Name". It also throws
        /// when ScheduledPayment is null.
        /// </summary>
        public string ScheduledTransferDetailsViewTitle => $"{(ScheduledPayment.Repeat ? "Recurring" : "Scheduled") + (ScheduledPayment.Repeat ? " monthly" : "")} {(IsScheduledPaymentSource ? "to" : "from")} {ScheduledPaymentUserName}";
        /// <summary>
        /// This reads only the flag and the name, never ScheduledPayment, so it does not throw on
        /// rows that have no scheduled payment.
        /// </summary>
        public string ScheduledTransferDetailsViewAmount => $"Amount {(IsScheduledPaymentSource ? "to" : "from")} {ScheduledPaymentUserName}";

        /// <summary>
        /// This reads only IsRequestSource and RequestUserName, never Request, so it returns text
        /// even on rows without a request.
        /// </summary>
        public string RequestTitle
        {
            get
            {
                var direction = IsRequestSource ? "Request to" : "Request from";
                var recipientUserName = RequestUserName;
                // The trailing space is part of the returned title.
                return $"{direction} {recipientUserName} ";
            }
        }
        /// <summary>
        /// Completed with IsTransferSource true gives "Completed to Name", and Failed with the flag
        /// false gives "Failed from Name".
        /// </summary>
        public string TransferTitle
        {
            get
            {
                var status = string.Empty;
                // This throws when Transfer is null. Statuses not listed leave the status text
                // empty.
                switch (Transfer.Status)
                {
                    case MoneyTransferStatus.Pending:
                        status = "Pending";
                        break;
                    case MoneyTransferStatus.Completed:
                        status = "Completed";
                        break;
                    case MoneyTransferStatus.Failed:
                        status = "Failed";
                        break;
                    case MoneyTransferStatus.CanceledByUser:
                        status = "Payment Cancelled";
                        break;
                    default:
                        break;
                }

                // A cancelled transfer has no "to" or "from", which gives "Payment Cancelled
                // Name" with two spaces.
                var direction = Transfer.Status == MoneyTransferStatus.CanceledByUser ? string.Empty : IsTransferSource ? "to" : "from";
                var recipientUserName = TransferUserName;
                return $"{status} {direction} {recipientUserName}";
            }
        }

        /// <summary>
        /// The transfer must not be null because its dates are read here. The flag only chooses
        /// between WalletTransfer and SingleTransfer; everything else is set the same way for both.
        /// </summary>
        public ListViewModel(GetMoneyTransferResponse transfer, bool isWalletTransfer = false)
        {
            Type = isWalletTransfer ? MoneyTransferType.WalletTransfer : MoneyTransferType.SingleTransfer;
            Transfer = transfer;
            // Rows sort by the last update, or by creation if never updated.
            SortDate = transfer.LastUpdatedWhen ?? transfer.CreatedWhen;

            TransferDate = SortDate;
            TransferCreatedDate = transfer.CreatedWhen;
        }

        /// <summary>
        /// The request must not be null. TransferDate and TransferCreatedDate stay at their
        /// defaults because this row has no transfer.
        /// </summary>
        public ListViewModel(GetMoneyTransferRequestResponse request)
        {
            Type = MoneyTransferType.SingleRequest;
            Request = request;
            SortDate = request.LastUpdatedWhen ?? request.CreatedWhen;

            RequestDate = SortDate;
            RequestCreatedDate = request.CreatedWhen;
        }

        /// <summary>
        /// Both arguments must be non-null, since each one's dates are read. This is the only
        /// constructor that fills all four display dates.
        /// </summary>
        public ListViewModel(GetMoneyTransferResponse transfer, GetMoneyTransferRequestResponse request)
        {
            Type = MoneyTransferType.RequestWithTransfer;
            Transfer = transfer;
            Request = request;
            // The transfer's date sorts the row; the request keeps its own date for display.
            SortDate = transfer.LastUpdatedWhen ?? transfer.CreatedWhen;

            TransferDate = transfer.LastUpdatedWhen ?? transfer.CreatedWhen;
            RequestDate = request.LastUpdatedWhen ?? request.CreatedWhen;

            TransferCreatedDate = transfer.CreatedWhen;
            RequestCreatedDate = request.CreatedWhen;
        }

        /// <summary>
        /// Dates come only from the transfer. The scheduled payment is stored so that the
        /// scheduled-payment titles and totals can read it. RequestDate stays at its default.
        /// </summary>
        public ListViewModel(GetMoneyTransferResponse transfer, GetMoneyTransferScheduledPaymentResponse scheduledPayment)
        {
            Type = MoneyTransferType.SingleScheduledPaymentTransfer;
            Transfer = transfer;
            ScheduledPayment = scheduledPayment;
            SortDate = transfer.LastUpdatedWhen ?? transfer.CreatedWhen;

            TransferDate = SortDate;
            TransferCreatedDate = transfer.CreatedWhen;
        }

        /// <summary>
        /// Dates come only from the request. The scheduled payment is stored for its titles, and
        /// TransferDate stays at its default.
        /// </summary>
        public ListViewModel(GetMoneyTransferRequestResponse request, GetMoneyTransferScheduledPaymentResponse scheduledPayment)
        {
            Type = MoneyTransferType.RequestWithScheduledPayment;
            Request = request;
            ScheduledPayment = scheduledPayment;
            SortDate = request.LastUpdatedWhen ?? request.CreatedWhen;

            RequestDate = SortDate;
            RequestCreatedDate = request.CreatedWhen;
        }

        /// <summary>
        /// isCanceled wins over isUpcoming when both are set. Upcoming and plain scheduled rows
        /// sort by creation time, while cancelled rows sort by their last update.
        /// </summary>
        public ListViewModel(GetMoneyTransferScheduledPaymentResponse scheduledPayment, bool isCanceled = false, bool isUpcoming = false)
        {
            // Each branch returns once it has set the fields, so Type is assigned exactly once.
            // None of the three branches sets TransferDate, RequestDate or the created dates.
            if (isCanceled)
            {
                Type = MoneyTransferType.CanceledScheduledPayment;
                ScheduledPayment = scheduledPayment;
                SortDate = scheduledPayment.LastUpdatedWhen ?? scheduledPayment.CreatedWhen;
                return;
            }

            if (isUpcoming)
            {
                Type = MoneyTransferType.UpcomingScheduledPayment;
                ScheduledPayment = scheduledPayment;
                SortDate = scheduledPayment.CreatedWhen;
                return;
            }

            // This is reached only when both flags are false. It sorts by creation time, the same
            // as an upcoming payment, but is tagged ScheduledPayment instead.
            Type = MoneyTransferType.ScheduledPayment;
            ScheduledPayment = scheduledPayment;
            SortDate = scheduledPayment.CreatedWhen;
        }
    }
}
