/*
 * Sets the sort order for activity lists; Descending is zero and therefore the default.
 */
namespace JaltaRix.Models.MoneyTransfer;

public enum ActivitySortDirection
{
    Descending = 0,
    Ascending
}
