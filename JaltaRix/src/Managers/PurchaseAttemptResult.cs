/*
 * Lists purchase attempt outcomes; a default value reads as NoConnectivity, not Success.
 */
namespace JaltaRix.Managers;

public enum PurchaseAttemptResult
{
    NoConnectivity = 0,
    InvalidPurchaser,
    InvalidPurchase,
    AttemptingPurchase,
    ManagerCleared,
    Success
}
