/*
 * Two kinds of receipt restore: Minutes is 0, Subscriptions is 1.
 */
namespace ALRITRA.Core.Models.Logging
{
    public enum ReceiptRestoreType
    {
        Minutes,
        Subscriptions
    }
}
