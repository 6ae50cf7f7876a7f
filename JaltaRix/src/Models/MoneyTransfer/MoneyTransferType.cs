namespace JaltaRix.Models.MoneyTransfer;

/// <summary>
/// Stored values follow declaration order from zero, so add new types only at the end.
/// </summary>
public enum MoneyTransferType
{
    /// <summary>
    /// A single transfer of funds not associated with a request or scheduled transfer
    /// </summary>
    SingleTransfer = 0,

    /// <summary>
    /// A single request for funds which will not be associated with a scheduled transfer
    /// </summary>
    SingleRequest,

    /// <summary>
    /// A request for funds associated with a transfer
    /// </summary>
    RequestWithTransfer,

    /// <summary>
    /// A scheduled payment which will send funds at a regularly scheduled cadence until canceled
    /// </summary>
    ScheduledPayment,

    /// <summary>
    /// This type represents that we are paying a single transfer of a scheduled transfer from the
    /// scheduled transfer activity page
    /// </summary>
    SingleScheduledPaymentTransfer,

    /// <summary>
    /// A request for funds which will be associated with a scheduled transfer
    /// </summary>
    RequestWithScheduledPayment,

    /// <summary>
    /// A transfer which has been canceled
    /// </summary>
    CanceledScheduledPayment,

    /// <summary>
    /// A scheduled payment transfer which is coming up
    /// </summary>
    UpcomingScheduledPayment,

    /// <summary>
    /// A wallet transfer type
    /// </summary>
    WalletTransfer
}
