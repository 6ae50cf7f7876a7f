namespace JaltaRix.Rebrand.ViewModels.Features.Payments
{
    /// <summary>
    /// A transfer can stand alone or be paired with a request, a scheduled payment or a recurring
    /// payment.
    /// </summary>
    public enum DisplayCollectionType
    {
        Transfer,
        TransferWithRequest,
        TransferWithScheduledPayment,
        TransferWithRecurringPayment,
        Request,
        RequestWithResponse,
        ScheduledPayment,
        RecurringPayment
    }

    /// <summary>
    /// Unknown is first, so it is the default value of an unset status.
    /// </summary>
    public enum DisplayItemStatus
    {
        Unknown,
        Pending,
        Scheduled,
        Requested,
        Declined,
        Failed,
        Canceled,
        Completed
    }
    /// <summary>
    /// A response value follows the transfer and request values it answers.
    /// </summary>
    public enum DisplayItemType
    {
        Transfer,
        TransferResponse,
        Request,
        RequestResponse,
        ScheduledPayment,
        RecurringPayment
    }

    /// <summary>
    /// The co-parent values mirror the user's single, two-item and alternating templates.
    /// </summary>
    public enum DisplayTemplateType
    {
        SingleItemTemplate,
        TwoItemTemplate,
        TwoItemAlternatingTemplate,
        CoparentSingleItemTemplate,
        CoparentTwoItemTemplate,
        CoparentTwoItemAlternatingTemplate,
        UnseenItemTemplate
    }

    /// <summary>
    /// None is first, so it is the default value and applies no filter.
    /// </summary>
    public enum PaymentFilterType
    {
        None,
        AllRequests,
        AllPendingTransfers,
        TransfersSentByUser,
        TransfersSentByCoparent,
        FailedTransfers,
        ScheduledPayments,
        NewRequests,
        UpcomingScheduledPayments
    }

    /// <summary>
    /// Descending is first, so it is the default value of an unset direction.
    /// </summary>
    public enum PaymentSortDirection
    {
        Descending,
        Ascending
    }

    /// <summary>
    /// The trailing comments name the display template each payment type is shown with.
    /// </summary>
    public enum PaymentType
    {
        SingleTransfer,              // One-Time Collection Template (Single Item)
        SingleRequest,               // One-Time Collection Template (Single Item)
        RequestWithTransfer,         // Stacked Collection Template (Two Item) 
        ScheduledPayment,            // Recurring Collection Templates (Two Item)
        SingleScheduledPaymentTransfer, // Recurring Collection Templates (Two Item)
        RequestWithScheduledPayment, // Recurring Collection Templates (Two Item)
        CanceledScheduledPayment,    // Two Item Alternating Template
        UpcomingScheduledPayment,    // Upcoming Payment Templates
        WalletTransfer
    }
}
