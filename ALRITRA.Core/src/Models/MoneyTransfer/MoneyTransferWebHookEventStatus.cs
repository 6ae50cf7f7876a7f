/*
 * Processing state recorded for a money-transfer webhook event, from NotProcessed (1) to Error
 * (5).
 */
namespace ALRITRA.Core.Models.MoneyTransfer
{
    public enum MoneyTransferWebHookEventStatus
    {
        NotProcessed = 1,
        Processed = 2,
        FlaggedForReview = 3,
        AssumedNotRelevant = 4,
        Error = 5
    }
}
