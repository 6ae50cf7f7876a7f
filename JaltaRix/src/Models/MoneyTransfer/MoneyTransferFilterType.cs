/*
 * Selects which money transfer list is shown; PaymentHistory is zero and therefore the default.
 */
namespace JaltaRix.Models.MoneyTransfer;

public enum MoneyTransferFilterType
{
    PaymentHistory = 0,
    PaymentRequests,
    PendingPayments,
    SentPayments,
    ReceivedPayments,
    FailedPayments,
    ScheduledPayments,
    NewRequests,
    UpcomingScheduledPayments
}
